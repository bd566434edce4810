/*
 * Holds a sparse memory image of bytes keyed by address and provides the operations that every
 * file format shares. Format subclasses fill the map through readFile and addData and turn it back
 * into text in writeFile. Callers can add multi-byte values whose byte order follows the
 * littleEndian flag, merge or cut address ranges, compute word checksums and list contiguous
 * sections. buildFileFromFile picks the format class from the file extension.
 */
using System;
using System.Collections.Generic;

namespace ProgrammingFilesLibrary
{
    public abstract class ProgrammingFile
    {
        public abstract void readFile(String file);
        public abstract void writeFile(String file);

        /// <summary>
        /// Sorted, so enumeration runs in ascending address order, which writeFile and analyseFile
        /// rely on to find runs; each address holds at most one byte.
        /// </summary>
        protected SortedDictionary<uint, Byte> dataList = new SortedDictionary<uint, byte>();

        /// <summary>
        /// Longest record the line-based writers emit, in bytes; setLineLenght does no check, and 0
        /// makes writeFile divide by zero.
        /// </summary>
        protected byte lineLength = 16;

        public byte getLineLength()
        {
            return lineLength;
        }

        public void setLineLenght(byte value)
        {
            lineLength = value;
        }

        /// <summary>
        /// Byte order for the ushort and uint addData overloads and for assembling checksum words;
        /// reading does not use it and stores bytes as found.
        /// </summary>
        private bool littleEndian = true;

        public bool isLittleEndian()
        {
            return littleEndian;
        }

        public void setLittleEndian(bool value)
        {
            littleEndian = value;
        }

        public void addData(uint address, Byte data)
        {
            // A duplicate address throws and leaves the existing byte unchanged.
            if (dataList.ContainsKey(address))
                throw new AddressConflictException("Address 0x" + address.ToString("X") + " already exists");

            dataList.Add(address, data);
        }

        public void remove0xFFCells()
        {
            // Keys are collected first because removing from a SortedDictionary while enumerating
            // it throws InvalidOperationException.
            LinkedList<uint> toRemoveList = new LinkedList<uint>();
            foreach (KeyValuePair<uint, byte> current in dataList)
                if (current.Value == 0xFF)
                    toRemoveList.AddLast(current.Key);

            foreach (uint current in toRemoveList)
                dataList.Remove(current);
        }

        public bool isDefined(uint address)
        {
            return dataList.ContainsKey(address);
        }

        public byte getValue(uint address)
        {
            // Throws KeyNotFoundException for an undefined address; isDefined tests for one first.
            return dataList[address];
        }

        public void addData(uint address, ushort data)
        {
            // E.g. 0x1234 at 0x100: little-endian stores 0x34 at 0x100 and 0x12 at 0x101,
            // big-endian the reverse. If the second address already exists, the first byte is
            // already stored when the exception is thrown.
            if (littleEndian)
            {
                addData(address, (Byte)(data % 0x100));
                addData(address + 1, (Byte)(data / 0x100));
            }
            else
            {
                addData(address + 1, (Byte)(data % 0x100));
                addData(address, (Byte)(data / 0x100));
            }
        }

        public void addData(uint address, uint data)
        {
            // E.g. 0x12345678 at 0x100: little-endian stores 78 56 34 12 at 0x100 to 0x103,
            // big-endian stores 12 34 56 78. A conflict partway through leaves the bytes written
            // before it.
            if (littleEndian)
            {
                addData(address, (Byte)(data % 0x100));
                addData(address + 1, (Byte)((data / 0x100) % 0x100));
                addData(address + 2, (Byte)((data / 0x10000) % 0x100));
                addData(address + 3, (Byte)((data / 0x1000000) % 0x100));
            }
            else
            {
                addData(address + 3, (Byte)(data % 0x100));
                addData(address + 2, (Byte)((data / 0x100) % 0x100));
                addData(address + 1, (Byte)((data / 0x10000) % 0x100));
                addData(address, (Byte)((data / 0x1000000) % 0x100));
            }
        }

        public void insertDataRange(ProgrammingFile otherFile, uint start, uint size)
        {
            // Copies only the addresses the other file defines. It uses SortedDictionary.Add, so
            // an address already present here throws ArgumentException rather than
            // AddressConflictException.
            for (uint i = 0; i < size; i++)
            {
                byte value;
                if (otherFile.dataList.TryGetValue(start + i, out value))
                    dataList.Add(start + i, value);
            }
        }

        public void removeDataRange(uint start, uint size)
        {
            // Addresses that are not defined are passed over without error.
            for (uint i = 0; i < size; i++)
                dataList.Remove(start + i);
        }

        public void insert(ProgrammingFile otherFile, int offset)
        {
            // offset is signed and is added before the cast, so -0x100 moves 0x1000 to 0xF00; a
            // duplicate throws AddressConflictException, with the earlier bytes already inserted.
            foreach (KeyValuePair<uint, Byte> current in otherFile.dataList)
                addData((uint)(offset + current.Key), current.Value);
        }

        public UInt16 getChecksum16(uint startAddress, uint wordCount)
        {
            // Sums the ones' complement of each 16-bit word modulo 0x10000; an undefined byte
            // reads as 0xFF, so a wholly undefined word adds 0.
            ushort checksum = 0;

            for (uint i = 0; i < wordCount; i++)
            {
                byte highByte, lowByte;

                if (littleEndian)
                {
                    if (dataList.ContainsKey(startAddress + 2 * i))
                        highByte = dataList[startAddress + 2 * i];
                    else
                        highByte = 0xFF;

                    if (dataList.ContainsKey(startAddress + 2 * i + 1))
                        lowByte = dataList[startAddress + 2 * i + 1];
                    else
                        lowByte = 0xFF;
                }
                else
                {
                    if (dataList.ContainsKey(startAddress + 2 * i + 1))
                        highByte = dataList[startAddress + 2 * i + 1];
                    else
                        highByte = 0xFF;

                    if (dataList.ContainsKey(startAddress + 2 * i))
                        lowByte = dataList[startAddress + 2 * i];
                    else
                        lowByte = 0xFF;
                }

                // The byte named highByte becomes the word's low half: little-endian takes address
                // 2i as the low byte, big-endian takes 2i + 1. E.g. bytes 34 12 read little-endian
                // give 0x1234, which adds 0xEDCB.
                ushort word = (ushort)(lowByte * 0x100 + highByte);
                checksum += (ushort)(0xFFFF - word);
            }

            return checksum;
        }

        public uint getChecksum32(uint startAddress, uint wordCount)
        {
            // Same scheme with 32-bit words, b0 being the least significant byte, summed modulo
            // 2^32 with 0xFF standing in for each undefined byte.
            uint checksum = 0;

            for (uint i = 0; i < wordCount; i++)
            {
                byte b0, b1, b2, b3;

                if (littleEndian)
                {
                    if (dataList.ContainsKey(startAddress + 4 * i))
                        b0 = dataList[startAddress + 4 * i];
                    else
                        b0 = 0xFF;

                    if (dataList.ContainsKey(startAddress + 4 * i + 1))
                        b1 = dataList[startAddress + 4 * i + 1];
                    else
                        b1 = 0xFF;

                    if (dataList.ContainsKey(startAddress + 4 * i + 2))
                        b2 = dataList[startAddress + 4 * i + 2];
                    else
                        b2 = 0xFF;

                    if (dataList.ContainsKey(startAddress + 4 * i + 3))
                        b3 = dataList[startAddress + 4 * i + 3];
                    else
                        b3 = 0xFF;
                }
                else
                {
                    if (dataList.ContainsKey(startAddress + 4 * i + 3))
                        b0 = dataList[startAddress + 4 * i + 3];
                    else
                        b0 = 0xFF;

                    if (dataList.ContainsKey(startAddress + 4 * i + 2))
                        b1 = dataList[startAddress + 4 * i + 2];
                    else
                        b1 = 0xFF;

                    if (dataList.ContainsKey(startAddress + 4 * i + 1))
                        b2 = dataList[startAddress + 4 * i + 1];
                    else
                        b2 = 0xFF;

                    if (dataList.ContainsKey(startAddress + 4 * i))
                        b3 = dataList[startAddress + 4 * i];
                    else
                        b3 = 0xFF;
                }

                uint word = (uint)(b3 * 0x1000000u + b2 * 0x10000u + b1 * 0x100u + b0);
                checksum += 0xFFFFFFFF - word;
            }

            return checksum;
        }

        public void insert(ProgrammingFile otherFile)
        {
            insert(otherFile, 0);
        }

        public bool checkSection(uint startAddress, uint byteCount)
        {
            // True as soon as any address in [startAddress, startAddress + byteCount) is defined;
            // a byteCount of 0 gives false.
            for (uint i = 0; i < byteCount; i++)
                if (dataList.ContainsKey(startAddress + i))
                    return true;
            return false;
        }

        /// <summary>
        /// The range is half-open, so startAddress + byteCount itself counts as outside; an empty
        /// map gives false.
        /// </summary>
        public bool checkOtherSection(uint startAddress, uint byteCount)
        {
            // Test if there are any elements left, which are not in the given address range
            foreach (KeyValuePair<uint, byte> current in dataList)
                if (current.Key < startAddress || current.Key >= startAddress + byteCount)
                    return true;

            return false;
        }

        public uint getHighestAddress()
        {
            // An empty map returns 0, the same as a map whose only byte is at address 0.
            uint highestAddress = 0;

            foreach (KeyValuePair<uint, byte> current in dataList)
                if (current.Key > highestAddress)
                    highestAddress = current.Key;

            return highestAddress;
        }

        public uint getLowestAddress()
        {
            // An empty map returns 0xFFFFFFFF.
            uint lowestAddress = 0xFFFFFFFF;

            foreach (KeyValuePair<uint, byte> current in dataList)
                if (current.Key < lowestAddress)
                    lowestAddress = current.Key;

            return lowestAddress;
        }

        public Dictionary<uint, uint> analyseFile()
        {
            return analyseFile(0);
        }

        /// <summary>
        /// Maps each section's start address to its length; gaps of up to tolerance missing bytes
        /// are bridged and counted in the length. E.g. bytes at 0x00-0x03 and 0x06-0x07 give {0x00:
        /// 4, 0x06: 2} with tolerance 0 and {0x00: 8} with tolerance 2, since 0x06 is not greater
        /// than 0x03 + 1 + 2. An empty map gives an empty result.
        /// </summary>
        public Dictionary<uint, uint> analyseFile(uint tolerance)
        {
            Dictionary<uint, uint> result = new Dictionary<uint, uint>();

            if (dataList.Count == 0)
                return result;

            uint lastAddress = 0x00000000;
            uint sectionStartAddress = 0x00000000;
            bool firstAddress = true;

            foreach (KeyValuePair<uint, byte> current in dataList)
            {
                if (firstAddress)
                {
                    sectionStartAddress = current.Key;
                }
                else if (current.Key > lastAddress + 1 + tolerance)
                {
                    result.Add(sectionStartAddress, lastAddress - sectionStartAddress + 1);
                    sectionStartAddress = current.Key;
                }
                lastAddress = current.Key;
                firstAddress = false;
            }

            result.Add(sectionStartAddress, lastAddress - sectionStartAddress + 1);

            return result;
        }

        /// <summary>
        /// The extension is matched case-insensitively: .mhx opens an MHXFile, .mcs and .ihex an
        /// IntelHexFile, and anything else throws UnknownFileFormatException; the constructor reads
        /// the file.
        /// </summary>
        public static ProgrammingFile buildFileFromFile(String file, bool littleEndian)
        {
            if (file.ToLower().EndsWith(".mhx"))
            {
                return new MHXFile(file, littleEndian);
            }
            else if (file.ToLower().EndsWith(".mcs"))
            {
                return new IntelHexFile(file, littleEndian);
            }
            else if (file.ToLower().EndsWith(".ihex"))
            {
                return new IntelHexFile(file, littleEndian);
            }
            else
            {
                throw new UnknownFileFormatException("Unknown File Extension. (File :" + file + ")");
            }
        }
    }
}
