/*
 * Main window of a file viewer that can show images, DICOM X-rays, media, PDF, Office, CAD and
 * Visio files. Each constructor first runs an integrity check and a license check on
 * PrimeLicenseControl, and closes the form if they fail. Launch then prepares the VLC player, the
 * lookup tables, the pixel lists and a blank placeholder bitmap. A file reaches ReadAndDisplayFile
 * from OpenFile or from the file-path constructor; CategorizeFile sets picClass and X_I_or_V, and
 * one branch fills MainBox, the VLC control, the PDF viewer or WebView2 while resetting the state
 * of the other kinds. DICOM pixels stay in lists and are redrawn through 8- or 16-bit lookup
 * tables whenever the window is dragged or reset, and every displayed bitmap passes through
 * updateBMP. Printing, zoom and the video buttons branch on the same fields, and the window bounds
 * are saved to and restored from the current user's registry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;
using Vlc.DotNet.Forms;
using System.Security.Principal;
using Microsoft.Win32;
//
using GroupDocs.Viewer;
using GroupDocs.Viewer.Options;
using GroupDocs.Viewer.Forms;
using PdfiumViewer;
using Microsoft.Web.WebView2.WinForms;
using Microsoft.Web.WebView2.Core;





namespace PFileViewer
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public partial class MainForm : Form
    {
        //Licensing stuff
        private string Copyright = "Copyright © 1994 – 2026 Northwind Labs Ltd. All rights reserved. Version 12.0.3.36";
        
        /// <summary>
        /// Family codes accepted for PRODUCT_PDM. makeEnterpriseLists fills this list and
        /// ReadLicense reads it, so it stays null until makeEnterpriseLists has run.
        /// </summary>
        private List<int> PDMEnterpriseVals;
        /// <summary>
        /// Family codes accepted for PRODUCT_DNC. It is filled and read the same way as
        /// PDMEnterpriseVals.
        /// </summary>
        private List<int> DNCEnterpriseVals;
        /// <summary>
        /// These are writable fields, not constants. Their values feed the two allow-lists, and
        /// ReadLicense compares the control's Family against those lists, so changing a number here
        /// changes which licenses pass.
        /// </summary>
        private int SIMWRAPPER_FAMILY_PDM_ACCESS_ENTERPRISE_ADMIN = 10;
        private int SIMWRAPPER_FAMILY_PDM_ORACLE_ENTERPRISE_ADMIN = 11;
        private int SIMWRAPPER_FAMILY_PDM_SQL_ENTERPRISE_ADMIN = 12;
        private int SIMWRAPPER_FAMILY_PDM_ACCESS_ENTERPRISE_CLIENT = 13;
        private int SIMWRAPPER_FAMILY_PDM_ORACLE_ENTERPRISE_CLIENT = 14;
        private int SIMWRAPPER_FAMILY_PDM_SQL_ENTERPRISE_CLIENT = 15;
        /// <summary>
        /// The DNC family codes run from 40 to 67 and then from 83 to 96. The numeric suffix in
        /// each name does not follow the code order; for example, 0012 holds 83.
        /// </summary>
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0000 = 40;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0001 = 41;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0002 = 42;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0004 = 43;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0008 = 44;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0016 = 45;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0024 = 46;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0032 = 47;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0040 = 48;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0048 = 49;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0056 = 50;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0064 = 51;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0072 = 52;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0080 = 53;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0088 = 54;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0096 = 55;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0104 = 56;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0112 = 57;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0120 = 58;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0128 = 59;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0136 = 60;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0144 = 61;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0152 = 62;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0160 = 63;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0256 = 64;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0512 = 65;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP1024 = 66;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP2048 = 67;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0012 = 83;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0168 = 84;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0176 = 85;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0184 = 86;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0192 = 87;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0200 = 88;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0208 = 89;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0216 = 90;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0224 = 91;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0232 = 92;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0240 = 93;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP0248 = 94;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP4096 = 95;
        private int SIMWRAPPER_FAMILY_PDNC_DESKTOP8192 = 96;


        /// <summary>
        /// Builds both allow-lists from the fields above. It must run before ReadLicense: with a
        /// null list, Contains throws, the catch there records a failed check, and the constructor
        /// closes the form as unlicensed.
        /// </summary>
        private void makeEnterpriseLists()
        {
            // The six PDM codes, 10 through 15.
            PDMEnterpriseVals = new List<int>(new int[] {
                SIMWRAPPER_FAMILY_PDM_ACCESS_ENTERPRISE_ADMIN,
                SIMWRAPPER_FAMILY_PDM_ORACLE_ENTERPRISE_ADMIN,
                SIMWRAPPER_FAMILY_PDM_SQL_ENTERPRISE_ADMIN,
                SIMWRAPPER_FAMILY_PDM_ACCESS_ENTERPRISE_CLIENT,
                SIMWRAPPER_FAMILY_PDM_ORACLE_ENTERPRISE_CLIENT,
                SIMWRAPPER_FAMILY_PDM_SQL_ENTERPRISE_CLIENT
            });
            // The forty-two DNC codes, in field order rather than numeric order. Contains scans
            // the whole list, so the order does not change the result.
            DNCEnterpriseVals = new List<int>(new int[] {
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0000,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0001,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0002,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0004,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0008,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0016,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0024,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0032,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0040,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0048,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0056,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0064,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0072,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0080,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0088,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0096,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0104,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0112,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0120,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0128,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0136,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0144,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0152,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0160,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0256,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0512,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP1024,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP2048,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0012,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0168,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0176,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0184,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0192,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0200,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0208,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0216,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0224,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0232,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0240,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP0248,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP4096,
                SIMWRAPPER_FAMILY_PDNC_DESKTOP8192,
            });
        }

        /// <summary>
        /// Returns true if either product passes. DNC is tried first, and PDM is tried only when
        /// DNC fails. An attempt passes only when all three hold: INITSIM returns no error, the
        /// control reports the same product back, and its Family is in that product's list.
        /// </summary>
        private bool ReadLicense()
        {
            ///////// DNC //////////////////////////////
            bool bSimInitDNC = false;
            bool bSimInitPDM = false;
            // Both values are passed unchanged as the last two arguments of every Op call in this
            // method.
            int otherC = 12;
            int someOtherC = 0;

            // DNC first
            try
            {
                //Compare product version
                if (PrimeLicenseControl.Op(LicenseControlLib.LICENSESIMOPERATION.PSLICENSE_INITSIM,
                    LicenseControlLib.PREDATOR_PRODUCT.PRODUCT_DNC, otherC, someOtherC) ==
                    LicenseControlLib.PSLICENSE_ERRORCODE.PSLICENSEERR_NONE &&
                    PrimeLicenseControl.product == LicenseControlLib.PREDATOR_PRODUCT.PRODUCT_DNC &&
                    DNCEnterpriseVals.Contains(PrimeLicenseControl.Family))
                {
                    bSimInitDNC = true;
                }
                else
                {
                    bSimInitDNC = false;
                }
                // ENDSIM runs after the check whatever its outcome, closing what INITSIM opened.
                // If Op or a property read throws first, ENDSIM is skipped and the catch records a
                // failure.
                PrimeLicenseControl.Op(LicenseControlLib.LICENSESIMOPERATION.PSLICENSE_ENDSIM, LicenseControlLib.PREDATOR_PRODUCT.PRODUCT_DNC, otherC, someOtherC);
            }
            catch (Exception)
            {
                // Any exception, a null DNCEnterpriseVals included, counts as no DNC license
                // instead of escaping into the constructor.
                bSimInitDNC = false;
            }

            // A DNC pass returns before PDM is tried, so a machine holding both licenses is
            // accepted through DNC alone.
            if (bSimInitDNC == true)
            {
                return true;

            }

            ////////////        PDM  //////////////////
            try
            {
                //Compare product version
                if (PrimeLicenseControl.Op(LicenseControlLib.LICENSESIMOPERATION.PSLICENSE_INITSIM,
                LicenseControlLib.PREDATOR_PRODUCT.PRODUCT_PDM, otherC, someOtherC) ==
                LicenseControlLib.PSLICENSE_ERRORCODE.PSLICENSEERR_NONE &&
                PrimeLicenseControl.product == LicenseControlLib.PREDATOR_PRODUCT.PRODUCT_PDM &&
                PDMEnterpriseVals.Contains(PrimeLicenseControl.Family))
                {
                    bSimInitPDM = true;
                }
                else
                {
                    bSimInitPDM = false;
                }
                // Ends the PDM session, mirroring the DNC sequence above.
                PrimeLicenseControl.Op(LicenseControlLib.LICENSESIMOPERATION.PSLICENSE_ENDSIM, LicenseControlLib.PREDATOR_PRODUCT.PRODUCT_PDM, otherC, someOtherC);
            }
            catch
            {
                bSimInitPDM = false;
            }

            if (bSimInitPDM == true)
            {
                return true;
            }
            // Reached only when neither product passed; both constructors close the form on false.
            return false;
        }


        /// <summary>
        /// The user data folder is a fixed name under the temp folder, so every instance shares it.
        /// It goes in CreationProperties, with the default runtime and options, and the browser
        /// starts from them at once, so a Source set straight after, as the file-path constructor
        /// sets one, joins this start instead of starting a default browser that this one refuses.
        /// </summary>
        private async void InitializeAsync()
        {
            // GetTempPath follows the TMP and TEMP settings of the running account, so instances
            // under one account reuse the same profile folder. The properties are assigned before
            // EnsureCoreWebView2Async is called, so that call starts the browser with them.
            MainBrowser.CreationProperties = new CoreWebView2CreationProperties {
                UserDataFolder = Path.Combine(Path.GetTempPath(), "83038047-F09C-4A2B-81A8-57294AFC39AE") };
            // Because the method is async void and its caller does not await it, the constructor
            // finishes first. An exception here is raised on the UI synchronization context
            // instead of reaching the constructor.
            await MainBrowser.EnsureCoreWebView2Async();
        }

        //End of licensing





        // Enums to keep track of file type
        enum PictureClass { DCM, none, BMP, DIB, GIF, JPG, PNG, RLE, TIF, PDF, DOC, PPT,
            /// <summary>
            /// PictureClass is the exact format chosen by CategorizeFile. ThreeMF stands for .3mf,
            /// and VDWetc stands for every Visio extension.
            /// </summary>
            TXT, XLS, CSV, MP3, MP4, MOV, WAV, MPG, WMV, OGG, ThreeMF, IGS, DWG, DXF, HPGL, OBJ, PLT, STL, HTML, VDWetc };
        /// <summary>
        /// The coarse kind that selects the branch in ReadAndDisplayFile and in
        /// printToolStripMenuItem_Click.
        /// </summary>
        enum XrayImageVideoOrDoc { Xray, Image, Video, Doc, CAD, Visio, ThumbnailSource, none }
        /// <summary>
        /// Both fields start as none, and CategorizeFile overwrites them together on each load.
        /// </summary>
        XrayImageVideoOrDoc X_I_or_V = XrayImageVideoOrDoc.none;
        PictureClass picClass = PictureClass.none;
        /// <summary>
        /// Full path of the last file loaded. toolStripRestartVideo_Click replays it, and
        /// printGroupDoc reopens it for printing.
        /// </summary>
        private string currentFilePath = "";
        private string currentFileName = "";

        /// <summary>
        /// Reset to 1 by each of the four GroupDocs open methods.
        /// </summary>
        private int CurrentPage { get; set; } = 1;

        // The (not necessarily) unified bitmap image
        private Bitmap bmp
        {
            // Returns placeholder when the box is empty, so HandlePrinting and AdjustWindowLevel
            // get a bitmap instead of null. The cast relies on MainBox.Image holding a Bitmap,
            // which is the case for everything assigned through this property.
            get
            {
                if (MainBox.Image != null)
                    return (Bitmap)MainBox.Image;
                else
                    return placeholder;
            }

            // Assignment stores nothing in a field. It routes through updateBMP, which puts the
            // bitmap in MainBox and disposes the image it replaces.
            set
            {
                updateBMP(value);
            }
        }

        /// <summary>
        /// GroupDocs output sink for the HTML views. ReadAndDisplayFile makes a new one per load,
        /// and the view methods read its stream back into a string for WebView2.
        /// </summary>
        private GroupDocs.Viewer.Forms.UI.MemoryPageStreamFactory m_factory { get; set; }
        /// <summary>
        /// GroupDocs output sink for the PDF views. CADToPDF writes into it and then opens the PDF
        /// it holds.
        /// </summary>
        private FileStreamFactory m_ifactory { get; set; }
        /// <summary>
        /// Disposed at the start of the next ReadAndDisplayFile, so each viewer lives as long as
        /// its document is on screen.
        /// </summary>
        private GroupDocs.Viewer.Viewer MainGDViewer { get; set; } // to take GroupDoc type files and put them into the Memory Factory
        /// <summary>
        /// Non-null only after GetViewInfo has succeeded for the current file. The HTML view
        /// methods render nothing while it is null.
        /// </summary>
        private GroupDocs.Viewer.Results.ViewInfo m_ViewInfo { get; set; }

        /// <summary>
        /// Swaps the displayed bitmap on the UI thread and refreshes the Size and Bit Depth labels
        /// from it. A null argument would throw at the Width read, after MainBox.Image has already
        /// been cleared.
        /// </summary>
        private void updateBMP(Bitmap new_bmp)
        {
            // Invoke blocks until the UI thread has run the nested call, so the swap is finished
            // when the bmp setter returns.
            if (InvokeRequired)
                this.Invoke(new Action(() => updateBMP(new_bmp)));
            else
            {
                // The image replaced here is released, the shared placeholder aside.
                Image previous = MainBox.Image;
                // The new image goes in before the old one is disposed, so the box never holds a
                // disposed image.
                MainBox.Image = new_bmp;
                // Skipping the placeholder keeps the shared blank image usable. Skipping new_bmp
                // prevents disposing the image just assigned when the same bitmap is set twice.
                if (previous != null && previous != placeholder && previous != new_bmp)
                    previous.Dispose();
                // For the placeholder this prints Size: 100 X 100. That is why callers that
                // install the placeholder overwrite both labels straight afterwards.
                SizeLabel.Text = "Size: " + new_bmp.Width + " X " + new_bmp.Height;

                // BitDepthFromImage returns zero for pixel formats it does not list, and that zero
                // selects the message below.
                int newBMPColorDepth = BitDepthFromImage(new_bmp);
                if (newBMPColorDepth == 0)
                    BitDepthLabel.Text = "Could not detect Bit Depth";
                else
                    BitDepthLabel.Text = "Bit Depth: " + newBMPColorDepth;
            }

        }

        // DICOM variables
        private DicomDecoder dd;
        /// <summary>
        /// Raw 8-bit grayscale samples, one per pixel in row order. Window changes redraw from
        /// these lists, so adjusting the window never rereads the file.
        /// </summary>
        private List<byte> pixels8;
        /// <summary>
        /// Raw 16-bit grayscale samples, in row order.
        /// </summary>
        private List<ushort> pixels16;
        /// <summary>
        /// Interleaved color samples, three bytes per pixel in R, G, B order, which is the order
        /// CreateImage24 reads them in.
        /// </summary>
        private List<byte> pixels24;
        /// <summary>
        /// Dimensions from the decoder, or the size of the gray fallback when decoding fails. A
        /// non-DICOM load sets them to zero.
        /// </summary>
        private int imageWidth;
        private int imageHeight;
        /// <summary>
        /// Bits allocated per sample. ResetWL combines it with samplesPerPixel to choose the
        /// grayscale, color or 16-bit path.
        /// </summary>
        private int bitDepth;
        private int samplesPerPixel;
        /// <summary>
        /// Set true after a successful image, DICOM or thumbnail load; ViewDicomTags requires it.
        /// </summary>
        private bool imageOpened;
        /// <summary>
        /// The window centre and width as read from the file, or derived from the pixel range.
        /// ResetWL returns to these values, because dragging changes only the P-suffixed copies.
        /// </summary>
        private double winCentre;
        private double winWidth;
        private bool signedImage;
        /// <summary>
        /// Pixel extremes found during the last grayscale DICOM load, used to fill in a missing
        /// window.
        /// </summary>
        private int maxPixelValue;
        private int minPixelValue;
        /// <summary>
        /// White 100 by 100 bitmap shown whenever nothing is loaded. updateBMP does not dispose it,
        /// so one instance serves the whole session.
        /// </summary>
        private Bitmap placeholder;

        // Lookup tables and pixel data for window/level
        private byte[] lut8P;
        /// <summary>
        /// 65536 entries, one for every possible ushort value, so any 16-bit sample can be looked
        /// up safely.
        /// </summary>
        private byte[] lut16P;
        /// <summary>
        /// Set by SetParameters to the same list objects as pixels8, pixels16 or pixels24, not to
        /// copies of them.
        /// </summary>
        private List<byte> pix8P;
        private List<ushort> pix16P;
        private List<byte> pix24P;

        // Window/level graph
        private bool GraphIsOpen;
        /// <summary>
        /// The open window/level graph, if any. GraphIsOpen becomes true when the graph is shown
        /// and false when GraphClosed is called.
        /// </summary>
        private GraphForm G;

        //Variables for VLC
        private bool VLCFound = false;
        /// <summary>
        /// Folder expected to hold libvlc.dll. testVLC reads it from the registry, and the import
        /// menu replaces it.
        /// </summary>
        private string VLCPath = "";
        /// <summary>
        /// Created in code by SetVLC rather than the designer, and left null when VLC is not found.
        /// The media calls here check VLCFound before touching it.
        /// </summary>
        private Vlc.DotNet.Forms.VlcControl MainMediaPlayer;


        // Variables for Open
        private bool MayOpen = true;

        //Variables for Printing:
        private PrintDialog m_printDialog;
        /// <summary>
        /// Becomes true near the end of a constructor that got past verification and licensing; any
        /// early return leaves it false.
        /// </summary>
        public bool bool_initialized;

        
        /// <summary>
        /// Default constructor. InitializeComponent creates the license control that the checks
        /// use, Launch builds the viewer state, makeEnterpriseLists must come before ReadLicense,
        /// and WebView2 starts only after the license passes.
        /// </summary>
        public MainForm()
        {
            // This static switch makes any access to a control from a worker thread throw
            // InvalidOperationException, even outside the debugger. updateBMP and SetPagesInfoText
            // marshal through Invoke for that reason.
            CheckForIllegalCrossThreadCalls = true;
            this.AllowTransparency = true;

            // Must run first: the verification and license calls below use PrimeLicenseControl,
            // which exists only after this call.
            InitializeComponent();
            try
            {
                // The form is abandoned only when both checks fail; either one passing is enough.
                bool _bVerified = InternalVerificationTool.CheckPredatorInternalSignatureOCX("{D884BBEF-1A43-486C-B23B-FE7E9E2CB86B}"); //main PFA
                bool _bVerifiedPFV = InternalVerificationTool.CheckLIcenseControl(PrimeLicenseControl, 0 | 1);
                if (_bVerified == false && _bVerifiedPFV == false)
                {
                    // Close is called before the message, and the return then skips Launch and
                    // licensing, so none of the viewer state is built.
                    Close();
                    MessageBox.Show("Error 11985 - This application is corrupted. Contact support@northwind.example for assistance.");
                    return;
                }
            }
            catch (Exception e)
            {
                // A check that throws is treated the same as two failed checks.
                Close();
                MessageBox.Show("Error 11985 - This application is corrupted. Contact support@northwind.example for assistance.");
                return;
            }

            // Builds the VLC player, the lookup tables, the pixel lists and the placeholder before
            // any file can load.
            Launch();

            // Start Licensing

            makeEnterpriseLists();
            // False here means neither product passed.
            bool retval = ReadLicense();
            if(retval == false)
            {
                Close();
                System.Windows.Forms.MessageBox.Show("Northwind File Viewer requires an Enterprise License for either Northwind DNC or Northwind PDM.");
                return;
            }// if License is bad, Close then return, NEVER Dispose().
            // Started without awaiting, so the constructor finishes while WebView2 is still
            // starting up.
            InitializeAsync();
            // End of Licensing
            bool_initialized = true;

        }   // End of MainForm()


         
        /// <summary>
        /// Constructor for opening a single file directly. It runs the same checks as the default
        /// constructor, then locks out further opening and loads FilePath at once, before the form
        /// is shown.
        /// </summary>
        public MainForm(string FilePath)
        {
            CheckForIllegalCrossThreadCalls = true;
            this.AllowTransparency = true;
            InitializeComponent();
            try
            {
                bool _bVerified = InternalVerificationTool.CheckPredatorInternalSignatureOCX("{D884BBEF-1A43-486C-B23B-FE7E9E2CB86B}"); //main PFA
                bool _bVerifiedPFV = InternalVerificationTool.CheckLIcenseControl(PrimeLicenseControl, 0 | 1);
                if (_bVerified == false && _bVerifiedPFV == false)
                {
                    Close();
                    MessageBox.Show("Error 11985 - This application is corrupted. Contact support@northwind.example for assistance.");
                    return;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error 11985 - This application is corrupted. Contact support@northwind.example for assistance.");
                return;
            }

            Launch();

            // Start Licensing

            makeEnterpriseLists();
            bool retval = ReadLicense();
            if (retval == false)
            {
                Close();
                System.Windows.Forms.MessageBox.Show("Northwind File Viewer requires an Enterprise License for either Northwind DNC or Northwind PDM.");
                return;
            }// if License is bad, Close then return, NEVER Dispose().
            // Started before the load below, so the document branch may set MainBrowser.Source
            // while the browser core is still being created.
            InitializeAsync();
            // End of Licensing
            DisableOpening();
            // Set before the file load, so a failed load still leaves the form counted as
            // initialized.
            bool_initialized = true;

            // Now do the actual opening stuff

            string fileName = Path.GetFileName(FilePath);
            try
            {
                // Errors from this first load are reported, and the window stays open.
                ReadAndDisplayFile(FilePath, fileName);
            }
            catch
            {
                // Catches exceptions that escape ReadAndDisplayFile, such as a 3MF file that is
                // not a zip archive.
                System.Windows.Forms.MessageBox.Show("Error: this file is corrupted or not in a supported format.");
            }

        }

        /// <summary>
        /// One-time setup shared by both constructors. It also puts each optional group of toolbar
        /// items into its hidden state, and later loads show the groups they need.
        /// </summary>
        private void Launch()
        {
            // I need to catch a missing DLL, this has to happen before any
            // form shows up.
            SetVLC();
            // Hide print by default
            printToolStripMenuItem.Visible = false;
            
            // Sized to cover every 8-bit and every 16-bit sample value. ComputeLookUpTable8 and
            // ComputeLookUpTable16 fill them completely, so no lookup can go out of range.
            lut8P = new byte[256];
            lut16P = new byte[65536];
            // DICOM Stuff
            dd = new DicomDecoder();
            // The lists start empty rather than null, so the Clear calls in ReadAndDisplayFile and
            // FormClosing work before any DICOM file has loaded.
            pixels8 = new List<byte>();
            pixels16 = new List<ushort>();
            pixels24 = new List<byte>();
            imageOpened = false;
            signedImage = false;
            // Max starts at 0 and min at 0xFFFF, the inverted extremes, so any real sample
            // replaces them. The DICOM loader overwrites both with Min and Max in any case.
            maxPixelValue = 0x0;
            minPixelValue = 0xFFFF;

            // Get PlaceHolder
            placeholder = new Bitmap(100, 100);
            // A new Bitmap starts transparent black, so it is cleared to white explicitly. The
            // Graphics object is disposed as soon as the clear is done.
            Graphics g = Graphics.FromImage(placeholder);
            g.Clear(Color.White);
            g.Dispose();
            // Get Placeholder^

            pix8P = new List<byte>();
            pix16P = new List<ushort>();
            pix24P = new List<byte>();
            // The full 16-bit span serves as the starting window until the first DICOM file sets
            // real values.
            winMinP = 0;
            winMaxP = 0xFFFF;
            // Initial drag sensitivities. AdjustWindowLevel recomputes both from the current width
            // on every mouse move.
            changeValWidthP = 0.5;
            changeValCentreP = 20;
            rightMouseDownP = false;
            ptWLDownP = new Point();
            imageAvailableP = false;

            // ImageBox option that keeps a selection inside the image bounds.
            MainBox.LimitSelectionToImage = true;
            GraphIsOpen = false;

            // Put Copyright at Bottom of window
            CopyrightLabel.Text = Copyright;

            SetVideoVisibility(false); // VLC-VIDEO Everything is hidden until it is needed
            MainBrowser.Visible = false;
            // The import writes to HKEY_LOCAL_MACHINE, which a non-elevated process usually cannot
            // write to.
            importVLCMediaPlayerToolStripMenuItem.Visible = isElevated();  // Only display this option if Elevated

            // The DICOM and zoom controls start hidden; ReadAndDisplayFile turns on the groups
            // that suit the loaded kind.
            SetDICOMVisibility(false);
            SetZoomVisibility(false);

        } // End of Launch()

        /// <summary>
        /// Blocks later opens in three ways: the menu item is disabled, the toolbar button is
        /// hidden, and OpenFile refuses while MayOpen is false.
        /// </summary>
        private void DisableOpening()
        {
            MayOpen = false;
            openToolStripMenuItem.Enabled = false;
            toolStripOpen.Visible = false;
        }

        /// <summary>
        /// Shows the file dialog and hands the chosen file to ReadAndDisplayFile. Any exception
        /// from the load is caught here: the cursor is restored and a generic error is shown.
        /// </summary>
        private void OpenFile()
        {
            if (MayOpen == false)
            {
                System.Windows.Forms.MessageBox.Show("Opening new files is currently prohibited.");
                return;
            }

            // Closes the graph of the previous image before a new file loads.
            if (GraphIsOpen && G != null)
                G.Close();

            try
            {
                // create OpenFileDialog object
                OpenFileDialog choofdlog = new OpenFileDialog();

                // filter for file extension types
                if (VLCFound == true)
                    choofdlog.Filter = "All Files (*.*)|*.*|"
                         + "All Supported Files "
                         + "(*.hpgl;*.plt;*.stl;*.obj;*.dxf;*.dwg;*.igs;*.iges;*.3mf;" // CAD
                         + "*.bmp;*.dib;*.rle;*.tif;*.tiff;*.gif;*.jpg;*.jpeg;*.png;*.dcm;" // images
                         + "*.mp3;*.mp4;*.mov;*.wav;*.wmv;*.mpg;*.ogg;" //Multimedia
                         + "*.pps;*.ppsm;*.ppsx;*.ppt;*.pptm;*.pptx;*.vdw;*.vdx;*.vsd;*.vsdm;*.vsdx;*.vss;*.vssm;*.vssx;*.vst;*.pdf;*.html;" // Ppt and vsd 
                         + "*.xls;*.xlsx;*.csv;*.txt;*.doc;*.docx;*.rtf;*.odt)" // Microsoft Documents and txt
                         + "|*.hpgl;*.plt;*.stl;*.obj;*.dxf;*.dwg;*.igs;*.iges;*.3mf;" // CAD
                         +"*.bmp;*.dib;*.rle;*.tif;*.tiff;*.gif;*.jpg;*.jpeg;*.png;*.dcm;" // images
                         + "*.mp3;*.mp4;*.mov;*.wav;*.wmv;*.mpg;*.ogg;" //Multimedia
                         +"*.pps;*.ppsm;*.ppsx;*.ppt;*.pptm;*.pptx;*.vdw;*.vdx;*.vsd;*.vsdm;*.vsdx;*.vss;*.vssm;*.vssx;*.vst;*.pdf;*.html;"
                         +"*.xls;*.xlsx;*.csv;*.txt;*.doc;*.docx;*.rtf;*.odt"
                         +"|CAD Files (*.hpgl;*.plt;*.stl;*.obj;*.dxf;*.dwg;*.igs;*.iges;*.3mf)"
                         + "|*.hpgl;*.plt;*.stl;*.obj;*.dxf;*.dwg;*.igs;*.iges;*.3mf"
                        + "|Image Files (*.bmp;*.dib;*.rle;*.tif;*.tiff;*.gif;*.jpg;*.jpeg;*.png;*.dcm)|*.bmp;*.dib;*.rle;*.tif;*.tiff;*.gif;*.jpg;*.jpeg;*.png"
                        + "|Multimedia Files (*.mp3;*.mp4;*.mov;*.wav;*.wmv;*.mpg;*.ogg)|*.mp3;*.mp4;*.mov;*.wav;*.wmv;*.mpg;*.ogg"
                        + "|Presentation Files (*.pps;*.ppsm;*.ppsx;*.ppt;*.pptm;*.pptx;*.vdw;*.vdx;*.vsd;*.vsdm;*.vsdx;*.vss;*.vssm;*.vssx;*.vst;*.pdf;*.html)|*.pps;*.ppsm;*.ppsx;*.ppt;*.pptm;*.pptx;*.vdw;*.vdx;*.vsd;*.vsdm;*.vsdx;*.vss;*.vssm;*.vssx;*.vst;*.pdf;*.html"
                        + "|Spreadsheet Files (*.xls;*.xlsx;*csv)|*.xls;*.xlsx;*.csv"
                        + "|Word Processing Files (*.txt;*.doc;*.docx;*.rtf;*.odt)|*.txt;*.doc;*.docx;*.rtf;*.odt"
                        + "|3MF Files (*.3mf)|*.3mf"
                        + "|Bitmap Files (*.bmp;*.dib;*.rle)|*.bmp;*.dib;*.rle"
                        + "|DWG Files (*.dwg)|*.dwg"
                        + "|DXF Files (*.dxf)|*.dxf"
                        + "|GIF Files (*.gif)|*.gif"
                        + "|HPGL Files (*.hpgl)|*.hpgl"
                        + "|HTML Files(*.htm;*.html)|*.htm;*.html"
                        + "|IGS Files (*.iges;*.igs)|*.iges;*.igs"
                        + "|JPEG Files(*.jpg;*jpeg)|*.jpg;*jpeg"
                        + "|Microsoft Excel Files (*.xlsx;*.xls;*.csv)|*.xlsx;*.xls;*.csv"
                        + "|Microsoft Powerpoint Files (*.pps;*.ppsm;*.ppsx;*.ppt;*.pptm;*.pptx)|*.pps;*.ppsm;*.ppsx;*.ppt;*.pptm;*.pptx"
                        + "|Microsoft Visio Files (*.vdw;*.vdx;*.vsd;*.vsdm;*.vsdx;*.vss;*.vssm;*.vssx;*.vst)|*.vdw;*.vdx;*.vsd;*.vsdm;*.vsdx;*.vss;*.vssm;*.vssx;*.vst"
                        + "|Microsoft Word Files (*.docx;*.doc)|*.docx;*.doc"
                        + "|OBJ Files (*.obj)|*.obj"
                        + "|ODT Files (*.odt)|*.odt"
                        + "|PDF Files (*.pdf)|*.pdf"
                        + "|PLT Files (*.plt)|*.plt"
                        + "|PNG Files(*.png)|*.png"
                        + "|RTF Files (*.rtf)|*.rtf"
                        + "|STL Files (*.stl)|*.stl"
                        + "|Text Files (*.txt)|*.txt"
                        + "|TIFF Files(*.tif;*.tiff)|*.tif;*.tiff"
                        + "|X-Ray / DICOM Files (*.dcm)|*.dcm";
                else
                    choofdlog.Filter = "All Files (*.*)|*.*|"
                        + "All Supported Files "
                         + "(*.hpgl;*.plt;*.stl;*.obj;*.dxf;*.dwg;*.igs;*.iges;*.3mf;" // CAD
                         + "*.bmp;*.dib;*.rle;*.tif;*.tiff;*.gif;*.jpg;*.jpeg;*.png;*.dcm;" // images
                         + "*.mp3;*.mp4;*.mov;*.wav;*.wmv;*.mpg;*.ogg;" //Multimedia
                         + "*.pps;*.ppsm;*.ppsx;*.ppt;*.pptm;*.pptx;*.vdw;*.vdx;*.vsd;*.vsdm;*.vsdx;*.vss;*.vssm;*.vssx;*.vst;*.pdf;*.html;" // Ppt and vsd 
                         + "*.xls;*.xlsx;*.csv;*.txt;*.doc;*.docx;*.rtf;*.odt)" // Microsoft Documents and txt
                         + "|*.hpgl;*.plt;*.stl;*.obj;*.dxf;*.dwg;*.igs;*.iges;*.3mf;" // CAD
                         + "*.bmp;*.dib;*.rle;*.tif;*.tiff;*.gif;*.jpg;*.jpeg;*.png;*.dcm;" // images
                         + "*.mp3;*.mp4;*.mov;*.wav;*.wmv;*.mpg;*.ogg;" //Multimedia
                         + "*.pps;*.ppsm;*.ppsx;*.ppt;*.pptm;*.pptx;*.vdw;*.vdx;*.vsd;*.vsdm;*.vsdx;*.vss;*.vssm;*.vssx;*.vst;*.pdf;*.html;"
                         + "*.xls;*.xlsx;*.csv;*.txt;*.doc;*.docx;*.rtf;*.odt"
                        + "|CAD Files (*.hpgl;*.plt;*.stl;*.obj;*.dxf;*.dwg;*.igs;*.iges;*.3mf)"
                        + "|*.hpgl;*.plt;*.stl;*.obj;*.dxf;*.dwg;*.igs;*.iges;*.3mf"
                       + "|Image Files (*.bmp;*.dib;*.rle;*.tif;*.tiff;*.gif;*.jpg;*.jpeg;*.png;*.dcm)|*.bmp;*.dib;*.rle;*.tif;*.tiff;*.gif;*.jpg;*.jpeg;*.png"
                       + "|Multimedia Files (*.mp3;*.mp4;*.mov;*.wav;*.wmv;*.mpg;*.ogg)|*.mp3;*.mp4;*.mov;*.wav;*.wmv;*.mpg;*.ogg"
                       + "|Presentation Files (*.pps;*.ppsm;*.ppsx;*.ppt;*.pptm;*.pptx;*.vdw;*.vdx;*.vsd;*.vsdm;*.vsdx;*.vss;*.vssm;*.vssx;*.vst;*.pdf;*.html)|*.pps;*.ppsm;*.ppsx;*.ppt;*.pptm;*.pptx;*.vdw;*.vdx;*.vsd;*.vsdm;*.vsdx;*.vss;*.vssm;*.vssx;*.vst;*.pdf;*.html"
                       + "|Spreadsheet Files (*.xls;*.xlsx;*.csv)|*.xls;*.xlsx;*.csv"
                       + "|Word Processing Files (*.txt;*.doc;*.docx;*.rtf;*.odt)|*.txt;*.doc;*.docx;*.rtf;*.odt"
                       + "|3MF Files (*.3mf)|*.3mf"
                       + "|Bitmap Files (*.bmp;*.dib;*.rle)|*.bmp;*.dib;*.rle"
                       + "|DWG Files (*.dwg)|*.dwg"
                       + "|DXF Files (*.dxf)|*.dxf"
                       + "|GIF Files (*.gif)|*.gif"
                       + "|HPGL Files (*.hpgl)|*.hpgl"
                       + "|HTML Files(*.htm;*.html)|*.htm;*.html"
                       + "|IGS Files (*.iges;*.igs)|*.iges;*.igs"
                       + "|JPEG Files(*.jpg;*jpeg)|*.jpg;*jpeg"
                       + "|Microsoft Excel Files (*.xlsx;*.xls;*.csv)|*.xlsx;*.xls;*.csv"
                       + "|Microsoft Powerpoint Files (*.pps;*.ppsm;*.ppsx;*.ppt;*.pptm;*.pptx)|*.pps;*.ppsm;*.ppsx;*.ppt;*.pptm;*.pptx"
                       + "|Microsoft Visio Files (*.vdw;*.vdx;*.vsd;*.vsdm;*.vsdx;*.vss;*.vssm;*.vssx;*.vst)|*.vdw;*.vdx;*.vsd;*.vsdm;*.vsdx;*.vss;*.vssm;*.vssx;*.vst"
                       + "|Microsoft Word Files (*.docx;*.doc)|*.docx;*.doc"
                       + "|OBJ Files (*.obj)|*.obj"
                       + "|ODT Files (*.odt)|*.odt"
                       + "|PDF Files (*.pdf)|*.pdf"
                       + "|PLT Files (*.plt)|*.plt"
                       + "|PNG Files(*.png)|*.png"
                       + "|RTF Files (*.rtf)|*.rtf"
                       + "|STL Files (*.stl)|*.stl"
                       + "|Text Files (*.txt)|*.txt"
                       + "|TIFF Files(*.tif;*.tiff)|*.tif;*.tiff"
                       + "|X-Ray / DICOM Files (*.dcm)|*.dcm";

                // The Filter built above is a bar-separated list of label and pattern pairs. Both
                // branches list the media patterns, so media files can be picked even without VLC;
                // the video branch of ReadAndDisplayFile then reports the missing player.
                if (choofdlog.ShowDialog() == DialogResult.OK)
                {
                    // FileDialog's FileOk event is always raised on the UI thread so no Invoke is needed here.
                    if (choofdlog.FileName.Length > 0)
                    {
                        // Wait cursor for the duration of the load. If the load throws, the catch
                        // below resets the cursor instead of the line after the call.
                        this.Cursor = Cursors.WaitCursor;

                        ReadAndDisplayFile(choofdlog.FileName, choofdlog.SafeFileName);

                        this.Cursor = Cursors.Default;
                    }
                }

                if (choofdlog != null)
                    choofdlog.Dispose();
            }
            catch (Exception f) { this.Cursor = Cursors.Default; System.Windows.Forms.MessageBox.Show("Error: this file is corrupted or not in a supported format."); }
        }


        /// <summary>
        /// Maps the extension to picClass and X_I_or_V by exact string comparison, and the first
        /// matching branch wins. Only all-lowercase or all-uppercase spellings match, so .Png or
        /// .Jpeg falls to the final else and is reported as unsupported.
        /// </summary>
        private void CategorizeFile(string fileName)
        {
            string extension = Path.GetExtension(fileName);
            // GetExtension keeps the leading dot; for example, scan.DCM gives .DCM, which is why
            // every comparison includes the dot.
            if ((extension == ".dcm") || (extension == ".DCM"))
            {
                picClass = PictureClass.DCM;
                X_I_or_V = XrayImageVideoOrDoc.Xray;
            }
            else if ((extension == ".png") || (extension == ".PNG"))
            {
                picClass = PictureClass.PNG;
                X_I_or_V = XrayImageVideoOrDoc.Image;
            }
            else if ((extension == ".bmp") || (extension == ".BMP"))
            {
                picClass = PictureClass.BMP;
                X_I_or_V = XrayImageVideoOrDoc.Image;
            }
            else if ((extension == ".dib") || (extension == ".DIB"))
            {
                picClass = PictureClass.DIB;
                X_I_or_V = XrayImageVideoOrDoc.Image;
            }
            else if ((extension == ".gif") || (extension == ".GIF"))
            {
                picClass = PictureClass.GIF;
                X_I_or_V = XrayImageVideoOrDoc.Image;
            }
            else if ((extension == ".jpg") || (extension == ".JPG") || (extension == ".jpeg") || (extension == ".JPEG"))
            {
                picClass = PictureClass.JPG;
                X_I_or_V = XrayImageVideoOrDoc.Image;
            }
            else if ((extension == ".png") || (extension == ".PNG"))
            {
                picClass = PictureClass.PNG;
                X_I_or_V = XrayImageVideoOrDoc.Image;
            }
            else if ((extension == ".rle") || (extension == ".RLE"))
            {
                picClass = PictureClass.RLE;
                X_I_or_V = XrayImageVideoOrDoc.Image;
            }
            else if ((extension == ".tif") || (extension == ".TIF") || (extension == ".tiff") || (extension == ".TIFF"))
            {
                picClass = PictureClass.TIF;
                X_I_or_V = XrayImageVideoOrDoc.Image;
            }
            else if ((extension == ".mp3") || (extension == ".MP3"))
            {
                // Audio formats also use the Video kind, so they play in the VLC control.
                picClass = PictureClass.MP3;
                X_I_or_V = XrayImageVideoOrDoc.Video;
            }
            else if ((extension == ".mp4") || (extension == ".MP4"))
            {
                picClass = PictureClass.MP4;  // MP3 is the audio only version
                X_I_or_V = XrayImageVideoOrDoc.Video;
            }
            else if ((extension == ".mov") || (extension == ".MOV"))
            {
                picClass = PictureClass.MOV;
                X_I_or_V = XrayImageVideoOrDoc.Video;
            }
            else if ((extension == ".wav") || (extension == ".WAV"))
            {
                picClass = PictureClass.WAV;
                X_I_or_V = XrayImageVideoOrDoc.Video;
            }
            else if ((extension == ".mpg") || (extension == ".MPG"))
            {
                picClass = PictureClass.MPG;
                X_I_or_V = XrayImageVideoOrDoc.Video;
            }
            else if ((extension == ".wmv") || (extension == ".WMV"))
            {
                picClass = PictureClass.WMV;
                X_I_or_V = XrayImageVideoOrDoc.Video;
            }
            else if ((extension == ".ogg") || (extension == ".OGG"))
            {
                picClass = PictureClass.OGG;
                X_I_or_V = XrayImageVideoOrDoc.Video;
            }
            else if ((extension == ".3mf") || (extension == ".3MF"))
            {
                picClass = PictureClass.ThreeMF;
                X_I_or_V = XrayImageVideoOrDoc.ThumbnailSource;  // Draw the thumbnail if it exists
            }
            else if ((extension == ".pdf") || (extension == ".PDF"))
            {
                picClass = PictureClass.PDF;
                X_I_or_V = XrayImageVideoOrDoc.Doc;
            }
            else if ((extension == ".htm") || (extension == ".HTM") || (extension == ".html") || (extension == ".HTML"))
            {
                // HTML is the only Doc format without a dedicated opener. It reaches the final
                // else in ReadAndDisplayFile and loads straight into WebView2.
                picClass = PictureClass.HTML;
                X_I_or_V = XrayImageVideoOrDoc.Doc;
            }
            else if ((extension == ".doc") || (extension == ".DOC") || (extension == ".docx") || (extension == ".DOCX") || (extension == ".rtf") || (extension == ".RTF") || (extension == ".odt") || (extension == ".ODT"))
            {
                // Word, RTF and ODT all map to DOC, and TXT shares its branch in
                // ReadAndDisplayFile, so all of them render through OpenWordDoc.
                picClass = PictureClass.DOC;
                X_I_or_V = XrayImageVideoOrDoc.Doc;
            }
            else if ((extension == ".ppt") || (extension == ".PPT") || (extension == ".pptm") || (extension == ".PPTM") || (extension == ".pptx") || (extension == ".PPTX")
                || (extension == ".pps") || (extension == ".PPS") || (extension == ".ppsm") || (extension == ".PPSM") || (extension == ".ppsx") || (extension == ".PPSX"))
            {
                picClass = PictureClass.PPT;
                X_I_or_V = XrayImageVideoOrDoc.Doc;
            }

            else if ((extension == ".txt") || (extension == ".TXT"))
            {
                picClass = PictureClass.TXT;
                X_I_or_V = XrayImageVideoOrDoc.Doc;
            }
            else if ((extension == ".xls") || (extension == ".XLS") || (extension == ".xlsx") || (extension == ".XLSX"))
            {
                // XLS and CSV both go to OpenSpreadSheet.
                picClass = PictureClass.XLS;
                X_I_or_V = XrayImageVideoOrDoc.Doc;
            }
            else if ((extension == ".csv") || (extension == ".CSV"))
            {
                picClass = PictureClass.CSV;
                X_I_or_V = XrayImageVideoOrDoc.Doc;
            }
            else if ((extension == ".hpgl") || (extension == ".HPGL"))
            {
                // The CAD formats and Visio both end up in OpenCADFile, which renders them to PDF
                // for the PDF viewer.
                picClass = PictureClass.HPGL;
                X_I_or_V = XrayImageVideoOrDoc.CAD;
            }
            else if ((extension == ".plt") || (extension == ".PLT"))
            {
                picClass = PictureClass.PLT;
                X_I_or_V = XrayImageVideoOrDoc.CAD;
            }
            else if ((extension == ".stl") || (extension == ".STL"))
            {
                picClass = PictureClass.STL;
                X_I_or_V = XrayImageVideoOrDoc.CAD;
            }
            else if ((extension == ".obj") || (extension == ".OBJ"))
            {
                picClass = PictureClass.OBJ;
                X_I_or_V = XrayImageVideoOrDoc.CAD;
            }
            else if ((extension == ".dxf") || (extension == ".DXF"))
            {
                picClass = PictureClass.DXF;
                X_I_or_V = XrayImageVideoOrDoc.CAD;
            }
            else if ((extension == ".dwg") || (extension == ".DWG"))
            {
                picClass = PictureClass.DWG;
                X_I_or_V = XrayImageVideoOrDoc.CAD;
            }
            else if ((extension == ".igs") || (extension == ".IGS") || (extension == ".iges") || (extension == ".IGES"))
            {
                picClass = PictureClass.IGS;
                X_I_or_V = XrayImageVideoOrDoc.CAD;
            }
            else if ((extension == ".vdw") || (extension == ".VDW") || (extension == ".vdx") || (extension == ".VDX")
                || (extension == ".vsd") || (extension == ".VSD") || (extension == ".vsdm") || (extension == ".VSDM")
                || (extension == ".vsdx") || (extension == ".VSDX") || (extension == ".vss") || (extension == ".VSS")
                || (extension == ".vssm") || (extension == ".VSSM") || (extension == ".vssx") || (extension == ".VSSX")
                || (extension == ".vst") || (extension == ".VST"))
            {
                picClass = PictureClass.VDWetc;  // Visio files
                X_I_or_V = XrayImageVideoOrDoc.Visio;
            }

            else
            {
                // Anything unrecognized, including a path with no extension.
                picClass = PictureClass.none;
                X_I_or_V = XrayImageVideoOrDoc.none;
            }

        }

        /// <summary>
        /// Central loader: it clears the previous document's GroupDocs state, classifies the file,
        /// then runs one branch per kind. Each branch resets the state of the other kinds, hides
        /// the controls it does not use, and decides whether Print is offered. Exceptions not
        /// caught inside a branch reach the caller, which is OpenFile or the file-path constructor.
        /// </summary>
        private void ReadAndDisplayFile(string fileName, string fileNameOnly)
        {
            // Hide print by default
            printToolStripMenuItem.Visible = false;

            // Wipe out the page in WebView2
            MainBrowser.Source = new Uri("about:blank");
            // Blanking the browser first means a failed load below leaves an empty page instead of
            // the previous document.
            MainBrowser.Refresh();

            //then do GD stuff
            if (MainGDViewer != null) MainGDViewer.Dispose();
            // Clearing the view info makes the new file start uninspected; the HTML view methods
            // render only once GetViewInfo has set it again.
            if (m_ViewInfo != null) m_ViewInfo = null;
            // Releases the previous factory's page stream before a new factory replaces it.
            if (m_factory != null) m_factory.Stream.Dispose();


            // New sinks for each file, so each document's output is written into new factory
            // objects.
            m_factory = new GroupDocs.Viewer.Forms.UI.MemoryPageStreamFactory();
            m_ifactory = new FileStreamFactory();

            // Find the type of File
            CategorizeFile(fileName); // Set picClass and X_I_or_V

            // Recorded before any branch runs, so Restart and GroupDocs printing refer to this
            // file even when its display fails.
            currentFilePath = fileName;
            currentFileName = fileNameOnly;

            // OK, at this point, we know what file it is, now do all the work:
            if (X_I_or_V == XrayImageVideoOrDoc.Xray)
            {
                SetDICOMVisibility(true);
                SetVideoVisibility(false);
                MainMediaPlayer_SafeStop();  // This one has to stop
                MainBrowser.Visible = false;
                turnPDFOff();
                SetZoomVisibility(true);

                // This call fills the labels, the title and the image itself. Print is offered
                // afterwards even when the decoder fell back to the gray image.
                ReadAndDisplayDicomFile(fileName, fileNameOnly);

                printToolStripMenuItem.Visible = true;

            }
            else if (X_I_or_V == XrayImageVideoOrDoc.Image)
            {
                //First try using .NET:
                try
                {
                    // Image.FromFile keeps the file open until the image is disposed. updateBMP
                    // disposes it when the next image replaces it, which releases the file.
                    Image img = Image.FromFile(fileName);
                    // A result that is not a Bitmap fails this cast and lands in the catch, with
                    // the same message as a corrupt file.
                    bmp = (Bitmap)img;
                    imageOpened = true;
                    MainBox.ZoomToFit();
                    this.Text = "Northwind File Viewer: " + fileNameOnly;
                    SetZoomVisibility(true);
                    printToolStripMenuItem.Visible = true;
                }
                catch (Exception)
                {
                    System.Windows.Forms.MessageBox.Show("This file is corrupted or not an image.");
                    bmp = placeholder;
                    SizeLabel.Text = "Size: ";
                    BitDepthLabel.Text = "Bit Depth: ";
                    SetZoomVisibility(false);
                    printToolStripMenuItem.Visible = false;
                }
                // Wipes the DICOM state left by an earlier X-ray: its sample lists are emptied and
                // the window fields are set to zero.
                pixels8.Clear(); pixels16.Clear(); pixels24.Clear(); samplesPerPixel = 1; imageWidth = 0; imageHeight = 0;
                bitDepth = 0; winCentre = 0; winWidth = 0; samplesPerPixel = 0; winMinP = 0; winMaxP = 0; winCentreP = 0;
                winWidthP = 0; winWidthBy2P = 0;
                SetDICOMVisibility(false);
                SetVideoVisibility(false);
                // With the window fields now zero, ResetValues writes width 0, level 0, min 0 and
                // max 0 to the hidden status labels.
                ResetValues();
                MainMediaPlayer_SafeStop();  // Stop the video in case this is a video -> image transition
                turnPDFOff();
                MainBrowser.Source = new Uri("about:blank");
                MainBrowser.Visible = false;
            }
            else if (X_I_or_V == XrayImageVideoOrDoc.Video)
            {
                // First wipe image stuff
                SetZoomVisibility(false);
                pixels8.Clear(); 
                pixels16.Clear(); 
                pixels24.Clear(); 
                samplesPerPixel = 1; 
                imageWidth = 0; 
                imageHeight = 0;
                bitDepth = 0; 
                winCentre = 0; 
                winWidth = 0; 
                samplesPerPixel = 0; 
                winMinP = 0; 
                winMaxP = 0; 
                winCentreP = 0;
                winWidthP = 0; 
                winWidthBy2P = 0;
                SetDICOMVisibility(false);
                ResetValues();
                // Installing the placeholder frees the last still image, because updateBMP
                // disposes whatever it replaces.
                bmp = placeholder;
                SizeLabel.Text = "Size: ";
                BitDepthLabel.Text = "Bit Depth: ";
                MainBrowser.Source = new Uri("about:blank");
                MainBrowser.Visible = false;
                turnPDFOff();
                printToolStripMenuItem.Visible = false; // no printing when video is playing

                // Then do Video stuff
                if (VLCFound == false)
                {
                    // Everything above has already been reset, so the window stays blank and no
                    // player is shown.
                    MessageBox.Show("VLC Media Player not found. Unable to play this file.");
                    return;
                }
                try
                {
                    // Shows the player and its buttons and raises the player above MainBox before
                    // playback starts.
                    SetVideoVisibility(true);
                    // new Uri needs an absolute path. A relative one throws UriFormatException,
                    // and the catch hides the player and says so.
                    MainMediaPlayer_SafePlay(new Uri(fileName));
                    this.Text = "Northwind File Viewer: " + fileNameOnly;
                }
                catch (Exception)
                {
                    SetVideoVisibility(false);
                    MessageBox.Show("Unable to play this file.");
                }
            }
            else if ((X_I_or_V == XrayImageVideoOrDoc.Doc) || (X_I_or_V == XrayImageVideoOrDoc.CAD) || (X_I_or_V == XrayImageVideoOrDoc.Visio))
            {
                // First wipe image stuff
                SetZoomVisibility(false);
                pixels8.Clear(); 
                pixels16.Clear(); 
                pixels24.Clear(); 
                samplesPerPixel = 1; 
                imageWidth = 0; 
                imageHeight = 0;
                bitDepth = 0; 
                winCentre = 0; 
                winWidth = 0; 
                samplesPerPixel = 0; 
                winMinP = 0; 
                winMaxP = 0; 
                winCentreP = 0;
                winWidthP = 0; 
                winWidthBy2P = 0;
                SetDICOMVisibility(false);
                MainMediaPlayer_SafeStop();
                SetVideoVisibility(false);
                ResetValues();
                turnPDFOff();

                bmp = placeholder;
                SizeLabel.Text = "Size: ";
                BitDepthLabel.Text = "Bit Depth: ";
                MainBrowser.Visible = false;
                MainBrowser.Source = new Uri("about:blank");

                // The sub-branches are tested in order: PDF, Word and text, PowerPoint, CAD and
                // Visio by kind, then spreadsheets, with HTML left for the final else.
                if (picClass == PictureClass.PDF)
                {
                    SetZoomVisibility(true); //pdf-viewer
                    try
                    {
                        MainPDFViewer.Visible = true;
                        // PDFium reads the file directly here; GroupDocs is not involved for PDF.
                        MainPDFViewer.Document = PdfiumViewer.PdfDocument.Load(fileName);
                        MainPDFViewer.Renderer.MouseWheelMode = MouseWheelMode.Disabled;
                        // Zoom 1.0 is also the value the zoom-to-fit buttons restore while the PDF
                        // viewer is visible.
                        MainPDFViewer.Renderer.Zoom = 1.0f;
                        this.Text = "Northwind File Viewer: " + fileNameOnly;
                        printToolStripMenuItem.Visible = true;
                    }
                    catch (Exception)
                    {
                        System.Windows.Forms.MessageBox.Show("Error: Failed to open PDF file.");
                        MainPDFViewer.Visible = false;
                        printToolStripMenuItem.Visible = false;
                        SetZoomVisibility(false);

                    }
                }
                else if ((picClass == PictureClass.DOC) || (picClass == PictureClass.TXT))
                {
                    try
                    {
                        // OpenWordDoc catches its own errors and shows its own message, so this
                        // catch sees only what escapes that method.
                        printToolStripMenuItem.Visible = true;
                        MainBrowser.Visible = true;
                        OpenWordDoc(fileName);
                    }
                    catch (Exception f)
                    {
                        MainBrowser.Visible = false;
                        MainBrowser.Source = new Uri("about:blank");
                        System.Windows.Forms.MessageBox.Show("Unable to open this document");
                        printToolStripMenuItem.Visible = false;
                        //If there's an error, there may be nothing to print
                    }
                }
                else if (picClass == PictureClass.PPT)
                {
                    try
                    {
                        printToolStripMenuItem.Visible = true;
                        MainBrowser.Visible = true;
                        // OpenPowerPoint handles the exceptions that GroupDocs throws inside it,
                        // with its own message.
                        OpenPowerPoint(fileName);
                    }
                    catch (Exception f)
                    {
                        MainBrowser.Visible = false;
                        MainBrowser.Source = new Uri("about:blank");
                        System.Windows.Forms.MessageBox.Show("Unable to open this powerpoint, possible file corruption.");
                        printToolStripMenuItem.Visible = false;
                        //If there's an error, there may be nothing to print
                    }
                }
                else if ((X_I_or_V == XrayImageVideoOrDoc.CAD) || (X_I_or_V == XrayImageVideoOrDoc.Visio))
                {
                    // The zoom tools are shown because OpenCADFile displays its result in the PDF
                    // viewer.
                    SetZoomVisibility(true); //Cad-viwer
                    try
                    {
                        printToolStripMenuItem.Visible = true;
                        OpenCADFile(fileName, fileNameOnly);
                    }
                    catch (Exception f)
                    {
                        SetZoomVisibility(false);
                        printToolStripMenuItem.Visible = false;
                        //Print is useless if there is no file
                        showMeTheBug(f);
                        System.Windows.Forms.MessageBox.Show("Unable to open this model. Possible file corruption.");
                    }
                }
                else if ((picClass == PictureClass.XLS) || (picClass == PictureClass.CSV))
                {
                    try
                    {
                        printToolStripMenuItem.Visible = true;
                        MainBrowser.Visible = true;
                        OpenSpreadSheet(fileName);
                    }
                    catch (Exception f)
                    {
                        MainBrowser.Visible = false;
                        printToolStripMenuItem.Visible = false;
                        MainBrowser.Source = new Uri("about:blank");
                        System.Windows.Forms.MessageBox.Show("Unable to open this spreadsheet, possible file corruption.");
                    }
                }
                else // some other type of document
                {
                    try
                    {
                        printToolStripMenuItem.Visible = true;
                        MainBrowser.Visible = true;
                        // BringToFront keeps the browser above MainBox and the PDF viewer, which
                        // share its area.
                        MainBrowser.BringToFront();
                        // A Uri built from an absolute path is a file URI, so WebView2 loads the
                        // HTML file directly.
                        MainBrowser.Source = new Uri(fileName);
                        this.Text = "Northwind File Viewer: " + fileNameOnly;
                    }
                    catch (Exception f)
                    {
                        MainBrowser.Visible = false;
                        MainBrowser.Source = new Uri("about:blank");
                        printToolStripMenuItem.Visible = false;
                        System.Windows.Forms.MessageBox.Show("Unable to open this document. Possible file corruption.");
                    }
                }
            }
            else if (X_I_or_V == XrayImageVideoOrDoc.ThumbnailSource)  // Right now only .3mf goes here
            {
                SetZoomVisibility(true);
                pixels8.Clear(); 
                pixels16.Clear(); 
                pixels24.Clear(); 
                samplesPerPixel = 1; 
                imageWidth = 0; 
                imageHeight = 0;
                bitDepth = 0; 
                winCentre = 0; 
                winWidth = 0; 
                samplesPerPixel = 0; 
                winMinP = 0; 
                winMaxP = 0; 
                winCentreP = 0;
                winWidthP = 0; 
                winWidthBy2P = 0;
                SetDICOMVisibility(false);
                SetVideoVisibility(false);
                turnPDFOff();
                ResetValues();
                MainMediaPlayer_SafeStop();
                MainBrowser.Source = new Uri("about:blank");
                MainBrowser.Visible = false;

                // found becomes true only when the whole chain succeeds: the relationships part, a
                // thumbnail relationship, its Target, and the entry that Target names.
                bool found = false;
                string softFileName = Path.GetFileNameWithoutExtension(fileNameOnly);
                // A 3MF file is read as a zip package. A file that is not a zip makes ZipArchive
                // throw, and the exception leaves this method for the caller's catch.
                using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    using (ZipArchive zip = new ZipArchive(fileStream, ZipArchiveMode.Read))
                    {
                        // _rels/.rels is the package-level relationships part defined by the Open
                        // Packaging Conventions, which 3MF uses.
                        ZipArchiveEntry relsEntry = zip.GetEntry("_rels/.rels");
                        if (relsEntry != null)
                        {
                            var xDoc = new System.Xml.XmlDocument();
                            xDoc.Load(relsEntry.Open());
                            var nsmgr = new XmlNamespaceManager(xDoc.NameTable);
                            nsmgr.AddNamespace("rel", "http://schemas.openxmlformats.org/package/2006/relationships");
                            // Relationship type URI that marks a package thumbnail. The XPath
                            // below picks the first Relationship that carries it.
                            var relNodes = "http://schemas.openxmlformats.org/package/2006/relationships/metadata/thumbnail";
                            // The // path searches the whole document, so the rel prefix must map
                            // to the relationships namespace, or nothing is found.
                            var node = xDoc.DocumentElement.SelectSingleNode("//rel:Relationships/rel:Relationship[@Type='" + relNodes + "']", nsmgr);
                            if (node != null)
                            {
                                var typeAttribute = node.Attributes["Target"];
                                if (typeAttribute != null)
                                {
                                    string target = typeAttribute.InnerXml;
                                    // Targets are usually written with a leading slash, as in
                                    // /Metadata/thumbnail.png, while zip entry names have none, so
                                    // the slash is trimmed before GetEntry.
                                    target = target.TrimStart('/');

                                    if (!string.IsNullOrEmpty(target))
                                    {
                                        ZipArchiveEntry thumbEntry = zip.GetEntry(target);
                                        if (thumbEntry != null)
                                        {
                                            // Copy into memory, the image must outlive the archive
                                            MemoryStream thumbStream = new MemoryStream();
                                            using (Stream entryStream = thumbEntry.Open())
                                                entryStream.CopyTo(thumbStream);
                                            // CopyTo leaves the position at the end, and
                                            // FromStream reads from the current position, so the
                                            // stream is rewound first.
                                            thumbStream.Position = 0;
                                            // thumbStream is left open because an Image made by
                                            // FromStream needs its stream for as long as the image
                                            // lives.
                                            Image thumbnail = Image.FromStream(thumbStream);
                                            SizeLabel.Text = "Size: " + thumbnail.Width + " X " + thumbnail.Height;
                                            int colorDepth = BitDepthFromImage(thumbnail);
                                            if (colorDepth == 0) BitDepthLabel.Text = "Could not detect Bit Depth";
                                            else BitDepthLabel.Text = "Bit Depth: " + colorDepth;
                                            // The cast expects a raster thumbnail. updateBMP
                                            // writes the labels set just above again, from the
                                            // same image.
                                            bmp = (Bitmap)thumbnail;
                                            imageOpened = true;
                                            MainBox.ZoomToFit();
                                            this.Text = "Northwind File Viewer: " + fileNameOnly;
                                            found = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Covers every broken link in the chain, not just a missing image entry.
                if (found == false)
                {
                    System.Windows.Forms.MessageBox.Show("This file does not have a thumbnail.");
                    printToolStripMenuItem.Visible = false;
                    SetZoomVisibility(false);
                }
                else
                {
                    printToolStripMenuItem.Visible = true;
                    this.Text = "Northwind File Viewer: " + fileNameOnly;
                }

            }
            else
            {
                // Reached for the kind none, that is, any extension CategorizeFile did not
                // recognize.
                System.Windows.Forms.MessageBox.Show("Ths file format is not supported.");
                bmp = placeholder;
                SizeLabel.Text = "Size: ";
                BitDepthLabel.Text = "Bit Depth: ";
                pixels8.Clear(); pixels16.Clear(); pixels24.Clear(); samplesPerPixel = 1; imageWidth = 0; imageHeight = 0;
                bitDepth = 0; winCentre = 0; winWidth = 0; samplesPerPixel = 0; winMinP = 0; winMaxP = 0; winCentreP = 0;
                winWidthP = 0; winWidthBy2P = 0;
                SetDICOMVisibility(false);
                SetVideoVisibility(false);
                ResetValues();
                MainMediaPlayer_SafeStop();  // Stop the video in case this is a video -> image transition
                turnPDFOff();
                MainBrowser.Source = new Uri("about:blank");
                MainBrowser.Visible = false;
                SetZoomVisibility(false);
                printToolStripMenuItem.Visible = false;

            }

        }

        // Gets the bit depth of an image
        private int BitDepthFromImage(Image img)
        {
            // Maps the GDI+ pixel format to a bits-per-pixel count for the status bar; for
            // example, Format8bppIndexed gives 8 and Format48bppRgb gives 48.
            var format = img.PixelFormat;

            if (format == System.Drawing.Imaging.PixelFormat.Format1bppIndexed)
                return 1;
            if (format == System.Drawing.Imaging.PixelFormat.Format4bppIndexed)
                return 4;
            if (format == System.Drawing.Imaging.PixelFormat.Format8bppIndexed)
                return 8;
            if (format == System.Drawing.Imaging.PixelFormat.Format16bppArgb1555 ||
                format == System.Drawing.Imaging.PixelFormat.Format16bppGrayScale ||
                format == System.Drawing.Imaging.PixelFormat.Format16bppRgb555 ||
                format == System.Drawing.Imaging.PixelFormat.Format16bppRgb565)
                return 16;
            if (format == System.Drawing.Imaging.PixelFormat.Format24bppRgb)
                return 24;
            if (format == System.Drawing.Imaging.PixelFormat.Format32bppArgb ||
                format == System.Drawing.Imaging.PixelFormat.Format32bppPArgb ||
                format == System.Drawing.Imaging.PixelFormat.Canonical ||
                format == System.Drawing.Imaging.PixelFormat.Format32bppRgb)
                return 32;  // includes alpha
            if (format == System.Drawing.Imaging.PixelFormat.Format48bppRgb)
                return 48;
            if (format == System.Drawing.Imaging.PixelFormat.Format64bppArgb ||
                format == System.Drawing.Imaging.PixelFormat.Format64bppPArgb)
                return 64;

            // Zero makes the callers show Could not detect Bit Depth instead of a number.
            return 0; // unknown or indexed with alpha
        }

        /// <summary>
        /// Loads a DICOM file through the decoder, fills in the window when the file lacks one, and
        /// renders the image with SetParameters. For an unreadable file it shows a message, renders
        /// a flat gray image the size of MainBox instead, and leaves imageOpened false.
        /// </summary>
        private void ReadAndDisplayDicomFile(string fileName, string fileNameOnly)
        {
            #region Dicom_code

            // The decoder's results are read from its properties right after the name is assigned.
            // typeofDicomFile then decides between rendering and the error paths.
            dd.DicomFileName = fileName;
            TypeOfDicomFile fileType = dd.typeofDicomFile;
            if (fileType == TypeOfDicomFile.Dicom3File || fileType == TypeOfDicomFile.DicomOldTypeFile)
            {
                // Get the image's dimensions
                imageWidth = dd.width;
                imageHeight = dd.height;
                // The bits-allocated value selects the pixel path below. Only 8 bits with one or
                // three samples and 16 bits with one sample are rendered; other combinations skip
                // all three blocks and return with the previous image still shown.
                bitDepth = dd.bitsAllocated;
                winCentre = dd.windowCentre;
                winWidth = dd.windowWidth;
                samplesPerPixel = dd.samplesPerPixel;
                signedImage = dd.signedImage;

                // Let the user know the size and type of image
                SizeLabel.Text = "Size: " + imageWidth.ToString() + " X " + imageHeight.ToString();
                if (samplesPerPixel == 1)
                {
                    BitDepthLabel.Text = "Bit Depth: " + bitDepth.ToString() + " bit";
                }
                else
                {
                    BitDepthLabel.Text = "Bit Depth: " + bitDepth.ToString() + " bit, " + samplesPerPixel.ToString() + " samples per pixel";
                }

                // Show the user of the software
                this.Text = "Northwind File Viewer: " + fileNameOnly;

                // Read the image pixels
                if (samplesPerPixel == 1 && bitDepth == 8)
                {
                    pixels8.Clear();
                    pixels16.Clear();
                    pixels24.Clear();

                    // Min and Max throw on an empty list, so a decoder that returns no pixels ends
                    // the load with an exception that reaches the caller of ReadAndDisplayFile.
                    dd.GetPixels8(ref pixels8);
                    minPixelValue = pixels8.Min();
                    maxPixelValue = pixels8.Max();

                    if (dd.signedImage)
                        winCentre -= 0.0;

                    // In case the image width and level are not assigned
                    if (Math.Abs(winWidth) < 0.001)
                        winWidth = maxPixelValue - minPixelValue;
                    // A missing width becomes the full pixel span, and a missing or out-of-range
                    // centre becomes the midpoint. For example, min 12 and max 212 give width 200
                    // and centre 112. Integer division drops a half, so min 0 and max 255 give
                    // centre 127.
                    if (winCentre == 0 || winCentre < minPixelValue || winCentre > maxPixelValue)
                        winCentre = (maxPixelValue + minPixelValue) / 2;

                    SetParameters(ref pixels8, imageWidth, imageHeight, winWidth, winCentre, samplesPerPixel);
                    imageOpened = true;
                    MainBox.ZoomToFit();
                }
                // A separate if rather than an else; the three conditions cannot overlap.
                if (samplesPerPixel == 1 && bitDepth == 16)
                {
                    // Clear the lists, just to be sure
                    pixels16.Clear();
                    // Clear the other list, just to be sure
                    pixels8.Clear();
                    pixels24.Clear();

                    dd.GetPixels16(ref pixels16);
                    minPixelValue = pixels16.Min();
                    maxPixelValue = pixels16.Max();

                    // For signed data the centre is raised by 32768 before the range checks below
                    // compare it with the ushort samples.
                    if (dd.signedImage)
                        winCentre -= -32768.0;

                    // In case the image width and level are not assigned
                    if (Math.Abs(winWidth) < 0.001)
                        winWidth = maxPixelValue - minPixelValue;

                    // Example: min 0 and max 4095 with no window in the file give width 4095 and
                    // centre 2047.
                    if (winCentre == 0 || winCentre < minPixelValue || winCentre > maxPixelValue)
                        winCentre = (maxPixelValue + minPixelValue) / 2;

                    SetParameters(ref pixels16, imageWidth, imageHeight, winWidth, winCentre);
                    imageOpened = true;
                    MainBox.ZoomToFit();
                }
                // Color images keep the window from the file unchanged; no min, max or fallback is
                // computed for them.
                if (samplesPerPixel == 3 && bitDepth == 8)
                {
                    // Clear the lists, just to be sure
                    pixels8.Clear();
                    pixels16.Clear();
                    pixels24.Clear();

                    dd.GetPixels24(ref pixels24);

                    SetParameters(ref pixels24, imageWidth, imageHeight, winWidth, winCentre, samplesPerPixel);
                    imageOpened = true;
                    MainBox.ZoomToFit();
                }

                // The success path returns here and skips the gray fallback below.
                currentFilePath = fileName;
                currentFileName = fileNameOnly;
                return;
            }
            else if (fileType == TypeOfDicomFile.DicomUnknownTransferSyntax)
            {
                MessageBox.Show("Sorry, I can't read a DICOM file with this Transfer Syntax.", "Warning",
                             MessageBoxButtons.OK, MessageBoxIcon.Warning);

            }
            else
            {
                MessageBox.Show("Sorry, I can't open this file. This file does not appear to contain a DICOM image.",
                             "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Show a blank gray image instead
            this.Text = "Northwind File Viewer: ";
            // The fallback is drawn as 8-bit grayscale through the normal pipeline, so window
            // dragging still works on it.
            pixels8.Clear();
            pixels16.Clear();
            pixels24.Clear();
            samplesPerPixel = 1;
            // The fallback fills the box minus a 25-pixel margin in each direction.
            imageWidth = MainBox.Width - 25;
            imageHeight = MainBox.Height - 25;
            int pixelCount = imageWidth * imageHeight;
            for (int i = 0; i < pixelCount; i++)
                pixels8.Add(240);
            // With width 256 and centre 127, ResetValues gives max 255 and min -1. The lookup then
            // maps 240 to (240 + 1) x 255 / 256, about 240, so the gray shade comes out unchanged.
            winWidth = 256;
            winCentre = 127;
            SetParameters(ref pixels8, imageWidth, imageHeight, winWidth, winCentre, samplesPerPixel);
            // Left false, so ViewDicomTags refuses to show tags for the failed file.
            imageOpened = false;
            MainBox.ZoomToFit();
            SizeLabel.Text = "Size:";
            BitDepthLabel.Text = "Bit Depth:";

            #endregion Dicom_code

        }

        /// <summary>
        /// Shows the decoder's tag list in a modal dialog. It requires a successful load and a
        /// current file of type DICOM, since dd is only assigned files on the DICOM path.
        /// </summary>
        private void ViewDicomTags()
        {
            if (imageOpened && picClass == PictureClass.DCM)
            {
                List<string> tags = dd.dicomInfo;

                DicomTagsForm f = new DicomTagsForm();
                f.SetString(ref tags);
                f.ShowDialog();
            }
            else
                MessageBox.Show("Load a DICOM file before viewing tags!", "Information",
                              MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        // From main window
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Restores the window bounds saved by MainForm_FormClosing.
            try
            {
                // GetValue returns the default only when the key exists but the value is missing.
                // A missing key returns null, the int cast throws, and the catch places the window
                // at 500 by 500 at the origin; this is the first-run path.
                int h = (int)Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\Predator\PFileViewer\Settings", "MainHeight", 200);
                int w = (int)Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\Predator\PFileViewer\Settings", "MainWidth", 200);
                int x = (int)Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\Predator\PFileViewer\Settings", "MainLeft", 0); // Location x& y act wierd with multiple monitors.// it doesnt take into account monitors with negative coordinates
                int y = (int)Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\Predator\PFileViewer\Settings", "MainTop", 0);
                // Sizes are at least 200, and the corner is clamped to the range 0 to 1000 on both
                // axes; for example, a saved left of -1800 comes back as 0, and 1500 comes back as
                // 1000.
                h = Math.Max(h, 200);
                w = Math.Max(w, 200);
                x = Math.Max(x, 0);
                x = Math.Min(x, 1000);
                y = Math.Max(y, 0);
                y = Math.Min(y, 1000);
                this.DesktopBounds = new Rectangle(x, y, w, h);
            }
            catch
            {
                this.DesktopBounds = new Rectangle(0, 0, 500, 500);
            }
        }
        // From main window

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Free the memory
            pixels8.Clear();
            pixels16.Clear();
            if (MainBox != null) MainBox.Dispose();
            if (MainMediaPlayer != null) MainMediaPlayer.Dispose();

            // From main window:
            try
            {
                // Saves the outer size and the DesktopBounds corner, the same quantities
                // MainForm_Load feeds to DesktopBounds. Integers are stored as DWORD values, and
                // the empty catch below ignores any registry failure.
                Registry.SetValue(@"HKEY_CURRENT_USER\SOFTWARE\Predator\PFileViewer\Settings", "MainHeight", this.Height);
                Registry.SetValue(@"HKEY_CURRENT_USER\SOFTWARE\Predator\PFileViewer\Settings", "MainWidth", this.Width);
                Registry.SetValue(@"HKEY_CURRENT_USER\SOFTWARE\Predator\PFileViewer\Settings", "MainLeft", this.DesktopBounds.Left); //changed from Location.x sp that it now works when starting at foriegn corrdinates
                Registry.SetValue(@"HKEY_CURRENT_USER\SOFTWARE\Predator\PFileViewer\Settings", "MainTop", this.DesktopBounds.Top);
                // A double is not a registry numeric type, so SetValue stores it as a string.
                // MainForm_Load does not read MainState.
                Registry.SetValue(@"HKEY_CURRENT_USER\SOFTWARE\Predator\PFileViewer\Settings", "MainState", 0.0);
            }
            catch { }

        }

        /// <summary>
        /// Restores the window stored when the file loaded. Dragging changes only the P-suffixed
        /// fields, so winCentre and winWidth still hold the file's values, and SetParameters
        /// rebuilds the lookup table and the bitmap from them.
        /// </summary>
        private void ResetWL()
        {
            if (picClass != PictureClass.DCM)
                return;
            if (pixels8.Count > 0 || pixels16.Count > 0 || pixels24.Count > 0)
            {
                // This call computes min from the dragged winWidthP. SetParameters sets winWidthP
                // back to the file width and runs ResetValues again, and that second run gives the
                // final min.
                ResetValues();
                // Mirrors the loader: 8 bits with one sample is grayscale, 8 bits otherwise is
                // color, and 16 bits is grayscale.
                if (bitDepth == 8)
                {
                    if (samplesPerPixel == 1)
                        SetParameters(ref pixels8, imageWidth, imageHeight, winWidth, winCentre, samplesPerPixel);
                    else
                        SetParameters(ref pixels24, imageWidth, imageHeight, winWidth, winCentre, samplesPerPixel);
                }
                if (bitDepth == 16)
                    SetParameters(ref pixels16, imageWidth, imageHeight, winWidth, winCentre);
            }
            else
                MessageBox.Show("Load a DICOM file before resetting!", "Information",
                              MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        // Image Box Related values
        private int imgWidthP = 25;
        /// <summary>
        /// Current bitmap size. SetParameters sets it, and AdjustWindowLevel reads it back from bmp
        /// before each redraw.
        /// </summary>
        private int imgHeightP = 25;

        // Other Variables
        private int winCentreP;
        /// <summary>
        /// The working window used for display and dragging: its width and centre here, and below
        /// the min and max that the lookup tables actually use.
        /// </summary>
        private int winWidthP;
        private int winMinP;
        private int winMaxP;
        /// <summary>
        /// Window units changed per pixel of mouse drag, for the width and for the centre.
        /// </summary>
        private double changeValWidthP;
        private double changeValCentreP;
        private bool rightMouseDownP;
        private bool imageAvailableP;
        /// <summary>
        /// Half the width, kept as a field between the steps of AdjustWindowLevel.
        /// </summary>
        private int winWidthBy2P;
        private int deltaXP;
        private int deltaYP;
        /// <summary>
        /// Mouse position at the last drag step. Each move measures from here and then moves it, so
        /// every event applies only its own distance.
        /// </summary>
        private Point ptWLDownP;
        /// <summary>
        /// Decides which lookup table and image builder AdjustWindowLevel uses, and what the graph
        /// is told.
        /// </summary>
        private ImageBitsPerPixel bppP;

        /// <summary>
        /// Pushes the working window to the four status labels and, if it is open, to the graph.
        /// </summary>
        private void UpdateWindowLevel()
        {
            toolStripWidth.Text = "Width: " + winWidthP;
            toolStripLevel.Text = "Level: " + winCentreP;
            toolStripWinMin.Text = "Min: " + winMinP;
            toolStripWinMax.Text = "Max: " + winMaxP;
            if (GraphIsOpen && G != null)
                G.UpdateWindowLevel(winWidthP, winCentreP, bppP, signedImage);
        }

        #region methods_for_8_bit
        /// <summary>
        /// 8-bit entry point: one sample per pixel takes the grayscale path, three take the color
        /// path, and any other count does nothing. Each path stores the list, recomputes min and
        /// max through ResetValues, rebuilds lut8P, installs a new 24bpp bitmap and fills it.
        /// </summary>
        private void SetParameters(ref List<byte> arr, int wid, int hei, double windowWidth, double windowCentre, int samplesPerPixel)
        {
            if (samplesPerPixel == 1)
            {
                #region MtoneImage
                bppP = ImageBitsPerPixel.Eight;
                imgWidthP = wid;
                imgHeightP = hei;
                // Convert.ToInt32 rounds halves to even, so a centre of 127.5 becomes 128 and
                // 126.5 becomes 126.
                winWidthP = Convert.ToInt32(windowWidth);
                winCentreP = Convert.ToInt32(windowCentre);
                changeValWidthP = 0.1;
                changeValCentreP = 20;
                // Stores the caller's list object, so a later Clear on pixels8 also empties pix8P.
                pix8P = arr;
                imageAvailableP = true;

                // Runs after winWidthP is set, because ResetValues derives winMinP from it.
                ResetValues();
                ComputeLookUpTable8();
                // The new bitmap is installed through bmp before CreateImage8 runs, because
                // CreateImage8 writes into whatever bmp returns.
                bmp = new System.Drawing.Bitmap(imgWidthP, imgHeightP, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                CreateImage8();
                #endregion
            }
            if (samplesPerPixel == 3)
            {
                #region Color
                bppP = ImageBitsPerPixel.TwentyFour;
                imgWidthP = wid;
                imgHeightP = hei;
                winWidthP = Convert.ToInt32(windowWidth);
                winCentreP = Convert.ToInt32(windowCentre);
                changeValWidthP = 0.1;
                changeValCentreP = 0.1;
                pix24P = arr;
                imageAvailableP = true;

                ResetValues();
                // Color uses the same 256-entry table as grayscale, applied to each of the three
                // channels.
                ComputeLookUpTable8();
                bmp = new System.Drawing.Bitmap(imgWidthP, imgHeightP, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                CreateImage24();

                #endregion
            }
        }

        /// <summary>
        /// 16-bit grayscale entry point. It follows the same order as the 8-bit path but uses the
        /// 65536-entry table.
        /// </summary>
        private void SetParameters(ref List<ushort> arr, int wid, int hei, double windowWidth, double windowCentre)
        {
            bppP = ImageBitsPerPixel.Sixteen;
            imgWidthP = wid;
            imgHeightP = hei;
            winWidthP = Convert.ToInt32(windowWidth);
            winCentreP = Convert.ToInt32(windowCentre);
            pix16P = arr;
            imageAvailableP = true;

            ResetValues();
            ComputeLookUpTable16();
            bmp =
                new System.Drawing.Bitmap(imgWidthP, imgHeightP, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            CreateImage16();
        }

        /// <summary>
        /// Derives the working max and min. Max comes from the file-level winCentre and winWidth,
        /// and min is max minus winWidthP. Example: centre 40 and width 400 give max 240, and with
        /// winWidthP also 400, min is -160.
        /// </summary>
        private void ResetValues()
        {
            winMaxP = Convert.ToInt32(winCentre + 0.5 * winWidth);
            winMinP = winMaxP - winWidthP;
            UpdateWindowLevel();
        }

        /// <summary>
        /// Builds the 8-bit table: values at or below min map to 0, values at or above max map to
        /// 255, and values in between are scaled linearly. Example: min 50 and max 150 give a
        /// factor of 2.55, so 100 maps to 127.
        /// </summary>
        private void ComputeLookUpTable8()
        {
            // A max of 0 is treated as unset and becomes 255, which covers the full byte range.
            if (winMaxP == 0)
                winMaxP = 255;
            int range = winMaxP - winMinP;
            // Prevents division by zero and by negative ranges; a min equal to the max is treated
            // as a range of 1.
            if (range < 1)
                range = 1;
            double tempVal = 255.0 / range;

            for (int i = 0; i < 256; i++)
            {
                if (i <= winMinP)
                    lut8P[i] = 0;
                else if (i >= winMaxP)
                    lut8P[i] = 0xFF;
                else
                    lut8P[i] = (byte)((i - winMinP) * tempVal);
            }
        }

        /// <summary>
        /// The same mapping over all 65536 values. Example: min 1000 and max 3000 give a factor of
        /// 0.1275, so 2000 maps to 127.
        /// </summary>
        private void ComputeLookUpTable16()
        {
            int range = winMaxP - winMinP;
            if (range < 1)
                range = 1;
            double tempVal = 255.0 / range;

            for (int i = 0; i < 65536; i++)
            {
                if (i <= winMinP)
                    lut16P[i] = 0;
                else if (i >= winMaxP)
                    lut16P[i] = 0xFF;
                else
                    lut16P[i] = (byte)((i - winMinP) * tempVal);
            }
        }

        /// <summary>
        /// Writes grayscale into the locked 24bpp bitmap, putting the same byte in blue, green and
        /// red. pix8P needs at least width times height samples; a shorter list throws
        /// ArgumentOutOfRangeException when indexed.
        /// </summary>
        unsafe private void CreateImage8()
        {
            int x, offset;
            byte val;
            BitmapData bmData =
              bmp.LockBits(new Rectangle(0, 0, imgWidthP, imgHeightP), ImageLockMode.WriteOnly, bmp.PixelFormat);
            int inc = 3;
            for (int y = 0; y < bmData.Height; y++)
            {
                // Rows start at Scan0 plus y times Stride, because Stride pads each row to a
                // multiple of 4 bytes; a width of 5 gives 15 data bytes in a 16-byte row.
                byte* row = (byte*)bmData.Scan0 + (y * bmData.Stride);
                for (x = 0; x < bmData.Width; x++)
                {
                    // The source samples are packed without padding, so the index is y times Width
                    // plus x.
                    val = this.lut8P[pix8P[y * bmData.Width + x]];
                    offset = x * inc;
                    row[offset] = val;
                    row[offset + 1] = val;
                    row[offset + 2] = val;
                }
            }
            // Unlocking commits the written bytes to the bitmap.
            bmp.UnlockBits(bmData);
        }

        /// <summary>
        /// Writes the color samples through lut8P, reversing R, G, B into the blue-first byte order
        /// of 24bpp GDI+ bitmaps.
        /// </summary>
        unsafe private void CreateImage24()
        {
            int bytesPerPixel = 3;
            // Bytes per source row; x steps three at a time within it.
            int wid3 = imgWidthP * bytesPerPixel;

            BitmapData bmData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height),
                    ImageLockMode.WriteOnly, bmp.PixelFormat);

            //we assume that the image is continues in memory
            for (int y = 0; y < bmData.Height; y++)
            {
                byte* row = (byte*)bmData.Scan0 + (y * bmData.Stride);
                // Source rows are unpadded: row y starts at y times width times 3.
                int rowStart = y * imgWidthP * bytesPerPixel;
                for (int x = 0; x < wid3; x = x + bytesPerPixel)
                {
                    row[x + 2] = (lut8P[pix24P[rowStart + x + 0]]);
                    row[x + 1] = (lut8P[pix24P[rowStart + x + 1]]);
                    row[x + 0] = (lut8P[pix24P[rowStart + x + 2]]);
                }
            }
            bmp.UnlockBits(bmData);
        }

        /// <summary>
        /// Same as CreateImage8, but looks up 16-bit samples in lut16P.
        /// </summary>
        unsafe private void CreateImage16()
        {
            int x, offset;
            byte val;
            BitmapData bmData = bmp.LockBits(new Rectangle(0, 0, imgWidthP, imgHeightP),
              ImageLockMode.WriteOnly, bmp.PixelFormat);
            int inc = 3;
            for (int y = 0; y < bmData.Height; y++)
            {
                byte* row = (byte*)bmData.Scan0 + (y * bmData.Stride);
                for (x = 0; x < bmData.Width; x++)
                {
                    val = lut16P[pix16P[y * bmData.Width + x]];
                    offset = x * inc;
                    row[offset] = val;
                    row[offset + 1] = val;
                    row[offset + 2] = val;
                }
            }
            bmp.UnlockBits(bmData);
        }
        #endregion

        /// <summary>
        /// Shows or hides the DICOM-only controls as one group: the menu, the tags, reset and graph
        /// buttons, and the four window labels.
        /// </summary>
        private void SetDICOMVisibility(bool isDicom)
        {
            dICOMToolStripMenuItem.Visible = isDicom;
            toolStripDICOMTags.Visible = isDicom;
            toolStripResetWL.Visible = isDicom;
            toolStripShowGraph.Visible = isDicom;
            toolStripWidth.Visible = isDicom;
            toolStripLevel.Visible = isDicom;
            toolStripWinMin.Visible = isDicom;
            toolStripWinMax.Visible = isDicom;
        }

        /// <summary>
        /// Without VLC only the buttons are touched, because the player may be null. With VLC the
        /// player follows the buttons and is raised above MainBox when shown.
        /// </summary>
        private void SetVideoVisibility(bool isVideo)
        {
            if (VLCFound == false)
            {
                toolStripPlay.Visible = false;
                toolStripPause.Visible = false;
                toolStripRestart.Visible = false;
            }
            else
            {
                toolStripPlay.Visible = isVideo;
                toolStripPause.Visible = isVideo;
                toolStripRestart.Visible = isVideo;
                MainMediaPlayer.Visible = isVideo;
                if (isVideo)
                    MainMediaPlayer.BringToFront();
            }
        }

        // These two are related

        private void AdjustWindowLevel(MouseEventArgs e)
        {
            try
            {
                // Drag sensitivity grows with the width: below 10 it is 0.1, from 20000 up it is
                // 40, and in between it is 0.1 plus (width - 10) / 500. Example: a width of 510
                // gives 1.1.
                if (winWidthP < 10)
                    changeValWidthP = 0.1;
                else if (winWidthP >= 20000)
                    changeValWidthP = 40.0;
                else
                    changeValWidthP = 0.1 + (winWidthP - 10) / (500.0);

                // The centre uses the same sensitivity as the width.
                changeValCentreP = changeValWidthP;

                // Acts only while MainBox_MouseDown has registered a right-button press on an
                // image set up by SetParameters.
                if (rightMouseDownP == true)
                {
                    // The width and centre are first rebuilt from the current min and max; the
                    // half width used for the centre comes from the previous width.
                    winWidthBy2P = winWidthP / 2;
                    winWidthP = winMaxP - winMinP;
                    winCentreP = winMinP + winWidthBy2P;
                    // Dragging right gives a negative delta and widens the window; dragging up
                    // gives a positive delta and lowers the centre. Example: at sensitivity 1.1, a
                    // 10-pixel move to the right widens the window by 11.
                    deltaXP = (int)((ptWLDownP.X - e.X) * changeValWidthP);
                    deltaYP = (int)((ptWLDownP.Y - e.Y) * changeValCentreP);
                    winCentreP = winCentreP - deltaYP;
                    winWidthP = winWidthP - deltaXP;
                    // The width cannot drop below 2, so max stays above min.
                    if (winWidthP < 2) winWidthP = 2;
                    winWidthBy2P = winWidthP / 2;
                    winMaxP = winCentreP + winWidthBy2P;
                    winMinP = winCentreP - winWidthBy2P;

                    if (winMinP >= winMaxP)
                        winMinP = winMaxP - 1;
                    if (winMaxP <= winMinP)
                        winMaxP = winMinP + 1;

                    // Moving the anchor makes each event apply only the distance since the
                    // previous one.
                    ptWLDownP.X = e.X;
                    ptWLDownP.Y = e.Y;

                    UpdateWindowLevel();
                    // Redraws into a new bitmap of the current size, which bmp installs and
                    // updateBMP uses to dispose the old one.
                    if (bppP == ImageBitsPerPixel.Eight)
                    {
                        ComputeLookUpTable8();
                        imgHeightP = bmp.Height;
                        imgWidthP = bmp.Width;
                        bmp =
                            new System.Drawing.Bitmap(imgWidthP, imgHeightP, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                        CreateImage8();
                    }
                    else if (bppP == ImageBitsPerPixel.Sixteen)
                    {
                        ComputeLookUpTable16();
                        imgHeightP = bmp.Height;
                        imgWidthP = bmp.Width;
                        bmp =
                           new System.Drawing.Bitmap(imgWidthP, imgHeightP, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                        CreateImage16();
                    }
                    else
                    {
                        // bppP TwentyFour lands here and redraws the color image through lut8P.
                        ComputeLookUpTable8();
                        imgHeightP = bmp.Height;
                        imgWidthP = bmp.Width;
                        bmp =
                            new System.Drawing.Bitmap(imgWidthP, imgHeightP, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                        CreateImage24();
                    }
                }
            }
            catch (Exception)
            {
                // Failures in a drag step are swallowed; the next mouse move tries again.
                return;
            }
        }

        /// <summary>
        /// Left drags go to the image box; right drags adjust the window, but only for DICOM files.
        /// </summary>
        private void MainBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                MainBox.ReactToMouseMove(e);
            }
            else if (e.Button == MouseButtons.Right && picClass == PictureClass.DCM)
            {
                AdjustWindowLevel(e);
            }

        }

        /// <summary>
        /// A left press gives MainBox focus; a right press records the anchor for window dragging,
        /// if SetParameters has set up an image.
        /// </summary>
        private void MainBox_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (MainBox.Focused == false)
                    MainBox.Focus();
            }
            else if (e.Button == MouseButtons.Right && imageAvailableP)
            {
                ptWLDownP.X = e.X;
                ptWLDownP.Y = e.Y;
                rightMouseDownP = true;
                Cursor = Cursors.Hand;
            }
        }


        /// <summary>
        /// Ends window dragging and restores the cursor that MainBox_MouseDown changed.
        /// </summary>
        private void MainBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                MainBox.ReactToMouseUp(e);
            else if (e.Button == MouseButtons.Right && rightMouseDownP)
            {
                rightMouseDownP = false;
                Cursor = Cursors.Default;
            }
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFile();
        }


        private void viewReadmeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("Sam, once we have an official readme I can put it here.");
        }

        /// <summary>
        /// When the PDF viewer is visible, it takes the zoom reset instead of MainBox behind it.
        /// </summary>
        private void toolStripZoomFit_Click(object sender, EventArgs e)
        {
            if (MainPDFViewer.Visible == true)
            {
                MainPDFViewer.Renderer.Zoom = 1.0f;
                return;
            }
            MainBox.ZoomToFit();
        }

        private void toolStripResetWL_Click(object sender, EventArgs e)
        {
            ResetWL();
        }

        private void toolStripOpen_Click(object sender, EventArgs e)
        {
            OpenFile();
        }

        /// <summary>
        /// Menu twin of toolStripZoomFit_Click.
        /// </summary>
        private void zoomToFitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MainPDFViewer.Visible == true)
            {
                MainPDFViewer.Renderer.Zoom = 1.0f;
                return;
            }
            MainBox.ZoomToFit();
        }

        private void toolStripDICOMTags_Click(object sender, EventArgs e)
        {
            ViewDicomTags();
        }

        private void resetWindowLevelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ResetWL();
        }

        private void viewDICOMTagsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ViewDicomTags();
        }

        /// <summary>
        /// Opens the graph modelessly with the current window and disables the button until
        /// GraphClosed enables it again, so at most one graph is open at a time.
        /// </summary>
        private void toolStripShowGraph_Click(object sender, EventArgs e)
        {
            if (GraphIsOpen == false)
            {
                G = new GraphForm(this, winWidthP, winCentreP, bppP, signedImage);
                GraphIsOpen = true;
                G.Show();
                toolStripShowGraph.Enabled = false;

            }
        }

        /// <summary>
        /// Public, so code outside the form can report that the graph closed; it enables the button
        /// again.
        /// </summary>
        public void GraphClosed()
        {
            GraphIsOpen = false;
            toolStripShowGraph.Enabled = true;
        }

        // For ZoomWindows
        private void toolStripZoomWindow_CheckChanged(object sender, EventArgs e)
        {
            // Copies the state to the menu twin. That raises the menu's CheckedChanged, which
            // copies it back, and the exchange stops there because the value no longer changes.
            zoomWindowToolStripMenuItem.Checked = toolStripZoomWindow.Checked;
            if (MainPDFViewer.Visible == true)
            {
                // In PDF mode the setting goes to the PDF renderer, and the image box is left as
                // it is.
                MainPDFViewer.Renderer.ZoomWindowOn = toolStripZoomWindow.Checked;
                return;
            }
            if (toolStripZoomWindow.Checked == true)
            {
                // Zoom selection mode lets a dragged rectangle zoom the image box to that area.
                MainBox.SelectionMode = Cyotek.Windows.Forms.ImageBoxSelectionMode.Zoom;
            }
            else
            {
                MainBox.SelectionMode = Cyotek.Windows.Forms.ImageBoxSelectionMode.None;
            }

        }

        // Also for ZoomWindows
        private void zoomWindowToolStripMenuItem_CheckChanged(object sender, EventArgs e)
        {
            // Mirror of toolStripZoomWindow_CheckChanged; the two handlers keep each other's
            // Checked value in step.
            toolStripZoomWindow.Checked = zoomWindowToolStripMenuItem.Checked;
            if (MainPDFViewer.Visible == true)
            {
                MainPDFViewer.Renderer.ZoomWindowOn = zoomWindowToolStripMenuItem.Checked;
                return;
            }
            if (toolStripZoomWindow.Checked == true)
            {
                MainBox.SelectionMode = Cyotek.Windows.Forms.ImageBoxSelectionMode.Zoom;
            }
            else
            {
                MainBox.SelectionMode = Cyotek.Windows.Forms.ImageBoxSelectionMode.None;
            }
        }

        // For Help
        private void helpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HelpMe();
        }

        // Also for Help
        private void toolStripHelp_Click(object sender, EventArgs e)
        {
            // Releases any mouse capture held by the toolbar before the modal dialog opens.
            toolStrip1.Capture = false;
            HelpMe();
        }

        /// <summary>
        /// Help opens AboutForm as a modal dialog.
        /// </summary>
        private void HelpMe()
        {
            // Shown as a dialog box.
            AboutForm _dlgAbout = new AboutForm();
            _dlgAbout.ShowDialog();

        }

        /// <summary>
        /// Resumes playback only when the player is showing and not playing; starting over from the
        /// beginning is handled by toolStripRestartVideo_Click.
        /// </summary>
        private void toolStripPlayVideo_Click(object sender, EventArgs e)
        {
            if (VLCFound == false)
                return;

            if (MainMediaPlayer.Visible == true && MainMediaPlayer.IsPlaying == false)
                MainMediaPlayer_SafePlay();
        }

        private void toolStripPauseVideo_Click(object sender, EventArgs e)
        {
            if (VLCFound == false)
                return;

            // Pause acts only while something is playing.
            if (MainMediaPlayer.IsPlaying == true)
                MainMediaPlayer.Pause();
        }

        private void toolStripRestartVideo_Click(object sender, EventArgs e)
        {
            if (VLCFound == false)
                return;

            // Replays from the start by passing the stored path again; new Uri needs that path to
            // be absolute.
            if (MainMediaPlayer.Visible == true)
                MainMediaPlayer_SafePlay(new Uri(currentFilePath));
        }

        /// <summary>
        /// Reads the VLC folder from HKEY_LOCAL_MACHINE, using a default folder when the value is
        /// missing, and reports whether libvlc.dll is there. If the key itself is missing, GetValue
        /// returns null, the concatenation yields only the backslash and file name, and VLCFound
        /// comes out false.
        /// </summary>
        private void testVLC()
        {
            VLCPath = (string)Registry.GetValue(
              @"HKEY_LOCAL_MACHINE\SOFTWARE\Predator\Paths", "VlcLibPath", "C:\\Program Files (x86)\\VideoLAN\\VLC");
            VLCFound = File.Exists(VLCPath + @"\libvlc.dll");
        }

        /// <summary>
        /// Replaces the media player control: it disposes any existing one, re-reads the VLC
        /// folder, and builds a new control only when libvlc.dll was found. Launch calls it, and
        /// the import menu calls it again after saving a new folder.
        /// </summary>
        private void SetVLC()
        {

            // Layout is suspended while the control is swapped, so the form lays out once at
            // ResumeLayout.
            SuspendLayout();

            // Clean out the old one:
            if (this.Controls.Contains(MainMediaPlayer))
            {
                // The old control is removed from the form's Controls before it is disposed.
                this.Controls.Remove(MainMediaPlayer);
                MainMediaPlayer.Dispose();
            }

            // Check for VLC
            testVLC();
            if (VLCFound)
            {
                try
                {
                    MainMediaPlayer = new VlcControl();

                    ((System.ComponentModel.ISupportInitialize)this.MainMediaPlayer).BeginInit();

                    this.MainMediaPlayer.Anchor = System.Windows.Forms.AnchorStyles.Top |
                         System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left |
                         System.Windows.Forms.AnchorStyles.Right;
                    this.MainMediaPlayer.BackColor = System.Drawing.Color.Black;
                    // A control has one parent, so adding it to the form's Controls below makes
                    // the form its parent instead of MainBox.
                    this.MainMediaPlayer.Parent = MainBox;
                    this.MainMediaPlayer.Name = "MainMediaPlayer";
                    this.MainMediaPlayer.Dock = System.Windows.Forms.DockStyle.Fill;
                    this.MainMediaPlayer.Spu = -1;
                    this.MainMediaPlayer.TabIndex = 21;
                    // Cleared here, then set to the tested folder just below, before EndInit.
                    this.MainMediaPlayer.VlcLibDirectory = null;
                    this.MainMediaPlayer.VlcMediaplayerOptions = null;


                    // ONCE this works, save the path so user has to go through this ONCE only PER INSTALL
                    MainMediaPlayer.VlcLibDirectory = new DirectoryInfo(VLCPath);
                    this.Controls.Add(MainMediaPlayer);

                    ((System.ComponentModel.ISupportInitialize)this.MainMediaPlayer).EndInit();

                    // A new player starts hidden; ReadAndDisplayFile shows it for media files.
                    SetVideoVisibility(false);
                }
                catch (Exception e)
                {
                    // A failure while building the control disables the media paths, as if VLC
                    // were absent.
                    VLCFound = false;
                    MessageBox.Show("Error: Unable to import VLC libraries.");
                }
            }
            ResumeLayout();
        }

        /// <summary>
        /// Guarded wrappers: while VLCFound is false the player may be null, so these return
        /// without touching it.
        /// </summary>
        private void MainMediaPlayer_SafeStop()
        {
            if (VLCFound == false)
                return;
            MainMediaPlayer.Stop();
        }
        private void MainMediaPlayer_SafePlay()
        {
            if (VLCFound == false)
                return;
            MainMediaPlayer.Play();
        }
        private void MainMediaPlayer_SafePlay(Uri target)
        {
            if (VLCFound == false)
                return;
            MainMediaPlayer.Play(target);
        }
        private void MainMediaPlayer_SafePause()
        {
            if (VLCFound == false)
                return;
            MainMediaPlayer.Pause();
        }

        /// <summary>
        /// Lets an administrator point the viewer at a VLC folder. The choice is written to the
        /// registry first, because SetVLC re-reads the folder from there through testVLC rather
        /// than from VLCPath.
        /// </summary>
        private void importVLCMediaPlayerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderBrowserDialog2 = new FolderBrowserDialog();
            folderBrowserDialog2.Description = "Select the folder that contains VLC Media Player.";
            if (folderBrowserDialog2.ShowDialog() == DialogResult.OK)
            {
                Cursor = Cursors.WaitCursor;
                VLCPath = folderBrowserDialog2.SelectedPath;
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Predator\Paths",
             "VlcLibPath", VLCPath);
                SetVLC();
                if (VLCFound)
                    MessageBox.Show("VLC Libraries located.");
                else
                    MessageBox.Show("No VLC Libraries at this location");
                Cursor = Cursors.Default;
            }
            folderBrowserDialog2.Dispose();
        }
        #region Elevated Stuff

        /// <summary>
        /// True when the current token is in the Administrators role; under UAC that holds only for
        /// an elevated process.
        /// </summary>
        private bool isElevated()
        {
            var identity = WindowsIdentity.GetCurrent();
            var principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }
        #endregion

        /// <summary>
        /// Disposes the open PDF document, if there is one, and hides the viewer; the Document
        /// property keeps its reference.
        /// </summary>
        private void turnPDFOff()
        {
            if (MainPDFViewer.Document != null)
                MainPDFViewer.Document.Dispose();
            MainPDFViewer.Visible = false;
        }
        private void NoLinkClicking(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        /// <summary>
        /// Sets the title to the file name once GroupDocs view info exists, and to a blank name
        /// while it does not.
        /// </summary>
        private void DisplayViewInfo(string fileName)
        {
            if (this.m_ViewInfo != null)
            {
                SetPagesInfoText(fileName ?? "");
            }
            else
            {
                SetPagesInfoText(" ");
            }

        }

        /// <summary>
        /// Marshals to the UI thread when needed, because a control's Text must be set from the
        /// thread that owns it.
        /// </summary>
        private void SetPagesInfoText(string text)
        {
            if (InvokeRequired)
                this.Invoke(new Action(() => SetPagesInfoText(text)));
            else
            {
                this.Text = "Northwind File Viewer: " + text;
            }
        }

        /// <summary>
        /// Runs action on the UI thread, synchronously in both cases.
        /// </summary>
        public void InvokeIfRequired(MethodInvoker action)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Renders the presentation as one HTML page with embedded resources into m_factory, reads
        /// it back, and hands the string to WebView2. Rendering is skipped while the view info is
        /// missing, for example after a failed GetViewInfo.
        /// </summary>
        private void ViewPowerPoint(GroupDocs.Viewer.Viewer viewer, string fileName)
        {
            if (this.m_ViewInfo != null)
            {
                HtmlViewOptions viewOptions = HtmlViewOptions.ForEmbeddedResources(m_factory);
                viewOptions.RenderToSinglePage = true;
                viewer.View(viewOptions);
                // Writing leaves the stream at its end, so it is rewound before reading.
                m_factory.Stream.Position = 0;
                StreamReader reader = new StreamReader(m_factory.Stream);
                string html = reader.ReadToEnd();
                // Closing the reader also closes the factory's stream.
                reader.Close();
                MainBrowser.NavigateToString(html);
                MainBrowser.Refresh();
            }
            DisplayViewInfo(fileName);
        }

        private System.Drawing.Image CadToImage(GroupDocs.Viewer.Viewer viewer, string fileName)
        {
                if (this.m_ViewInfo != null)
                {
                    PngViewOptions viewOptions = new PngViewOptions(m_factory);
                    viewOptions.CadOptions = CadOptions.ForRenderingByScaleFactor(1f);
                    viewer.View(viewOptions);

                    return System.Drawing.Image.FromStream(m_factory.Stream);
                }
                else
                {
                    return placeholder;
                }
        }

        /// <summary>
        /// Renders the file to PDF at scale 1 into m_ifactory and opens the result with PDFium.
        /// OpenCADFile uses it for display and printGroupDoc for printing. Unlike the HTML paths,
        /// it does not check m_ViewInfo.
        /// </summary>
        private PdfiumViewer.PdfDocument CADToPDF(GroupDocs.Viewer.Viewer viewer, string fileName)
        {
            PdfViewOptions viewOptions = new PdfViewOptions(m_ifactory);
            viewOptions.CadOptions = CadOptions.ForRenderingByScaleFactor(1f);
            viewer.View(viewOptions);

            return PdfiumViewer.PdfDocument.Load(m_ifactory.CreateFileStream());
        }

        /// <summary>
        /// Renders every sheet, one page per sheet, merged into a single HTML page with grid lines,
        /// headings and hidden rows and columns included, then loads it into WebView2. JavaScript
        /// is kept in the output, and the output is prepared for printing.
        /// </summary>
        private void ViewSpreadSheetFile(GroupDocs.Viewer.Viewer viewer, string fileName, int page = 1)
        {
            if (this.m_ViewInfo != null)
            {
                HtmlViewOptions viewOptions = HtmlViewOptions.ForEmbeddedResources(m_factory);
                viewOptions.SpreadsheetOptions = SpreadsheetOptions.ForOnePagePerSheet();
                viewOptions.SpreadsheetOptions.RenderGridLines = true;
                viewOptions.SpreadsheetOptions.RenderHeadings = true;
                viewOptions.SpreadsheetOptions.TextOverflowMode = TextOverflowMode.AutoFitColumn;
                viewOptions.SpreadsheetOptions.SkipEmptyColumns = false;
                viewOptions.SpreadsheetOptions.RenderHiddenColumns = true;
                viewOptions.SpreadsheetOptions.RenderHiddenRows = true;
                viewOptions.RenderToSinglePage = true;
                viewOptions.RemoveJavaScript = false;
                viewOptions.ForPrinting = true;
                viewer.View(viewOptions);
                m_factory.Stream.Position = 0;
                StreamReader reader = new StreamReader(m_factory.Stream);
                string html = reader.ReadToEnd();
                reader.Close();
                MainBrowser.NavigateToString(html);
                MainBrowser.Refresh();
            }
        }

        // This works, do not touch
        private void ViewDocFile(GroupDocs.Viewer.Viewer viewer, string fileName, int page = 1)
        {
            // Same pipeline as ViewPowerPoint but with print-ready output; DisplayViewInfo then
            // sets the title from the view info state.
            if (this.m_ViewInfo != null)
            {
                HtmlViewOptions viewOptions = HtmlViewOptions.ForEmbeddedResources(m_factory);
                viewOptions.RenderToSinglePage = true;
                viewOptions.ForPrinting = true;
                viewer.View(viewOptions);
                m_factory.Stream.Position = 0;
                StreamReader reader = new StreamReader(m_factory.Stream);
                string html = reader.ReadToEnd();
                reader.Close();
                MainBrowser.NavigateToString(html);
                MainBrowser.Refresh();
               

            }
            DisplayViewInfo(fileName);
        }

       
        private string ParseSpreadsheetXML(string input)
        {
            string c = "";
            for (int i = 0; (input.Contains("<iframe srcdoc=") && i <= 255); i++)
            {
                input = input.Substring(input.IndexOf("<!DOCTYPE html PUBLIC"));
                c = c + input.Substring(0, input.IndexOf("\"></iframe>"));
                input = input.Substring(input.IndexOf("\"></iframe>"));
            }
            return c;
        }

        /// <summary>
        /// Opens a Word, RTF, ODT or text file with GroupDocs. A password-protected file is
        /// reported and leaves m_ViewInfo null, so ViewDocFile renders nothing and the title is
        /// blanked. Other failures are caught here as well.
        /// </summary>
        private void OpenWordDoc(string filename)
        {
            if (string.IsNullOrEmpty(filename)) return;
            {
                CurrentPage = 1;
                // Blanks the title first; the Loading text follows.
                DisplayViewInfo(filename);
                try
                {
                    SetPagesInfoText("Loading " + Path.GetFileName(filename));
                    // The viewer is kept in MainGDViewer so that the next ReadAndDisplayFile can
                    // dispose it.
                    MainGDViewer = new GroupDocs.Viewer.Viewer(filename);
                    ViewInfoOptions viewInfoOptions = ViewInfoOptions.ForHtmlView();
                    try { m_ViewInfo = MainGDViewer.GetViewInfo(viewInfoOptions); }
                    catch (GroupDocs.Viewer.Exceptions.PasswordRequiredException) { MessageBox.Show("This file is password-protected."); }
                    ViewDocFile(MainGDViewer, filename, 1);
                   

                }
                catch (Exception e)
                {
                    MessageBox.Show("Unable to open this word document, possible file corruption.");
                    m_ViewInfo = null;
                    DisplayViewInfo(filename);
                }
            }
        }
        /// <summary>
        /// Same as OpenWordDoc but without the separate password catch, so a password error falls
        /// into the general catch, which shows the full exception text.
        /// </summary>
        private void OpenPowerPoint(string filename)
        {
            if (string.IsNullOrEmpty(filename)) return;
            {
                CurrentPage = 1;
                DisplayViewInfo(filename);
                try
                {
                    SetPagesInfoText("Loading " + Path.GetFileName(filename));
                    MainGDViewer = new GroupDocs.Viewer.Viewer(filename);
                    ViewInfoOptions viewInfoOptions = ViewInfoOptions.ForHtmlView();
                    m_ViewInfo = MainGDViewer.GetViewInfo(viewInfoOptions);
                    ViewPowerPoint(MainGDViewer, filename);
                }
                catch (Exception e)
                {
                    MessageBox.Show("Unable to open this powerpoint. Possible file corruption: "+e.ToString());
                    m_ViewInfo = null;
                    DisplayViewInfo(filename);
                }
            }
        }
        /// <summary>
        /// Renders a CAD or Visio file to PDF and shows it in the PDF viewer, with the mouse wheel
        /// set to pan only and layouts included. A password error is reported and skips the
        /// display, but the title is still set to the file name.
        /// </summary>
        private void OpenCADFile(string filename, string fileNameOnly)
        {
            if (string.IsNullOrEmpty(filename)) return;
            {
                CurrentPage = 1;
                DisplayViewInfo(filename);

                // Wipe out any doc stuff
                MainBrowser.Visible = false;
                MainBrowser.Source = new Uri("about:blank");

                try
                {
                    SetPagesInfoText("Loading " + Path.GetFileName(filename));
                    MainGDViewer = new GroupDocs.Viewer.Viewer(filename);
                    ViewInfoOptions viewInfoOptions = ViewInfoOptions.ForPdfView();
                    viewInfoOptions.CadOptions.RenderLayouts = true;
                    try
                    {
                        m_ViewInfo = MainGDViewer.GetViewInfo(viewInfoOptions);
                        MainPDFViewer.Visible = true;
                        MainPDFViewer.Document = CADToPDF(MainGDViewer, filename);
                        MainPDFViewer.Renderer.MouseWheelMode = MouseWheelMode.PanOnly;
                        MainPDFViewer.Renderer.Zoom = 1.0f;
                        this.Text = "Northwind File Viewer: " + fileNameOnly;
                        printToolStripMenuItem.Visible = true;
                    }
                    catch (GroupDocs.Viewer.Exceptions.PasswordRequiredException) { MessageBox.Show("This file is password-protected."); }
                    // Also runs after a password error, because that catch sits inside this try.
                    SetPagesInfoText(Path.GetFileName(filename));
                }
                catch (Exception e)
                {
                    MessageBox.Show("Unable to open this CAD file. Possible file corruption: "+e.ToString());

                }
            }
        }
        /// <summary>
        /// Opens XLS or CSV through GroupDocs and renders it as HTML. Any failure, a password error
        /// included, is reported with the exception text and clears the view info and the title.
        /// </summary>
        private void OpenSpreadSheet(string filename)
        {
            if (string.IsNullOrEmpty(filename)) return;
            {
                CurrentPage = 1;
                try
                {
                    SetPagesInfoText("Loading " + Path.GetFileName(filename));
                    MainGDViewer = new GroupDocs.Viewer.Viewer(filename);
                    ViewInfoOptions viewInfoOptions = ViewInfoOptions.ForHtmlView();
                    m_ViewInfo = MainGDViewer.GetViewInfo(viewInfoOptions);
                    ViewSpreadSheetFile(MainGDViewer, filename, 1);
                    SetPagesInfoText(Path.GetFileName(filename));
                }
                catch (Exception e)
                {
                    MessageBox.Show("Unable to load this spreadsheet, possible file corruption: " + e.ToString());
                    m_ViewInfo = null;
                    SetPagesInfoText("");
                }
            }
        }

        // Used by Pdf's and maybe 3mf's:
        private void SetZoomVisibility(bool b)
        {
            // Zoom-to-fit, zoom window and the View menu are shown and hidden together.
            toolStripZoomWindow.Visible = b;
            toolStripZoomFit.Visible = b;
            viewToolStripMenuItem.Visible = b;
        }

        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The PDF viewer is checked first: a PDF's kind is Doc, which would otherwise fall to the
            // browser branch, and CAD and Visio files are shown there as PDF too.
            if (picClass == PictureClass.PDF || MainPDFViewer.Visible)
            {
                printPDF();
            }
            else if ((X_I_or_V == XrayImageVideoOrDoc.Image) ||
                (X_I_or_V == XrayImageVideoOrDoc.ThumbnailSource) ||
                (X_I_or_V == XrayImageVideoOrDoc.Xray) ||
                (X_I_or_V == XrayImageVideoOrDoc.CAD) ||
                (X_I_or_V == XrayImageVideoOrDoc.Visio))
            {
                printImage();
            }
            else if (MainBrowser.Visible == true)
            {
                printGroupDoc();
            }
        }

        /// <summary>
        /// Prints the current bitmap, or the placeholder when nothing is shown, on a single page
        /// from the top-left corner, once the user confirms the dialog.
        /// </summary>
        private void printImage()
        {
            try
            {
               
                PrintDialog printDialog = new PrintDialog();
                System.Drawing.Printing.PrintDocument prnDoc = new System.Drawing.Printing.PrintDocument();
                prnDoc.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(HandlePrinting);
                printDialog.Document = prnDoc;
                if (printDialog.ShowDialog() == DialogResult.OK)
                    prnDoc.Print();
            }
            catch (Exception f)
            {
                MessageBox.Show("Image Printing Error.");
            }
        }

        /// <summary>
        /// Prints the document shown in the PDF viewer; errors from the dialog or from printing end
        /// in a generic message.
        /// </summary>
        private void printPDF()
        {
            try
            {
                printPdfDocument(MainPDFViewer.Document);
            }
            catch (Exception f)
            {
                MessageBox.Show("PDF Printing Error.");
            }
        }

        /// <summary>Shows the print dialog for a PDF document and prints the pages chosen there.</summary>
        private void printPdfDocument(PdfiumViewer.PdfDocument document)
        {
            // AllowSomePages lets the user enter a page range in the dialog.
            PrintDialog _printDialog = new PrintDialog() {  AllowSomePages = true };
            // PdfiumViewer builds a PrintDocument that renders the PDF's pages.
            System.Drawing.Printing.PrintDocument pdoc = document.CreatePrintDocument();

            _printDialog.Document = pdoc;
            if (_printDialog.ShowDialog() == DialogResult.OK)
                pdoc.Print();
        }

        /// <summary>
        /// Renders the current document to PDF through GroupDocs, as CADToPDF does, and prints it
        /// as printPDF does.
        /// </summary>
        private void printGroupDoc()
        {
            // The using blocks dispose the viewer and the PDF after printing. The render writes
            // into m_ifactory, the same sink that CADToPDF uses for display.
            try
            {
                using (GroupDocs.Viewer.Viewer viewer = new GroupDocs.Viewer.Viewer(currentFilePath))
                using (PdfiumViewer.PdfDocument document = CADToPDF(viewer, currentFilePath))
                    printPdfDocument(document);
            }
            catch (Exception f)
            {
                MessageBox.Show("Document Printing Error.");
            }
        }

        /// <summary>
        /// PrintPage handler: it draws bmp at the page origin and leaves HasMorePages false, so one
        /// page is printed. DrawImage without a size uses the image's resolution to set its printed
        /// size.
        /// </summary>
        private void HandlePrinting(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // Printing code
            e.Graphics.DrawImage(bmp, 0, 0);

        }

        private void MainPDFViewer_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Shows the full exception text, stack trace included, in a message box; the CAD branch
        /// calls it before showing its own message.
        /// </summary>
        private void showMeTheBug(Exception e)
        {
            System.Windows.Forms.MessageBox.Show(e.ToString());
        }
    }
}
