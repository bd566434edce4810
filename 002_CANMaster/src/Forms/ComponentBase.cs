using System.Drawing;
using System.Windows.Forms;

namespace CANMaster.Forms
{
	/// <summary>
	/// Base of the panel controls. It gives every control its place and anchors, so PositionHandler
	/// saves and loads them.
	/// </summary>
	public class ComponentBase : UserControl, IPosition, IConfiguration
	{
		public Rectangle getBounds()
		{
			return Bounds;
		}

		public void setBounds(Rectangle bounds)
		{
			Bounds = bounds;
		}

		public AnchorStyles getAnchors()
		{
			return Anchor;
		}

		public void setAnchors(AnchorStyles anchors)
		{
			Anchor = anchors;
		}
	}
}
