/*
 * Numbers file formats from zero to 31: DCM and bitmap types, audio and video, office documents,
 * plotter and CAD files, then none.
 */
namespace PFileViewer
{
    public enum PictureClass
    {
        DCM = 0,
        BMP = 1,
        DIB = 2,
        RLE = 3,
        GIF = 4,
        JPG = 5,
        PNG = 6,
        TIF = 7,
        MP3 = 8,
        MP4 = 9,
        WAV = 10,
        MOV = 11,
        WMV = 12,
        MPG = 13,
        OGG = 14,
        ThreeMF = 15,
        PDF = 16,
        HTML = 17,
        DOC = 18,
        PPT = 19,
        TXT = 20,
        XLS = 21,
        CSV = 22,
        HPGL = 23,
        PLT = 24,
        STL = 25,
        OBJ = 26,
        DXF = 27,
        DWG = 28,
        IGS = 29,
        VDWetc = 30,
        none = 31
    }
}
