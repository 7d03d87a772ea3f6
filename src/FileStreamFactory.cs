using System.IO;
using GroupDocs.Viewer.Interfaces;

namespace GroupDocs.Viewer.Forms
{
    /// <summary>
    /// Keeps a rendered file in memory. The first CreateFileStream hands out the stream that
    /// GroupDocs writes into; the next one gives back what it received, from its start.
    /// </summary>
    public class FileStreamFactory : IFileStreamFactory
    {
        private MemoryStream written;

        public Stream CreateFileStream()
        {
            if (written == null)
            {
                written = new MemoryStream();
                return written;
            }
            MemoryStream result = new MemoryStream(written.ToArray());
            written = null;
            return result;
        }

        public void ReleaseFileStream(Stream fileStream)
        {
        }
    }
}
