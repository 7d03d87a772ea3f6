namespace PFileViewer
{
    /// <summary>
    /// Defines the acceptable dicom file types.
    /// </summary>
    public enum TypeOfDicomFile
    {
        /// <summary>
        /// NotDicom is zero, so an unset value reads as not DICOM.
        /// </summary>
        NotDicom = 0,
        Dicom3File = 1,
        DicomOldTypeFile = 2,
        DicomUnknownTransferSyntax = 3
    }
}
