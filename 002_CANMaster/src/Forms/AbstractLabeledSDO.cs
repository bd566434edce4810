/*
 * Lays out a mapped SDO control as a top label, a left label and a content panel, all sized from
 * the control's width. The constructor hides the top label and sets a 100-pixel left column.
 * updateLabels fills both labels from the object name and address.
 */
using System;
using System.Windows.Forms;
using CAN.CANOpen;
using System.Drawing;

namespace CANMaster.Forms {
	public class AbstractLabeledSDO:AbstractMappedSDO, IObjectLabel, IConfiguration {
		
		private System.Windows.Forms.Label lbLeft;
		private System.Windows.Forms.Label lbTop;
		protected System.Windows.Forms.Panel content;
		bool topLabeled = true;
		public bool viewAsText = false;
		private void InitializeComponent() {
			this.lbTop = new System.Windows.Forms.Label();
			this.lbLeft = new System.Windows.Forms.Label();
			this.content = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			this.lbTop.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.lbTop.Location = new System.Drawing.Point(150, 0);
			this.lbTop.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lbTop.Name = "lbTop";
			this.lbTop.Size = new System.Drawing.Size(250, 80);
			this.lbTop.TabIndex = 1;
			this.lbTop.Text = "ObjectLabel";
			this.lbTop.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lbLeft.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.lbLeft.Location = new System.Drawing.Point(0, 80);
			this.lbLeft.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lbLeft.Name = "lbLeft";
			this.lbLeft.Size = new System.Drawing.Size(150, 20);
			this.lbLeft.TabIndex = 2;
			this.lbLeft.Text = "ObjectLabel blblbl  asdf sadf saf sblblb lbblb lblb lblb";
			this.lbLeft.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.content.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.content.Location = new System.Drawing.Point(150, 80);
			this.content.Margin = new System.Windows.Forms.Padding(4, 39, 4, 39);
			this.content.Name = "content";
			this.content.Size = new System.Drawing.Size(250, 20);
			this.content.TabIndex = 0;
			// 
			// AbstractLabeledSDO
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this.lbLeft);
			this.Controls.Add(this.lbTop);
			this.Controls.Add(this.content);
			this.Margin = new System.Windows.Forms.Padding(4, 39, 4, 39);
			this.Name = "AbstractLabeledSDO";
			this.Size = new System.Drawing.Size(400, 100);
			this.ResumeLayout(false);

		}

		public AbstractLabeledSDO(Node node, ObjectDirectory od, bool isText)
			: base(node, od) {
			InitializeComponent();
			this.setTopLabeled(false);
			this.setLeftLabel(100);
			viewAsText = isText;
		}
		[Obsolete("Nur für den Visuellen Editor zu verwenden", true)]
		private AbstractLabeledSDO()
			: base() {
				InitializeComponent();
		}
		/// <summary>
		/// Example: an object named Speed at 0x2000 sub 1 puts "Speed" over "0x2000-0x01" on top.
		/// The left label shows the name only when viewAsText is set, and the address otherwise.
		/// </summary>
		protected override void updateLabels() {
			lbTop.Text = getObjectName() + "\r\n" + getObjectAddress();
			if (viewAsText) {
				lbLeft.Text = getObjectName();
			} else {
				lbLeft.Text = getObjectAddress();
			}
		}

		public bool isTopLabeled() {
			return topLabeled;
		}

		public void setTopLabeled(bool value) {
			topLabeled = value;
			lbTop.Visible = value;
			lbTop.Top = 0;
			lbTop.Left = lbLeft.Width;
			lbTop.Width = this.Width - lbLeft.Width;
		}

		public int getLeftLabel() {
			return lbLeft.Width;
		}

		/// <summary>
		/// With the 400x100 designer size and content at y 80, a size of 100 puts the left label at
		/// (0,80) 100x20. The content sits at x 100 and is 300 wide, and the top label at (100,0)
		/// is 300x80.
		/// </summary>
		public void setLeftLabel(int size) {
			lbLeft.Width = size;
			lbLeft.Left = 0;
			lbLeft.Top = content.Top;
			lbLeft.Height = this.Height - content.Top;
			content.Left = lbLeft.Width;
			content.Width = this.Width - lbLeft.Width;

			lbTop.Top = 0;
			lbTop.Left = lbLeft.Width;
			lbTop.Width = this.Width - lbLeft.Width;
			lbTop.Height = this.Height - content.Height;


		}
	}
}
