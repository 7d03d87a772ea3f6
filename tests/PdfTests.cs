/*
 * Checks the PDF path through the main form with files WritePdf builds by hand, whose blue top
 * bands grow by a tenth of the page height per page so renders and printed pages can be told
 * apart. BandShare reads a renderer snapshot and returns band height over page width, a ratio that
 * does not depend on zoom. The tests cover fit-to-width display, a wheel that does not scroll,
 * zoom window and zoom to fit, refusing a damaged file, and printing a chosen page range.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using PdfiumViewer;
using Xunit;

namespace PFileViewer.Tests
{
    public class PdfTests
    {
        /// <summary>A PDF of Letter pages; page k (from 0) has a blue band k+1 tenths of its height at the top.</summary>
        public static string WritePdf(string name, int pages)
        {
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            // Offsets of each object in the order add is called, which has to be 1, 2, 3 and so
            // on, since the xref table lists entries by position.
            StringBuilder xref = new StringBuilder();
            // Catalog and page tree plus a page object and a content stream per page: 3 pages give
            // 8.
            int objects = 2 + 2 * pages;
            Action<int, string> add = (number, body) =>
            {
                // Each entry is a 10-digit byte offset, generation 00000 and n, ending in space
                // and newline so it takes 20 bytes; the offset is the text length so far, which
                // equals bytes because the file is written as ASCII.
                xref.Append(pdf.Length.ToString("D10", CultureInfo.InvariantCulture) + " 00000 n \n");
                pdf.Append(number + " 0 obj\n" + body + "\nendobj\n");
            };
            add(1, "<< /Type /Catalog /Pages 2 0 R >>");
            StringBuilder kids = new StringBuilder();
            for (int i = 0; i < pages; i++)
                kids.Append(3 + 2 * i + " 0 R ");
            add(2, "<< /Type /Pages /Kids [" + kids + "] /Count " + pages + " >>");
            for (int i = 0; i < pages; i++)
            {
                // Integer band height in points: 79, 158 and 237 for the first three pages.
                int band = 792 * (i + 1) / 10;
                // Sets a blue fill and fills a full-width rectangle whose bottom is at 792 - band;
                // PDF's origin is bottom left, so the band sits at the top of the page.
                string content = "0 0 1 rg 0 " + (792 - band) + " 612 " + band + " re f";
                add(3 + 2 * i, "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Contents " + (4 + 2 * i) + " 0 R >>");
                add(4 + 2 * i, "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream");
            }
            int start = pdf.Length;
            // Object 0 is the free head of the list, hence objects + 1 entries.
            pdf.Append("xref\n0 " + (objects + 1) + "\n0000000000 65535 f \n" + xref);
            pdf.Append("trailer\n<< /Size " + (objects + 1) + " /Root 1 0 R >>\nstartxref\n" + start + "\n%%EOF\n");
            string path = Path.Combine(Path.GetTempPath(), name);
            File.WriteAllText(path, pdf.ToString(), Encoding.ASCII);
            return path;
        }

        /// <summary>How far down the first shown page its blue band reaches, as a share of the page's width.</summary>
        public static double BandShare(PdfRenderer renderer)
        {
            using (Bitmap shot = Ui.Snapshot(renderer))
            {
                // Column 40 is scanned down to the first pixel with no red, the band's top, then
                // on to the first pixel below it that has red again.
                int x = 40, top = 0;
                while (top < shot.Height && shot.GetPixel(x, top).R != 0)
                    top++;
                int bottom = top;
                while (bottom < shot.Height && shot.GetPixel(x, bottom).R == 0)
                    bottom++;
                int left = 0;
                // Row top + 1 lies inside the band, which spans the page's width, so its run
                // without red gives the page's left and right edges.
                while (left < shot.Width && shot.GetPixel(left, top + 1).R != 0)
                    left++;
                int right = left;
                while (right < shot.Width && shot.GetPixel(right, top + 1).R == 0)
                    right++;
                // For the first page 79 / 612 ≈ 0.129, hence the range the first test allows.
                return (bottom - top) / (double)(right - left);
            }
        }

        [Fact]
        public void APdfShowsItsPagesFittedToTheWidthWithTheWheelOff()
        {
            string path = WritePdf("three.pdf", 3);
            Ui.Run(ui =>
            {
                MainForm form = Ui.Open(path);
                PdfViewer viewer = Ui.Get<PdfViewer>(form, "MainPDFViewer");
                Assert.True(viewer.Visible);
                Assert.Equal(1.0, viewer.Renderer.Zoom);
                // The first page's band is a tenth of 792 points high on a page 612 wide.
                Assert.InRange(BandShare(viewer.Renderer), 0.12, 0.14);
                using (Bitmap shot = Ui.Snapshot(viewer.Renderer))
                    Assert.Equal(Color.Blue.ToArgb(), shot.GetPixel(viewer.Renderer.ClientSize.Width - 30, 12).ToArgb());
                // Three pages of 792 / 612 ≈ 1.29 widths each stack to about 3.9 widths of scroll
                // height.
                Assert.True(viewer.Renderer.AutoScrollMinSize.Height > 3 * viewer.Renderer.AutoScrollMinSize.Width);

                // One notch down sent straight to the renderer; a scroll position still at the
                // origin shows the wheel does nothing.
                Ui.Call(viewer.Renderer, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 10, 10, -120));
                Assert.Equal(Point.Empty, viewer.Renderer.AutoScrollPosition);
                Assert.True(Ui.Item(form, "printToolStripMenuItem").Available);
                Assert.Equal("Northwind File Viewer: three.pdf", form.Text);
            });
        }

        [Fact]
        public void ZoomWindowZoomsIntoADraggedRectangleAndZoomToFitSetsTheZoomBack()
        {
            string path = WritePdf("zoom.pdf", 2);
            Ui.Run(ui =>
            {
                MainForm form = Ui.Open(path);
                PdfRenderer renderer = Ui.Get<PdfViewer>(form, "MainPDFViewer").Renderer;
                Ui.Get<ToolStripButton>(form, "toolStripZoomWindow").PerformClick();
                Assert.True(Ui.Get<ToolStripMenuItem>(form, "zoomWindowToolStripMenuItem").Checked);
                Assert.True(renderer.ZoomWindowOn);
                int width = renderer.ClientSize.Width;
                Ui.Call(renderer, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 20, 20, 0));
                Ui.Call(renderer, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 20 + width / 4, 60, 0));
                // The drag spans a quarter of the width, so fitting it to the full width zooms by
                // about 4, over the 3 asserted.
                Ui.Call(renderer, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 20 + width / 4, 60, 0));
                Assert.True(renderer.Zoom > 3);

                Ui.Get<ToolStripMenuItem>(form, "zoomToFitToolStripMenuItem").PerformClick();
                Assert.Equal(1.0, renderer.Zoom);
            });
        }

        [Fact]
        public void ADamagedPdfIsRefusedAndAnotherFileReleasesTheLastOne()
        {
            string good = WritePdf("good.pdf", 1);
            string damaged = Path.Combine(Path.GetTempPath(), "damaged.pdf");
            File.WriteAllText(damaged, "%PDF-1.4 nothing else");
            Ui ui = Ui.Run(u =>
            {
                MainForm form = Ui.Open(good);
                PdfViewer viewer = Ui.Get<PdfViewer>(form, "MainPDFViewer");
                // Held before the damaged file loads, so its handle field can be read once another
                // file has replaced it.
                PdfDocument document = viewer.Document;
                Ui.Call(form, "ReadAndDisplayFile", damaged, "damaged.pdf");
                Assert.False(viewer.Visible);
                Assert.False(Ui.Item(form, "printToolStripMenuItem").Available);
                // A zero value in the document's private handle field is the sign the first PDF
                // was released.
                Assert.Equal(IntPtr.Zero, Ui.Field(document, "document"));
            });
            Assert.Equal(new[] { "Error: Failed to open PDF file." }, ui.Messages);
        }

        [Fact]
        public void PrintPrintsThePagesChosenInTheDialog()
        {
            string path = WritePdf("print.pdf", 3);
            Ui ui = Ui.Run(u =>
            {
                // Set before opening, since Ui fills these into the print dialog's page range when
                // it answers it.
                u.PrintFromPage = 2;
                u.PrintToPage = 3;
                MainForm form = Ui.Open(path);
                Ui.Item(form, "printToolStripMenuItem").PerformClick();
            });
            Assert.Empty(ui.Messages);
            Assert.Equal(2, ui.PrintedPages.Count);
            // Pages 2 and 3 carry bands of two and three tenths of the page.
            Func<Bitmap, int> bandBottom = page =>
            {
                // Scans down column 300 from row 150 while red stays 0 and returns the first row
                // below the band.
                int y = 150;
                while (page.GetPixel(300, y).R == 0)
                    y++;
                return y;
            };
            // Bands of 158 and 237 points give a ratio of 1.5, inside 1.3 to 1.6.
            Assert.InRange(bandBottom(ui.PrintedPages[1]) / (double)bandBottom(ui.PrintedPages[0]), 1.3, 1.6);
        }
    }
}
