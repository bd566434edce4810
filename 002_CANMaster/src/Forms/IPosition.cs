using System.Drawing;
using System.Windows.Forms;

namespace CANMaster.Forms
{
	/// <summary>
	/// Place, size and anchors of a control on its panel.
	/// </summary>
	public interface IPosition : IConfiguration
	{
		Rectangle getBounds();

		void setBounds(Rectangle bounds);

		AnchorStyles getAnchors();

		void setAnchors(AnchorStyles anchors);
	}
}
