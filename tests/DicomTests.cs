/*
 * Tests the viewer's DICOM handling both through MainForm and directly through DicomDecoder, using
 * files made by DicomFiles. The form tests open a file and check the status strip, the bitmap
 * shown in MainBox, the window/level graph, and the message texts expected after the run. The
 * decoder tests assign DicomFileName and then read typeofDicomFile, the dimensions, the window,
 * and the pixels from GetPixels16 or GetPixels24. Windowing is checked through worked values, such
 * as a signed image shifted by 32768 and a window changed by a right-drag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using Xunit;

namespace PFileViewer.Tests
{
    public class DicomTests
    {
        /// <summary>
        /// Pixels run 0 to 250 in steps of 50 under a window of centre 125 and width 250, so the
        /// window spans exactly 0 to 250 and a pixel v shows as about v × 255 / 250.
        /// </summary>
        private static string Grey8(string name)
        {
            return new DicomFiles { Pixels = new byte[] { 0, 50, 100, 150, 200, 250 }, WindowCentre = "125", WindowWidth = "250" }.Write(name);
        }

        private static string Status(MainForm form)
        {
            // Joins the texts of the size label and the four window items with " | ", in the form
            // the assertions spell out.
            return string.Join(" | ", new[] { "SizeLabel", "toolStripWidth", "toolStripLevel", "toolStripWinMin", "toolStripWinMax" }.Select(n => Ui.Item(form, n).Text));
        }

        [Fact]
        public void An8BitGreyXrayShowsThroughItsWindow()
        {
            string path = Grey8("grey8.dcm");
            Ui.Run(ui =>
            {
                MainForm form = Ui.Open(path);
                Bitmap shown = (Bitmap)Ui.Get<ImageBox>(form, "MainBox").Image;
                // Min and Max are the level minus and plus half the width: 125 − 125 = 0 and 125 +
                // 125 = 250.
                Assert.Equal("Size: 3 X 2 | Width: 250 | Level: 125 | Min: 0 | Max: 250", Status(form));
                Assert.Equal(Color.FromArgb(0, 0, 0), shown.GetPixel(0, 0));
                // Pixel (2,0) holds 100, giving 100 × 255 / 250 = 102. Pixel (2,1) is index 1 × 3
                // + 2 = 5, holding 250, which gives 255.
                Assert.Equal(102, shown.GetPixel(2, 0).R);
                Assert.Equal(255, shown.GetPixel(2, 1).R);
                Assert.Equal("Northwind File Viewer: grey8.dcm", form.Text);
                Assert.True(Ui.Item(form, "toolStripDICOMTags").Available);
            });
        }

        [Fact]
        public void A16BitXrayWithoutWindowUsesItsPixelRangeAndASignedOneIsShifted()
        {
            // With no window in the file, the pixel range 1000 to 3000 serves instead, as the next
            // assertion shows: width 2000, with the level at its middle, 2000.
            string plain = new DicomFiles { BitsAllocated = 16, Pixels = DicomFiles.Words(true, 1000, 2000, 3000, 1000, 2000, 3000) }.Write("grey16.dcm");
            string signed = new DicomFiles { BitsAllocated = 16, PixelRepresentation = 1, WindowCentre = "0", WindowWidth = "200",
                Pixels = DicomFiles.Words(true, -100, 0, 100, -100, 0, 100) }.Write("signed16.dcm");
            Ui.Run(ui =>
            {
                MainForm form = Ui.Open(plain);
                Assert.Equal("Size: 3 X 2 | Width: 2000 | Level: 2000 | Min: 1000 | Max: 3000", Status(form));
                Ui.Call(form, "ReadAndDisplayFile", signed, "signed16.dcm");
                // Signed values are shifted by 32768, so -100 becomes 32668, 100 becomes 32868,
                // and the level 0 becomes 32768, while the width stays 200.
                Assert.Equal("Size: 3 X 2 | Width: 200 | Level: 32768 | Min: 32668 | Max: 32868", Status(form));
                Bitmap shown = (Bitmap)Ui.Get<ImageBox>(form, "MainBox").Image;
                Assert.Equal(0, shown.GetPixel(0, 0).R);
                // The middle pixel sits 100 into the 200-wide window: 100 × 255 / 200 = 127.5,
                // shown as 127.
                Assert.Equal(127, shown.GetPixel(1, 0).R);
                Assert.Equal(255, shown.GetPixel(2, 0).R);
            });
        }

        [Fact]
        public void A24BitColourXrayShowsItsColours()
        {
            // Three samples with the default planar configuration 0 interleave R, G, B per pixel,
            // so the two pixels are pure red and pure blue.
            string path = new DicomFiles { Rows = 1, Columns = 2, Samples = 3,
                Pixels = new byte[] { 255, 0, 0, 0, 0, 255 } }.Write("colour.dcm");
            Ui.Run(ui =>
            {
                Bitmap shown = (Bitmap)Ui.Get<ImageBox>(Ui.Open(path), "MainBox").Image;
                Assert.Equal(Color.FromArgb(255, 0, 0), shown.GetPixel(0, 0));
                Assert.Equal(Color.FromArgb(0, 0, 255), shown.GetPixel(1, 0));
            });
        }

        [Fact]
        public void RightDragChangesWindowLevelWhichTheGraphFollowsAndResetBringsBack()
        {
            string path = Grey8("drag.dcm");
            Ui.Run(ui =>
            {
                MainForm form = Ui.Open(path);
                ImageBox box = Ui.Get<ImageBox>(form, "MainBox");
                ToolStripButton graphButton = Ui.Get<ToolStripButton>(form, "toolStripShowGraph");
                graphButton.PerformClick();
                Form graph = Ui.Get<Form>(form, "G");
                Assert.False(graphButton.Enabled);
                Assert.Equal("Window/Level Graph - Width: 250, Level: 125", graph.Text);

                // 0.58 per pixel at width 250: 20 px left narrows by 11, 10 px up lowers by 5.
                Ui.Drag(box, MouseButtons.Right, new Point(100, 100), new Point(80, 90));
                // The window now spans 120 ± 119.5, that is 0.5 to 239.5, shown as Min 1 and Max
                // 239.
                Assert.Equal("Size: 3 X 2 | Width: 239 | Level: 120 | Min: 1 | Max: 239", Status(form));
                Assert.Equal("Window/Level Graph - Width: 239, Level: 120", graph.Text);
                // The same pixel, 100, sits higher in the narrower window, giving 106 where the
                // file's window gave 102.
                Assert.Equal(106, ((Bitmap)box.Image).GetPixel(2, 0).R);

                Ui.Get<ToolStripMenuItem>(form, "resetWindowLevelToolStripMenuItem").PerformClick();
                // Reset restores the window read from the file, and the graph title follows it.
                Assert.Equal("Size: 3 X 2 | Width: 250 | Level: 125 | Min: 0 | Max: 250", Status(form));
                Assert.Equal(102, ((Bitmap)box.Image).GetPixel(2, 0).R);

                graph.Close();
                Assert.True(graphButton.Enabled);
            });
        }

        [Fact]
        public void TagsListTheFileElementsAndAskForAFileBeforeOne()
        {
            string path = Grey8("tags.dcm");
            string[] lines = null;
            Ui ui = Ui.Run(u =>
            {
                MainForm form = Ui.NewMainForm();
                // The tags button is pressed before any file is loaded, which raises the first and
                // only expected message.
                Ui.Get<ToolStripButton>(form, "toolStripDICOMTags").PerformClick();
                Ui.Call(form, "ReadAndDisplayFile", path, "tags.dcm");
                u.OnDialog = dialog => lines = dialog.Controls.OfType<TextBox>().Single().Lines;
                Ui.Get<ToolStripMenuItem>(form, "viewDICOMTagsToolStripMenuItem").PerformClick();
            });
            Assert.Equal(new[] { "Load a DICOM file before viewing tags!" }, ui.Messages);
            Assert.Contains("(0010,0010) Patient's Name: Doe^Jane", lines);
            // Rows reads 2 from the data set, not the 99 written inside the sequence item.
            Assert.Contains("(0028,0010) Rows: 2", lines);
            // The UID is 19 characters and was written with a pad space that the listing does not
            // show.
            Assert.Contains("(0002,0010) Transfer Syntax UID: 1.2.840.10008.1.2.1", lines);
        }

        [Fact]
        public void AFileThatIsNotDicomOrCompressedGivesItsMessageAndTheGreyImage()
        {
            string notDicom = Path.Combine(Path.GetTempPath(), "text.dcm");
            File.WriteAllText(notDicom, "This is not an X-ray at all, just some words.");
            string compressed = new DicomFiles { TransferSyntax = DicomFiles.JpegBaseline, Pixels = new byte[6] }.Write("jpeg.dcm");
            Ui ui = Ui.Run(u =>
            {
                MainForm form = Ui.Open(notDicom);
                Bitmap shown = (Bitmap)Ui.Get<ImageBox>(form, "MainBox").Image;
                // A file that cannot be read leaves a grey image, checked at its centre.
                Assert.Equal(240, shown.GetPixel(shown.Width / 2, shown.Height / 2).R);
                Assert.Equal("Size:", Ui.Item(form, "SizeLabel").Text);
                Ui.Call(form, "ReadAndDisplayFile", compressed, "jpeg.dcm");
            });
            // Both failures report, in order: the text file is not DICOM, and the JPEG Baseline
            // syntax cannot be read.
            Assert.Equal(new[] { "Sorry, I can't open this file. This file does not appear to contain a DICOM image.",
                "Sorry, I can't read a DICOM file with this Transfer Syntax." }, ui.Messages);
        }

        [Fact]
        public void TheDecoderTellsTheFileTypeFromPreambleAndTransferSyntax()
        {
            DicomDecoder decoder = new DicomDecoder();
            // Each call rewrites the same temp file and assigns it, so the decoder reads it again
            // before typeofDicomFile is checked.
            Func<DicomFiles, TypeOfDicomFile> typeOf = file =>
            {
                decoder.DicomFileName = file.Write("type.dcm");
                return decoder.typeofDicomFile;
            };
            // A preamble with an uncompressed syntax gives a DICOM 3 file, and no preamble gives
            // the old type. JPEG Baseline gives an unknown transfer syntax, and a missing file
            // gives NotDicom.
            Assert.Equal(TypeOfDicomFile.Dicom3File, typeOf(new DicomFiles { Pixels = new byte[6] }));
            Assert.Equal(TypeOfDicomFile.DicomOldTypeFile, typeOf(new DicomFiles { Preamble = false, Pixels = new byte[6] }));
            Assert.Equal(TypeOfDicomFile.DicomUnknownTransferSyntax, typeOf(new DicomFiles { TransferSyntax = DicomFiles.JpegBaseline, Pixels = new byte[6] }));
            decoder.DicomFileName = Path.Combine(Path.GetTempPath(), "no-such-file.dcm");
            Assert.Equal(TypeOfDicomFile.NotDicom, decoder.typeofDicomFile);
        }

        [Theory]
        [InlineData(DicomFiles.ImplicitLittle, true)]
        [InlineData(DicomFiles.ExplicitLittle, true)]
        [InlineData(DicomFiles.ExplicitBig, false)]
        public void TheDecoderReadsEachUncompressedTransferSyntax(string syntax, bool little)
        {
            DicomDecoder decoder = new DicomDecoder();
            // In C#, "40\\80" is the two values 40 and 80, and the decoder is expected to keep the
            // first. The pixel 65535 checks the full unsigned 16-bit range in each byte order.
            decoder.DicomFileName = new DicomFiles { TransferSyntax = syntax, BitsAllocated = 16, WindowCentre = "40\\80", WindowWidth = "400",
                Pixels = DicomFiles.Words(little, 1, 2, 300, 4, 5, 65535) }.Write("syntax.dcm");
            List<ushort> pixels = new List<ushort>();
            decoder.GetPixels16(ref pixels);
            Assert.Equal(TypeOfDicomFile.Dicom3File, decoder.typeofDicomFile);
            // The width is Columns (3) and the height is Rows (2).
            Assert.Equal(new[] { 3, 2, 16, 1 }, new[] { decoder.width, decoder.height, decoder.bitsAllocated, decoder.samplesPerPixel });
            Assert.Equal(new ushort[] { 1, 2, 300, 4, 5, 65535 }, pixels);
            Assert.Equal(40.0, decoder.windowCentre);
            Assert.Equal(400.0, decoder.windowWidth);
        }

        [Fact]
        public void TheDecoderShiftsSignedPixelsReordersPlanarColourAndLeavesAMissingWindowAtZero()
        {
            DicomDecoder decoder = new DicomDecoder();
            decoder.DicomFileName = new DicomFiles { BitsAllocated = 16, PixelRepresentation = 1, Rows = 1, Columns = 3,
                Pixels = DicomFiles.Words(true, -32768, -1, 32767) }.Write("signed.dcm");
            List<ushort> words = new List<ushort>();
            decoder.GetPixels16(ref words);
            Assert.True(decoder.signedImage);
            // Adding 32768 maps the signed extremes onto the unsigned range: -32768 becomes 0, -1
            // becomes 32767 and 32767 becomes 65535.
            Assert.Equal(new ushort[] { 0, 32767, 65535 }, words);
            // With no window elements in the file, both values read as 0.
            Assert.Equal(0.0, decoder.windowCentre);
            Assert.Equal(0.0, decoder.windowWidth);

            decoder.DicomFileName = new DicomFiles { Samples = 3, PlanarConfiguration = 1, Rows = 1, Columns = 2,
                Pixels = new byte[] { 1, 2, 10, 20, 100, 200 } }.Write("planar.dcm");
            List<byte> colour = new List<byte>();
            decoder.GetPixels24(ref colour);
            // Loading the unsigned colour file clears the signed flag left by the previous file.
            Assert.False(decoder.signedImage);
            // Planar configuration 1 stores all red, then all green, then all blue (1 2 | 10 20 |
            // 100 200), which the decoder interleaves per pixel.
            Assert.Equal(new byte[] { 1, 10, 100, 2, 20, 200 }, colour);
        }
    }
}
