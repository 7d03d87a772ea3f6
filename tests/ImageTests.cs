/*
 * Checks how the main form shows raster pictures and 3MF packages, using temporary files from two
 * helpers. HalfAndHalf gives a 200 by 100 picture whose painted pixels can be predicted after
 * fitting, and ThreeMF gives a zip package whose relationships part may or may not point at its
 * thumbnail. Each test runs its body through Ui.Run, opens files with Ui.Open or by calling
 * ReadAndDisplayFile again on the same form, and checks labels, menu items and snapshots of the
 * image box. Message boxes and printed pages are asserted only after Run returns, because the
 * dialog timer gathers them while the body runs.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using Xunit;

namespace PFileViewer.Tests
{
    public class ImageTests
    {
        /// <summary>A picture whose left half is black and right half white.</summary>
        private static string HalfAndHalf(string name, ImageFormat format)
        {
            string path = Path.Combine(Path.GetTempPath(), name);
            // 24 bits per pixel, so the first test can expect the bit depth label to read 24.
            using (Bitmap picture = new Bitmap(200, 100, PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(picture))
                {
                    g.Clear(Color.White);
                    // Columns 0 to 99 turn black and 100 to 199 stay white, so after any centred
                    // scaling the boundary falls on the box's middle column.
                    g.FillRectangle(Brushes.Black, 0, 0, 100, 100);
                }
                picture.Save(path, format);
            }
            return path;
        }

        /// <summary>
        /// Builds a 3MF zip in the temp folder; the thumbnail entry is written in both cases, so
        /// only the relationship decides whether the viewer finds a thumbnail.
        /// </summary>
        private static string ThreeMF(string name, bool withThumbnail)
        {
            string path = Path.Combine(Path.GetTempPath(), name);
            // ZipArchiveMode.Create refuses an existing file, so a package left by an earlier run
            // is removed first.
            File.Delete(path);
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                string relationships = "<?xml version=\"1.0\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">"
                    + "<Relationship Target=\"/3D/3dmodel.model\" Id=\"rel0\" Type=\"http://schemas.microsoft.com/3dmanufacturing/2013/01/3dmodel\" />"
                    + (withThumbnail ? "<Relationship Target=\"/Metadata/thumbnail.png\" Id=\"rel1\" Type=\"http://schemas.openxmlformats.org/package/2006/relationships/metadata/thumbnail\" />" : "")
                    + "</Relationships>";
                using (StreamWriter writer = new StreamWriter(zip.CreateEntry("_rels/.rels").Open(), Encoding.UTF8))
                    writer.Write(relationships);
                // A blank 64 by 48 PNG, whose size is what the 3MF test reads back from the size
                // label.
                using (Stream thumbnail = zip.CreateEntry("Metadata/thumbnail.png").Open())
                using (Bitmap picture = new Bitmap(64, 48))
                    picture.Save(thumbnail, ImageFormat.Png);
            }
            return path;
        }

        [Fact]
        public void AnImageShowsFittedWithItsSizeAndDepthAndACorruptOneGivesThePlaceholder()
        {
            string png = HalfAndHalf("half.png", ImageFormat.Png);
            // Text saved under a .jpg name, so the extension picks the image path but decoding
            // fails.
            string corrupt = Path.Combine(Path.GetTempPath(), "corrupt.jpg");
            File.WriteAllText(corrupt, "not a picture");
            Ui ui = Ui.Run(u =>
            {
                MainForm form = Ui.Open(png);
                ImageBox box = Ui.Get<ImageBox>(form, "MainBox");
                Assert.Equal("Size: 200 X 100", Ui.Item(form, "SizeLabel").Text);
                Assert.Equal("Bit Depth: 24", Ui.Item(form, "BitDepthLabel").Text);
                using (Bitmap shot = Ui.Snapshot(box))
                {
                    // Fitted and centred: black left of the middle, white right of it, and the
                    // whole picture inside the box.
                    Assert.Equal(Color.Black.ToArgb(), shot.GetPixel(box.Width / 2 - 10, box.Height / 2).ToArgb());
                    Assert.Equal(Color.White.ToArgb(), shot.GetPixel(box.Width / 2 + 10, box.Height / 2).ToArgb());
                    // Left edge of the fitted picture plus two pixels: the picture is twice as
                    // wide as high, so its half-width on screen is the smaller of half the box's
                    // width and the box's height; for a 400 by 150 box that is min(200, 150) =
                    // 150, giving 200 - 150 + 2 = 52.
                    int left = Math.Max(0, box.Width / 2 - Math.Min(box.Width / 2, box.Height) + 2);
                    Assert.Equal(Color.Black.ToArgb(), shot.GetPixel(left, box.Height / 2).ToArgb());
                }
                Assert.True(Ui.Item(form, "printToolStripMenuItem").Available);

                // Reuses the open form, so a failed load is checked against what the good one had
                // shown.
                Ui.Call(form, "ReadAndDisplayFile", corrupt, "corrupt.jpg");
                // The same object, not an equal picture: the box is handed the form's own
                // placeholder bitmap.
                Assert.Same(Ui.Get<Bitmap>(form, "placeholder"), box.Image);
                Assert.False(Ui.Item(form, "printToolStripMenuItem").Available);
            });
            // Exactly one message box appears, for the corrupt file; the good picture raises none.
            Assert.Equal(new[] { "This file is corrupted or not an image." }, ui.Messages);
        }

        [Fact]
        public void ExtensionsAndPixelFormatsAreSortedAsTheTablesSay()
        {
            Ui.Run(ui =>
            {
                MainForm form = Ui.NewMainForm(false);
                // CategorizeFile leaves its result in two fields, read back and joined as
                // class/kind.
                Func<string, string> kind = name =>
                {
                    Ui.Call(form, "CategorizeFile", name);
                    return Ui.Field(form, "picClass") + "/" + Ui.Field(form, "X_I_or_V");
                };
                Assert.Equal("JPG/Image", kind("a.JPEG"));
                // The tables are matched by spelling, so this mixed-case form is pinned as
                // unrecognised while the all-capital JPEG and DCM forms are recognised.
                Assert.Equal("none/none", kind("a.Jpg"));
                Assert.Equal("DIB/Image", kind("a.dib"));
                Assert.Equal("ThreeMF/ThumbnailSource", kind("a.3mf"));
                Assert.Equal("DCM/Xray", kind("a.DCM"));
                Assert.Equal("MP3/Video", kind("a.mp3"));
                Assert.Equal("DOC/Doc", kind("a.rtf"));
                Assert.Equal("PPT/Doc", kind("a.pps"));
                Assert.Equal("HTML/Doc", kind("a.htm"));
                Assert.Equal("DWG/CAD", kind("a.DWG"));
                Assert.Equal("VDWetc/Visio", kind("a.vsdx"));

                // Each depth comes from a 2 by 2 bitmap of the given pixel format, so only the
                // format matters.
                Func<PixelFormat, int> depth = format => (int)Ui.Call(form, "BitDepthFromImage", new Bitmap(2, 2, format));
                Assert.Equal(8, depth(PixelFormat.Format8bppIndexed));
                Assert.Equal(1, depth(PixelFormat.Format1bppIndexed));
                Assert.Equal(32, depth(PixelFormat.Format32bppRgb));
            });
        }

        [Fact]
        public void A3mfShowsItsThumbnailOrSaysItHasNone()
        {
            string with = ThreeMF("with.3mf", true);
            string without = ThreeMF("without.3mf", false);
            Ui ui = Ui.Run(u =>
            {
                // The size shown is the thumbnail's 64 by 48.
                MainForm form = Ui.Open(with);
                Assert.Equal("Size: 64 X 48", Ui.Item(form, "SizeLabel").Text);
                Assert.Equal("Northwind File Viewer: with.3mf", form.Text);
                Assert.True(Ui.Item(form, "printToolStripMenuItem").Available);
                // Loading the package without the thumbnail relationship hides printing and raises
                // the one message asserted after Run.
                Ui.Call(form, "ReadAndDisplayFile", without, "without.3mf");
                Assert.False(Ui.Item(form, "printToolStripMenuItem").Available);
            });
            Assert.Equal(new[] { "This file does not have a thumbnail." }, ui.Messages);
        }

        [Fact]
        public void ZoomWindowZoomsIntoTheDraggedRegionZoomToFitComesBackAndADragPansWithItOff()
        {
            string png = HalfAndHalf("zoom.png", ImageFormat.Png);
            Ui.Run(ui =>
            {
                MainForm form = Ui.Open(png);
                ImageBox box = Ui.Get<ImageBox>(form, "MainBox");
                Point centre = new Point(box.Width / 2, box.Height / 2);
                // Red channel of one snapshot pixel: 0 where black is painted, 255 where white is.
                Func<Point, int> shade = point => { using (Bitmap shot = Ui.Snapshot(box)) return shot.GetPixel(point.X, point.Y).R; };

                ToolStripMenuItem menu = Ui.Get<ToolStripMenuItem>(form, "zoomWindowToolStripMenuItem");
                menu.PerformClick();
                Assert.True(Ui.Get<ToolStripButton>(form, "toolStripZoomWindow").Checked);
                // A rectangle inside the black half, just left of the middle.
                Ui.Drag(box, MouseButtons.Left, new Point(centre.X - 60, centre.Y - 10), new Point(centre.X - 20, centre.Y + 10));
                // Zoomed into a region that is all black, even a pixel five from the right edge is
                // black.
                Assert.Equal(0, shade(new Point(box.Width - 5, centre.Y)));

                Ui.Get<ToolStripButton>(form, "toolStripZoomFit").PerformClick();
                // After zoom to fit the black no longer fills the box: a pixel 20 from the right
                // edge reads white again.
                Assert.Equal(255, shade(new Point(box.Width - 20, centre.Y)));

                Ui.Get<ToolStripButton>(form, "toolStripZoomWindow").PerformClick();
                Assert.False(menu.Checked);
                // With zoom window off, dragging right by a third of the box pans the black half right.
                Ui.Drag(box, MouseButtons.Left, centre, new Point(centre.X + box.Width / 3, centre.Y));
                // Panning moves the black edge from the centre to a third of the width right of
                // it, so a point a sixth right of centre is now black; in a 600-wide box the edge
                // moves from 300 to 500 and pixel 400 is checked.
                Assert.Equal(0, shade(new Point(centre.X + box.Width / 6, centre.Y)));
            });
        }

        [Fact]
        public void PrintDrawsTheImageOnOnePage()
        {
            string png = HalfAndHalf("print.png", ImageFormat.Png);
            Ui ui = Ui.Run(u =>
            {
                MainForm form = Ui.Open(png);
                Ui.Item(form, "printToolStripMenuItem").PerformClick();
            });
            Assert.Empty(ui.Messages);
            // Single also asserts that exactly one page was drawn.
            Bitmap page = Assert.Single(ui.PrintedPages);
            Assert.Equal(Color.Black.ToArgb(), page.GetPixel(5, 5).ToArgb());
            // Black at the page's top left and white at row 150 in the same column pin where the
            // picture lands and that it does not reach that row.
            Assert.Equal(Color.White.ToArgb(), page.GetPixel(5, 150).ToArgb());
        }
    }
}
