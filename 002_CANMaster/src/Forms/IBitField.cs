namespace CANMaster.Forms
{
	/// <summary>
	/// Names of the bits of a value, bit 0 first.
	/// </summary>
	public interface IBitField : IConfiguration
	{
		string[] getBits();

		void setBits(string[] bits);
	}
}
