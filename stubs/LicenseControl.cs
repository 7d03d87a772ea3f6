// Stand-in for the maker's licence ActiveX control (AxLicenseControlLib / LicenseControlLib).
// It stands in for a licence server and always refuses: starting a licence sim never answers
// PSLICENSEERR_NONE, whatever the product, settings, files or date.
using System.ComponentModel;
using System.Windows.Forms;

namespace LicenseControlLib
{
    public enum LICENSESIMOPERATION
    {
        PSLICENSE_INITSIM,
        PSLICENSE_ENDSIM
    }

    public enum PREDATOR_PRODUCT
    {
        PRODUCT_DNC,
        PRODUCT_PDM
    }

    public enum PSLICENSE_ERRORCODE
    {
        PSLICENSEERR_NONE,
        PSLICENSEERR_NOLICENSE
    }
}

namespace AxLicenseControlLib
{
    using LicenseControlLib;

    public class AxLicenseActiveXControl : Control, ISupportInitialize
    {
        public AxHost.State OcxState { get; set; }

        /// <summary>No licence server is reached; the product and family stay unset.</summary>
        public PREDATOR_PRODUCT product { get; private set; } = (PREDATOR_PRODUCT)(-1);

        public int Family { get; private set; } = -1;

        public PSLICENSE_ERRORCODE Op(LICENSESIMOPERATION operation, PREDATOR_PRODUCT product, int value1, int value2)
        {
            if (operation == LICENSESIMOPERATION.PSLICENSE_INITSIM)
                return PSLICENSE_ERRORCODE.PSLICENSEERR_NOLICENSE;
            return PSLICENSE_ERRORCODE.PSLICENSEERR_NONE;
        }

        public void BeginInit() { }

        public void EndInit() { }
    }
}
