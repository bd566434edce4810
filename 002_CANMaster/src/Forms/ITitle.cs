namespace CANMaster.Forms
{
	/// <summary>
	/// Caption text of a control; isMultiline asks the title editor for a multi-line box.
	/// </summary>
	public interface ITitle : IConfiguration
	{
		string getTitle();

		void setTitle(string title);

		bool isMultiline();
	}
}
