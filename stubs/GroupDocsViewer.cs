// Plain stand-in for the GroupDocs.Viewer document renderer, which no registry here serves.
// What View writes is made plainly from the input file: an HTML page headed by the file name
// (holding the text of a .txt or .csv, the type and size of anything else), a one-page PDF that
// names the file, or a PNG image that names it. The licence is always refused.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using GroupDocs.Viewer.Interfaces;
using GroupDocs.Viewer.Options;
using GroupDocs.Viewer.Results;

namespace GroupDocs.Viewer
{
    public class License
    {
        public void SetLicense(Stream licenseStream)
        {
            throw new InvalidOperationException("The GroupDocs licence cannot be applied here.");
        }
    }

    public class Viewer : IDisposable
    {
        private readonly string filePath;

        public Viewer(string filePath)
        {
            if (!File.Exists(filePath))
                throw new FileNotFoundException("The file was not found.", filePath);
            this.filePath = filePath;
        }

        /// <summary>
        /// Always an empty ViewInfo whatever the options; the GroupDocs viewer fills it with the
        /// document's file type and pages.
        /// </summary>
        public ViewInfo GetViewInfo(ViewInfoOptions options)
        {
            return new ViewInfo();
        }

        /// <summary>
        /// Writes only page 1 for any document and ignores every setting on the options, such as
        /// CadOptions or SpreadsheetOptions; GroupDocs renders each page of the document as the
        /// options ask.
        /// </summary>
        public void View(ViewOptions options)
        {
            string name = Path.GetFileName(filePath);
            if (options is HtmlViewOptions html)
            {
                string extension = Path.GetExtension(filePath).ToLowerInvariant();
                string body = extension == ".txt" || extension == ".csv"
                    ? "<pre>" + WebUtility.HtmlEncode(File.ReadAllText(filePath)) + "</pre>"
                    : "<p>" + WebUtility.HtmlEncode(extension.TrimStart('.').ToUpperInvariant()) + " file, "
                        + new FileInfo(filePath).Length + " bytes</p>";
                byte[] page = Encoding.UTF8.GetBytes("<!DOCTYPE html><html><head><title>" + WebUtility.HtmlEncode(name)
                    + "</title></head><body><h1>" + WebUtility.HtmlEncode(name) + "</h1>" + body + "</body></html>");
                Stream stream = html.PageStreamFactory.CreatePageStream(1);
                stream.Write(page, 0, page.Length);
                html.PageStreamFactory.ReleasePageStream(1, stream);
            }
            else if (options is PngViewOptions png)
            {
                Stream stream = png.PageStreamFactory.CreatePageStream(1);
                using (Bitmap image = new Bitmap(800, 600))
                {
                    using (Graphics g = Graphics.FromImage(image))
                    using (Font font = new Font(FontFamily.GenericSansSerif, 24))
                    {
                        g.Clear(Color.White);
                        g.DrawString(name, font, Brushes.Black, 40, 40);
                    }
                    image.Save(stream, ImageFormat.Png);
                }
                png.PageStreamFactory.ReleasePageStream(1, stream);
            }
            else if (options is PdfViewOptions pdf)
            {
                Stream stream = pdf.FileStreamFactory.CreateFileStream();
                byte[] document = OnePagePdf(name);
                stream.Write(document, 0, document.Length);
                pdf.FileStreamFactory.ReleaseFileStream(stream);
            }
        }

        /// <summary>A PDF of one Letter page that shows the text in Helvetica.</summary>
        private static byte[] OnePagePdf(string text)
        {
            StringBuilder escaped = new StringBuilder();
            foreach (char c in text)
            {
                if (c == '(' || c == ')' || c == '\\')
                    escaped.Append('\\');
                escaped.Append(c < 32 || c > 126 ? '?' : c);
            }
            string content = "BT /F1 24 Tf 72 700 Td (" + escaped + ") Tj ET";
            string[] objects =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
            };
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            StringBuilder xref = new StringBuilder("xref\n0 " + (objects.Length + 1) + "\n0000000000 65535 f \n");
            for (int i = 0; i < objects.Length; i++)
            {
                xref.Append(pdf.Length.ToString("D10", CultureInfo.InvariantCulture) + " 00000 n \n");
                pdf.Append((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            int xrefOffset = pdf.Length;
            pdf.Append(xref).Append("trailer\n<< /Size " + (objects.Length + 1) + " /Root 1 0 R >>\nstartxref\n" + xrefOffset + "\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }

        /// <summary>
        /// Does nothing here; the GroupDocs viewer releases the loaded document when disposed.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

namespace GroupDocs.Viewer.Results
{
    public class ViewInfo
    {
    }
}

namespace GroupDocs.Viewer.Exceptions
{
    public class PasswordRequiredException : Exception
    {
    }
}

namespace GroupDocs.Viewer.Interfaces
{
    public interface IPageStreamFactory
    {
        Stream CreatePageStream(int pageNumber);

        void ReleasePageStream(int pageNumber, Stream pageStream);
    }

    public interface IFileStreamFactory
    {
        Stream CreateFileStream();

        void ReleaseFileStream(Stream fileStream);
    }
}

namespace GroupDocs.Viewer.Options
{
    public enum TextOverflowMode
    {
        AutoFitColumn
    }

    public class CadOptions
    {
        public bool RenderLayouts { get; set; }

        /// <summary>
        /// The scale factor is ignored and default options come back; in GroupDocs it sets the
        /// scale at which CAD drawings are rendered.
        /// </summary>
        public static CadOptions ForRenderingByScaleFactor(float scaleFactor)
        {
            return new CadOptions();
        }
    }

    public class SpreadsheetOptions
    {
        public bool RenderGridLines { get; set; }

        public bool RenderHeadings { get; set; }

        public TextOverflowMode TextOverflowMode { get; set; }

        public bool SkipEmptyColumns { get; set; }

        public bool RenderHiddenColumns { get; set; }

        public bool RenderHiddenRows { get; set; }

        /// <summary>
        /// Returns default settings; the GroupDocs method sets each worksheet to render as a single
        /// page.
        /// </summary>
        public static SpreadsheetOptions ForOnePagePerSheet()
        {
            return new SpreadsheetOptions();
        }
    }

    public abstract class ViewOptions
    {
        public CadOptions CadOptions { get; set; } = new CadOptions();
    }

    public class HtmlViewOptions : ViewOptions
    {
        internal IPageStreamFactory PageStreamFactory { get; private set; }

        public bool RenderToSinglePage { get; set; }

        public bool ForPrinting { get; set; }

        public bool RemoveJavaScript { get; set; }

        public SpreadsheetOptions SpreadsheetOptions { get; set; }

        public static HtmlViewOptions ForEmbeddedResources(IPageStreamFactory pageStreamFactory)
        {
            return new HtmlViewOptions { PageStreamFactory = pageStreamFactory };
        }
    }

    public class PngViewOptions : ViewOptions
    {
        internal IPageStreamFactory PageStreamFactory { get; private set; }

        public PngViewOptions(IPageStreamFactory pageStreamFactory)
        {
            PageStreamFactory = pageStreamFactory;
        }
    }

    public class PdfViewOptions : ViewOptions
    {
        internal IFileStreamFactory FileStreamFactory { get; private set; }

        public PdfViewOptions(IFileStreamFactory fileStreamFactory)
        {
            FileStreamFactory = fileStreamFactory;
        }
    }

    public class ViewInfoOptions
    {
        public CadOptions CadOptions { get; set; } = new CadOptions();

        public static ViewInfoOptions ForHtmlView()
        {
            return new ViewInfoOptions();
        }

        public static ViewInfoOptions ForPdfView()
        {
            return new ViewInfoOptions();
        }
    }
}
