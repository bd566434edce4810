namespace CANMaster.Forms
{
	/// <summary>
	/// How a read value is shown, in the order of the editor's list.
	/// </summary>
	public enum ReadTypeEnum
	{
		Unsigned,
		Signed,
		Hex,
		SingleFloat,
		DoubleFloat,
		String
	}
}
