/*
 * Names eight content kinds, numbered zero through seven, ending with none.
 */
namespace PFileViewer
{
    public enum XrayImageVideoOrDoc
    {
        Xray = 0,
        Image = 1,
        Video = 2,
        ThumbnailSource = 3,
        Doc = 4,
        CAD = 5,
        Visio = 6,
        none = 7
    }
}
