/*
 * Exercises the CAN and CANopen library classes directly, mostly without windows or hardware.
 * Frames are built by the tracer tests' frame helper and injected with DummyCANBoard's fire
 * methods. The assertions right after each fire rely on the frame having reached the receivers by
 * the time the call returns. Files derived from the sample EDS are written under the working
 * directory's temp folder. Preferences are a shared instance whose set keys outlive each test.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CAN;
using CAN.CANOpen;
using CAN.Tools;
using Xunit;

namespace Tests.Library
{
    public class LibraryTests
    {
        /// <summary>
        /// The EDS is read from the source tree, one folder up from the working directory; nothing
        /// is written next to it.
        /// </summary>
        static string eds = Path.Combine(WorkingDir.Path, "..", "tests", "Library", "tiny.eds");

        /// <summary>
        /// Shorthand for the shared builder, which copies the given bytes and sets the length to
        /// their count.
        /// </summary>
        static CANFrame frame(int cobId, params byte[] data)
        {
            return Tests.Tracer.TracerTests.frame(cobId, data);
        }

        [Fact]
        public void ReadsAnEdsAndWritesADcf()
        {
            ObjectDirectory od = new ObjectDirectory(eds);
            Assert.Equal(4u, od.countObjects(0));
            Assert.Equal(1u, od.countObjects(1));
            Assert.Equal("Vendor ID", od.getObject(0x1018).getSubObject(1).name);
            // The EDS default text is parsed into an unsigned number, hence the comparison with
            // 0x12345678u.
            Assert.Equal(0x12345678u, od.getObject(0x1018).getSubObject(1).defaultValue);
            Assert.Equal(1u, od.getObject(0x1018).getMaxSubindex());
            ObjectDirectoryParentEntry setpoint = od.getObject(0x2000);
            // Setpoint has a ParameterValue key of 200, which differs from its default of 100 seen
            // in the written DCF.
            Assert.True(setpoint.activeParameterValue && setpoint.writeable);
            Assert.Equal(200u, setpoint.parameterValue);

            // Only the ParameterValue line under [2000] may change to 300; the other keys keep
            // their EDS text, and FileName and LastEDS name the two files.
            setpoint.parameterValue = 300;
            string dcf = Path.Combine(WorkingDir.Path, "temp", "tiny.dcf");
            od.updateDcfParameterValues(eds, dcf);
            string text = File.ReadAllText(dcf);
            Assert.Contains("[2000]\r\nParameterName=Setpoint\r\nDataType=0x0006\r\nAccessType=rw\r\nDefaultValue=100\r\nParameterValue=300\r\n", text);
            Assert.Contains("FileName=tiny.dcf", text);
            Assert.Contains("LastEDS=tiny.eds", text);
            // Reading the DCF back closes the loop: the written value parses as 300.
            Assert.Equal(300u, new ObjectDirectory(dcf).getObject(0x2000).parameterValue);
        }

        [Fact]
        public void EdsWithoutFileInfoAndWithAnEmptyValue()
        {
            // A key with an empty value must not hide the keys after it, and a file without
            // FileInfo section is still written as DCF.
            string text = File.ReadAllText(eds);
            // Cutting at [1000] drops every line before the first object, FileInfo included. The
            // empty LowLimit key goes directly before DataType, so a data length of 2, derived
            // from DataType 0x0006, proves the following key was still read.
            text = text.Substring(text.IndexOf("[1000]")).Replace("Setpoint\r\n", "Setpoint\r\nLowLimit=\r\n");
            string input = Path.Combine(WorkingDir.Path, "temp", "noinfo.eds");
            File.WriteAllText(input, text);
            ObjectDirectory od = new ObjectDirectory(input);
            ObjectDirectoryParentEntry setpoint = od.getObject(0x2000);
            Assert.Equal(2, setpoint.dataLenght);
            Assert.Equal(200u, setpoint.parameterValue);

            setpoint.parameterValue = 300;
            string dcf = Path.Combine(WorkingDir.Path, "temp", "noinfo.dcf");
            // The return value reports whether the DCF was written; it must be true even without
            // FileInfo.
            Assert.True(od.updateDcfParameterValues(input, dcf));
            Assert.Contains("LowLimit=\r\nDataType=0x0006\r\nAccessType=rw\r\nDefaultValue=100\r\nParameterValue=300\r\n", File.ReadAllText(dcf));
        }

        [Fact]
        public void Unsigned32EntriesAreFourBytesLong()
        {
            ObjectDirectory od = new ObjectDirectory(eds);
            // DataType 0x0006 is CANopen UNSIGNED16, which gives the 2 bytes of 0x2000; the other
            // lengths come from each entry's own DataType.
            Assert.Equal(4, od.getObject(0x1000).dataLenght);
            Assert.Equal(4, od.getObject(0x1018).getSubObject(1).dataLenght);
            Assert.Equal(1, od.getObject(0x1018).getSubObject(0).dataLenght);
            Assert.Equal(2, od.getObject(0x2000).dataLenght);
        }

        [Fact]
        public void BaudrateTable()
        {
            // The constructor takes kbit/s: 125 gives 125000 baud, table entry 4 and the values 3
            // and 28. A rate of 125000, read as kbit/s, is not in the table and throws.
            Baudrate rate = new Baudrate(125);
            Assert.Equal(125000, rate.getRateInBaud());
            Assert.Equal(4, rate.getTableEntry());
            Assert.Equal(3, rate.getT1());
            Assert.Equal(28, rate.getT2());
            Assert.Equal(20, new Baudrate(1000).getT2());
            Assert.Throws<ArgumentException>(() => new Baudrate(125000));
        }

        [Fact]
        public void PreferencesDefaultsValuesAndSave()
        {
            // One shared instance; keys set here stay in it for the tests that run after this one.
            Preferences prefs = Preferences.inst();
            // Set keys outlive the test in preferences.xml; the default-only key is never stored.
            prefs.registerDefaultValue("libraryTestDefault", "0x10");
            // getInt accepts the 0x prefix: the default "0x10" reads as 16.
            Assert.Equal(16, prefs.getInt("libraryTestDefault"));
            prefs.registerDefaultValue("libraryTestValue", "5");
            // A set value takes precedence over the registered default: 12, not 5.
            prefs.set("libraryTestValue", "12");
            Assert.Equal(12, prefs.get<int>("libraryTestValue"));
            prefs.setKeyAsCSV("libraryTestList", new System.Collections.Generic.List<string> { "a", "b" });
            Assert.Equal(new[] { "a", "b" }, prefs.getValuesFromCSVKey("libraryTestList"));
            // A key that was neither set nor given a default throws instead of returning a value.
            Assert.Throws<NotSupportedException>(() => prefs.get("libraryTestMissing"));

            string file = Path.Combine(WorkingDir.Path, "temp", "libraryTestPrefs.xml");
            // save takes an explicit path, so the test writes to temp rather than to the program's
            // own file.
            prefs.save(file);
            Assert.Contains("<libraryTestList>a,b</libraryTestList>", File.ReadAllText(file));
        }

        /// <summary>
        /// The test host's folder holds no board driver, as on a machine without a CAN interface:
        /// the dialog opens and updates with nothing selected and Select disabled.
        /// </summary>
        [Fact]
        public void BoardDialogWithoutAnyInterfaceOpensWithSelectDisabled()
        {
            Assert.Empty(SelectBoxDialog.getBoards(false, "", "", 0));
            SelectBoxDialog dialog = new SelectBoxDialog(true, "Tests", "Version 0");
            // Update runs as its button click would and must cope with finding no boards.
            Tests.Tracer.TracerTests.call(dialog, "btUpdate_Click", dialog, EventArgs.Empty);
            // SelectedIndex -1 means no entry is selected.
            Assert.Equal(-1, Tests.Tracer.TracerTests.field<ListBox>(dialog, "lbBoxes").SelectedIndex);
            Assert.False(Tests.Tracer.TracerTests.field<Button>(dialog, "btSelect").Enabled);
            dialog.Dispose();
        }

        /// <summary>
        /// A delegate added twice is removed whole by one remove, outside a fire or from its own
        /// handler during one.
        /// </summary>
        [Fact]
        public void WeakEventRemovesADelegateAddedTwice()
        {
            WeakEvent ev = new WeakEvent();
            int calls = 0;
            Action handler = () => calls++;
            ev.add(handler);
            ev.add(handler);
            // One remove drops both registrations of the same delegate, so the fire that follows
            // calls nothing.
            ev.remove(handler);
            ev.fire();
            Assert.Equal(0, calls);

            Action once = null;
            // once removes itself during its first call. The second registration must not run in
            // that same fire, and the second fire must find an empty list, so the count goes up by
            // exactly one.
            once = () => { calls++; ev.remove(once); };
            ev.add(once);
            ev.add(once);
            ev.fire();
            ev.fire();
            Assert.Equal(1, calls);
            Assert.Equal(0, ev.RegisteredEvents);
            // Keeps handler reachable until here, so if the event holds it only weakly, a
            // collection cannot empty the list early and make the first check pass.
            GC.KeepAlive(handler);
        }

        /// <summary>
        /// A second fire runs while the first waits in its first handler; each calls both handlers.
        /// </summary>
        [Fact]
        public void WeakEventFiredFromTwoThreadsCallsEveryHandlerOnEach()
        {
            WeakEvent ev = new WeakEvent();
            ManualResetEvent secondDone = new ManualResetEvent(false);
            int firstCalls = 0, lastCalls = 0;
            Exception error = null;
            Action last = () => Interlocked.Increment(ref lastCalls);
            // The first call of first blocks until the main thread's fire has finished, keeping
            // the thread's fire paused inside its handlers; any later call returns at once.
            Action first = () => { if (Interlocked.Increment(ref firstCalls) == 1) secondDone.WaitOne(5000); };
            ev.add(last);
            ev.add(first);
            Thread thread = new Thread(() => { try { ev.fire(); } catch (Exception e) { error = e; } });
            thread.Start();
            while (Volatile.Read(ref firstCalls) == 0) Thread.Sleep(1);
            // This fire runs while the other is paused, calling first a second time, which does
            // not wait, and last.
            ev.fire();
            secondDone.Set();
            // The join has a limit, so a deadlock fails the test instead of hanging it.
            Assert.True(thread.Join(5000));
            Assert.Null(error);
            // 2 means each of the two fires called last once despite the overlap.
            Assert.Equal(2, lastCalls);
            GC.KeepAlive(first);
            GC.KeepAlive(last);
        }

        [Fact]
        public void FileNameRelativeAndAbsolute()
        {
            // From /a/c the path goes up one level and into b, giving ../b/f.txt; the same folder
            // gives an empty string.
            Assert.Equal(Path.Combine("..", "b", "f.txt"), FileName.relativePath("/a/b/f.txt", "/a/c"));
            Assert.Equal("", FileName.relativePath("/a/c", "/a/c"));
            // The relative name resolves against the folder of x.dcf, /a/c, giving /a/b/f.txt.
            // ToString with another file prints it relative to that file's folder /a/b, giving
            // f.txt.
            FileName name = new FileName(Path.Combine("..", "b", "f.txt"), "/a/c/x.dcf");
            Assert.Equal("/a/b/f.txt", name.ToString());
            Assert.Equal("f.txt", name.ToString("/a/b/y.dcf"));
        }

        [Fact]
        public void FrameBufferMasksSizeAndTimeouts()
        {
            DummyCANBoard board = new DummyCANBoard();
            // Only 0x181 passes the mask, and the size of 2 keeps the two newest. Frames 1, 3 and
            // 4 match, frame 1 is dropped, and 3 then 4 remain.
            FrameBuffer buffer = new FrameBuffer(board, FrameBuffer.BufferTypeEn.RXOnly, 0x7FF, 0x181, 2);
            FrameBuffer txOnly = new FrameBuffer(board, FrameBuffer.BufferTypeEn.TXOnly);
            board.fireOnRXCan(frame(0x181, 1), board);
            board.fireOnRXCan(frame(0x182, 2), board);
            board.fireOnRXCan(frame(0x181, 3), board);
            board.fireOnRXCan(frame(0x181, 4), board);
            // A TX-only buffer stores none of the received frames.
            Assert.Equal(0, txOnly.AvailableFrames);
            Assert.Equal(2, buffer.AvailableFrames);
            Assert.Equal(3, buffer.PopNext(0).data[0]);
            Assert.Equal(4, buffer.PopNextOrZero(0).data[0]);

            DateTime start = DateTime.Now;
            // With nothing queued, PopNextOrZero returns null only after waiting about the full
            // 100 ms; 90 allows for timer slack. PopNext throws TimeoutException instead.
            Assert.Null(buffer.PopNextOrZero(100));
            Assert.True((DateTime.Now - start).TotalMilliseconds >= 90);
            Assert.Throws<TimeoutException>(() => buffer.PopNext(10));
            buffer.Dispose();
            txOnly.Dispose();
        }

        [Fact]
        public void FrameBufferWaitsForALateFrameAfterAnEarlyOne()
        {
            DummyCANBoard board = new DummyCANBoard();
            FrameBuffer buffer = new FrameBuffer(board, FrameBuffer.BufferTypeEn.RXOnly);
            board.fireOnRXCan(frame(0x581, 1), board);
            Assert.Equal(1, buffer.PopNextOrZero(0).data[0]);
            // The frame arrives 100 ms into a 2000 ms wait, after the buffer was emptied. This
            // checks that a later arrival wakes the waiting pop.
            Thread late = new Thread(() => { Thread.Sleep(100); board.fireOnRXCan(frame(0x581, 2), board); });
            late.Start();
            CANFrame next = buffer.PopNextOrZero(2000);
            late.Join();
            Assert.NotNull(next);
            Assert.Equal(2, next.data[0]);
            buffer.Dispose();
        }

        [Fact]
        public void EmergencyIgnoresSync()
        {
            DummyCANBoard board = new DummyCANBoard();
            Emergency emergency = new Emergency(board);
            int calls = 0, node = -1;
            ushort code = 0;
            Emergency.OnEmergencyMessageHandler handler = (n, reg, c, data) => { calls++; node = n; code = c; };
            emergency.OnEmergency += handler;
            // COB-ID 0x080 is the CANopen SYNC frame and carries no node id; it must neither raise
            // the event nor be buffered.
            board.fireOnRXCan(frame(0x080), board);
            Assert.Equal(0, calls);
            Assert.Equal(0, emergency.AvailableFrames);
            // 0x085 is node 5's emergency. The first two data bytes are the error code in
            // little-endian order: 0x10 then 0x81 give 0x8110.
            board.fireOnRXCan(frame(0x085, 0x10, 0x81, 0x01, 0, 0, 0, 0, 0), board);
            Assert.Equal(1, calls);
            Assert.Equal(5, node);
            Assert.Equal(0x8110, code);
            Assert.Equal(1, emergency.AvailableFrames);
            GC.KeepAlive(handler);
            emergency.Dispose();
        }

        [Fact]
        public void NetscanJ1939ReportsTheSendersOfTheLastScanOnly()
        {
            DummyCANBoard board = new DummyCANBoard();
            Netscan scan = new Netscan(board);
            ManualResetEvent stop = new ManualResetEvent(false);
            // Sends a J1939 frame every 10 ms until stopped; its low byte, 0x05, is the source
            // address that isOnJ1939Bus(5) reports.
            Thread sender = new Thread(() => { while (!stop.WaitOne(10)) board.fireOnRXCan(frame(0x18FEF105), board); });
            sender.Start();
            Assert.True(scan.scanJ1939(200));
            stop.Set();
            sender.Join();
            Assert.True(scan.isOnJ1939Bus(5));
            // A second, silent scan returns false and replaces the earlier result, so node 5 is no
            // longer reported.
            Assert.False(scan.scanJ1939(50));
            Assert.False(scan.isOnJ1939Bus(5));
            // A counter of 0 shows that the scans removed the receive handlers they added.
            Assert.Equal(0, board.RxHandlerCounter);
        }

        [Fact]
        public void SegmentedDownloadReleasesItsReceiveBuffer()
        {
            DummyCANBoard board = new DummyCANBoard();
            SDO sdo = new SDO(board);
            sdo.setTimeout(50);
            // No node answers, so the 50 ms timeout ends the download with an SDOException flagged
            // IsTimeout.
            Assert.True(Assert.Throws<SDOException>(() => sdo.segmentTransferDownload(1, 0x2004, 0, new byte[10])).IsTimeout);
            // The failed transfer must not leave its receive handler on the board.
            Assert.Equal(0, board.RxHandlerCounter);
        }

        [Fact]
        public void SDODataConversions()
        {
            // Bytes are in little-endian order: 0x12345678 prints as 78563412, and FEFFFF7F reads
            // back as 0x7FFFFFFE.
            Assert.Equal("78563412", new SDOData(0x12345678u).getHex());
            Assert.Equal(-2, new SDOData((short)-2).getSInt());
            SDOData data = new SDOData();
            data.setHex("FEFFFF7F");
            Assert.Equal(0x7FFFFFFEu, data.getInt());
            data.setSingle(1.5f);
            Assert.Equal(1.5f, data.getSingle());
            // The newline byte is written as a backslash followed by its decimal value, 10.
            Assert.Equal("AB\\10", new SDOData("AB\n").getString());
        }
    }
}
