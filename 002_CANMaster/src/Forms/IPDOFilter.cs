namespace CANMaster.Forms
{
	/// <summary>
	/// PDO number 1 to 4 a listener shows, and whether it is a TPDO (from the device).
	/// </summary>
	public interface IPDOFilter : IConfiguration
	{
		int getPDONr();

		void setPDONr(int nr);

		bool isTXPDO();

		void setTXPDO(bool txPdo);
	}
}
