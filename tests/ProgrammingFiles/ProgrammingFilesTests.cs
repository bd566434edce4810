/*
 * Checks the programming-file readers and writers on small Intel HEX and Motorola S-record texts,
 * each written to a uniquely named temp file. The extension picks the reader, records are gathered
 * into address segments, and broken hex or data written twice at one address throw. An image
 * converted from S-records to Intel HEX and back must read back byte for byte. The VisualSegment
 * control's labels are also checked.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ProgrammingFilesLibrary;
using Xunit;

namespace Tests.ProgrammingFiles
{
    public class ProgrammingFilesTests
    {
        const string IntelHex =
            ":020000040800F2\n:10000000000102030405060708090A0B0C0D0E0F78\n:04001000DEADBEEFB4\n" +
            ":020000021000EC\n:02000000AABB99\n:00000001FF\n";
        const string Mhx =
            "S00600004844521B\nS1130000000102030405060708090A0B0C0D0E0F74\nS1070010DEADBEEFB0\n" +
            "S208010000112233444C\nS30908000000AABBCCDDE0\nS9030000FC\n";

        /// <summary>
        /// A GUID in the name keeps runs apart, and the given name comes last so its extension
        /// stays the file's extension.
        /// </summary>
        static string write(string name, string content)
        {
            string path = Path.Combine(Path.GetTempPath(), "pf_" + Guid.NewGuid().ToString("N") + "_" + name);
            File.WriteAllText(path, content);
            return path;
        }

        [Fact]
        public void IntelHexFileIsReadIntoSegmentsUsingType04AndType02Bases()
        {
            ProgrammingFile pf = ProgrammingFile.buildFileFromFile(write("a.ihex", IntelHex), true);
            var segments = pf.analyseFile();
            Assert.Equal(2, segments.Count);
            // The type 04 record sets the upper address to 0x0800, so the 16-byte and 4-byte
            // records form one 20-byte segment at 0x08000000. After the type 02 record, base
            // 0x1000 times 16 puts the 2-byte record at 0x00010000.
            Assert.Equal(20u, segments[0x08000000]);
            Assert.Equal(2u, segments[0x00010000]);
            Assert.Equal(0xEF, pf.getValue(0x08000013));
            Assert.Equal(0xBB, pf.getValue(0x00010001));
            // An uppercase .MCS name is also read as Intel HEX, while .hex is refused below.
            Assert.IsType<IntelHexFile>(ProgrammingFile.buildFileFromFile(write("a.MCS", IntelHex), true));
        }

        [Fact]
        public void MhxFileIsReadFromS1S2S3RecordsOnly()
        {
            ProgrammingFile pf = ProgrammingFile.buildFileFromFile(write("a.mhx", Mhx), true);
            var segments = pf.analyseFile();
            // The S0 header and S9 end records carry no data. The S1, S2 and S3 records, with 16-,
            // 24- and 32-bit addresses, give the three segments.
            Assert.Equal(3, segments.Count);
            Assert.Equal(20u, segments[0x0000]);
            Assert.Equal(4u, segments[0x010000]);
            Assert.Equal(4u, segments[0x08000000]);
            // The S2 record at 0x010000 holds 11 22 33 44, so the byte at offset 3 is 0x44.
            Assert.Equal(0x44, pf.getValue(0x010003));
        }

        [Fact]
        public void UnknownExtensionCorruptedLineAndDoubledAddressThrow()
        {
            Assert.Throws<UnknownFileFormatException>(() => ProgrammingFile.buildFileFromFile(write("a.hex", IntelHex), true));
            // A broken hex field surfaces as the parser's FormatException.
            Assert.Throws<FormatException>(() => new MHXFile(write("b.mhx", "S1070010DEADBXEFB0\n"), true));
            Assert.Throws<FormatException>(() => new IntelHexFile(write("b.ihex", ":04001000DEZDBEEFB4\n"), true));
            // The second record starts at 0x0012, inside the four bytes written from 0x0010.
            Assert.Throws<AddressConflictException>(() => new MHXFile(write("c.mhx", "S1070010DEADBEEFB0\nS1050012AABB92\n"), true));
            // The byte at 0x0001 was already written by AABB at 0x0000.
            Assert.Throws<AddressConflictException>(() => new IntelHexFile(write("c.ihex", ":02000000AABB99\n:01000100CC32\n"), true));
        }

        [Fact]
        public void WrittenFilesReadBackToTheSameImage()
        {
            ProgrammingFile source = new MHXFile(write("s.mhx", Mhx), true);

            string hexPath = write("o.ihex", "");
            new IntelHexFile(source, true).writeFile(hexPath);
            string[] hexLines = File.ReadAllLines(hexPath);
            // The output ends with the end-of-file record and selects the upper address 0x0800
            // through a type 04 record.
            Assert.Equal(":00000001FF", hexLines.Last());
            Assert.Contains(":020000040800F2", hexLines);

            // The MHX image is built from the Intel HEX file just written, so the check spans
            // S-records to HEX and back.
            MHXFile mhx = new MHXFile(new IntelHexFile(hexPath, true), true);
            mhx.setPreferedRecordType(MHXFile.RecordType.S3);
            string mhxPath = write("o.mhx", "");
            mhx.writeFile(mhxPath);
            // Records of 16 bytes at most that do not cross a 16-byte boundary.
            Assert.Contains("S3150000000000010203040506070809", File.ReadAllText(mhxPath));
            // Each record type ends with its own termination record: S7 after S3, S9 after S1.
            Assert.Equal("S70500000000FA", File.ReadAllLines(mhxPath).Last());

            ProgrammingFile back = new MHXFile(mhxPath, true);
            // Segment starts and sizes must match first, then every byte inside them.
            Assert.Equal(source.analyseFile(), back.analyseFile());
            foreach (var segment in source.analyseFile())
                for (uint a = segment.Key; a < segment.Key + segment.Value; a++)
                    Assert.Equal(source.getValue(a), back.getValue(a));

            mhx.setPreferedRecordType(MHXFile.RecordType.S1);
            // Forced to S1 with its 16-bit addresses, the image's data above 0xFFFF cannot be
            // written, and the write throws.
            Assert.Throws<AddressConflictException>(() => mhx.writeFile(write("p.mhx", "")));
            MHXFile small = new MHXFile(write("d.mhx", "S1070010DEADBEEFB0\n"), true);
            small.setPreferedRecordType(MHXFile.RecordType.S1);
            string smallPath = write("q.mhx", "");
            small.writeFile(smallPath);
            // Data within the 16-bit range is written as the same S1 record it was read from,
            // followed by S9.
            Assert.Equal(new[] { "S1070010DEADBEEFB0", "S9030000FC" }, File.ReadAllLines(smallPath));
        }

        [Fact]
        public void VisualSegmentShowsStartEndAndSize()
        {
            VisualSegment big = new VisualSegment("Flash", 0x08000000, 1536);
            string[] texts = big.Controls.Cast<Control>().Select(c => c.Text).ToArray();
            Assert.Contains("0x08000000", texts);
            // The end address is start plus size minus one: 0x08000000 + 1536 - 1 = 0x080005FF.
            // 1536 bytes show as 1.5 KBytes in the current culture's decimal format.
            Assert.Contains("0x080005FF", texts);
            Assert.Contains("Flash (" + 1.5.ToString("0.0") + " KBytes)", texts);

            VisualSegment small = new VisualSegment("Boot", 1024);
            // Without a start address, only the name-and-size label is built; 1024 is shown in
            // bytes.
            Assert.Equal(new[] { "Boot (1024 Bytes)" }, small.Controls.Cast<Control>().Select(c => c.Text).ToArray());
        }
    }
}
