namespace CANMaster.Forms
{
	/// <summary>
	/// Marks controls and editors that work on a node's objects.
	/// </summary>
	public interface IFunctionality
	{
	}
}
