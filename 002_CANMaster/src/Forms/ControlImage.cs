/*
 * Provides a picture control whose placement, anchoring and image path are read and set through
 * the position, file and configuration interfaces. Alongside it is the factory that creates the
 * control stretched to its bounds and recognises it among other controls. The path stored in the
 * control is what getFile reports, so a saved configuration reflects the last path passed to
 * setFile.
 */
namespace CANMaster.Forms
{
    using System.Drawing;
    using System.Windows.Forms;

    public class Image : PictureBox, IPosition, IFile, IConfiguration
    {
        /// <summary>
        /// Last path passed to setFile; null until then.
        /// </summary>
        private string image;

        public Image()
        {
        }

        public AnchorStyles getAnchors()
        {
            return base.Anchor;
        }

        public Rectangle getBounds()
        {
            return base.Bounds;
        }

        public string getFile()
        {
            return this.image;
        }

        /// <summary>
        /// Filter string in the file-dialog form: a label, a bar, then semicolon-separated
        /// patterns.
        /// </summary>
        public string getFileFilter()
        {
            return "Images |*.jpg;*.jpeg;*.bmp;*.gif;*.png";
        }

        public void setAnchors(AnchorStyles anchor)
        {
            base.Anchor = anchor;
        }

        public void setBounds(Rectangle bounds)
        {
            base.Bounds = bounds;
        }

        /// <summary>
        /// The path is stored before the Bitmap is built, so a missing or invalid file throws and
        /// still leaves the new path stored. The previous Bitmap is released once replaced.
        /// </summary>
        public void setFile(string image)
        {
            this.image = image;
            System.Drawing.Image old = base.Image;
            base.Image = new Bitmap(image);
            if (old != null) old.Dispose();
        }
    }

    public class ImageFactory : AbstractObjectFactory
    {
        public override Control createObject(Node node, CAN.CANOpen.ObjectDirectory od)
        {
            Image image = new Image();
            // Stretching makes any loaded picture fill whatever bounds are set later, regardless
            // of its own pixel size.
            image.SizeMode = PictureBoxSizeMode.StretchImage;
            return image;
        }

        public override string getDescription()
        {
            return "An Image";
        }

        public override string getGroupName()
        {
            return "Formation";
        }

        public override bool isMyType(Control control)
        {
            // IsAssignableFrom also accepts subclasses of Image.
            return typeof(Image).IsAssignableFrom(control.GetType());
        }

        public override string getTitle()
        {
            return "Image";
        }

        public override string getXmlNodeName()
        {
            return "Image";
        }
    }
}
