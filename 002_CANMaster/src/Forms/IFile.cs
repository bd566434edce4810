namespace CANMaster.Forms
{
	/// <summary>
	/// A file a control uses; getFileFilter gives the filter for the file dialog.
	/// </summary>
	public interface IFile : IConfiguration
	{
		string getFile();

		void setFile(string file);

		string getFileFilter();
	}
}
