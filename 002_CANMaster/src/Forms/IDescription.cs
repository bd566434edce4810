namespace CANMaster.Forms
{
	/// <summary>
	/// Free text describing what a control does.
	/// </summary>
	public interface IDescription : IConfiguration
	{
		string getDescription();

		void setDescription(string description);
	}
}
