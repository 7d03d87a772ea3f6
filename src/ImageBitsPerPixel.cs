/*
 * Names three pixel depths, numbered zero through two.
 */
namespace PFileViewer
{
    public enum ImageBitsPerPixel
    {
        Eight = 0,
        Sixteen = 1,
        TwentyFour = 2
    }
}
