using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using CAN;
using CANMaster;
using CANMaster.Forms;
using CANMaster.Forms.Editors;
using Xunit;

namespace Tests.CANMaster
{
    /// <summary>
    /// The panel model as the program joins it: views loaded and saved through ObjectPanelLoader,
    /// and the property dialog storing its edited panels in a control.
    /// </summary>
    public class PanelModelTests
    {
        static string data = Path.Combine(Directory.GetCurrentDirectory(), "..", "tests", "CANMaster");

        static IEnumerable<Control> all(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in all(c)) yield return d;
            }
        }

        /// <summary>
        /// The view holds every object kind whose handlers existed, with no value at its default,
        /// so every handler's load and save must carry each value through unchanged.
        /// </summary>
        [Fact]
        public void ViewWithEveryObjectKindSurvivesLoadAndSave()
        {
            string folder = Path.Combine(Path.GetTempPath(), "panelmodel" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(data, "allkinds.viewxml"), Path.Combine(folder, "allkinds.viewxml"));
            File.Copy(Path.Combine(data, "dot.png"), Path.Combine(folder, "dot.png"));

            // Sized like a tab of the main window, so the view fits and anchored controls stay put.
            ObjectPanel panel = new ObjectPanel { Size = new Size(1000, 800) };
            ObjectPanelLoader.loadObjectPanel(panel, new Node(new DummyCANBoard(), 1), Path.Combine(folder, "allkinds.viewxml"));
            Assert.Equal("All Kinds", panel.Text);
            Assert.Equal(14, panel.Controls.Count);
            ObjectPanelLoader.savePanel(panel, Path.Combine(folder, "saved.viewxml"));

            XmlDocument expected = new XmlDocument();
            expected.Load(Path.Combine(folder, "allkinds.viewxml"));
            XmlDocument saved = new XmlDocument();
            saved.Load(Path.Combine(folder, "saved.viewxml"));
            XmlNodeList expectedObjects = expected.GetElementsByTagName("objects")[0].ChildNodes;
            XmlNodeList savedObjects = saved.GetElementsByTagName("objects")[0].ChildNodes;
            Assert.Equal(expectedObjects.Count, savedObjects.Count);
            for (int i = 0; i < expectedObjects.Count; i++)
                Assert.Equal(expectedObjects[i].OuterXml, savedObjects[i].OuterXml);
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A loaded mapping with ExamineRTR "No" takes its PDO whatever the RTR bit: "No" is the
        /// value the receive path calls Ignore.
        /// </summary>
        [Fact]
        public void LoadedPDOMappingFollowsItsRTRRule()
        {
            DummyCANBoard board = new DummyCANBoard();
            ObjectPanel panel = new ObjectPanel { Size = new Size(1000, 800) };
            ObjectPanelLoader.loadObjectPanel(panel, new Node(board, 1), Path.Combine(data, "allkinds.viewxml"));
            TabControl tabs = new TabControl { Dock = DockStyle.Fill };
            tabs.TabPages.Add(panel);
            Form form = new Form { Size = new Size(1000, 800) };
            form.Controls.Add(tabs);
            form.Show();
            AbstractMappedSDO field = panel.Controls.OfType<global::CANMaster.Forms.TextBox>().Single();

            // TPDO2 of node 1 with the RTR bit set: 0x1234 in bits 8 to 23 for the field (No).
            board.fireOnRXCan(frame(0x281, true, 0x00, 0x34, 0x12, 0x00), this);
            Application.DoEvents();

            Assert.Equal(0x1234u, field.getUserEnteredData().getInt());
            form.Close();
        }

        static CANFrame frame(int cobId, bool rtr, params byte[] data)
        {
            CANFrame f = new CANFrame();
            f.cobId = cobId;
            f.rtr = rtr;
            f.length = data.Length;
            Array.Copy(data, f.data, data.Length);
            return f;
        }

        /// <summary>
        /// One tab per handler with an editor (the position handler has none); OK stores the
        /// edited title, font and object index in the controls.
        /// </summary>
        [Fact]
        public void GenericDialogStoresEditedPanelsInTheControl()
        {
            Node node = new Node(new DummyCANBoard(), 1);
            MyLabel label = (MyLabel)new LabelFactory().createObject(node, null);
            global::CANMaster.Forms.TextBox field = (global::CANMaster.Forms.TextBox)new TextBoxFactory().createObject(node, null);

            List<string> tabs = null;
            edit(label, dialog =>
            {
                tabs = all(dialog).OfType<TabPage>().Select(t => t.Text).ToList();
                all(dialog).OfType<TextEditor>().Single().Controls.OfType<System.Windows.Forms.TextBox>().Single().Text = "Pump";
                IFont font = all(dialog).OfType<FontEditor>().Single();
                font.setSize(16);
                font.setBold(false);
                font.setAlignment(ContentAlignment.MiddleRight);
            });
            Assert.Equal(new[] { "Title", "Font" }, tabs);
            Assert.Equal("Pump", label.getTitle());
            Assert.Equal(16, label.getSize());
            Assert.False(label.isBold());
            Assert.Equal(ContentAlignment.MiddleRight, label.getAlignment());

            edit(field, dialog =>
            {
                ISDOConfiguration sdo = all(dialog).OfType<SDOBaseEditor>().Single();
                sdo.setIndex(0x1018);
                sdo.setSubIndex(1);
            });
            Assert.Equal(0x1018, field.getIndex());
            Assert.Equal(1, field.getSubIndex());
        }

        /// <summary>
        /// Opens the dialog as the arrange mode's double-click does, lets change edit it once it is
        /// shown and presses OK.
        /// </summary>
        internal static void edit(IConfiguration item, Action<Form> change)
        {
            GenericDialog dialog = new GenericDialog(item);
            dialog.Shown += delegate
            {
                change(dialog);
                dialog.AcceptButton.PerformClick();
            };
            Assert.Equal(DialogResult.OK, dialog.ShowDialog());
        }
    }
}
