/*
 * A modal properties form built from the configuration handlers that `ObjectPanelLoader` returns
 * for one control. The constructor keeps handlers and panels in two parallel lists with matching
 * indexes and sizes the window to the largest panel. `btOk_Click` relies on that pairing to check
 * and save each panel with its own handler. Cancel closes through its `DialogResult` without
 * saving anything.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CANMaster.Forms;

namespace CANMaster
{
    /// <summary>
    /// Property dialog of one panel control: a tab for every handler of the control that has an
    /// editor panel, named by the handler. OK stores each valid panel back into the control.
    /// </summary>
    public class GenericDialog : Form
    {
        private IConfiguration item;
        private List<AbstractConfigurationHandler> handlers = new List<AbstractConfigurationHandler>();
        private List<UserControl> panels = new List<UserControl>();
        private TabControl tabControl1;
        private Button btOk;
        private Button btCancel;

        public GenericDialog(IConfiguration item)
        {
            this.item = item;
            InitializeComponent();

            // This is the minimum content size. For example, panels of 200x80 and 300x50 give
            // 300x80, and `ClientSize` then becomes 320x150.
            Size largest = new Size(250, 60);
            foreach (AbstractConfigurationHandler handler in ObjectPanelLoader.getHandlers(item))
            {
                UserControl panel = handler.createEditorPanel(item);
                // Handlers without an editor (position) return null and get no tab.
                if (panel == null)
                    continue;
                handlers.Add(handler);
                panels.Add(panel);

                TabPage page = new TabPage(handler.getName());
                panel.Location = new Point(3, 3);
                page.Controls.Add(panel);
                tabControl1.TabPages.Add(page);
                largest = new Size(Math.Max(largest.Width, panel.Width), Math.Max(largest.Height, panel.Height));
            }
            ClientSize = new Size(largest.Width + 20, largest.Height + 70);
        }

        private void InitializeComponent()
        {
            this.tabControl1 = new TabControl();
            this.btOk = new Button();
            this.btCancel = new Button();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabControl1.Location = new Point(3, 3);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.Size = new Size(294, 216);
            this.tabControl1.TabIndex = 0;
            // 
            // btOk
            // 
            this.btOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btOk.Location = new Point(141, 225);
            this.btOk.Name = "btOk";
            this.btOk.Size = new Size(75, 23);
            this.btOk.TabIndex = 1;
            this.btOk.Text = "OK";
            this.btOk.Click += new EventHandler(this.btOk_Click);
            // 
            // btCancel
            // 
            this.btCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btCancel.DialogResult = DialogResult.Cancel;
            this.btCancel.Location = new Point(222, 225);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new Size(75, 23);
            this.btCancel.TabIndex = 2;
            this.btCancel.Text = "Cancel";
            // 
            // GenericDialog
            // 
            this.AcceptButton = this.btOk;
            this.CancelButton = this.btCancel;
            this.ClientSize = new Size(300, 251);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btOk);
            this.Controls.Add(this.btCancel);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Name = "GenericDialog";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Properties";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Stores the panels in tab order. A panel whose entries cannot be stored (for example an
        /// unparsable number) shows the error, is selected, and the dialog stays open; the panels
        /// before it are already stored.
        /// </summary>
        private void btOk_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < panels.Count; i++)
            {
                // A panel that its handler reports as invalid is skipped without a message and is
                // not saved. Unlike an exception, it does not keep the dialog open.
                if (!handlers[i].isPanelValid(panels[i]))
                    continue;
                try
                {
                    handlers[i].savePropertiesFromPanel(item, panels[i]);
                }
                catch (Exception ex)
                {
                    tabControl1.SelectedIndex = i;
                    MessageBox.Show(this, handlers[i].getName() + ": " + ex.Message, "Properties", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            // Setting `DialogResult` before `Close` makes `ShowDialog` return OK to the caller.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
