/*
 * Parses a DICOM file held wholly in memory. ReadFile accepts either a file with the "DICM" marker
 * after its 128-byte preamble or a headerless old-style file. For the marked kind it first reads
 * the meta group and picks byte order and VR style from the transfer syntax found there. It then
 * reads data elements one after another until the pixel data is found. ReadElement, SkipSequence
 * and the Read/At helpers share the cursor position and the littleEndian flag. Record copies
 * geometry and window values into the public fields and adds one line per element to dicomInfo.
 * The GetPixels methods then read from the recorded pixel offset and length, so they add nothing
 * when no pixel data was found.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace PFileViewer
{
    /// <summary>
    /// Reads an uncompressed DICOM file: setting DicomFileName parses it, then the image's
    /// geometry, window values, a readable line per data element and the pixels can be read.
    /// </summary>
    public class DicomDecoder
    {
        /// <summary>
        /// The only transfer syntaxes ReadFile accepts; any other UID named in the meta group stops
        /// parsing with DicomUnknownTransferSyntax.
        /// </summary>
        private const string ImplicitVRLittleEndian = "1.2.840.10008.1.2";
        private const string ExplicitVRLittleEndian = "1.2.840.10008.1.2.1";
        private const string ExplicitVRBigEndian = "1.2.840.10008.1.2.2";

        // The decoder's own short dictionary: VR and name of the elements it knows.
        private static readonly Dictionary<uint, string[]> dictionary = new Dictionary<uint, string[]>
        {
            { 0x00020000, new[] { "UL", "File Meta Information Group Length" } },
            { 0x00020001, new[] { "OB", "File Meta Information Version" } },
            { 0x00020002, new[] { "UI", "Media Storage SOP Class UID" } },
            { 0x00020003, new[] { "UI", "Media Storage SOP Instance UID" } },
            { 0x00020010, new[] { "UI", "Transfer Syntax UID" } },
            { 0x00020012, new[] { "UI", "Implementation Class UID" } },
            { 0x00020013, new[] { "SH", "Implementation Version Name" } },
            { 0x00080005, new[] { "CS", "Specific Character Set" } },
            { 0x00080008, new[] { "CS", "Image Type" } },
            { 0x00080016, new[] { "UI", "SOP Class UID" } },
            { 0x00080018, new[] { "UI", "SOP Instance UID" } },
            { 0x00080020, new[] { "DA", "Study Date" } },
            { 0x00080030, new[] { "TM", "Study Time" } },
            { 0x00080060, new[] { "CS", "Modality" } },
            { 0x00080070, new[] { "LO", "Manufacturer" } },
            { 0x00081030, new[] { "LO", "Study Description" } },
            { 0x00100010, new[] { "PN", "Patient's Name" } },
            { 0x00100020, new[] { "LO", "Patient ID" } },
            { 0x00100030, new[] { "DA", "Patient's Birth Date" } },
            { 0x00100040, new[] { "CS", "Patient's Sex" } },
            { 0x00180015, new[] { "CS", "Body Part Examined" } },
            { 0x0020000D, new[] { "UI", "Study Instance UID" } },
            { 0x0020000E, new[] { "UI", "Series Instance UID" } },
            { 0x00200013, new[] { "IS", "Instance Number" } },
            { 0x00280002, new[] { "US", "Samples per Pixel" } },
            { 0x00280004, new[] { "CS", "Photometric Interpretation" } },
            { 0x00280006, new[] { "US", "Planar Configuration" } },
            { 0x00280010, new[] { "US", "Rows" } },
            { 0x00280011, new[] { "US", "Columns" } },
            { 0x00280030, new[] { "DS", "Pixel Spacing" } },
            { 0x00280100, new[] { "US", "Bits Allocated" } },
            { 0x00280101, new[] { "US", "Bits Stored" } },
            { 0x00280102, new[] { "US", "High Bit" } },
            { 0x00280103, new[] { "US", "Pixel Representation" } },
            { 0x00281050, new[] { "DS", "Window Center" } },
            { 0x00281051, new[] { "DS", "Window Width" } },
            { 0x00281052, new[] { "DS", "Rescale Intercept" } },
            { 0x00281053, new[] { "DS", "Rescale Slope" } },
            { 0x7FE00010, new[] { "OW", "Pixel Data" } },
        };

        public TypeOfDicomFile typeofDicomFile;
        public List<string> dicomInfo = new List<string>();
        /// <summary>
        /// Set from Rows and Columns; 0 until those elements are read, which makes every GetPixels
        /// call add nothing.
        /// </summary>
        public int width;
        public int height;
        public int bitsAllocated;
        public int samplesPerPixel;
        /// <summary>
        /// Only the first value of a multi-valued Window Center or Width is kept; the value is 0
        /// when the element is absent or unreadable.
        /// </summary>
        public double windowCentre;
        public double windowWidth;
        /// <summary>
        /// True only when Pixel Representation is exactly "1"; GetPixels16 then shifts values into
        /// the ushort range.
        /// </summary>
        public bool signedImage;

        /// <summary>
        /// The whole file; every offset used by the reading helpers indexes into this array.
        /// </summary>
        private byte[] file = new byte[0];
        private string transferSyntax;
        /// <summary>
        /// Read cursor shared by ReadUInt16, ReadUInt32, ReadElement and SkipSequence; each of them
        /// moves it forward past what it has consumed.
        /// </summary>
        private int position;
        /// <summary>
        /// Byte order used by UInt16At and UInt32At; ReadElement switches it to little endian for
        /// group 0002 and restores it afterwards.
        /// </summary>
        private bool littleEndian;
        private bool explicitVR;
        /// <summary>
        /// 1 means the colour samples are stored as three separate planes, which GetPixels24
        /// reorders.
        /// </summary>
        private int planarConfiguration;
        /// <summary>
        /// Start of the Pixel Data value and its length clamped to the bytes left; a nonzero
        /// pixelLength ends ReadFile's main loop.
        /// </summary>
        private int pixelOffset;
        private int pixelLength;

        /// <summary>
        /// Write-only: assigning a path parses the file at once and replaces every result left from
        /// the previous file.
        /// </summary>
        public string DicomFileName
        {
            set { ReadFile(value); }
        }

        private void ReadFile(string fileName)
        {
            typeofDicomFile = TypeOfDicomFile.NotDicom;
            dicomInfo = new List<string>();
            // Resets every result, so a failed parse cannot leave values from the file read before
            // it.
            width = height = bitsAllocated = samplesPerPixel = planarConfiguration = pixelOffset = pixelLength = 0;
            windowCentre = windowWidth = 0;
            signedImage = false;
            // Default for files whose meta group names no transfer syntax, and for old-style
            // files; it gives implicit VR.
            transferSyntax = ImplicitVRLittleEndian;
            try
            {
                file = File.ReadAllBytes(fileName);
                littleEndian = true;
                // A marked file needs at least 132 bytes: the 128-byte preamble and the four ASCII
                // letters at offsets 128 to 131.
                if (file.Length >= 132 && Encoding.ASCII.GetString(file, 128, 4) == "DICM")
                {
                    // The file meta group is explicit VR little endian; the data set follows it
                    // in the transfer syntax that the group names.
                    position = 132;
                    explicitVR = true;
                    // Peeks at the group number without moving the cursor and reads elements while
                    // it is 0002; Record sets transferSyntax from (0002,0010) along the way.
                    while (position + 4 <= file.Length && BitConverter.ToUInt16(file, position) == 0x0002)
                        ReadElement();
                    // Implicit VR little endian turns off explicit VR and explicit VR big endian
                    // turns off little endian. Explicit VR little endian keeps both flags as they
                    // are.
                    if (transferSyntax == ImplicitVRLittleEndian)
                        explicitVR = false;
                    else if (transferSyntax == ExplicitVRBigEndian)
                        littleEndian = false;
                    else if (transferSyntax != ExplicitVRLittleEndian)
                    {
                        // Parsing stops here with no pixel data recorded, so the GetPixels methods
                        // add nothing for such a file.
                        typeofDicomFile = TypeOfDicomFile.DicomUnknownTransferSyntax;
                        return;
                    }
                    typeofDicomFile = TypeOfDicomFile.Dicom3File;
                }
                else if (file.Length >= 8 && BitConverter.ToUInt16(file, 0) == 0x0008 && BitConverter.ToUInt32(file, 4) <= file.Length - 8)
                {
                    // An old ACR-NEMA style file: no preamble, implicit VR little endian.
                    position = 0;
                    explicitVR = false;
                    typeofDicomFile = TypeOfDicomFile.DicomOldTypeFile;
                }
                else
                    return;

                // Eight bytes is the smallest element header: a 4-byte tag plus either a 4-byte
                // length or a 2-byte VR and 2-byte length. A Pixel Data element of length 0 leaves
                // pixelLength at 0, so reading goes on past it.
                while (position + 8 <= file.Length && pixelLength == 0)
                    ReadElement();
            }
            catch (Exception)
            {
                // Any exception, for example from a truncated element or an int.Parse of a bad
                // value, marks the file NotDicom. The fields and dicomInfo lines read before it
                // keep their values.
                typeofDicomFile = TypeOfDicomFile.NotDicom;
            }
        }

        /// <summary>
        /// Reads without moving the cursor. The big-endian branch puts the first byte high: bytes
        /// 01 02 give 0x0102.
        /// </summary>
        private ushort UInt16At(int offset)
        {
            return littleEndian ? BitConverter.ToUInt16(file, offset) : (ushort)(file[offset] << 8 | file[offset + 1]);
        }

        private uint UInt32At(int offset)
        {
            return littleEndian ? BitConverter.ToUInt32(file, offset)
                : (uint)(file[offset] << 24 | file[offset + 1] << 16 | file[offset + 2] << 8 | file[offset + 3]);
        }

        private ushort ReadUInt16()
        {
            position += 2;
            return UInt16At(position - 2);
        }

        private uint ReadUInt32()
        {
            position += 4;
            return UInt32At(position - 4);
        }

        /// <summary>
        /// Reads one data element. One of the data set itself (record) gives the image what it
        /// needs and adds its line to dicomInfo; one inside a sequence item is only passed over.
        /// </summary>
        private void ReadElement(bool record = true)
        {
            // The file meta group is always little endian.
            bool savedEndian = littleEndian;
            if (BitConverter.ToUInt16(file, position) == 0x0002)
                littleEndian = true;
            // C# evaluates left to right, so the group is read before the element. For example,
            // little-endian bytes 28 00 10 00 give 0x00280010, which is Rows.
            uint tag = (uint)ReadUInt16() << 16 | ReadUInt16();
            string vr;
            uint length;
            // Item and delimitation tags in group FFFE carry no VR even in explicit VR, so they
            // take the 4-byte-length branch.
            if (explicitVR && (tag >> 16) != 0xFFFE)
            {
                vr = Encoding.ASCII.GetString(file, position, 2);
                position += 2;
                // These VRs are followed by two reserved bytes and a 32-bit length; all others
                // have a 16-bit length right after the VR.
                if ("OB OW OF OD OL OV SQ UT UN UC UR SV UV".Contains(vr))
                {
                    position += 2;
                    length = ReadUInt32();
                }
                else
                    length = ReadUInt16();
            }
            else
            {
                // In implicit VR the VR comes from the dictionary. An unknown element 0000 of any
                // group (its group length) is taken as UL, and anything else unknown as UN, which
                // ReadValue shows only as a byte count.
                vr = dictionary.ContainsKey(tag) ? dictionary[tag][0] : (tag & 0xFFFF) == 0 ? "UL" : "UN";
                length = ReadUInt32();
            }

            string value;
            // Pixel Data counts only at the top level. The cursor is not moved past it, because
            // the main loop stops as soon as pixelLength is nonzero. Example: 1000 bytes left and
            // a declared length of 2000 give pixelLength 1000, while the line shows 2000.
            if (tag == 0x7FE00010 && record)
            {
                pixelOffset = position;
                pixelLength = (int)Math.Min(length, (uint)(file.Length - position));
                value = "(" + length + " bytes)";
            }
            else if (vr == "SQ" || length == 0xFFFFFFFF)
            {
                SkipSequence(length);
                value = "(sequence)";
            }
            else
            {
                // The length is clamped for decoding only; the cursor still moves by the declared
                // length, which can carry it past the end and end the main loop.
                value = ReadValue(vr, (int)Math.Min(length, (uint)(file.Length - position)));
                position += (int)length;
            }
            if (record)
                Record(tag, value);
            // Each ReadElement call, including those nested through SkipSequence, restores its own
            // saved order. This keeps a big-endian data set read correctly after a group 0002
            // element.
            littleEndian = savedEndian;
        }

        /// <summary>Passes over a sequence, of defined or undefined length, and its items.</summary>
        private void SkipSequence(uint length)
        {
            // A sequence of defined length is jumped over in one step, items included.
            if (length != 0xFFFFFFFF)
            {
                position += (int)length;
                return;
            }
            // Undefined length: item headers (tag plus 4-byte length) are read until the sequence
            // delimitation tag FFFE,E0DD.
            while (position + 8 <= file.Length)
            {
                uint tag = (uint)ReadUInt16() << 16 | ReadUInt16();
                uint itemLength = ReadUInt32();
                // A delimitation tag ends the sequence; its 4-byte length has already been read
                // past.
                if (tag == 0xFFFEE0DD)
                    return;
                if (itemLength != 0xFFFFFFFF)
                    position += (int)itemLength;
                else
                {
                    // An item of undefined length ends at its item delimitation element.
                    while (position + 8 <= file.Length)
                    {
                        // Peeks at the next tag and moves past its 4-byte length; only FFFE,E00D
                        // ends the item.
                        uint itemTag = (uint)ReadUInt16() << 16 | ReadUInt16();
                        position += 4;
                        if (itemTag == 0xFFFEE00D)
                            break;
                        // Not the item's end: rewinding 8 bytes (4 tag plus 4 length) puts the
                        // cursor back at that element's start. ReadElement then reads it without
                        // recording it, and may recurse into nested sequences.
                        position -= 8;
                        ReadElement(false);
                    }
                }
            }
        }

        /// <summary>
        /// Decodes the value at the cursor without moving it; ReadElement advances the cursor
        /// afterwards.
        /// </summary>
        private string ReadValue(string vr, int length)
        {
            switch (vr)
            {
                case "US":
                    // Numeric VRs show only their first value. A value shorter than the type gives
                    // "", and int.Parse of that in Record throws, which ReadFile turns into
                    // NotDicom.
                    return length >= 2 ? UInt16At(position).ToString() : "";
                case "UL":
                    return length >= 4 ? UInt32At(position).ToString() : "";
                case "SS":
                    return length >= 2 ? ((short)UInt16At(position)).ToString() : "";
                case "SL":
                    return length >= 4 ? ((int)UInt32At(position)).ToString() : "";
                case "OB":
                case "OW":
                case "OF":
                case "UN":
                    return "(" + length + " bytes)";
                // Text VRs lose trailing space and null padding. This is what lets a UID padded
                // with a null to even length equal the transfer syntax constants.
                default:
                    return Encoding.ASCII.GetString(file, position, length).TrimEnd(' ', '\0');
            }
        }

        private void Record(uint tag, string value)
        {
            // Produces lines such as "(0028,0010) Rows: 512"; elements missing from the dictionary
            // are named "---".
            string name = dictionary.ContainsKey(tag) ? dictionary[tag][1] : "---";
            dicomInfo.Add(string.Format("({0:X4},{1:X4}) {2}: {3}", tag >> 16, tag & 0xFFFF, name, value));
            switch (tag)
            {
                case 0x00020010: transferSyntax = value; break;
                case 0x00280002: samplesPerPixel = int.Parse(value); break;
                case 0x00280006: planarConfiguration = int.Parse(value); break;
                case 0x00280010: height = int.Parse(value); break;
                case 0x00280011: width = int.Parse(value); break;
                case 0x00280100: bitsAllocated = int.Parse(value); break;
                case 0x00280103: signedImage = value == "1"; break;
                case 0x00281050: windowCentre = FirstNumber(value); break;
                case 0x00281051: windowWidth = FirstNumber(value); break;
            }
        }

        /// <summary>The first of the backslash-separated decimal strings, 0 when there is none.</summary>
        private static double FirstNumber(string value)
        {
            double number;
            // Invariant culture keeps "40.5" readable on any locale. For example, " 40 \400" gives
            // 40 and an empty string gives 0.
            return double.TryParse(value.Split('\\')[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : 0;
        }

        public void GetPixels8(ref List<byte> pixels)
        {
            // Appends to the caller's list without clearing it, one byte per pixel, capped by both
            // the image size and the bytes present.
            int count = Math.Min(width * height, pixelLength);
            for (int i = 0; i < count; i++)
                pixels.Add(file[pixelOffset + i]);
        }

        /// <summary>Signed pixels are moved into ushort by adding 32768.</summary>
        public void GetPixels16(ref List<ushort> pixels)
        {
            // Values are read in the file's byte order, so big-endian files come out the same as
            // little-endian ones.
            int count = Math.Min(width * height, pixelLength / 2);
            for (int i = 0; i < count; i++)
            {
                ushort value = UInt16At(pixelOffset + 2 * i);
                // The shift keeps the order of values: -1024 becomes 31744, 0 becomes 32768 and
                // 32767 becomes 65535.
                pixels.Add(signedImage ? (ushort)((short)value + 32768) : value);
            }
        }

        /// <summary>Hands back R, G, B interleaved; a planar file (R plane, G plane, B plane) is reordered.</summary>
        public void GetPixels24(ref List<byte> pixels)
        {
            // Planar data holds plane s from offset s·width·height. In a 2×2 image, red is at 0 to
            // 3, green at 4 to 7 and blue at 8 to 11, so pixel 1's green is at 5. Interleaved data
            // has pixel 1's green at 3·1+1 = 4.
            int count = Math.Min(width * height, pixelLength / 3);
            for (int i = 0; i < count; i++)
                for (int sample = 0; sample < 3; sample++)
                    pixels.Add(planarConfiguration == 1
                        ? file[pixelOffset + sample * width * height + i]
                        : file[pixelOffset + 3 * i + sample]);
        }
    }
}
