/*
 * Defines per-format hooks for turning one trace-file line into a frame. The line is pre-formatted
 * and split on the returned delimiters, and each getter reads its field from the split array by a
 * fixed column index. The two implementations differ in column layout, timestamps and error
 * handling; both let every frame through showFrame.
 */
using System;
using CAN;
using CAN.CANOpen;

namespace CANOpenTracerName
{
	/// <summary>
	/// Beim parsen einer Zeile aufgerufene Funktionen
	/// </summary>
	public interface FileFormatter
	{
		string preFormatLine(string line);
		Char[] getDelimiters();
		int getCOBID(string[] split);
		bool getRTR(string[] split);
		int getLength(string[] split);
		byte getData(string[] split, int nr);
		ulong getTimeStamp(string[] split);
		bool showFrame(int cobId, CANData frame, ulong timespamp);
		CANBoard.CanError getErrorType(string[] split);
	}


	/// <summary>
	/// Parser für das Format: 000 		r 	1 		19 		Mast.greifen.enter;
	/// </summary>
	public class OldCANMasterFormater : FileFormatter
	{
		public string preFormatLine(string line)
		{
			return line;
		}
		public Char[] getDelimiters()
		{
			return new char[] { '\t', ' ', ';', ',' };
		}

		/// <summary>
		/// Column 0 is the COB-ID in hex, column 2 the r flag, column 3 the decimal length and
		/// columns 4 onward the hex data bytes; column 1 is never read.
		/// </summary>
		public int getCOBID(string[] splitt)
		{
			return Convert.ToInt32(splitt[0], 16);
		}

		public bool getRTR(string[] splitt)
		{
			return splitt[2] == "r";
		}

		public int getLength(string[] splitt)
		{
			return Convert.ToInt32(splitt[3]);
		}

		public byte getData(string[] splitt, int nr)
		{
			return Convert.ToByte(splitt[4 + nr], 16);
		}

		public ulong getTimeStamp(string[] splitt)
		{
			// This format has no time column, so every frame gets timestamp 0.
			return 0;
		}

		public bool showFrame(int cobId, CANData frame, ulong timespamp)
		{
			return true;
		}

		public CANBoard.CanError getErrorType(string[] splitt)
		{
			return CANBoard.CanError.NoError;
		}
	}

	/// <summary>
	/// Parser für das Format: Timestamp,COB-ID/RTR,(r/d/e),Length,Data0,Data1,...,Data7
	/// </summary>
	public class CSVFormater : FileFormatter
	{
		public string preFormatLine(string line)
		{
			return line;
		}
		public Char[] getDelimiters()
		{
			return new char[] { '\t', ' ', ',' ,';' };
		}

		public int getCOBID(string[] splitt)
		{
			return Convert.ToInt32(splitt[1], 16);
		}

		public bool getRTR(string[] splitt)
		{
			return splitt[2] == "r";
		}

		public int getLength(string[] splitt)
		{
			return Convert.ToInt32(splitt[3]);
		}

		public byte getData(string[] splitt, int nr)
		{
			return Convert.ToByte(splitt[4 + nr], 16);
		}

		public ulong getTimeStamp(string[] splitt)
		{
			// Column 0 is a decimal timestamp; a non-numeric value makes Convert throw.
			return Convert.ToUInt64(splitt[0]);
		}

		public bool showFrame(int cobId, CANData frame, ulong timespamp)
		{
			return true;
		}

		public CANBoard.CanError getErrorType(string[] splitt)
		{
			// Only rows marked e carry an error; column 4 must then hold a CanError member name,
			// or Enum.Parse throws.
			if (splitt[2] != "e")
				return CANBoard.CanError.NoError;
			return (CANBoard.CanError)Enum.Parse(typeof(CANBoard.CanError), splitt[4]);
		}

	}

}
