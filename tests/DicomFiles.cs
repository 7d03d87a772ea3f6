/*
 * Builds small DICOM files byte by byte in the temp folder for the viewer and decoder tests. The
 * public fields set the geometry, pixel format, window, transfer syntax and preamble, and Write
 * turns them into bytes. With a preamble, Write emits the 128 empty bytes, "DICM" and the transfer
 * syntax element, then a fixed run of data elements, a nested sequence and the pixel data. Element
 * encodes each element's tag, VR and length in either explicit or implicit form and in either byte
 * order, building values with UShort and Text. Without a preamble the body is always implicit
 * little-endian, whatever TransferSyntax holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace PFileViewer.Tests
{
    /// <summary>Writes small DICOM files for the tests.</summary>
    public class DicomFiles
    {
        public const string ImplicitLittle = "1.2.840.10008.1.2";
        public const string ExplicitLittle = "1.2.840.10008.1.2.1";
        public const string ExplicitBig = "1.2.840.10008.1.2.2";
        public const string JpegBaseline = "1.2.840.10008.1.2.4.50";

        public int Rows = 2;
        public int Columns = 3;
        public int BitsAllocated = 8;
        public int Samples = 1;
        public int PixelRepresentation;
        public int PlanarConfiguration;
        public string WindowCentre;
        public string WindowWidth;
        public string TransferSyntax = ExplicitLittle;
        public bool Preamble = true;
        /// <summary>
        /// Must be set before Write: Element reads its Length.
        /// </summary>
        public byte[] Pixels;

        public string Write(string name)
        {
            // Explicit VR unless the syntax is implicit or there is no meta header to name one, so
            // Preamble = false always gives implicit VR.
            bool explicitVR = TransferSyntax != ImplicitLittle && Preamble;
            // Big-endian only for ExplicitBig with a preamble; ExplicitBig without a preamble is
            // still written little-endian.
            bool little = TransferSyntax != ExplicitBig || !Preamble;
            MemoryStream file = new MemoryStream();
            if (Preamble)
            {
                file.Write(new byte[128], 0, 128);
                file.Write(Encoding.ASCII.GetBytes("DICM"), 0, 4);
                // The meta element is always explicit little-endian whatever the body's syntax, so
                // a reader can learn the syntax before it knows how the rest is coded.
                Element(file, 0x0002, 0x0010, "UI", Text(TransferSyntax), true, true);
            }
            Element(file, 0x0008, 0x0060, "CS", Text("OT"), explicitVR, little);
            Element(file, 0x0010, 0x0010, "PN", Text("Doe^Jane"), explicitVR, little);
            Element(file, 0x0028, 0x0002, "US", UShort(Samples, little), explicitVR, little);
            // Planar configuration is written only for three-sample images, so a grey file never
            // carries it.
            if (Samples == 3)
                Element(file, 0x0028, 0x0006, "US", UShort(PlanarConfiguration, little), explicitVR, little);
            Element(file, 0x0028, 0x0010, "US", UShort(Rows, little), explicitVR, little);
            Element(file, 0x0028, 0x0011, "US", UShort(Columns, little), explicitVR, little);
            Element(file, 0x0028, 0x0100, "US", UShort(BitsAllocated, little), explicitVR, little);
            Element(file, 0x0028, 0x0103, "US", UShort(PixelRepresentation, little), explicitVR, little);
            if (WindowCentre != null)
                Element(file, 0x0028, 0x1050, "DS", Text(WindowCentre), explicitVR, little);
            if (WindowWidth != null)
                Element(file, 0x0028, 0x1051, "DS", Text(WindowWidth), explicitVR, little);
            // A sequence of undefined length, with one item of undefined length, is passed over,
            // and what its item holds (here an icon's Rows) is not the image's.
            MemoryStream sequence = new MemoryStream();
            Element(sequence, 0x0008, 0x0100, "SH", Text("CODE"), explicitVR, little);
            Element(sequence, 0x0028, 0x0010, "US", UShort(99, little), explicitVR, little);
            // The sequence passes null as its value because Element writes the item bytes in its
            // place.
            Element(file, 0x0088, 0x0200, "SQ", null, explicitVR, little, sequence.ToArray());
            // OW for 16-bit words and OB for bytes; both take the long length form in explicit VR.
            Element(file, 0x7FE0, 0x0010, BitsAllocated == 16 ? "OW" : "OB", Pixels, explicitVR, little);
            // A file of the same name in the temp folder is overwritten, so tests that reuse a
            // name replace the earlier file.
            string path = Path.Combine(Path.GetTempPath(), name);
            File.WriteAllBytes(path, file.ToArray());
            return path;
        }

        /// <summary>16-bit pixel values in the file's byte order.</summary>
        public static byte[] Words(bool little, params int[] values)
        {
            // Negative values come out as two's complement, for example -100 gives 9C FF when
            // little and FF 9C when big.
            return values.SelectMany(v => UShort(v, little)).ToArray();
        }

        private static byte[] UShort(int value, bool little)
        {
            // Low byte then high byte, so only the low 16 bits survive: 65535 gives FF FF and
            // 65536 gives 00 00.
            byte[] bytes = { (byte)value, (byte)(value >> 8) };
            return little ? bytes : bytes.Reverse().ToArray();
        }

        private static byte[] Text(string value)
        {
            // DICOM values have even length, so odd text gets a trailing space: "125" becomes "125
            // " and "OT" stays two bytes.
            return Encoding.ASCII.GetBytes(value.Length % 2 == 0 ? value : value + " ");
        }

        private static void Element(Stream file, int group, int element, string vr, byte[] value, bool explicitVR, bool little, byte[] sequenceItem = null)
        {
            List<byte> bytes = new List<byte>();
            bytes.AddRange(UShort(group, little));
            bytes.AddRange(UShort(element, little));
            // A sequence has undefined length 0xFFFFFFFF and ignores value; any other element's
            // length is its value's byte count.
            uint length = sequenceItem != null ? 0xFFFFFFFF : (uint)value.Length;
            // BitConverter writes in the machine's order, little-endian on x86 and x64 Windows;
            // reversing gives the big-endian form.
            byte[] length32 = BitConverter.GetBytes(length);
            if (!little)
                Array.Reverse(length32);
            if (explicitVR)
            {
                bytes.AddRange(Encoding.ASCII.GetBytes(vr));
                // These VRs take two zero reserved bytes and then a four-byte length. Other VRs
                // take a two-byte length, so "CS" with "OT" is tag, "CS", 02 00 and the value, ten
                // bytes in all.
                if (vr == "OB" || vr == "OW" || vr == "SQ")
                {
                    bytes.AddRange(new byte[2]);
                    bytes.AddRange(length32);
                }
                else
                    bytes.AddRange(UShort((int)length, little));
            }
            else
                bytes.AddRange(length32);
            if (sequenceItem != null)
            {
                // Item start tag (FFFE,E000) with undefined length; the FF bytes read the same in
                // either byte order.
                bytes.AddRange(UShort(0xFFFE, little).Concat(UShort(0xE000, little)).Concat(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }));
                bytes.AddRange(sequenceItem);
                // Item delimiter (FFFE,E00D) with zero length, then the sequence delimiter
                // (FFFE,E0DD) that ends the undefined-length sequence.
                bytes.AddRange(UShort(0xFFFE, little).Concat(UShort(0xE00D, little)).Concat(new byte[4]));
                bytes.AddRange(UShort(0xFFFE, little).Concat(UShort(0xE0DD, little)).Concat(new byte[4]));
            }
            else
                bytes.AddRange(value);
            file.Write(bytes.ToArray(), 0, bytes.Count);
        }
    }
}
