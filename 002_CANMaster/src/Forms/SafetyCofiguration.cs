namespace CANMaster.Forms
{
	/// <summary>
	/// Where one half of a safety frame pair sits: its COB-ID, start bit and bit count.
	/// </summary>
	public class SafetyCofiguration
	{
		public int cobId;
		public int startBit;
		public int bitCount;
	}
}
