namespace CANMaster.Forms
{
	/// <summary>
	/// Outcome of reading or writing a control's value. Sucsess is another name for Done.
	/// </summary>
	public enum UpdateResult
	{
		Done,
		Sucsess = Done,
		Failed,
		Timeout,
		WrongValue,
		Nothing,
		PDOUpdate
	}
}
