using System;

namespace CAN
{
    /// <summary>
    /// Holds up to 8 payload bytes, of which length are valid. Multi-byte values are little-endian.
    /// </summary>
    public class CANData
    {
        /// <summary>
        /// Länge der Nutzlast
        /// </summary>
        public int length;

        /// <summary>
        /// Daten des Frames
        /// </summary>
        public byte[] data;

        /// <summary>
        /// Diese überlagerte ToString() Methode wandelt die Daten in eine lesbare Darstellung um.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string str = "(CANData) 0x";


            for (int i = 0; i < this.length; i++)
            {
                str = str + ((byte)(this.data[i])).ToString("X2");
                // Adds an apostrophe after every 4th byte, e.g. 01020304'0506.
                if (i % 4 == 3) { str = str + "'"; }
            }
            return str;
        }


        public CANData()
        {
            this.data = new byte[8];
            this.length = 0;
        }

        public CANData(CANData copy)
        {
            // Always allocates 8 bytes and copies only the first copy.length of them.
            this.data = new byte[8];
            this.length = 0;
            for (int i = 0; i < copy.length; i++)
            {
                this.data[i] = copy.data[i];
            }
            this.length = copy.length;
        }


        /// <summary>
        /// Methode um einen int-Wert an einem Byte mit 8 Bit Genauigkeit zu speichern
        /// </summary>
        /// <param name="value">Zu speichernde Wert</param>
        /// <param name="positionLSB">Stelle, an der gespeichert wird</param>
        public void setChar(byte value, int positionLSB)
        {
            data[positionLSB] = value;
        }

        /// <summary>
        /// Methode um einen int-Wert an 2 Bytes mit 16 Bit Genauigkeit zu speichern
        /// </summary>
        /// <param name="value">Zu speichernder Wert</param>
        /// <param name="positionLSB">Stelle, an der gespeichert wird</param>
        public void setShort(ushort value, int positionLSB)
        {
            // Low byte first: 0x1234 gives data[p]=0x34 and data[p+1]=0x12.
            data[positionLSB] = (byte)(value % 0x100);
            data[positionLSB + 1] = (byte)((value / 0x100) % 0x100);
        }

        /// <summary>
        /// Methode um einen int-Wert an 4 Bytes mit 32 Bit Genauigkeit zu speichern
        /// </summary>
        /// <param name="value">Zu speichernder Wert</param>
        /// <param name="positionLSB">Stelle, an der gespeichert wird</param>
        public void setInt(uint value, int positionLSB)
        {
            // Writes 4 bytes, so positionLSB must be at most 4 to stay inside the array.
            data[positionLSB] = (byte)(value % 0x100);
            data[positionLSB + 1] = (byte)((value / 0x100) % 0x100);
            data[positionLSB + 2] = (byte)((value / 0x10000) % 0x100);
            data[positionLSB + 3] = (byte)((value / 0x1000000) % 0x100);
        }

        /// <summary>
        /// effective getter
        /// </summary>
        /// <param name="positionLSB">byte position to least significant byte</param>
        /// <param name="length">number of Byte</param>
        /// <returns></returns>
        public ulong getValue(int positionLSB, int length)
        {
            ulong val = 0;
            // Reads length bytes (up to 8) low byte first: bytes 34 12 give 0x1234.
            for (int i = length - 1; i >= 0; i--)
            {
                val *= 256;
                val = val + data[positionLSB + i];
            }
            return val;
        }

        /// <summary>
        /// Getter to combine shift operation to one command.
        /// </summary>
        /// <param name="positionLSB">Position of the least significant bit.</param>
        /// <param name="length">Length of the requested bits in byte.</param>
        /// <returns>A byte containing the shifted frame content.</returns>
        public ulong getValueInBitResolution(int positionLSB, int length)
        {
            ulong value = 0;            
            // Takes all 8 bytes as one little-endian 64-bit value, whatever the length field says.
            for (int i = 7; i >= 0; i--)
            {
                value *= 256;
                value += data[i];
            }

            // positionLSB is a bit offset and length a bit count: 4 and 8 give bits 4 to 11.
            value = value >> positionLSB;
            // C# masks the shift count to 6 bits, so length 0 would shift by 64 and keep
            // everything; hence the explicit zero mask.
            ulong cleanMask = ulong.MaxValue >> (64 - length);
			if(length<=0)
			{
				cleanMask = 0;
			}
            value = value & cleanMask;

            return value;
        }        
    }
}
