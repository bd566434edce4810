namespace CANMaster.Forms
{
	/// <summary>
	/// Shows the result of a read or write as a colour.
	/// </summary>
	public interface IColorIndication
	{
		void setState(UpdateResult result);
	}
}
