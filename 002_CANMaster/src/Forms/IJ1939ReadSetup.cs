namespace CANMaster.Forms
{
	/// <summary>
	/// Which bytes of a J1939 frame a field shows and how: read type 0 unsigned, 1 signed, 2 hex.
	/// </summary>
	public interface IJ1939ReadSetup : IConfiguration
	{
		string getDescription();

		void setDescription(string description);

		int getStartByte();

		void setStartByte(int startByte);

		int getCountByte();

		void setCountByte(int countByte);

		int getReadType();

		void setReadType(int readType);

		ulong getByteMask();

		void setByteMask(ulong byteMask);
	}
}
