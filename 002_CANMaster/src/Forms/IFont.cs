using System.Drawing;

namespace CANMaster.Forms
{
	/// <summary>
	/// Font size in points, text alignment and bold style of a control's text.
	/// </summary>
	public interface IFont : IConfiguration
	{
		int getSize();

		void setSize(int size);

		ContentAlignment getAlignment();

		void setAlignment(ContentAlignment alignment);

		bool isBold();

		void setBold(bool bold);
	}
}
