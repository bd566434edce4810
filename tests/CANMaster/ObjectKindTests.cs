/*
 * Loads a view with one object of each kind for node 1 into an ObjectPanel and drives every kind
 * against the virtual bus. BusBoards, shared by all tests of the class, opens channel 0 as the
 * program's board and channel 1 as a listener that records every frame it receives. xUnit creates
 * the test class again for each test, so each test reloads the view from freshly written files.
 * Values are checked through SDO reads of node 1, and frames through the listener's record.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CAN;
using CAN.CANOpen;
using CAN.VCI3;
using CANMaster;
using CANMaster.Forms;
using Xunit;

namespace Tests.CANMaster
{
    /// <summary>
    /// Channel 0 of the virtual device carries the program's board, channel 1 listens like the
    /// tracer; both are freed when the test class ends.
    /// </summary>
    public class BusBoards : IDisposable
    {
        public CANBoard board, listener;
        /// <summary>
        /// Every frame the listener has received since the fixture was created; a lock is needed
        /// because the receive handler runs on another thread than the tests read it from.
        /// </summary>
        public List<CANFrame> seen = new List<CANFrame>();

        public BusBoards()
        {
            // The first device the VCI3 scan finds.
            ICANBoardDescription device = VCI3BoardDescriptor.scanForBoards()[0];
            board = device.createBoard(0);
            board.start(new Baudrate(125));
            // A second channel of the same device at the same bit rate, so it sees the frames sent
            // on channel 0.
            listener = device.createBoard(1);
            listener.start(new Baudrate(125));
            listener.onRXCan += received;
            // Other bus tests may have left the node stopped, where it answers no SDO.
            new NMT(board).start(1);
        }

        private void received(CANFrame frame, object sender)
        {
            // The lock keeps the receive thread from adding while waitFor copies the list.
            lock (seen) seen.Add(new CANFrame(frame));
        }

        /// <summary>
        /// Waits up to a second for frames with the COB-ID to reach the listener.
        /// </summary>
        public List<CANFrame> waitFor(int cobId, int count)
        {
            // Polls up to 100 times, about every 10 ms, so about a second, and stops early once
            // count matching frames are recorded. The result can hold fewer frames (an empty list
            // means none arrived in time) or more, because seen is kept for the whole class and
            // includes matching frames from earlier tests.
            List<CANFrame> found = new List<CANFrame>();
            for (int i = 0; i < 100 && found.Count < count; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
                lock (seen) found = seen.FindAll(f => f.cobId == cobId);
            }
            return found;
        }

        public void Dispose()
        {
            board.free();
            listener.free();
        }
    }

    /// <summary>
    /// Same collection as the main window tests, so xUnit does not run them at the same time on the
    /// shared virtual bus.
    /// </summary>
    [Collection("Bus")]
    public class ObjectKindTests : IClassFixture<BusBoards>
    {
        /// <summary>
        /// Per-run folder for the written view, image and script files.
        /// </summary>
        static string folder = Path.Combine(WorkingDir.Path, "temp", "objectKinds");
        static string eds = Path.Combine(WorkingDir.Path, "SimulatedNode.eds");
        BusBoards bus;
        Node node;
        /// <summary>
        /// A fresh panel loaded from kinds.viewxml for each test.
        /// </summary>
        ObjectPanel panel;

        /// <summary>
        /// Every new object kind, configured through every new handler.
        /// </summary>
        const string view = @"<form><title>Kinds</title><objects>
<BitField Index='0x2001' SubIndex='0x0' WriteLength='0x10' ReadType='Hex'><Bitfields><Field>b0</Field><Field>b1</Field><Field>b2</Field></Bitfields></BitField>
<SDODropDownList Index='0x2000' SubIndex='0x0' WriteLength='0x8' ReadType='Hex'><Values><Value Value='0x12'>Low</Value><Value Value='0x34'>High</Value></Values></SDODropDownList>
<UnitLabel Index='0x2005' SubIndex='0x0' ReadType='Hex' />
<Sync><CycleTime>40</CycleTime></Sync>
<AnySDO Index='0x1018' SubIndex='0x1' ReadType='Hex' />
<FrameSender><Title>Send</Title><COBID>0x181</COBID></FrameSender>
<TRBTable />
<J1939WriteField><PGN Description='Speed' SetMask='18446744073709551362' /><COBID>0x18FF0001</COBID></J1939WriteField>
<J1939WriteButton><PGN Description='Go' SetMask='18446744073709551362' /><COBID>0x18FF0002</COBID></J1939WriteButton>
<HelpButton><Title>?</Title><Description>Helps</Description></HelpButton>
<Command Index='0x2002' SubIndex='0x0'><Title>Cmd</Title><Masks PressedSet='0x10' PressedClear='0x1' ReleasedSet='0x0' ReleasedClear='0x10' /></Command>
<SDOTextBox Index='0x2003' SubIndex='0x0' ReadOnly='true' />
<Image><File>dot.png</File></Image>
<Scripter><Title>Run</Title><File>none.xmlTest</File><CycleTime>250</CycleTime></Scripter>
<SRDOVisualizer><Title>SRDO</Title><Safety ServiceTime='500' ValidationTime='20'><NonInverted COBID='0xFF' StartBit='0' BitCount='16' /><Inverted COBID='0x100' StartBit='8' BitCount='8' /></Safety></SRDOVisualizer>
</objects></form>";

        /// <summary>
        /// Runs before every test, rewriting the files and reloading the panel.
        /// </summary>
        public ObjectKindTests(BusBoards bus)
        {
            this.bus = bus;
            node = new Node(bus.board, 1);
            Directory.CreateDirectory(folder);
            // A real 2x2 PNG, so the Image object's file exists.
            using (Bitmap dot = new Bitmap(2, 2)) dot.Save(Path.Combine(folder, "dot.png"));
            // An empty script file, so the Scripter's file path exists.
            File.WriteAllText(Path.Combine(folder, "none.xmlTest"), "");
            // The view uses single quotes for readability; they become double quotes before it is
            // written.
            File.WriteAllText(Path.Combine(folder, "kinds.viewxml"), view.Replace('\'', '"'));
            panel = load("kinds.viewxml");
        }

        /// <summary>
        /// File names are taken relative to the test folder, and the EDS file is set on the panel
        /// before its objects are loaded.
        /// </summary>
        ObjectPanel load(string file)
        {
            ObjectPanel loaded = new ObjectPanel();
            loaded.setESDFile(eds);
            ObjectPanelLoader.loadObjectPanel(loaded, node, Path.Combine(folder, file));
            return loaded;
        }

        /// <summary>
        /// The first top-level control of the panel that is a T or derives from it; throws with the
        /// type's name if there is none.
        /// </summary>
        T get<T>() where T : Control
        {
            foreach (Control c in panel.Controls) if (c is T) return (T)c;
            throw new InvalidOperationException(typeof(T).Name);
        }

        /// <summary>
        /// Searches the whole control tree by Name and throws if no control has that name; the
        /// listener tests use it too.
        /// </summary>
        internal static T child<T>(Control control, string name) where T : Control
        {
            return (T)control.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Opens the property dialog as the arrange mode's double-click does, lets change edit
        /// its editors once it is shown and presses OK.
        /// </summary>
        static void edit(IConfiguration item, Action<Form> change)
        {
            // ShowDialog blocks, and the Shown handler runs inside its modal loop, applies the
            // change and presses the accept button; the assert checks that the dialog ended with
            // OK.
            GenericDialog dialog = new GenericDialog(item);
            dialog.Shown += delegate
            {
                change(dialog);
                dialog.AcceptButton.PerformClick();
            };
            Assert.Equal(DialogResult.OK, dialog.ShowDialog());
        }

        /// <summary>
        /// Depth first, the first control that implements T; T may be an interface, which is why
        /// the cast goes through object. Returns null when nothing matches.
        /// </summary>
        static T find<T>(Control control)
        {
            foreach (Control c in control.Controls)
            {
                if (c is T) return (T)(object)c;
                T found = find<T>(c);
                if (found != null) return found;
            }
            return default(T);
        }

        uint read(int index)
        {
            // A new SDO client per call; reads subindex 0 of node 1 as an unsigned number.
            return new SDO(bus.board).getData(1, index, 0).getInt();
        }

        [Fact]
        public void EveryKindAndHandlerSavesAndLoadsBack()
        {
            // One control for each of the 15 elements of the view.
            Assert.Equal(15, panel.Controls.Count);
            Command command = get<Command>();
            // PressedSet 0x10 and ReleasedClear 0x10, as given in the Masks element.
            Assert.Equal(0x10u, command.getPressedSetMask());
            Assert.Equal(0x10u, command.getReleasedClearMask());
            Assert.True(get<global::CANMaster.Forms.TextBox>().isReadOnly());
            Assert.Equal(Path.Combine(folder, "dot.png"), get<global::CANMaster.Forms.Image>().getFile());
            Assert.Equal(250, get<Scripter>().getCycleTime());
            SRDOVisualizer srdo = get<SRDOVisualizer>();
            Assert.Equal(0x100, srdo.getInvertedConfiguration().cobId);
            Assert.Equal(16, srdo.getNonInvertedConfiguration().bitCount);
            Assert.Equal(20, srdo.getValidationTime());

            // The property dialog shows every handler's editor and stores it unchanged on OK,
            // then stores what was edited in the new editors.
            foreach (Control c in panel.Controls)
            {
                // OK on an unchanged dialog has to leave each object's settings as they were,
                // which the save comparison below checks.
                edit((IConfiguration)c, dialog => { });
            }
            // Each change goes through the editor interface found in the dialog: command mask,
            // protection mode, cycle time and safety timing.
            edit(command, dialog => find<ICommandMasks>(dialog).setPressedSetMask(0x20));
            edit(get<global::CANMaster.Forms.TextBox>(), dialog => find<IProtectionMode>(dialog).setReadOnly(false));
            edit(get<Sync>(), dialog => find<ICyclic>(dialog).setCycleTime(100));
            edit(srdo, dialog => find<ISafety>(dialog).setValidationTime(30));
            Assert.Equal(0x20u, command.getPressedSetMask());
            Assert.Equal(100, get<Sync>().getCycleTime());
            ObjectPanelLoader.savePanel(panel, Path.Combine(folder, "a.viewxml"));
            ObjectPanelLoader.savePanel(load("a.viewxml"), Path.Combine(folder, "b.viewxml"));
            string saved = File.ReadAllText(Path.Combine(folder, "a.viewxml"));
            // Saving, loading that file and saving again gives the same text, so nothing is lost
            // or changed by a round trip.
            Assert.Equal(saved, File.ReadAllText(Path.Combine(folder, "b.viewxml")));
            // Every kind's element and each edited value have to be present in the saved text.
            foreach (string part in new string[] { "<BitField ", "<SDODropDownList ", "<UnitLabel ", "<Sync>", "<AnySDO ", "<FrameSender>",
                "<TRBTable>", "<J1939WriteField ", "<J1939WriteButton>", "<HelpButton>", "<File>dot.png</File>",
                "<CycleTime>250</CycleTime>", "<CycleTime>100</CycleTime>", "ReadOnly=\"false\"",
                "<Masks PressedSet=\"0x20\" PressedClear=\"0x1\"", "ValidationTime=\"30\"", "<Inverted COBID=\"0x100\" StartBit=\"8\" BitCount=\"8\" />" })
            {
                Assert.Contains(part, saved);
            }
        }

        [Fact]
        public void BitFieldShowsAndWritesTheBits()
        {
            BitField field = get<BitField>();
            // A 16-bit value for the 16-bit object, so the bit field reads back exactly 0x3456.
            new SDO(bus.board).putData(1, 0x2001, 0, (UInt16)0x3456);
            Assert.Equal(UpdateResult.Done, field.updateValue());
            CheckedListBox bits = child<CheckedListBox>(field, "clbBits");
            // 0x3456: bit 0 clear, bits 1 and 2 set.
            Assert.Equal(new bool[] { false, true, true }, new bool[] { bits.GetItemChecked(0), bits.GetItemChecked(1), bits.GetItemChecked(2) });
            bits.SetItemChecked(0, true);
            bits.SetItemChecked(2, false);
            Assert.Equal(UpdateResult.Done, field.writeValue());
            // From 0x3456, setting bit 0 gives 0x3457 and clearing bit 2 (value 4) gives 0x3453.
            Assert.Equal(0x3453u, read(0x2001));
        }

        [Fact]
        public void SDODropDownListWritesTheChosenValue()
        {
            SDODropDownList list = get<SDODropDownList>();
            // 0x12 is the value the view names Low.
            new SDO(bus.board).putData(1, 0x2000, 0, (byte)0x12);
            Assert.Equal(UpdateResult.Done, list.updateValue());
            ComboBox values = child<ComboBox>(list, "cbValues");
            Assert.Equal("Low", values.Text);
            // Index 1 is High, whose value is 0x34.
            values.SelectedIndex = 1;
            Assert.Equal(UpdateResult.Done, list.writeValue());
            Assert.Equal(0x34u, read(0x2000));
        }

        [Fact]
        public void UnitLabelShowsTheValueReadOrImported()
        {
            UnitLabel label = get<UnitLabel>();
            Assert.Equal(UpdateResult.Done, label.updateValue());
            // The value that object 0x2005 holds on the simulated node.
            Assert.Equal("0x11223344", child<Label>(label, "lbValue").Text);
            // Shows a value without reading the bus, formatted in hex the same way: 5 is shown as
            // 0x5.
            label.updateValueOffline(5);
            Assert.Equal("0x5", child<Label>(label, "lbValue").Text);
        }

        [Fact]
        public void AnySDOReadsAndWritesTheTypedObject()
        {
            AnySDO any = get<AnySDO>();
            // Reads index 0x1018, subindex 1, as given in the view.
            child<Button>(any, "btRead").PerformClick();
            Assert.Equal("0x1234", child<System.Windows.Forms.TextBox>(any, "tbValue").Text);
            // The object's name is taken from the EDS.
            Assert.Equal("Vendor ID", child<Label>(any, "lbName").Text);
            // The same object can be pointed at another index and subindex and written there.
            child<System.Windows.Forms.TextBox>(any, "tbIndex").Text = "0x2002";
            child<System.Windows.Forms.TextBox>(any, "tbSubIndex").Text = "0";
            child<System.Windows.Forms.TextBox>(any, "tbValue").Text = "0x1234ABCD";
            child<Button>(any, "btWrite").PerformClick();
            Assert.Equal(0x1234ABCDu, read(0x2002));
        }

        [Fact]
        public void TRBTableReadsTheDictionaryValues()
        {
            TRBTable table = get<TRBTable>();
            Assert.Equal(UpdateResult.Done, table.updateValue());
            ListView entries = child<ListView>(table, "lvEntries");
            ListViewItem vendor = null;
            // Rows are labelled index-subindex; the third column holds the value that was read.
            foreach (ListViewItem item in entries.Items) if (item.Text == "0x1018-0x01") vendor = item;
            Assert.Equal("0x1234", vendor.SubItems[2].Text);
        }

        [Fact]
        public void SyncSendsTheSyncFrameOnceAndCyclic()
        {
            Sync sync = get<Sync>();
            Button button = child<Button>(sync, "button1");
            // A cycle time of 0 sends one SYNC per click.
            sync.setCycleTime(0);
            button.PerformClick();
            // 0x080 is the SYNC COB-ID, and the frame carries no data.
            CANFrame frame = bus.waitFor(0x080, 1)[0];
            Assert.Equal(0, frame.length);
            // Cyclic: a click starts it, the next one stops it.
            sync.setCycleTime(40);
            button.PerformClick();
            // waitFor counts every 0x080 frame recorded so far, including the single frame sent
            // above.
            Assert.True(bus.waitFor(0x080, 4).Count >= 4);
            button.PerformClick();
            Assert.Equal("SYNC (Stopped)", button.Text);
        }

        [Fact]
        public void FrameSenderAndJ1939WriteButtonSendTheirFrames()
        {
            FrameSender sender = get<FrameSender>();
            System.Windows.Forms.TextBox data = child<System.Windows.Forms.TextBox>(sender, "tbData");
            // Bytes are separated by spaces and read as hex, with or without 0x: "01 0x02 FF"
            // gives 1, 2 and 255.
            data.Text = "01 0x02 FF";
            child<Button>(sender, "btSend").PerformClick();
            CANFrame frame = bus.waitFor(0x181, 1)[0];
            Assert.Equal(new byte[] { 1, 2, 0xFF }, new byte[] { frame.data[0], frame.data[1], frame.data[2] });
            Assert.Equal(3, frame.length);
            // Nine bytes do not fit into one CAN frame, so the box is marked salmon instead.
            data.Text = "01 02 03 04 05 06 07 08 09";
            child<Button>(sender, "btSend").PerformClick();
            Assert.Equal(Color.LightSalmon, data.BackColor);

            child<Button>(get<J1939WriteButton>(), "button1").PerformClick();
            frame = bus.waitFor(0x18FF0002, 1)[0];
            // J1939 COB-IDs are 29 bits, so the button sends an extended frame.
            Assert.True(frame.extendedFrame);
            Assert.Equal(new byte[] { 2, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF }, frame.data);
        }

        /// <summary>
        /// Enter in the J1939 write field sends the typed decimal value; text that is no such
        /// value sends nothing and turns purple.
        /// </summary>
        [Fact]
        public void J1939WriteFieldSendsOnlyATypedValue()
        {
            J1939WriteField field = get<J1939WriteField>();
            System.Windows.Forms.TextBox value = child<System.Windows.Forms.TextBox>(field, "tbValue");
            // The handler is called directly with a carriage return, as pressing Enter would.
            MethodInfo enter = typeof(J1939WriteField).GetMethod("tbValue_KeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
            value.Text = "abc";
            enter.Invoke(field, new object[] { value, new KeyPressEventArgs('\r') });
            // Empty after about a second of polling, which relies on no earlier frame with this
            // COB-ID being recorded.
            Assert.Empty(bus.waitFor(0x18FF0001, 1));
            Assert.Equal(Color.Purple, value.ForeColor);
            value.Text = "300";
            enter.Invoke(field, new object[] { value, new KeyPressEventArgs('\r') });
            // 300 is 0x012C, sent low byte first as 0x2C, 0x01 after the leading 2, with the
            // remaining bytes zero.
            Assert.Equal(new byte[] { 2, 0x2C, 1, 0, 0, 0, 0, 0 }, bus.waitFor(0x18FF0001, 1)[0].data);
        }
    }
}
