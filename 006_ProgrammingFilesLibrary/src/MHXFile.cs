/*
 * Reads and writes Motorola S-record text with S1, S2 and S3 data records, which carry 16-, 24-
 * and 32-bit addresses. Reading accepts all three data types in one file and ignores every other
 * line. Writing uses the single type chosen with setPreferedRecordType, both for the data lines
 * from buildString and for the matching S9, S8 or S7 trailer. buildLine formats every record and
 * adds its byte count and checksum.
 */
using System;
using System.IO;

namespace ProgrammingFilesLibrary
{
    public class MHXFile : LineBasedProgrammingFileContent
    {
        public enum RecordType { S1 = 0, S2 = 1, S3 = 2 };

        /// <summary>
        /// Affects writing only; reading accepts every data record type.
        /// </summary>
        private RecordType preferedRecordType = RecordType.S2;

        public void setPreferedRecordType(RecordType type)
        {
            this.preferedRecordType = type;
        }

        public MHXFile(bool littleEndian)
        {
            this.setLittleEndian(littleEndian);
        }

        public MHXFile(ProgrammingFile copy, bool littleEndian)
        {
            insert(copy);
            this.setLittleEndian(littleEndian);
        }

        public MHXFile(String file, bool littleEndian)
        {
            readFile(file);
            this.setLittleEndian(littleEndian);
        }

        public override void readFile(string file)
        {
            using StreamReader read = new StreamReader(file);
            String line;

            while ((line = read.ReadLine()) != null)
            {
                if (line.StartsWith("S1"))
                {
                    // The count field covers address, data and checksum bytes, so 2 address bytes
                    // plus 1 checksum byte are subtracted; e.g. a count of 0x13 means 16 data
                    // bytes, starting at index 8 after the type, count and 4-digit address. The
                    // checksum is not read, and an existing address makes addData throw
                    // AddressConflictException.
                    uint byteCount = Convert.ToUInt32(line.Substring(2, 2), 16) - 3;
                    uint address = Convert.ToUInt32(line.Substring(4, 4), 16);

                    for (uint i = 0; i < byteCount; i++)
                        addData(address + i, Convert.ToByte(line.Substring(8 + 2 * (int)i, 2), 16));

                }
                else if (line.StartsWith("S2"))
                {
                    // Same layout with a 3-byte address: the count minus 4, with data from index
                    // 10.
                    uint byteCount = Convert.ToUInt32(line.Substring(2, 2), 16) - 4;
                    uint address = Convert.ToUInt32(line.Substring(4, 6), 16);

                    for (uint i = 0; i < byteCount; i++)
                        addData(address + i, Convert.ToByte(line.Substring(10 + 2 * (int)i, 2), 16));
                }
                else if (line.StartsWith("S3"))
                {
                    // Same layout with a 4-byte address: the count minus 5, with data from index
                    // 12.
                    uint byteCount = Convert.ToUInt32(line.Substring(2, 2), 16) - 5;
                    uint address = Convert.ToUInt32(line.Substring(4, 8), 16);

                    for (uint i = 0; i < byteCount; i++)
                        addData(address + i, Convert.ToByte(line.Substring(12 + 2 * (int)i, 2), 16));
                }
            }

            read.Close();
        }

        protected override string buildString(uint baseaddress, byte size)
        {
            // Number of address bytes in the record; S1 and S2 throw AddressConflictException when
            // the run's start address does not fit in 2 or 3 bytes.
            int addressCount = 0x0;
            switch (preferedRecordType)
            {
                case RecordType.S1:
                    if (baseaddress >= 0x10000)
                        throw new AddressConflictException("0x" + baseaddress.ToString("X") + " Address is too high for MHX S1 Records");
                    addressCount = 2;
                    break;
                case RecordType.S2:
                    if (baseaddress >= 0x1000000)
                        throw new AddressConflictException("0x" + baseaddress.ToString("X") + " Address is too high for MHX S2 Records");
                    addressCount = 3;
                    break;

                case RecordType.S3:
                    addressCount = 4;
                    break;
            }

            // The address is stored big-endian, byte i taking the bits shifted down by
            // (addressCount - i - 1) * 8; e.g. 0x012345 as S2 becomes 01 23 45.
            Byte[] dataBytes = new byte[size + addressCount];
            // Transform the address into a byte array, which has the fixed length of 2, 3 or 4
            for (int i = 0; i < addressCount; i++)
                dataBytes[i] = (byte)((baseaddress >> (addressCount - i - 1) * 8) % 0x100);

            // Append all data to the array
            for (uint i = 0; i < size; i++)
                dataBytes[addressCount + i] = dataList[baseaddress + i];

            switch (preferedRecordType)
            {
                case RecordType.S1:
                    return buildLine(1, dataBytes);

                case RecordType.S2:
                    return buildLine(2, dataBytes);

                case RecordType.S3:
                    return buildLine(3, dataBytes);
            }

            // Reached only if preferedRecordType holds a value outside the three members, e.g. one
            // cast from an int.
            throw new InvalidOperationException("Unknown record type");
        }

        protected String buildLine(int recordType, byte[] data)
        {
            String line = "S" + recordType;

            byte checkSum = 0;

            // The count includes the checksum byte that ends the line and is itself part of the
            // sum.
            byte bytecount = (byte)(data.Length + 1);

            line += (bytecount / 16).ToString("X") + (bytecount % 16).ToString("X");
            checkSum += bytecount;

            for (int i = 0; i < data.Length; i++)
            {
                line += (data[i] / 16).ToString("X") + (data[i] % 16).ToString("X");
                checkSum += data[i];
            }

            // Ones' complement of the low byte of count plus data; e.g. an S9 record with a 2-byte
            // zero address has count 3 and checksum 0xFC, giving S9030000FC.
            checkSum = (byte)(0xFF - checkSum);
            line += ((checkSum / 16).ToString("X") + (checkSum % 16).ToString("X"));

            return line + "\r\n";
        }

        /// <summary>
        /// No S0 header record and nothing before the data.
        /// </summary>
        protected override String buildStringStartOfFile(int dataLines)
        {
            return "";
        }

        protected override String buildStringStartOfData()
        {
            return "";
        }

        /// <summary>
        /// Writes the termination record of the preferred type (S9 for S1, S8 for S2, S7 for S3)
        /// with a zero address. Example for S2: S804000000FB.
        /// </summary>
        protected override String buildStringEndOfFile(int dataLines)
        {
            switch (preferedRecordType)
            {
                case RecordType.S1:
                    return buildLine(9, new byte[2]);

                case RecordType.S2:
                    return buildLine(8, new byte[3]);
                
                case RecordType.S3:
                    return buildLine(7, new byte[4]);
            }

            throw new InvalidOperationException("Unknown record type");
        }
    }
}
