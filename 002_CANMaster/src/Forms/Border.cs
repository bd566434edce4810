/*
 * A group box that other code can move, anchor and retitle through getter and setter pairs over
 * its own Bounds, Anchor and Text. It starts with the caption "No Title" in a bold 10-point
 * sans-serif font.
 */
using System.Windows.Forms;
using System.Drawing;

namespace CANMaster.Forms
{
    public class Border : GroupBox, IPosition, ITitle, IConfiguration
    {
        public Border()
        {
            Text = "No Title";
            Font = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold);
        }

        #region IPosition Members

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

        public void setAnchors(AnchorStyles anchor)
        {
            Anchor = anchor;
        }

        #endregion

        #region ITitle Members

        public string getTitle()
        {
            return Text;
        }

        public void setTitle(string title)
        {
            Text = title;
        }

        /// <summary>
        /// Always false, so the caption is handled as a single line.
        /// </summary>
        public bool isMultiline()
        {
            return false;
        }

        #endregion
    }
}
