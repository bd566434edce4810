namespace CANMaster.Forms
{
	/// <summary>
	/// Reads the control's value from the node or writes it to the node, as Read All and Write All
	/// do for every control of a view.
	/// </summary>
	public interface IObjectFunctionality : IFunctionality
	{
		UpdateResult updateValue();

		UpdateResult writeValue();
	}
}
