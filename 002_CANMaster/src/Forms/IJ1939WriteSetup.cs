namespace CANMaster.Forms
{
	/// <summary>
	/// How a J1939 frame is built from a value: bytes 0xFF in the set mask take the value, the
	/// others are sent as they are.
	/// </summary>
	public interface IJ1939WriteSetup : IConfiguration
	{
		string getDescription();

		void setDescription(string description);

		ulong getSetMask();

		void setSetMask(ulong setMask);

		string getHelpText();
	}
}
