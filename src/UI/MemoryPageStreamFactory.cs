using System.IO;
using GroupDocs.Viewer.Interfaces;

namespace GroupDocs.Viewer.Forms.UI
{
    /// <summary>
    /// Hands GroupDocs one memory stream for the rendered page and leaves it open on release, so
    /// the caller can rewind and read it.
    /// </summary>
    public class MemoryPageStreamFactory : IPageStreamFactory
    {
        public MemoryStream Stream { get; private set; } = new MemoryStream();

        public System.IO.Stream CreatePageStream(int pageNumber)
        {
            return Stream;
        }

        public void ReleasePageStream(int pageNumber, System.IO.Stream pageStream)
        {
        }
    }
}
