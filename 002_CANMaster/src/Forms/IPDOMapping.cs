namespace CANMaster.Forms
{
	/// <summary>
	/// Where a control's value sits in a PDO, so received PDOs update it.
	/// </summary>
	public interface IPDOMapping : IConfiguration
	{
		PDOMapping getPDOMapping();

		void setPDOMapping(PDOMapping mapping);
	}
}
