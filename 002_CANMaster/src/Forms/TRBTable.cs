/*
 * A list view that mirrors an object dictionary and fills in values read from a node over SDO.
 * `refreshOd` rebuilds the rows from the dictionary and stores each entry in its row's `Tag`.
 * `updateValue` later walks those rows and reads each entry from the node, so the rows must exist
 * first, as the constructor ensures. `writeValue` does nothing, so the table only ever reads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CAN.CANOpen;

namespace CANMaster.Forms
{
    /// <summary>
    /// A table of the entries of the view's object dictionary with their values read from the
    /// node. The button, or Read All, reads every readable entry.
    /// </summary>
    public class TRBTable : ComponentBase, IObjectDictionary, IObjectFunctionality, IConfiguration
    {
        private ListView lvEntries;
        private Button btRead;
        private Node node;

        public TRBTable(Node node, ObjectDirectory od)
        {
            this.node = node;
            InitializeComponent();
            refreshOd(od);
        }

        private void InitializeComponent()
        {
            this.lvEntries = new ListView();
            this.btRead = new Button();
            this.SuspendLayout();
            // 
            // lvEntries
            // 
            this.lvEntries.Columns.Add("Object", 90);
            this.lvEntries.Columns.Add("Name", 200);
            this.lvEntries.Columns.Add("Value", 100);
            this.lvEntries.Dock = DockStyle.Fill;
            this.lvEntries.FullRowSelect = true;
            this.lvEntries.Name = "lvEntries";
            this.lvEntries.TabIndex = 1;
            this.lvEntries.View = View.Details;
            // 
            // btRead
            // 
            this.btRead.Dock = DockStyle.Top;
            this.btRead.Name = "btRead";
            this.btRead.Size = new Size(400, 23);
            this.btRead.TabIndex = 0;
            this.btRead.Text = "Read Values";
            this.btRead.Click += new EventHandler(this.btRead_Click);
            // 
            // TRBTable
            // 
            this.Controls.Add(this.lvEntries);
            this.Controls.Add(this.btRead);
            this.Name = "TRBTable";
            this.Size = new Size(400, 200);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void btRead_Click(object sender, EventArgs e)
        {
            updateValue();
        }

        /// <summary>
        /// One row per entry, each with the entry as its tag; without a dictionary the table is
        /// empty.
        /// </summary>
        public void refreshOd(ObjectDirectory od)
        {
            lvEntries.Items.Clear();
            if (od == null)
            {
                return;
            }
            od.traversObjectDirecory(delegate(ObjectDirectoryEntry entry)
            {
                // The first column joins index and sub-index in fixed-width hex, for example index
                // 0x1018 and sub-index 1 give "0x1018-0x01". The value column starts empty until a
                // read.
                ListViewItem item = new ListViewItem(new string[] { "0x" + entry.index.ToString("X04") + "-0x" + entry.subIndex.ToString("X02"), entry.name, "" });
                item.Tag = entry;
                lvEntries.Items.Add(item);
                return false;
            });
        }

        /// <summary>
        /// Reads the readable entries in table order; strings are shown as text, other values
        /// as hex. The first timeout stops the reading.
        /// </summary>
        public UpdateResult updateValue()
        {
            // One SDO object on the node's board serves every row of this pass.
            SDO sdo = new SDO(node.board);
            foreach (ListViewItem item in lvEntries.Items)
            {
                // The cast relies on every row having been added by `refreshOd` with its entry as
                // the tag.
                ObjectDirectoryEntry entry = (ObjectDirectoryEntry)item.Tag;
                if (!entry.readable)
                {
                    continue;
                }
                try
                {
                    SDOData data = sdo.getData(node.id, entry.index, entry.subIndex);
                    if (entry.dataType == 9)
                    {
                        item.SubItems[2].Text = data.getString();
                    }
                    else
                    {
                        item.SubItems[2].Text = MyConvert.ToHex(data.getInt());
                    }
                }
                catch (SDOException ex)
                {
                    // A non-timeout SDO error marks only this row Failed and the loop goes on. A
                    // timeout returns at once, so later rows keep whatever text they had before.
                    if (ex.IsTimeout)
                    {
                        item.SubItems[2].Text = "Timeout";
                        return UpdateResult.Timeout;
                    }
                    item.SubItems[2].Text = "Failed";
                }
            }
            return UpdateResult.Done;
        }

        public UpdateResult writeValue()
        {
            return UpdateResult.Nothing;
        }
    }
}
