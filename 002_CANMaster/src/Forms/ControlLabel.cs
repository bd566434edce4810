/*
 * Defines a label control whose position, text, alignment, boldness and font size are exposed
 * through configuration interfaces, plus the factory that creates it. Boldness and size changes
 * each build a new Font from the current one. Because of that, the two settings can be applied in
 * either order without one undoing the other.
 */
namespace CANMaster.Forms
{
    using System.Drawing;
    using System.Windows.Forms;

    public class MyLabel : Label, IPosition, ITitle, IFont, IConfiguration
    {
        public MyLabel()
        {
            // Default look is 10-point bold sans-serif, centred.
            base.Font = new Font(FontFamily.GenericSansSerif, 10f, FontStyle.Bold);
            base.TextAlign = ContentAlignment.MiddleCenter;
        }

        public AnchorStyles getAnchors()
        {
            return base.Anchor;
        }

        public Rectangle getBounds()
        {
            return base.Bounds;
        }

        public ContentAlignment getAlignment()
        {
            return base.TextAlign;
        }

        public string getTitle()
        {
            return base.Text;
        }

        public bool isBold()
        {
            return base.Font.Bold;
        }

        public bool isMultiline()
        {
            return true;
        }

        public void setAlignment(ContentAlignment alignment)
        {
            base.TextAlign = alignment;
        }

        public void setAnchors(AnchorStyles anchor)
        {
            base.Anchor = anchor;
        }

        /// <summary>
        /// Only bold versus regular is chosen, so any other style flags on the current font, such
        /// as italic, are dropped.
        /// </summary>
        public void setBold(bool bold)
        {
            if (bold)
            {
                base.Font = new Font(base.Font, FontStyle.Bold);
            }
            else
            {
                base.Font = new Font(base.Font, FontStyle.Regular);
            }
        }

        public void setBounds(Rectangle bounds)
        {
            base.Bounds = bounds;
        }

        public void setSize(int size)
        {
            // Keeps family and style, so a bold label stays bold after resizing.
            base.Font = new Font(base.Font.FontFamily, size, base.Font.Style);
        }

        public void setTitle(string title)
        {
            base.Text = title;
        }

        public int getSize()
        {
            // The float size is truncated, so 10.5 points reports as 10.
            return (int) base.Font.Size;
        }
    }

    public class LabelFactory : AbstractObjectFactory
    {
        public override Control createObject(Node node, CAN.CANOpen.ObjectDirectory od)
        {
            MyLabel label = new MyLabel();
            label.Text = "-";
            // Turning AutoSize off keeps the bounds set through setBounds instead of letting the
            // text dictate the size.
            label.AutoSize = false;
            return label;
        }

        public override string getDescription()
        {
            return "A Label";
        }

        public override string getGroupName()
        {
            return "Formation";
        }

        public override bool isMyType(Control control)
        {
            return typeof(MyLabel).IsAssignableFrom(control.GetType());
        }

        public override string getTitle()
        {
            return "Label";
        }

        public override string getXmlNodeName()
        {
            return "Label";
        }
    }
}
