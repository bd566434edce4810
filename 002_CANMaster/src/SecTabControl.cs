/*
 * Designer part of SecTabControl: InitializeComponent docks a single TabControl to fill the
 * control, and Dispose releases the components container before the base control.
 */
using System.Drawing;
using System.Windows.Forms;
using CAN.CANOpen;

namespace CANMaster
{
    public partial class SecTabControl<T>
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tabControl1 = new TabControl();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Dock = DockStyle.Fill;
            this.tabControl1.Location = new Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(248, 193);
            this.tabControl1.TabIndex = 0;
            // 
            // SecTabControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "SecTabControl";
            this.Size = new Size(248, 193);
            this.ResumeLayout(false);
        }
    }
}
