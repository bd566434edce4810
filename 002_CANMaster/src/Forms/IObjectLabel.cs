namespace CANMaster.Forms
{
	/// <summary>
	/// Label of a field: above it (top labeled) or to its left with the given width.
	/// </summary>
	public interface IObjectLabel : IConfiguration
	{
		bool isTopLabeled();

		void setTopLabeled(bool topLabeled);

		int getLeftLabel();

		void setLeftLabel(int size);
	}
}
