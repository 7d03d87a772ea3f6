// Small working replacement for PdfiumViewer, written from MainForm's calls. Pages are rendered
// by pdfium (the native library from the NuGet package bblanchon.PDFium.Linux).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PdfiumViewer
{
    internal static class NativeMethods
    {
        private const string Library = "pdfium";

        [DllImport(Library)]
        public static extern void FPDF_InitLibrary();

        [DllImport(Library)]
        public static extern IntPtr FPDF_LoadMemDocument(IntPtr data, int size, string password);

        [DllImport(Library)]
        public static extern void FPDF_CloseDocument(IntPtr document);

        [DllImport(Library)]
        public static extern int FPDF_GetPageCount(IntPtr document);

        [DllImport(Library)]
        public static extern int FPDF_GetPageSizeByIndex(IntPtr document, int index, out double width, out double height);

        [DllImport(Library)]
        public static extern IntPtr FPDF_LoadPage(IntPtr document, int index);

        [DllImport(Library)]
        public static extern void FPDF_ClosePage(IntPtr page);

        [DllImport(Library)]
        public static extern IntPtr FPDFBitmap_CreateEx(int width, int height, int format, IntPtr buffer, int stride);

        [DllImport(Library)]
        public static extern void FPDFBitmap_FillRect(IntPtr bitmap, int left, int top, int width, int height, uint color);

        [DllImport(Library)]
        public static extern void FPDF_RenderPageBitmap(IntPtr bitmap, IntPtr page, int startX, int startY, int sizeX, int sizeY, int rotate, int flags);

        [DllImport(Library)]
        public static extern void FPDFBitmap_Destroy(IntPtr bitmap);
    }

    public enum MouseWheelMode
    {
        Disabled,
        PanOnly
    }

    public class PdfDocument : IDisposable
    {
        private static bool initialized;
        private IntPtr data;
        private IntPtr document;

        private PdfDocument(byte[] bytes)
        {
            if (!initialized)
            {
                NativeMethods.FPDF_InitLibrary();
                initialized = true;
            }
            data = Marshal.AllocHGlobal(bytes.Length);
            Marshal.Copy(bytes, 0, data, bytes.Length);
            // Opens with no password, so an encrypted PDF fails here with an IOException;
            // PdfiumViewer's Load has overloads that take a password.
            document = NativeMethods.FPDF_LoadMemDocument(data, bytes.Length, null);
            if (document == IntPtr.Zero)
            {
                Dispose();
                throw new IOException("The PDF document could not be opened.");
            }
            PageSizes = new List<SizeF>();
            for (int i = 0; i < NativeMethods.FPDF_GetPageCount(document); i++)
            {
                NativeMethods.FPDF_GetPageSizeByIndex(document, i, out double width, out double height);
                PageSizes.Add(new SizeF((float)width, (float)height));
            }
        }

        /// <summary>Page sizes in points.</summary>
        internal List<SizeF> PageSizes { get; private set; }

        internal bool IsOpen
        {
            get { return document != IntPtr.Zero; }
        }

        public static PdfDocument Load(string path)
        {
            return new PdfDocument(File.ReadAllBytes(path));
        }

        public static PdfDocument Load(Stream stream)
        {
            using (MemoryStream copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                return new PdfDocument(copy.ToArray());
            }
        }

        /// <summary>Renders a page into a white bitmap of the given size in pixels.</summary>
        internal Bitmap Render(int pageIndex, int width, int height)
        {
            Bitmap bitmap = new Bitmap(Math.Max(width, 1), Math.Max(height, 1), PixelFormat.Format32bppArgb);
            BitmapData bits = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadWrite, bitmap.PixelFormat);
            IntPtr page = NativeMethods.FPDF_LoadPage(document, pageIndex);
            IntPtr target = NativeMethods.FPDFBitmap_CreateEx(bitmap.Width, bitmap.Height, 4, bits.Scan0, bits.Stride);
            NativeMethods.FPDFBitmap_FillRect(target, 0, 0, bitmap.Width, bitmap.Height, 0xFFFFFFFF);
            NativeMethods.FPDF_RenderPageBitmap(target, page, 0, 0, bitmap.Width, bitmap.Height, 0, 0x01);
            NativeMethods.FPDFBitmap_Destroy(target);
            NativeMethods.FPDF_ClosePage(page);
            bitmap.UnlockBits(bits);
            return bitmap;
        }

        /// <summary>Prints the pages of the range chosen in the print dialog, each fitted to the page.</summary>
        public PrintDocument CreatePrintDocument()
        {
            PrintDocument print = new PrintDocument();
            int pageIndex = 0, lastPage = 0;
            print.BeginPrint += (sender, e) =>
            {
                bool somePages = print.PrinterSettings.PrintRange == PrintRange.SomePages;
                pageIndex = somePages ? Math.Max(print.PrinterSettings.FromPage - 1, 0) : 0;
                lastPage = somePages ? Math.Min(print.PrinterSettings.ToPage, PageSizes.Count) - 1 : PageSizes.Count - 1;
            };
            print.PrintPage += (sender, e) =>
            {
                SizeF size = PageSizes[pageIndex];
                Rectangle area = e.MarginBounds;
                float scale = Math.Min(area.Width / size.Width, area.Height / size.Height);
                // Rendered at 150 dots per inch, drawn in the page's hundredths of an inch.
                using (Bitmap page = Render(pageIndex, (int)(size.Width * 150 / 72), (int)(size.Height * 150 / 72)))
                    e.Graphics.DrawImage(page, area.X, area.Y, size.Width * scale, size.Height * scale);
                pageIndex++;
                e.HasMorePages = pageIndex <= lastPage;
            };
            return print;
        }

        public void Dispose()
        {
            if (document != IntPtr.Zero)
                NativeMethods.FPDF_CloseDocument(document);
            document = IntPtr.Zero;
            if (data != IntPtr.Zero)
                Marshal.FreeHGlobal(data);
            data = IntPtr.Zero;
        }
    }

    /// <summary>Draws the pages one under another, scrollable; zoom 1.0 fits a page to the width.</summary>
    public class PdfRenderer : ScrollableControl
    {
        private const int Gap = 8;
        private readonly Dictionary<int, Bitmap> pages = new Dictionary<int, Bitmap>();
        private PdfDocument document;
        private double zoom = 1.0;
        private double renderedScale;
        private Point pressPoint;
        private Rectangle selection = Rectangle.Empty;

        public PdfRenderer()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            AutoScroll = true;
            BackColor = Color.Gray;
        }

        public double Zoom
        {
            get { return zoom; }
            set { zoom = value; UpdateLayout(); }
        }

        public MouseWheelMode MouseWheelMode { get; set; }

        public bool ZoomWindowOn { get; set; }

        internal void Load(PdfDocument newDocument)
        {
            document = newDocument;
            AutoScrollPosition = Point.Empty;
            UpdateLayout();
        }

        /// <summary>At zoom 1.0 the widest page fills the width.</summary>
        private double PixelsPerPoint
        {
            get
            {
                float widest = 1;
                foreach (SizeF size in document.PageSizes)
                    widest = Math.Max(widest, size.Width);
                return zoom * Math.Max(ClientSize.Width - 2 * Gap - SystemInformation.VerticalScrollBarWidth, 1) / widest;
            }
        }

        private List<Rectangle> PageBounds()
        {
            List<Rectangle> bounds = new List<Rectangle>();
            double scale = PixelsPerPoint;
            int top = Gap;
            foreach (SizeF size in document.PageSizes)
            {
                bounds.Add(new Rectangle(Gap, top, (int)(size.Width * scale), (int)(size.Height * scale)));
                top += (int)(size.Height * scale) + Gap;
            }
            return bounds;
        }

        private void UpdateLayout()
        {
            foreach (Bitmap page in pages.Values)
                page.Dispose();
            pages.Clear();
            if (document != null && document.IsOpen)
            {
                List<Rectangle> bounds = PageBounds();
                Rectangle last = bounds.Count > 0 ? bounds[bounds.Count - 1] : Rectangle.Empty;
                AutoScrollMinSize = new Size(last.Right + Gap, last.Bottom + Gap);
                renderedScale = PixelsPerPoint;
            }
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (document != null && document.IsOpen && Math.Abs(PixelsPerPoint - renderedScale) > 0.001)
                UpdateLayout();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (document == null || !document.IsOpen)
                return;
            List<Rectangle> bounds = PageBounds();
            for (int i = 0; i < bounds.Count; i++)
            {
                Rectangle shown = bounds[i];
                shown.Offset(AutoScrollPosition);
                if (!shown.IntersectsWith(e.ClipRectangle))
                    continue;
                if (!pages.ContainsKey(i))
                    pages[i] = document.Render(i, shown.Width, shown.Height);
                e.Graphics.DrawImageUnscaled(pages[i], shown.Location);
            }
            if (selection.Width > 0 && selection.Height > 0)
                e.Graphics.DrawRectangle(SystemPens.Highlight, selection);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (MouseWheelMode == MouseWheelMode.PanOnly)
                AutoScrollPosition = new Point(-AutoScrollPosition.X, -AutoScrollPosition.Y - e.Delta);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            pressPoint = e.Location;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (ZoomWindowOn && e.Button == MouseButtons.Left)
            {
                selection = Rectangle.FromLTRB(Math.Min(pressPoint.X, e.X), Math.Min(pressPoint.Y, e.Y),
                    Math.Max(pressPoint.X, e.X), Math.Max(pressPoint.Y, e.Y));
                Invalidate();
            }
        }

        /// <summary>With zoom window on, zooms so the dragged rectangle fills the view.</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (ZoomWindowOn && selection.Width > 0 && selection.Height > 0 && document != null && document.IsOpen)
            {
                double factor = Math.Min(ClientSize.Width / (double)selection.Width, ClientSize.Height / (double)selection.Height);
                double oldScale = PixelsPerPoint;
                double left = selection.X - AutoScrollPosition.X, top = selection.Y - AutoScrollPosition.Y;
                Zoom = zoom * factor;
                double ratio = PixelsPerPoint / oldScale;
                AutoScrollPosition = new Point((int)((left - Gap) * ratio + Gap), (int)(top * ratio));
            }
            selection = Rectangle.Empty;
            Invalidate();
        }
    }

    /// <summary>The viewer control: shows its Document's pages through its Renderer.</summary>
    public class PdfViewer : UserControl
    {
        private PdfDocument document;

        public PdfViewer()
        {
            Renderer = new PdfRenderer { Dock = DockStyle.Fill };
            Controls.Add(Renderer);
        }

        public PdfRenderer Renderer { get; private set; }

        /// <summary>
        /// Both flags are only stored and no toolbar or bookmark pane is built; in PdfiumViewer's
        /// PdfViewer they show or hide its own toolbar and bookmark list.
        /// </summary>
        public bool ShowBookmarks { get; set; }

        public bool ShowToolbar { get; set; }

        public PdfDocument Document
        {
            get { return document; }
            set { document = value; Renderer.Load(value); }
        }
    }
}
