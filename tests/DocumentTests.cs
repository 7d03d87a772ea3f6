/*
 * Tests how MainForm shows files that are not DICOM: office and text files, HTML, CAD and Visio
 * drawings, printing, and the two stream factories. The WebView2 stub shows pages as text in a
 * single TextBox, so Shown reads that box to see what reached the browser. Each form test writes a
 * temp file, opens it, and checks which control is visible, the window title, and the menu items.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GroupDocs.Viewer.Forms;
using GroupDocs.Viewer.Forms.UI;
using Microsoft.Web.WebView2.WinForms;
using PdfiumViewer;
using Xunit;

namespace PFileViewer.Tests
{
    public class DocumentTests
    {
        private static string Write(string name, string text)
        {
            string path = Path.Combine(Path.GetTempPath(), name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Single throws unless the browser holds exactly one TextBox, which the stub always adds.
        /// </summary>
        private static string Shown(WebView2 browser)
        {
            return browser.Controls.OfType<TextBox>().Single().Text;
        }

        [Theory]
        [InlineData("report.docx", "DOCX file, 11 bytes")]
        [InlineData("slides.pptx", "PPTX file, 11 bytes")]
        [InlineData("sheet.xlsx", "XLSX file, 11 bytes")]
        [InlineData("notes.txt", "binary <b>")]
        [InlineData("table.csv", "binary <b>")]
        public void AnOfficeOrTextFileShowsInTheBrowserThroughGroupDocs(string name, string expected)
        {
            // "binary <b>\n" is 11 bytes, the size the office lines report. The .txt and .csv
            // files show "<b>" intact, so it reached the stub escaped rather than as a tag, and
            // the trailing newline is trimmed.
            string path = Write(name, "binary <b>\n");
            Ui ui = Ui.Run(u =>
            {
                MainForm form = Ui.Open(path);
                WebView2 browser = Ui.Get<WebView2>(form, "MainBrowser");
                Assert.True(browser.Visible);
                // The file name comes first, on its own line, above the content.
                Assert.Equal(name + "\r\n" + expected, Shown(browser));
                Assert.EndsWith(name, form.Text);
                Assert.True(Ui.Item(form, "printToolStripMenuItem").Available);
            });
            Assert.Empty(ui.Messages);
        }

        [Fact]
        public void AnHtmlFileShowsItsTextAndAnotherKindClearsTheBrowser()
        {
            // The stub removes the head with its title, strips the tags and decodes &amp;, leaving
            // only the body text.
            string html = Write("page.html", "<html><head><title>T</title></head><body><p>Hello &amp; welcome</p></body></html>");
            string image = Path.Combine(Path.GetTempPath(), "after-html.png");
            new Bitmap(4, 4).Save(image);
            Ui.Run(ui =>
            {
                MainForm form = Ui.Open(html);
                WebView2 browser = Ui.Get<WebView2>(form, "MainBrowser");
                Assert.True(browser.Visible);
                Assert.Equal("Hello & welcome", Shown(browser));
                Assert.Equal("Northwind File Viewer: page.html", form.Text);

                // Opening an image hides the browser and empties it.
                Ui.Call(form, "ReadAndDisplayFile", image, "after-html.png");
                Assert.False(browser.Visible);
                Assert.Equal("", Shown(browser));
            });
        }

        [Theory]
        [InlineData("part.dxf")]
        [InlineData("diagram.vsdx")]
        public void ACadOrVisioFileShowsAsAPdfPageThatZoomsAndPans(string name)
        {
            string path = Write(name, "0\nSECTION\n");
            Ui.Run(ui =>
            {
                MainForm form = Ui.Open(path);
                PdfViewer viewer = Ui.Get<PdfViewer>(form, "MainPDFViewer");
                Assert.True(viewer.Visible);
                // The wheel pans the page rather than zooming it.
                Assert.Equal(MouseWheelMode.PanOnly, viewer.Renderer.MouseWheelMode);
                Assert.Equal("Northwind File Viewer: " + name, form.Text);
                Assert.True(Ui.Item(form, "toolStripZoomFit").Available);
                // The page made for the file names it near its top left.
                using (Bitmap shot = Ui.Snapshot(viewer.Renderer))
                {
                    // Counts dark pixels in the left half across a band a fifth of the width deep,
                    // where the file's name is drawn.
                    int dark = 0;
                    for (int x = 0; x < shot.Width / 2; x++)
                        for (int y = 0; y < shot.Width / 5; y++)
                            if (shot.GetPixel(x, y).R < 100)
                                dark++;
                    Assert.True(dark > 50);
                }
                int before = viewer.Renderer.AutoScrollPosition.Y;
                // Delta -120 is one notch down. AutoScrollPosition.Y is negative once scrolled, so
                // a smaller value means the view moved down the page.
                Ui.Call(viewer.Renderer, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 10, 10, -120));
                Assert.True(viewer.Renderer.AutoScrollPosition.Y < before);
            });
        }

        [Theory]
        [InlineData("letter.docx")]
        [InlineData("drawing.dwg")]
        public void PrintRendersTheDocumentAndPrintsItsPage(string name)
        {
            string path = Write(name, "content");
            Ui ui = Ui.Run(u =>
            {
                MainForm form = Ui.Open(path);
                Ui.Item(form, "printToolStripMenuItem").PerformClick();
            });
            Assert.Empty(ui.Messages);
            // Exactly one page must be printed; Single returns it.
            Bitmap page = Assert.Single(ui.PrintedPages);
            int dark = 0;
            // Samples every second pixel in the top quarter of the page for printed text.
            for (int x = 0; x < page.Width; x += 2)
                for (int y = 0; y < page.Height / 4; y += 2)
                    if (page.GetPixel(x, y).R < 100)
                        dark++;
            Assert.True(dark > 20);
        }

        [Fact]
        public void TheFactoriesHandOnWhatGroupDocsWrites()
        {
            // What one stream receives is handed back by the next call, as a MemoryStream rewound
            // to position 0.
            FileStreamFactory files = new FileStreamFactory();
            files.CreateFileStream().Write(new byte[] { 1, 2, 3 }, 0, 3);
            Stream written = files.CreateFileStream();
            Assert.Equal(0, written.Position);
            Assert.Equal(new byte[] { 1, 2, 3 }, ((MemoryStream)written).ToArray());

            MemoryPageStreamFactory pages = new MemoryPageStreamFactory();
            // The page stream released for page 1 becomes the factory's Stream, which the test
            // rewinds itself before reading.
            Stream page = pages.CreatePageStream(1);
            page.WriteByte(7);
            pages.ReleasePageStream(1, page);
            pages.Stream.Position = 0;
            Assert.Equal(7, pages.Stream.ReadByte());
        }
    }
}
