/*
 * Runs CANopen services end to end against node 1 on the virtual VCI3 bus, plus traffic between
 * channels of the VCI2 board. Each test gets a fresh instance: the constructor opens channel 0 of
 * the first VCI3 board, starts it and resets the node until it boots, and Dispose frees that
 * board. Tests that change node state (NMT start, heartbeat, LSS node id, boot mode) undo it in a
 * finally block by resetting the node again, so the next test still finds node 1 answering. The
 * Bus collection makes xUnit run these tests one after another, which matters because they share
 * one node and one channel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using CAN;
using CAN.CANOpen;
using CAN.CANOpen.Tools;
using CAN.VCI2;
using CAN.VCI3;
using Xunit;

namespace Tests.Bus
{
    /// <summary>
    /// CANopen services against the simulated node (id 1, SimulatedNode.eds) on the virtual VCI3
    /// bus, and the VCI2 board, each reached as SelectBoxDialog.getBoards finds them.
    /// </summary>
    [Collection("Bus")]
    public class BusTests : IDisposable
    {
        private CANBoard board;
        private SDO sdo;

        public BusTests()
        {
            // Channel 0 of the first listed board; the test on board descriptions relies on this
            // board holding that channel.
            board = new VCI3Driver().listBoards()[0].createBoard(0);
            board.start(new Baudrate(125));
            sdo = new SDO(board);
            // Every test starts on a node just booted, whatever an earlier test left it doing. A
            // node that does not boot frees the board, so the next test can open the channel.
            if (!new NMT(board).resetAndWaitForBootup(1, 2000))
            {
                board.free();
                Assert.Fail("node 1 sent no boot-up");
            }
        }

        public void Dispose()
        {
            board.free();
        }

        /// <summary>
        /// Byte i is (byte)(i * factor), so the value wraps past 255: pattern(300, 3) puts 44 at
        /// index 100, because 300 - 256 = 44.
        /// </summary>
        private static byte[] pattern(int length, int factor)
        {
            byte[] data = new byte[length];
            for (int i = 0; i < length; i++) data[i] = (byte)(i * factor);
            return data;
        }

        [Fact]
        public void SdoExpeditedWritesAndReadsBack()
        {
            // A read before any write checks plain expedited upload; the writes then go to a
            // 32-bit entry and a 16-bit entry, which must read back unchanged.
            Assert.Equal(0x192u, sdo.getData(1, 0x1000, 0).getInt());
            sdo.putData(1, 0x2002, 0, 0xCAFE0001u);
            sdo.putData(1, 0x2001, 0, (ushort)0x0102);
            Assert.Equal(0xCAFE0001u, sdo.getData(1, 0x2002, 0).getInt());
            Assert.Equal(0x0102u, sdo.getData(1, 0x2001, 0).getInt());
        }

        [Fact]
        public void SdoSegmentedDownloadOf300BytesAndUpload()
        {
            Assert.Equal("Simulated Node", sdo.getData(1, 0x1008, 0).getString());
            byte[] data = pattern(300, 3);
            // The node checks the size announced in the initiate frame against the bytes received.
            sdo.segmentTransferDownload(1, 0x2004, 0, data);
            // Reading the whole 300 bytes back checks the segmented upload as well.
            Assert.Equal(data, sdo.getData(1, 0x2004, 0).data);
        }

        [Fact]
        public void SdoBlockDownload()
        {
            byte[] data = pattern(500, 7);
            SDOData value = new SDOData();
            value.data = data;
            sdo.putBlockData(1, 0x2004, 0, value);
            Assert.Equal(data, sdo.getData(1, 0x2004, 0).data);
            // The second download takes its data from a stream instead of an SDOData, and its 70
            // bytes must replace the earlier 500 completely.
            sdo.putBlockData(1, 0x2004, 0, new MemoryStream(pattern(70, 5)));
            Assert.Equal(pattern(70, 5), sdo.getData(1, 0x2004, 0).data);
        }

        [Fact]
        public void SdoAbortReachesTheCaller()
        {
            // A write the node refuses must come back as an abort with the node's code, not as a
            // timeout.
            SDOException e = Assert.Throws<SDOException>(() => sdo.putData(1, 0x2005, 0, 1u));
            Assert.Equal(0x06010002u, e.AbortCode);
            Assert.False(e.IsTimeout);
            Assert.Equal(0x06020000u, Assert.Throws<SDOException>(() => sdo.getData(1, 0x2999, 0)).AbortCode);
            // No node 9 exists, so the request gets no answer and fails as a timeout.
            Assert.True(Assert.Throws<SDOException>(() => sdo.getData(9, 0x1000, 0)).IsTimeout);
        }

        [Fact]
        public void NmtResetGivesBootup()
        {
            NMT nmt = new NMT(board);
            Assert.True(nmt.resetAndWaitForBootup(1, 1000));
            // No node 9 answers, so no boot-up arrives within 300 ms.
            Assert.False(nmt.resetAndWaitForBootup(9, 300));
        }

        [Fact]
        public void GuardingReportsHeartbeatStates()
        {
            Guarding guarding = new Guarding(board);
            List<Guarding.GuardingState> states = new List<Guarding.GuardingState>();
            guarding.onGuardingMessage += (node, state, rtr, toggle) => { lock (states) states.Add(state); };
            try
            {
                // Sets a heartbeat period of 30 on the node, so it sends its state several times
                // during the 100 ms wait.
                sdo.putData(1, 0x1017, 0, (ushort)30);
                Thread.Sleep(100);
                new NMT(board).start(1);
                Thread.Sleep(100);
                lock (states)
                {
                    // Before the NMT start the heartbeats report pre-operational; after it the
                    // most recent report must be operational.
                    Assert.Contains(Guarding.GuardingState.Peroperational, states);
                    Assert.Equal(Guarding.GuardingState.Operational, states[states.Count - 1]);
                }
            }
            finally
            {
                guarding.free();
                // Puts the node back to pre-operational and clears the heartbeat setting for later
                // tests.
                new NMT(board).resetAndWaitForBootup(1, 1000);
            }
        }

        [Fact]
        public void EmergencyFromShortPdo()
        {
            Emergency emergency = new Emergency(board);
            List<ushort> codes = new List<ushort>();
            Emergency.OnEmergencyMessageHandler handler = (node, register, code, data) => { lock (codes) codes.Add(code); };
            emergency.OnEmergency += handler;
            try
            {
                new NMT(board).start(1);
                Thread.Sleep(50);
                CANData pdo = new CANData();
                pdo.length = 3;
                pdo.data[0] = 0x21;
                pdo.data[1] = 0x43;
                pdo.data[2] = 0x65;
                // The three data bytes are mapped into two entries: 0x21 goes to 0x2000 and bytes
                // 0x43, 0x65 give 0x6543 in 0x2001, so the lower byte comes first.
                new PDO(board).sendPDO(1, PDO.PDO_DIRECTION_TX, 1, pdo);
                Thread.Sleep(50);
                Assert.Equal(0x21u, sdo.getData(1, 0x2000, 0).getInt());
                Assert.Equal(0x6543u, sdo.getData(1, 0x2001, 0).getInt());
                // A one-byte PDO is shorter than the mapping needs, and the node must answer with
                // exactly one emergency.
                pdo.length = 1;
                new PDO(board).sendPDO(1, PDO.PDO_DIRECTION_TX, 1, pdo);
                Thread.Sleep(100);
                lock (codes) Assert.Equal(new ushort[] { 0x8210 }, codes.ToArray());
                // The text for that emergency code must mention PDO.
                Assert.Contains("PDO", Emergency.getEmergencyCode(0x8210));
                // Keeps the delegate reachable until all the assertions have run.
                GC.KeepAlive(handler);
            }
            finally
            {
                emergency.Dispose();
                new NMT(board).resetAndWaitForBootup(1, 1000);
            }
        }

        [Fact]
        public void LssInquiresAndConfiguresNodeId()
        {
            LSS lss = new LSS(board);
            NMT nmt = new NMT(board);
            // The two values checked below come from the node's answers, so they must match what
            // the selection used for the node to have switched.
            lss.switchModeSelectiv(0x1234, 0x42, 0x00010002, 0xC0DE);
            try
            {
                Assert.Equal(0x1234u, lss.inquireVendorId());
                Assert.Equal(0xC0DEu, lss.inquireSerialNr());
                Assert.Equal(1, lss.inquireNodeId());
                lss.setNodeId(5);
                lss.switchModeGlobal(LSS.SwitchMode.Waiting);
                // After leaving configuration mode the node answers under id 5 once reset, which
                // the device-type read at node 5 shows.
                nmt.resetC(1);
                Thread.Sleep(50);
                Assert.Equal(0x192u, sdo.getData(5, 0x1000, 0).getInt());
                Assert.True(lss.identify(0x1234, 0x42, 0, 0x00020000, 0, 0xFFFF));
                // This call differs from the one before only in its second argument, 0x43 instead
                // of the 0x42 used for selection, and must find no node.
                Assert.False(lss.identify(0x1234, 0x43, 0, 0x00020000, 0, 0xFFFF));
            }
            finally
            {
                lss.switchModeGlobal(LSS.SwitchMode.Configuration);
                lss.setNodeId(1);
                lss.switchModeGlobal(LSS.SwitchMode.Waiting);
                // The node id returns to 1 and the node is reset again, so the following tests
                // reach node 1.
                nmt.resetC(0);
                Thread.Sleep(50);
            }
        }

        [Fact]
        public void NetscanFindsTheNodeInSdoAndNmtMode()
        {
            foreach (bool nmtMode in new bool[] { false, true })
            {
                // A new scanner for each mode, so the second pass cannot reuse what the first
                // found.
                Netscan scan = new Netscan(board);
                scan.NmtMode = nmtMode;
                scan.scan(false);
                Assert.True(scan.isOnBus(1));
                Assert.False(scan.isOnBus(2));
            }
        }

        [Fact]
        public void BootloaderDownloadsExpeditedAndByBlock()
        {
            string dir = Path.Combine(Path.GetTempPath(), "bus-tests");
            Directory.CreateDirectory(dir);
            string s19 = Path.Combine(dir, "fw.s19"), bin = Path.Combine(dir, "fw.bin"), bad = Path.Combine(dir, "bad.s19");
            File.WriteAllText(s19, "S00600004844521B\nS1130000285F245F2212226A000424290008237C2A\nS9030000FC\n");
            // This line differs from the good file's data line only in its last character, and the
            // download must fail with ERR_CHECKSUM.
            File.WriteAllText(bad, "S1130000285F245F2212226A000424290008237C2B\n");
            File.WriteAllBytes(bin, pattern(400, 11));
            Bootloader boot = new Bootloader(board, 1);
            downloadAndStart(boot, () =>
            {
                Assert.True(boot.tryConnectTarget(false, ""));
                Assert.True(boot.checkIfActive());
                Assert.True(boot.eraseFlash());
                Assert.True(boot.downloadFirmwareByExpited(s19, null, null));
                // What the node stored must hold the data and end lines but not the first line of
                // the file.
                Assert.Equal("S1130000285F245F2212226A000424290008237C2A\nS9030000FC\n", Encoding.ASCII.GetString(sdo.getData(1, 0x3001, 0).data));
                Assert.False(boot.downloadFirmwareByExpited(bad, null, null));
                Assert.Equal("ERR_CHECKSUM", boot.LastSpecificError);
                // Erases again so the block download starts on an empty flash.
                Assert.True(boot.eraseFlash());
                Assert.True(boot.downloadFirmwareByBlock(bin, null));
                Assert.Equal(pattern(400, 11), sdo.getData(1, 0x3001, 0).data);
                Assert.True(boot.programmHardwareVersion("HW02"));
                // The hardware version lands in subindex 7 of 0x3000.
                Assert.Equal("HW02", sdo.getData(1, 0x3000, 7).getString());
            });
        }

        /// <summary>Runs the download steps, then starts the firmware, which must leave boot mode.</summary>
        private void downloadAndStart(Bootloader boot, Action download)
        {
            // The node is reset in finally whether the steps pass or throw, so a failed download
            // does not leave it in boot mode for the next test.
            try
            {
                download();
                boot.startFirmware();
                Thread.Sleep(100);
                Assert.False(boot.checkIfActive());
            }
            finally
            {
                new NMT(board).resetAndWaitForBootup(1, 1000);
            }
        }

        [Fact]
        public void BootloaderStm32DownloadsByBlock()
        {
            string bin = Path.Combine(Path.GetTempPath(), "bus-tests-stm32.bin");
            File.WriteAllBytes(bin, pattern(200, 13));
            BootloaderStm32 boot = new BootloaderStm32(board, 1);
            downloadAndStart(boot, () =>
            {
                // Before connecting, the node is not in boot mode, and a wrong password must not
                // get it there.
                Assert.False(boot.checkIfActive());
                Assert.False(boot.tryConnectTarget(false, "9999"));
                Assert.True(boot.tryConnectTarget(false, "1234"));
                Assert.True(boot.checkIfActive());
                Assert.True(boot.eraseFlash());
                // The flash status reads 2 after the erase and 0 after the download; the
                // downloaded bytes must then be readable from 0x1F50, subindex 1.
                Assert.Equal(2u, boot.getFlashStatus());
                Assert.True(boot.downloadFirmwareByBlock(bin, null));
                Assert.Equal(0u, boot.getFlashStatus());
                Assert.Equal(pattern(200, 13), sdo.getData(1, 0x1F50, 1).data);
            });
        }

        [Fact]
        public void Vci3DescriptionNamesTheChannelAndTheListMarksItOccupied()
        {
            // The description carries the channel number of the board opened in the constructor.
            Assert.Contains("Channel:0/", board.getBoardDescription());
            List<ICANBoardDescription> boards = new VCI3Driver().listBoards();
            Assert.Equal(2, boards.Count);
            // Channel 0, held by this test's board, is reported false and channel 1 true.
            Assert.Equal(new bool[] { false, true }, boards[0].getChannelStates());
            // The second entry of the list is the listen-only one.
            Assert.Contains("listen only", boards[1].ToString());
        }

        /// <summary>
        /// Sends count frames from one board and returns how many of them the other received.
        /// </summary>
        private static int framesPassed(CANBoard from, CANBoard to, int count)
        {
            int received = 0;
            CANBoard.onRXCanHandler handler = (frame, sender) => Interlocked.Increment(ref received);
            to.onRXCan += handler;
            // Frame ids run from 0x123 upward, one per frame, with the index as data.
            for (int i = 0; i < count; i++) from.sendObject(Tests.Tracer.TracerTests.frame(0x123 + i, (byte)i));
            // Polls every 20 ms, at most 100 times, so it gives up after about 2 s and returns
            // whatever count arrived.
            for (int i = 0; i < 100 && received < count; i++) Thread.Sleep(20);
            to.onRXCan -= handler;
            return received;
        }

        /// <summary>
        /// A second board on the started channel is not started itself, yet frames reach it and its
        /// reader goes on receiving.
        /// </summary>
        [Fact]
        public void Vci3BoardReceivesFramesBeforeItsStart()
        {
            // A second board on channel 0 while the constructor's board still holds it; it is
            // never started.
            CANBoard other = new VCI3Driver().listBoards()[0].createBoard(0);
            try
            {
                Assert.Equal(2, framesPassed(board, other, 2));
            }
            finally
            {
                other.free();
            }
        }

        private static void startAndFree(ICANBoardDescription vci2)
        {
            CANBoard board = vci2.createBoard(0);
            // A started board freed at once, the last of the three ways a board ends before the
            // check below.
            board.start(new Baudrate(250));
            board.free();
        }

        /// <summary>
        /// A board freed without start, a board whose selection fails and a board freed earlier,
        /// each finalized, leave the process and a new board on the same handle working.
        /// </summary>
        [Fact]
        public void Vci2BoardsFreedUnstartedFailedOrEarlierLeaveTheNextOneWorking()
        {
            ICANBoardDescription vci2 = new VCI2Driver().listBoards()[0];
            vci2.createBoard(0).free();
            // Creating a board with this selection must throw, leaving a half-built object for the
            // finalizer.
            Assert.ThrowsAny<Exception>(() => new CANBoardVCI2(7, 0x56, 0));
            startAndFree(vci2);
            CANBoard a = vci2.createBoard(0), b = vci2.createBoard(1);
            try
            {
                a.start(new Baudrate(250));
                b.start(new Baudrate(250));
                // Forces the finalizers of the boards freed or failed above to run now, so any
                // damage they do shows in the traffic check that follows.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                // Channel 1 must still receive a frame sent on channel 0 after the finalizers ran.
                Assert.Equal(1, framesPassed(a, b, 1));
            }
            finally
            {
                a.free();
                b.free();
            }
        }

        [Fact]
        public void Vci2BoardSendsOnOneChannelAndReceivesOnTheOther()
        {
            List<ICANBoardDescription> boards = new VCI2Driver().listBoards();
            Assert.Single(boards);
            // Both channels must be free at the start, so boards from earlier tests were released.
            Assert.Equal(2, boards[0].getFreeChannels());
            CANBoard a = boards[0].createBoard(0), b = boards[0].createBoard(1);
            List<CANFrame> received = new List<CANFrame>();
            CANBoard.onRXCanHandler handler = (frame, sender) => { lock (received) received.Add(frame); };
            b.onRXCan += handler;
            try
            {
                a.start(new Baudrate(250));
                b.start(new Baudrate(250));
                CANFrame f = new CANFrame();
                f.cobId = 0x123;
                f.length = 3;
                f.data[0] = 1;
                f.data[2] = 3;
                a.sendObject(f);
                // A fixed 200 ms wait, then exactly one frame must have arrived with the id,
                // length and bytes sent.
                Thread.Sleep(200);
                lock (received)
                {
                    Assert.Single(received);
                    Assert.Equal(0x123, received[0].cobId);
                    Assert.Equal(3, received[0].length);
                    Assert.Equal(3, received[0].data[2]);
                }
                // Keeps the handler reachable until the received frame has been checked.
                GC.KeepAlive(handler);
            }
            finally
            {
                a.free();
                b.free();
            }
        }
    }
}
