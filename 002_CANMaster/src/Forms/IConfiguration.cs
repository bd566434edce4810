namespace CANMaster.Forms
{
	/// <summary>
	/// Marks a panel control or editor panel whose settings the configuration handlers load, save
	/// and edit. Each handler serves one interface derived from it.
	/// </summary>
	public interface IConfiguration
	{
	}
}
