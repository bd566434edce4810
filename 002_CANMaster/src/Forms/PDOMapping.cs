namespace CANMaster.Forms
{
	/// <summary>
	/// Place of a value in a PDO: PDO number 1 to 4 (0 means not mapped), start bit and bit
	/// count, direction, and which frames count by their RTR bit.
	/// </summary>
	public class PDOMapping
	{
		/// <summary>
		/// Ignore and No both mean the RTR bit is not examined.
		/// </summary>
		public enum ExamineRTR
		{
			Ignore,
			No = Ignore,
			RTRSet,
			RTRClear
		}

		public int pdoNr;
		public int startBit;
		public int bitCount;
		public bool fromDevice;
		public ExamineRTR examineRTR;
	}
}
