/*
 * Turns the shared sorted byte map into a text file of records. writeFile walks the addresses in
 * ascending order, cuts them into runs and hands each run to the subclass's buildString. The
 * header from buildStringStartOfFile and the trailer from buildStringEndOfFile are written around
 * the data, and both receive the number of lines produced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace ProgrammingFilesLibrary
{
    public abstract class LineBasedProgrammingFileContent : ProgrammingFile
    {

        protected abstract String buildString(uint baseaddress, byte size);

        protected abstract String buildStringStartOfData();

        protected abstract String buildStringStartOfFile(int dataLines);

        protected abstract String buildStringEndOfFile(int dataLines);

        public override void writeFile(String file)
        {

            // With no bytes, no file is created or overwritten.
            if (dataList.Count == 0)
                return;

            StringBuilder builder = new StringBuilder();
            builder.Append(buildStringStartOfData());

            uint lastAddress = 0x00000000;
            uint sectionStartAddress = 0x00000000;
            bool firstAddress = true;

            // A run ends at a gap or when the next address is a multiple of lineLength, so its
            // length always fits the byte cast. E.g. with 16, addresses 0x0E, 0x0F, 0x10, 0x11,
            // 0x14 give runs (0x0E, 2), (0x10, 2), (0x14, 1). A lineLength of 0 makes the modulo
            // throw DivideByZeroException.
            foreach (KeyValuePair<uint, byte> current in dataList)
            {
                if (firstAddress)
                {
                    sectionStartAddress = current.Key;
                }
                else if (current.Key > lastAddress + 1 || current.Key % this.lineLength == 0)
                {
                    builder.Append(buildString(sectionStartAddress, (byte)(lastAddress - sectionStartAddress + 1)));
                    sectionStartAddress = current.Key;
                }
                lastAddress = current.Key;
                firstAddress = false;
            }

            builder.Append(buildString(sectionStartAddress, (byte)(lastAddress - sectionStartAddress + 1)));

            // Counts every line of the data section, including address records that a subclass
            // inserts.
            int dataLines = 0;
            foreach (char current in builder.ToString())
            {
                if (current == '\n')
                    dataLines++;
            }

            StreamWriter write = new StreamWriter(file);
            write.Write(buildStringStartOfFile(dataLines));
            write.Write(builder);
            write.Write(buildStringEndOfFile(dataLines));
            write.Close();
        }
    }
}
