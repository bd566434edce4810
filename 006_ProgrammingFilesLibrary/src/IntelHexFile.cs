/*
 * Reads and writes the Intel HEX text format on top of the shared byte map. Reading decodes data
 * records and adds the extended segment (02) or extended linear (04) base to each record's 16-bit
 * offset. Writing is driven by the base class writeFile, which calls buildStringStartOfData once,
 * then buildString for each contiguous run, then buildStringEndOfFile. The addressHighWord field
 * carries the upper 16 address bits between those calls, so a new type 04 record is emitted only
 * when a run falls in a different 64 KiB window.
 */
using System;
using System.IO;

namespace ProgrammingFilesLibrary
{
    public class IntelHexFile : LineBasedProgrammingFileContent
    {
        /// <summary>
        /// Upper 16 bits of the address last announced in a type 04 record during writing; kept
        /// across calls to buildString and buildStringStartOfData.
        /// </summary>
        private UInt16 addressHighWord = 0x0000;

        public IntelHexFile(bool littleEndian)
        {
            setLittleEndian(littleEndian);
        }

        public IntelHexFile(ProgrammingFile copy, bool littleEndian)
        {
            insert(copy);
            setLittleEndian(littleEndian);
        }

        public IntelHexFile(String file, bool littleEndian)
        {
            readFile(file);
            setLittleEndian(littleEndian);
        }

        public override void readFile(string file)
        {
            using StreamReader read = new StreamReader(file);
            // Base added to every data record's offset; e.g. a type 04 record with value 0x0001
            // makes a following offset 0x0010 land at 0x10010.
            uint highAddress = 0x0000; 
            String line;

            while ((line = read.ReadLine()) != null)
            {
                if (line.StartsWith(":"))
                {
                    // Fields sit at fixed character indexes after the colon: two hex digits of
                    // byte count, four of offset, two of record type, then data from index 9.
                    // Lines without a leading colon and record types other than 00, 02 and 04 are
                    // skipped, and the trailing checksum is not read.
                    uint byteCount = Convert.ToUInt32(line.Substring(1, 2), 16);
                    UInt16 lowAddress = Convert.ToUInt16(line.Substring(3, 4), 16);
                    byte recordType = Convert.ToByte(line.Substring(7, 2), 16);

                    switch (recordType)
                    {
                        case 0x00:
                            // If an address is already present, addData throws
                            // AddressConflictException, and the bytes read before it stay stored.
                            for (uint i = 0; i < byteCount; i++)
                                addData(highAddress + lowAddress + i, Convert.ToByte(line.Substring(9 + 2 * (int)i, 2), 16));
                            break;
                        
                        case 0x04:
                            highAddress = Convert.ToUInt32(line.Substring(9, 4), 16) * 0x10000;
                            break;

                        case 0x02:
                            // Segment base is the value times 16, e.g. 0x1000 gives 0x10000.
                            highAddress = Convert.ToUInt32(line.Substring(9, 4), 16) * 0x10;
                            break;
                    }
                }
            }

            read.Close();
        }

        protected override String buildString(uint baseaddress, byte size)
        {
            // Example: 0x00012340 gives high word 0x0001 and offset 0x2340. With the default
            // lineLength of 16, writeFile starts a new run at every multiple of 16, so a run never
            // straddles a 64 KiB boundary.
            UInt16 highAddress = (UInt16)(baseaddress / 0x10000);
            UInt16 lowAddress = (UInt16)(baseaddress % 0x10000);

            String builtString = "";

            if (highAddress != addressHighWord)
            {
                 addressHighWord = highAddress;
                 builtString += writeExtendedLinearAddress(highAddress);
            }

            // The record body is byte count, offset high byte, offset low byte, type 00, then the
            // data. It reads every address from baseaddress to baseaddress + size - 1, which
            // writeFile's runs guarantee are present.
            byte[] data = new byte[4 + size];
            data[0] = size;
            data[1] = (byte)(lowAddress / 0x100);
            data[2] = (byte)(lowAddress % 0x100);
            data[3] = 0x00;
            for (uint i = 0; i < size; i++)
                data[4 + i] = dataList[baseaddress + i];

            builtString += writeRecordAndAddChecksum(data);

            return builtString;
        }

        protected override String buildStringStartOfFile(int dataLines)
        {
            return "";
        }

        protected override String buildStringStartOfData()
        {
            // Written before the first data record, so the file states its high word even when the
            // first run is in the window already stored.
            return writeExtendedLinearAddress(addressHighWord);
        }

        private String writeExtendedLinearAddress(UInt16 highAddress)
        {
            byte[] data = new byte[6];
            data[0] = 0x02;
            data[1] = 0;
            data[2] = 0;
            data[3] = 0x04;
            data[4] = (byte)(highAddress / 0x100);
            data[5] = (byte)(highAddress % 0x100);

            return writeRecordAndAddChecksum(data);
        }

        protected override String buildStringEndOfFile(int dataLines)
        {
            byte[] data = new byte[4];
            data[0] = 0x00;
            data[1] = 0x00;
            data[2] = 0x00;
            data[3] = 0x01;

            return writeRecordAndAddChecksum(data);
        }

        private String writeRecordAndAddChecksum(byte[] data)
        {
            String builtString = ":";
            byte checksum = 0;
            foreach (byte current in data)
            {
                checksum += current;
                builtString += current.ToString("X02");
            }

            // Two's complement of the byte sum, so all bytes plus the checksum total zero modulo
            // 256; for the end record the sum is 0x01, giving 0xFF and the line :00000001FF.
            checksum = (byte)(1 + (0xFF - checksum));
            builtString += checksum.ToString("X02");
            builtString += "\r\n";

            return builtString;
        }
    }
}
