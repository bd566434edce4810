/*
 * Holds an SDO value as a byte array and converts it to and from integers, floating-point numbers,
 * strings and hex text. Integer setters and getters use little-endian order, matching the byte
 * order in SDO frames. The constructors pick the array length from the argument type, which
 * putData uses to choose a 1, 2 or 4 byte transfer.
 */
using System;
using System.Text;

namespace CAN.CANOpen
{
    public class SDOData
    {
        public byte[] data;

        /// <summary>
        /// BitConverter uses the machine's byte order, so these bytes are little-endian only on
        /// little-endian hosts.
        /// </summary>
        public void setSingle(Single value)
        {
            data = new byte[4];
            data = BitConverter.GetBytes(value);
        }

        public void setDouble(Double value)
        {
            data = new byte[8];
            data = BitConverter.GetBytes(value);
        }

        /// <summary>
        /// Lowest byte first: 0x12345678 becomes 78 56 34 12.
        /// </summary>
        public void setInt(UInt32 value)
        {
            data = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                data[i] = (byte)(value % 256);
                value /= 256;
            }
        }

        public void setShort(UInt16 value) 
        {
            data = new byte[2];
            for (int i = 0; i < 2; i++)
            {
                data[i] = (byte)(value % 256);
                value /= 256;
            }
        }

        public void setChar(byte value)
        {
            data = new byte[1];
            data[0] = (byte)(value % 256);
        }

        public UInt32 getInt()
        {
            UInt32 ret = 0;
            for (int i = data.Length - 1; i >= 0; i--)
            {
                ret *= 256;
                ret += data[i];
            }
            return ret;
        }

        /// <summary>
        /// If the top stored byte has its high bit set, ret starts as all ones so that multiplying
        /// by 256 keeps ones above the stored bytes; {0xFE, 0xFF} gives 0xFFFFFFFE, i.e. -2. This
        /// relies on unsigned wraparound.
        /// </summary>
        public Int32 getSInt()
        {
            UInt32 ret = 0;
            if (data.Length == 0)
            {
                return 0;
            }
            if ((data[data.Length - 1] & 0x80) == 0x80)
            {
                ret = 0xffffffff;
            }
            for (int i = data.Length - 1; i >= 0; i--)
            {
                ret *= 256;
                ret += data[i];
            }
            return (Int32)ret;
        }

        /// <summary>
        /// Fewer than 4 bytes give 0; only the first 4 are read.
        /// </summary>
        public Single getSingle()
        {
            if (data.Length < 4)
            {
                return 0;
            }
            Single val = BitConverter.ToSingle(data, 0);
            return val;
        }

        public Double getDouble()
        {
            if (data.Length < 8)
            {
                return 0;
            }
            Double val = BitConverter.ToDouble(data, 0);
            return val;
        }

        public String getString()
        {
            String ret = "";
            for (int i = 0; i < data.Length; i++)
            {
                // Control bytes below 32 are written as a backslash and their decimal value, so
                // byte 10 shows as \10.
                if (data[i] < 32)
                {
                    ret += "\\" + data[i];
                }
                else
                {
                    ret += new String((Char)data[i], 1);
                }
            }
            return ret;
        }

        public String getRawString()
        {
            String ret = "";
            for (int i = 0; i < data.Length; i++)
            {
                ret += new String((Char)data[i], 1);
            }
            return ret;
        }

        public String getHex()
        {
            String ret = "";
            for (int i = 0; i < data.Length; i++)
            {
                ret += data[i].ToString("X02");
            }
            return ret;
        }

        /// <summary>
        /// Reads two hex digits per byte; an odd trailing digit is ignored, and Convert.ToByte
        /// throws FormatException on a non-hex pair.
        /// </summary>
        public void setHex(String hexCoded)
        {
            data = new byte[hexCoded.Length / 2];
            for (int i = 0; i < (hexCoded.Length / 2); i++)
            {
                data[i] = Convert.ToByte(hexCoded.Substring(2 * i, 2), 16);
            }
        }

        public SDOData()
        {
            data = new byte[0];
        }

        public SDOData(byte value)
        {
            setChar(value);
        }

        public SDOData(UInt32 value)
        {
            setInt(value);
        }

        public SDOData(UInt16 value)
        {
            setShort(value);
        }

        public SDOData(sbyte value)
        {
            setChar((byte)value);
        }

        public SDOData(Int32 value)
        {
            setInt((UInt32)value);
        }

        public SDOData(Int16 value)
        {
            setShort((UInt16)value);
        }

        /// <summary>
        /// Keeps only the low byte of each char, so text is stored one byte per character.
        /// </summary>
        public SDOData(String value)
        {
            data = new byte[value.Length];
            for (int i = 0; i < value.Length; i++)
            {
                data[i] = (byte)value[i];
            }
        }
    }
}
