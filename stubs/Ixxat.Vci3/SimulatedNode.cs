// Stand-in for a CANopen device on the virtual bus of the VCI3 stand-in: a plain node whose object
// dictionary comes from an EDS file (SimulatedNode.eds beside this dll, or the file named by the
// environment variable SIMULATED_NODE_EDS). It serves SDO (also expedited SDO over J1939), NMT with
// heartbeat and node guarding, LSS, one RPDO with a length-error emergency, and the bootloader
// objects 0x3000/0x3001 and 0x1F50..0x1F57. Every value comes from the EDS or from what was written.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using Ixxat.Vci3.Bal.Can;

namespace Ixxat.Vci3
{
    /// <summary>
    /// Runs a simulated CANopen device on its own background thread: attachTo finds the EDS file,
    /// builds the node from it, registers it with the virtual bus and starts run. Frames from the
    /// bus enter through receive into a blocking queue, and run takes them one at a time, waiting
    /// no longer than until the next heartbeat is due, so the dictionary and the protocol state
    /// change only on that thread. Delayed firmware starts come back through the same queue as a
    /// frame with identifier 0xFFFFFFFF. handle passes each frame to the NMT, LSS, SDO, node
    /// guarding or RPDO code according to its identifier. Object access goes through checkAccess,
    /// read and write, which add boot mode, firmware and store/restore behaviour on top of the
    /// plain entries, keyed by index shifted left eight bits plus subindex.
    /// </summary>
    internal class SimulatedNode : IBusListener
    {
        public const string EDS_FILE = "SimulatedNode.eds";
        public const string EDS_VARIABLE = "SIMULATED_NODE_EDS";
        private const byte STATE_BOOTUP = 0x00, STATE_STOPPED = 0x04, STATE_OPERATIONAL = 0x05, STATE_PREOPERATIONAL = 0x7F;
        private const uint ABORT_TOGGLE = 0x05030000, ABORT_COMMAND = 0x05040001, ABORT_WRITE_ONLY = 0x06010001,
            ABORT_READ_ONLY = 0x06010002, ABORT_NO_OBJECT = 0x06020000, ABORT_LENGTH = 0x06070010,
            ABORT_NO_SUB = 0x06090011, ABORT_VALUE = 0x06090030, ABORT_STORE = 0x08000020, ABORT_STATE = 0x08000022;
        private const uint BOOT_ERR_LINE_LENGTH = 0x08000001, BOOT_ERR_CHECKSUM = 0x08000003,
            BOOT_ERR_MAX_LINE_LENGTH = 0x08000004, BOOT_ERR_FORMAT = 0x08000005, BOOT_ERR_BAD_CHAR = 0x08000006,
            BOOT_ERR_UNSUPPORTED_RECORD = 0x08000007;
        private static readonly Encoding text = Encoding.GetEncoding(28591);

        /// <summary>One object dictionary entry (index/sub) with its EDS default and current value.</summary>
        private class Entry
        {
            public int dataType;
            public string access = "rw";
            public string defaultText = "";
            public byte[] value;
            public byte[] saved;

            public bool readable { get { return access != "wo"; } }
            public bool writeable { get { return access == "rw" || access == "wo" || access == "rww" || access == "rwr"; } }
        }

        private VirtualBus bus;
        private Dictionary<int, Entry> dictionary = new Dictionary<int, Entry>();
        private BlockingCollection<CanMessage> inbox = new BlockingCollection<CanMessage>();
        private int nodeId = 1, pendingNodeId = 1;
        private byte state = STATE_BOOTUP;
        private byte bitTiming, pendingBitTiming;
        private bool guardToggle;
        private DateTime nextHeartbeat = DateTime.MaxValue;

        // SDO server transfer in progress: 0 none, 1 segmented download, 2 segmented upload, 3 block download.
        private int transfer;
        private int transferKey;
        private List<byte> transferData = new List<byte>();
        private int transferSize, transferToggle, blockSeq, blockLastUnused;
        private bool blockEnded;
        private const int BLOCK_SIZE = 32;
        private const uint START_FIRMWARE = 0xFFFFFFFF;

        // LSS: configuration state and progress of the selective switch / identify sequences.
        private bool lssConfiguration;
        private int lssSelectStep, lssIdentifyStep;

        // Bootloader: boot mode, the window after a reset in which the 0x3000/1 probe enters it, the
        // firmware image held in flash, the S-record line being received and the erase timer.
        private bool bootMode;
        private DateTime bootWindowEnd = DateTime.MinValue;
        private List<byte> firmware = new List<byte>();
        private uint firmwareSum;
        private StringBuilder line = new StringBuilder();
        private DateTime eraseEnd = DateTime.MinValue;
        private string password;

        public static void attachTo(VirtualBus bus)
        {
            string path = Environment.GetEnvironmentVariable(EDS_VARIABLE);
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(Path.GetDirectoryName(new Uri(typeof(SimulatedNode).Assembly.CodeBase).LocalPath), EDS_FILE);
                if (!File.Exists(path)) path = Path.Combine(Environment.CurrentDirectory, EDS_FILE);
            }
            if (!File.Exists(path))
            {
                Console.WriteLine("Simulated node: no EDS at " + path + ", the virtual bus has no node");
                return;
            }
            SimulatedNode node = new SimulatedNode(bus, path);
            bus.attach(node);
            Thread thread = new Thread(node.run);
            thread.IsBackground = true;
            thread.Name = "Simulated CANopen node";
            thread.Start();
        }

        private SimulatedNode(VirtualBus bus, string edsPath)
        {
            this.bus = bus;
            Dictionary<string, Dictionary<string, string>> eds = readIni(edsPath);
            Dictionary<string, string> commissioning;
            if (eds.TryGetValue("DeviceComissioning", out commissioning) && commissioning.ContainsKey("NodeID"))
            {
                nodeId = (int)parseNumber(commissioning["NodeID"]);
            }
            pendingNodeId = nodeId;
            foreach (KeyValuePair<string, Dictionary<string, string>> section in eds)
            {
                int index, sub = 0;
                string[] parts = section.Key.ToLower().Split(new string[] { "sub" }, StringSplitOptions.None);
                if (!int.TryParse(parts[0], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out index)) continue;
                if (parts.Length == 2 && !int.TryParse(parts[1], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out sub)) continue;
                if (!section.Value.ContainsKey("DataType")) continue;
                Entry e = new Entry();
                e.dataType = (int)parseNumber(section.Value["DataType"]);
                if (section.Value.ContainsKey("AccessType")) e.access = section.Value["AccessType"].ToLower();
                if (section.Value.ContainsKey("DefaultValue")) e.defaultText = section.Value["DefaultValue"];
                if (section.Value.ContainsKey("ParameterValue")) e.defaultText = section.Value["ParameterValue"];
                dictionary[(index << 8) | sub] = e;
            }
            // The password objects' defaults are the node's boot password; they read empty until written.
            Entry pw = find(0x2010, 0) ?? find(0x2200, 1);
            password = pw == null ? null : pw.defaultText;
            foreach (Entry e in new Entry[] { find(0x2010, 0), find(0x2200, 1) }) if (e != null) e.defaultText = "";
        }

        public void receive(CanMessage message)
        {
            inbox.Add(message);
        }

        /// <summary>Powers the node on, then handles frames one by one and produces heartbeats.</summary>
        private void run()
        {
            resetNode();
            while (true)
            {
                CanMessage msg;
                int wait = nextHeartbeat == DateTime.MaxValue ? -1 : Math.Max(0, (int)(nextHeartbeat - DateTime.Now).TotalMilliseconds);
                if (inbox.TryTake(out msg, wait))
                {
                    try
                    {
                        handle(msg);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Simulated node: " + e);
                    }
                }
                if (DateTime.Now >= nextHeartbeat)
                {
                    send(0x700 + nodeId, state);
                    scheduleHeartbeat();
                }
            }
        }

        private void handle(CanMessage msg)
        {
            if (msg.ExtendedFrameFormat)
            {
                // SDO over J1939: PGN 0xEF00 addressed to this node from any source address.
                if ((msg.Identifier & 0x03FFFF00) == (0x00EF0000 | ((uint)nodeId << 8)) && state != STATE_STOPPED)
                {
                    uint reply = 0x18EF0000 | ((msg.Identifier & 0xFF) << 8) | (uint)nodeId;
                    byte[] answer = sdoExpedited(msg);
                    if (answer != null) sendExtended(reply, answer);
                }
                return;
            }
            uint id = msg.Identifier;
            if (id == START_FIRMWARE)
            {
                // The bootloader hands over to the application, which boots.
                bootMode = false;
                bootWindowEnd = DateTime.MinValue;
                restore(0x0000, 0xFFFF);
                bootUp();
                return;
            }
            if (id == 0 && msg.DataLength >= 2) handleNmt(msg[0], msg[1]);
            else if (id == 0x7E5) handleLss(msg);
            else if (id == 0x600 + nodeId && state != STATE_STOPPED && msg.DataLength == 8) handleSdo(msg);
            else if (id == 0x700 + nodeId && msg.RemoteTransmissionRequest)
            {
                // Node guarding: the state with a toggle bit that alternates on every answer.
                send(0x700 + nodeId, (byte)(state | (guardToggle ? 0x80 : 0)));
                // Guarding requests are only answered: no guard time or life time is checked and
                // no life guarding event is raised, which a CiA 301 device does when 0x100C and
                // 0x100D are nonzero.
                guardToggle = !guardToggle;
            }
            else if (state == STATE_OPERATIONAL && id == (getUInt(0x1400, 1) & 0x7FF) && (getUInt(0x1400, 1) & 0x80000000) == 0) handleRpdo(msg);
        }

        // ---------------------------------------------------------------- NMT and heartbeat

        private void handleNmt(byte command, byte node)
        {
            if (node != 0 && node != nodeId) return;
            switch (command)
            {
                case 0x01: state = STATE_OPERATIONAL; break;
                case 0x02: state = STATE_STOPPED; break;
                case 0x80: state = STATE_PREOPERATIONAL; break;
                case 0x81: resetNode(); break;
                case 0x82: resetCommunication(); break;
            }
        }

        /// <summary>Restores every object (saved value or EDS default) and boots; the bootloader listens for its probe first.</summary>
        private void resetNode()
        {
            bootMode = false;
            bootWindowEnd = DateTime.Now.AddMilliseconds(400);
            restore(0x0000, 0xFFFF);
            bootUp();
        }

        private void resetCommunication()
        {
            restore(0x1000, 0x1FFF);
            bootUp();
        }

        private void bootUp()
        {
            nodeId = pendingNodeId;
            transfer = 0;
            guardToggle = false;
            // The restore above ran with the old node id; $NODEID defaults follow the new one.
            restore(0x1000, 0x1FFF);
            send(0x700 + nodeId, STATE_BOOTUP);
            state = STATE_PREOPERATIONAL;
            scheduleHeartbeat();
        }

        private void scheduleHeartbeat()
        {
            uint time = getUInt(0x1017, 0);
            nextHeartbeat = time == 0 ? DateTime.MaxValue : DateTime.Now.AddMilliseconds(time);
        }

        private void restore(int from, int to)
        {
            foreach (KeyValuePair<int, Entry> kv in dictionary)
            {
                int index = kv.Key >> 8;
                if (index < from || index > to) continue;
                kv.Value.value = kv.Value.saved ?? parseValue(kv.Value.defaultText, kv.Value.dataType);
            }
        }

        // ---------------------------------------------------------------- PDO and emergency

        /// <summary>RPDO 1: maps the frame onto the objects listed in 0x1600; a short frame is an emergency.</summary>
        private void handleRpdo(CanMessage msg)
        {
            int count = (int)getUInt(0x1600, 0);
            int bits = 0;
            for (int i = 1; i <= count; i++) bits += (int)(getUInt(0x1600, i) & 0xFF);
            if (msg.DataLength * 8 < bits)
            {
                emergency(0x8210, 0x10);
                return;
            }
            int pos = 0;
            for (int i = 1; i <= count; i++)
            {
                uint map = getUInt(0x1600, i);
                Entry e = find((int)(map >> 16), (int)((map >> 8) & 0xFF));
                byte[] v = new byte[(map & 0xFF) / 8];
                for (int j = 0; j < v.Length; j++) v[j] = msg[pos++];
                if (e != null) e.value = v;
            }
        }

        /// <summary>Sends an EMCY on 0x1014, sets the error register and records the code in 0x1003.</summary>
        private void emergency(ushort code, byte errorBits)
        {
            Entry register = find(0x1001, 0);
            byte reg = 0;
            if (register != null)
            {
                reg = (byte)(register.value[0] | errorBits | 0x01);
                register.value = new byte[] { reg };
            }
            Entry count = find(0x1003, 0);
            if (count != null)
            {
                int n = 1;
                while (find(0x1003, n + 1) != null) n++;
                for (int i = n; i > 1; i--) find(0x1003, i).value = find(0x1003, i - 1).value;
                find(0x1003, 1).value = BitConverter.GetBytes((uint)code);
                count.value = new byte[] { (byte)Math.Min(count.value[0] + 1, n) };
            }
            uint cob = getUInt(0x1014, 0);
            send(cob == 0 ? 0x80 + nodeId : (int)(cob & 0x7FF), (byte)code, (byte)(code >> 8), reg, 0, 0, 0, 0, 0);
        }

        // ---------------------------------------------------------------- LSS

        private void handleLss(CanMessage msg)
        {
            byte cs = msg[0];
            uint value = (uint)(msg[1] | (msg[2] << 8) | (msg[3] << 16) | (msg[4] << 24));
            switch (cs)
            {
                case 0x04:
                    lssConfiguration = msg[1] == 1;
                    lssSelectStep = 0;
                    return;
                case 0x40: case 0x41: case 0x42: case 0x43:
                    // Selective switch: the four identity values must arrive in order and all match.
                    lssSelectStep = (cs - 0x40 == lssSelectStep && value == getUInt(0x1018, cs - 0x40 + 1)) ? lssSelectStep + 1 : 0;
                    if (lssSelectStep == 4)
                    {
                        lssSelectStep = 0;
                        lssConfiguration = true;
                        send(0x7E4, 0x44);
                    }
                    return;
                case 0x46: case 0x47: case 0x48: case 0x49: case 0x4A: case 0x4B:
                    // Identify remote slave: vendor and product equal, revision and serial in range.
                    int step = cs - 0x46;
                    bool ok;
                    if (step < 2) ok = value == getUInt(0x1018, step + 1);
                    else if (step % 2 == 0) ok = getUInt(0x1018, step / 2 + 2) >= value;
                    else ok = getUInt(0x1018, step / 2 + 2) <= value;
                    lssIdentifyStep = (ok && step == lssIdentifyStep) ? lssIdentifyStep + 1 : 0;
                    if (lssIdentifyStep == 6)
                    {
                        lssIdentifyStep = 0;
                        send(0x7E4, 0x4F);
                    }
                    return;
            }
            if (!lssConfiguration) return;
            switch (cs)
            {
                case 0x11:
                    bool valid = (msg[1] >= 1 && msg[1] <= 127) || msg[1] == 0xFF;
                    if (valid) pendingNodeId = msg[1];
                    send(0x7E4, 0x11, (byte)(valid ? 0 : 1), 0);
                    break;
                case 0x13:
                    bool known = msg[1] == 0 && msg[2] <= 8;
                    if (known) pendingBitTiming = msg[2];
                    send(0x7E4, 0x13, (byte)(known ? 0 : 1), 0);
                    break;
                case 0x15:
                    // The switch delay carried in bytes 1 and 2 is ignored and only the stored
                    // value changes, whereas under CiA 305 a device waits that delay before and
                    // after it changes to the new bit timing.
                    bitTiming = pendingBitTiming;
                    break;
                case 0x17:
                    // Store configuration: nothing is lost at power-off here, the pending node id is
                    // what the next reset uses.
                    send(0x7E4, 0x17, 0, 0);
                    break;
                case 0x5A: case 0x5B: case 0x5C: case 0x5D:
                    send(0x7E4, concat(cs, BitConverter.GetBytes(getUInt(0x1018, cs - 0x5A + 1))));
                    break;
                case 0x5E:
                    send(0x7E4, 0x5E, (byte)nodeId);
                    break;
            }
        }

        // ---------------------------------------------------------------- SDO server

        private void handleSdo(CanMessage msg)
        {
            byte cs = msg[0];
            int key = (msg[2] << 16) | (msg[1] << 8) | msg[3];
            if (transfer == 3 && !blockEnded)
            {
                blockSegment(msg);
                return;
            }
            switch (cs >> 5)
            {
                case 1: // initiate download
                    if ((cs & 0x02) != 0)
                    {
                        sdoReply(sdoExpedited(msg));
                        return;
                    }
                    if (!beginDownload(msg, key, 1, (cs & 0x01) != 0)) return;
                    transferToggle = 0;
                    send(0x580 + nodeId, 0x60, msg[1], msg[2], msg[3], 0, 0, 0, 0);
                    return;
                case 0: // download segment
                    if (transfer != 1) { abort(transferKey, ABORT_COMMAND); return; }
                    if (((cs >> 4) & 1) != transferToggle) { abort(transferKey, ABORT_TOGGLE); return; }
                    int n = 7 - ((cs >> 1) & 7);
                    for (int i = 0; i < n; i++) transferData.Add(msg[1 + i]);
                    send(0x580 + nodeId, (byte)(0x20 | (transferToggle << 4)), 0, 0, 0, 0, 0, 0, 0);
                    transferToggle ^= 1;
                    if ((cs & 1) != 0)
                    {
                        transfer = 0;
                        // The size from the initiate frame must match what the segments carried.
                        if (transferSize >= 0 && transferSize != transferData.Count) { abort(transferKey, ABORT_LENGTH); return; }
                        uint err = write(transferKey >> 8, transferKey & 0xFF, transferData.ToArray());
                        if (err != 0) abort(transferKey, err);
                    }
                    return;
                case 2: // initiate upload
                    sdoReply(sdoExpedited(msg));
                    return;
                case 3: // upload segment
                    if (transfer != 2) { abort(transferKey, ABORT_COMMAND); return; }
                    if (((cs >> 4) & 1) != transferToggle) { abort(transferKey, ABORT_TOGGLE); return; }
                    int len = Math.Min(7, transferData.Count - transferSize);
                    byte[] seg = new byte[8];
                    bool last = transferSize + len >= transferData.Count;
                    seg[0] = (byte)((transferToggle << 4) | ((7 - len) << 1) | (last ? 1 : 0));
                    for (int i = 0; i < len; i++) seg[1 + i] = transferData[transferSize + i];
                    transferSize += len;
                    transferToggle ^= 1;
                    if (last) transfer = 0;
                    send(0x580 + nodeId, seg);
                    return;
                case 4: // abort from the client
                    transfer = 0;
                    return;
                case 6: // block download initiate / end
                    if ((cs & 1) == 0)
                    {
                        if (!beginDownload(msg, key, 3, (cs & 0x02) != 0)) return;
                        blockSeq = 0;
                        blockEnded = false;
                        send(0x580 + nodeId, 0xA0, msg[1], msg[2], msg[3], BLOCK_SIZE, 0, 0, 0);
                    }
                    else
                    {
                        if (transfer != 3) { abort(transferKey, ABORT_COMMAND); return; }
                        transfer = 0;
                        int unused = (cs >> 2) & 7;
                        transferData.RemoveRange(transferData.Count - unused, unused);
                        if (transferSize >= 0 && transferSize != transferData.Count) { abort(transferKey, ABORT_LENGTH); return; }
                        uint err = write(transferKey >> 8, transferKey & 0xFF, transferData.ToArray());
                        if (err != 0) { abort(transferKey, err); return; }
                        send(0x580 + nodeId, 0xA1, 0, 0, 0, 0, 0, 0, 0);
                    }
                    return;
                default:
                    abort(key, ABORT_COMMAND);
                    return;
            }
        }

        /// <summary>Starts a segmented (1) or block (3) download if the object may be written.</summary>
        private bool beginDownload(CanMessage msg, int key, int kind, bool sizeIndicated)
        {
            uint check = checkAccess(msg[2] << 8 | msg[1], msg[3], true);
            if (check != 0)
            {
                abort(key, check);
                return false;
            }
            transfer = kind;
            transferKey = key;
            transferData.Clear();
            transferSize = sizeIndicated ? (int)value(msg, 4) : -1;
            return true;
        }

        /// <summary>A segment of a block download: collect, acknowledge after a full block or the last one.</summary>
        private void blockSegment(CanMessage msg)
        {
            int seq = msg[0] & 0x7F;
            bool last = (msg[0] & 0x80) != 0;
            if (seq == blockSeq + 1)
            {
                blockSeq = seq;
                for (int i = 1; i < 8; i++) transferData.Add(msg[i]);
            }
            if (last || blockSeq == BLOCK_SIZE || seq != blockSeq)
            {
                send(0x580 + nodeId, 0xA2, (byte)blockSeq, BLOCK_SIZE, 0, 0, 0, 0, 0);
                if (last && seq == blockSeq) blockEnded = true;
                blockSeq = 0;
            }
        }

        /// <summary>
        /// Answers an initiate upload or an expedited download with one frame (also used over
        /// J1939); a value longer than 4 bytes starts a segmented upload. Returns null for no answer.
        /// </summary>
        private byte[] sdoExpedited(CanMessage msg)
        {
            byte cs = msg[0];
            int index = msg[2] << 8 | msg[1], sub = msg[3];
            int key = (index << 8) | sub;
            if (cs >> 5 == 2)
            {
                // The bootloader runs for a while after a reset and stays when it is asked for 0x3000/1.
                if (key == 0x300001 && DateTime.Now < bootWindowEnd) bootMode = true;
                uint check = checkAccess(index, sub, false);
                if (check != 0) return abortFrame(key, check);
                byte[] data;
                check = read(index, sub, out data);
                if (check != 0) return abortFrame(key, check);
                if (data.Length <= 4 && data.Length > 0)
                {
                    byte[] r = new byte[] { (byte)(0x43 | ((4 - data.Length) << 2)), msg[1], msg[2], msg[3], 0, 0, 0, 0 };
                    Array.Copy(data, 0, r, 4, data.Length);
                    return r;
                }
                if (msg.ExtendedFrameFormat) return abortFrame(key, ABORT_LENGTH);
                transfer = 2;
                transferKey = key;
                transferData = new List<byte>(data);
                transferSize = 0;
                transferToggle = 0;
                byte[] size = BitConverter.GetBytes((uint)data.Length);
                return new byte[] { 0x41, msg[1], msg[2], msg[3], size[0], size[1], size[2], size[3] };
            }
            if (cs >> 5 == 1 && (cs & 0x02) != 0)
            {
                int len = (cs & 0x01) != 0 ? 4 - ((cs >> 2) & 3) : 4;
                byte[] data = new byte[len];
                for (int i = 0; i < len; i++) data[i] = msg[4 + i];
                uint err = checkAccess(index, sub, true);
                if (err == 0) err = write(index, sub, data);
                if (err != 0) return abortFrame(key, err);
                return new byte[] { 0x60, msg[1], msg[2], msg[3], 0, 0, 0, 0 };
            }
            return abortFrame(key, ABORT_COMMAND);
        }

        private void sdoReply(byte[] frame)
        {
            if (frame != null) send(0x580 + nodeId, frame);
        }

        private void abort(int key, uint code)
        {
            transfer = 0;
            send(0x580 + nodeId, abortFrame(key, code));
        }

        private static byte[] abortFrame(int key, uint code)
        {
            byte[] c = BitConverter.GetBytes(code);
            return new byte[] { 0x80, (byte)(key >> 8), (byte)(key >> 16), (byte)key, c[0], c[1], c[2], c[3] };
        }

        /// <summary>0 if the object exists and allows the access, else the abort code.</summary>
        private uint checkAccess(int index, int sub, bool write)
        {
            Entry e = find(index, sub);
            if (e == null) return find(index, 0) == null && !hasIndex(index) ? ABORT_NO_OBJECT : ABORT_NO_SUB;
            if ((index == 0x3000 || index == 0x3001) && !bootMode) return ABORT_STATE;
            if (write && !e.writeable) return ABORT_READ_ONLY;
            if (!write && !e.readable) return ABORT_WRITE_ONLY;
            return 0;
        }

        // ---------------------------------------------------------------- object access with device behaviour

        private uint read(int index, int sub, out byte[] data)
        {
            Entry e = find(index, sub);
            data = e.value;
            if (index == 0x1008 && bootMode) data = text.GetBytes("Boot");
            if (index == 0x3000 && sub == 2)
            {
                // Start firmware: the answer goes out, then the application boots.
                ThreadPool.QueueUserWorkItem(delegate { Thread.Sleep(20); inbox.Add(startMarker()); });
            }
            if (index == 0x3000 && sub == 3)
            {
                firmware.Clear();
                firmwareSum = 0;
                line.Clear();
            }
            if (index == 0x3000 && sub == 8) data = BitConverter.GetBytes(firmwareSum);
            if ((index == 0x3000 && sub == 9) || (index == 0x1F56 && sub == 1)) data = BitConverter.GetBytes(crc32(firmware));
            if ((index == 0x3001 && sub == 0) || (index == 0x1F50 && sub == 1)) data = firmware.ToArray();
            if (index == 0x1F57 && sub == 1) data = BitConverter.GetBytes(DateTime.Now < eraseEnd ? 1u : firmware.Count == 0 ? 2u : 0u);
            return 0;
        }

        private uint write(int index, int sub, byte[] data)
        {
            Entry e = find(index, sub);
            int size = typeSize(e.dataType);
            if (size != 0 && data.Length != size) return ABORT_LENGTH;
            if (index == 0x1010 && sub >= 1)
            {
                if (BitConverter.ToUInt32(data, 0) != 0x65766173) return ABORT_STORE;
                foreach (Entry x in dictionary.Values) x.saved = x.value;
                return 0;
            }
            if (index == 0x1011 && sub >= 1)
            {
                if (BitConverter.ToUInt32(data, 0) != 0x64616F6C) return ABORT_STORE;
                foreach (Entry x in dictionary.Values) x.saved = null;
                return 0;
            }
            if (index == 0x1003 && sub == 0)
            {
                if (data[0] != 0) return ABORT_VALUE;
                for (int i = 1; find(0x1003, i) != null; i++) find(0x1003, i).value = new byte[4];
            }
            if (index == 0x3000 && sub == 0) return receiveText(data);
            if (index == 0x1017)
            {
                e.value = data;
                scheduleHeartbeat();
            }
            if ((index == 0x3001 && sub == 0) || (index == 0x1F50 && sub == 1))
            {
                if (!bootMode) return ABORT_STATE;
                firmware.AddRange(data);
                foreach (byte b in data) firmwareSum += b;
                return 0;
            }
            if (index == 0x1F51 && sub == 1)
            {
                switch (data[0])
                {
                    case 0x80:
                        // Enter boot mode, allowed once the password object holds the node's password.
                        Entry pw = find(0x2010, 0);
                        Entry pw2 = find(0x2200, 1);
                        if (password != null && !(pw != null && text.GetString(pw.value) == password) && !(pw2 != null && text.GetString(pw2.value) == password)) return ABORT_STATE;
                        bootMode = true;
                        break;
                    case 0x03:
                        if (!bootMode) return ABORT_STATE;
                        firmware.Clear();
                        firmwareSum = 0;
                        eraseEnd = DateTime.Now.AddMilliseconds(300);
                        break;
                    case 0x01:
                        if (!bootMode || firmware.Count == 0) return ABORT_STATE;
                        ThreadPool.QueueUserWorkItem(delegate { Thread.Sleep(20); inbox.Add(startMarker()); });
                        break;
                    case 0x00:
                        break;
                    default:
                        return ABORT_VALUE;
                }
            }
            e.value = data;
            return 0;
        }

        /// <summary>
        /// 0x3000/0: S-record text in 4-character pieces. Each line is checked when its newline
        /// arrives and then kept, as received, in the firmware image.
        /// </summary>
        private uint receiveText(byte[] data)
        {
            foreach (byte b in data)
            {
                if (b == 0) continue;
                if (b != '\n')
                {
                    line.Append((char)b);
                    if (line.Length > 2 + 2 * 256)
                    {
                        line.Clear();
                        return BOOT_ERR_MAX_LINE_LENGTH;
                    }
                    continue;
                }
                string s = line.ToString();
                line.Clear();
                if (s.Length < 4 || s[0] != 'S' || s[1] < '0' || s[1] > '9') return BOOT_ERR_FORMAT;
                if (s[1] == '4') return BOOT_ERR_UNSUPPORTED_RECORD;
                if (s.Length % 2 != 0) return BOOT_ERR_LINE_LENGTH;
                byte[] bytes = new byte[(s.Length - 2) / 2];
                for (int i = 0; i < bytes.Length; i++)
                {
                    if (!byte.TryParse(s.Substring(2 + 2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out bytes[i])) return BOOT_ERR_BAD_CHAR;
                }
                if (bytes[0] != bytes.Length - 1) return BOOT_ERR_LINE_LENGTH;
                int sum = 0;
                foreach (byte x in bytes) sum += x;
                if ((sum & 0xFF) != 0xFF) return BOOT_ERR_CHECKSUM;
                byte[] stored = text.GetBytes(s + "\n");
                firmware.AddRange(stored);
                foreach (byte x in stored) firmwareSum += x;
            }
            return 0;
        }

        /// <summary>A frame the node sends itself to leave boot mode on its own thread.</summary>
        private CanMessage startMarker()
        {
            CanMessage m = new CanMessage();
            m.Identifier = START_FIRMWARE;
            return m;
        }

        private static uint crc32(List<byte> data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return ~crc;
        }

        // ---------------------------------------------------------------- dictionary helpers

        private Entry find(int index, int sub)
        {
            Entry e;
            return dictionary.TryGetValue((index << 8) | sub, out e) ? e : null;
        }

        private bool hasIndex(int index)
        {
            for (int sub = 0; sub < 256; sub++) if (find(index, sub) != null) return true;
            return false;
        }

        private uint getUInt(int index, int sub)
        {
            Entry e = find(index, sub);
            if (e == null || e.value == null) return 0;
            byte[] v = new byte[4];
            Array.Copy(e.value, v, Math.Min(4, e.value.Length));
            return BitConverter.ToUInt32(v, 0);
        }

        private static uint value(CanMessage msg, int from)
        {
            return (uint)(msg[from] | (msg[from + 1] << 8) | (msg[from + 2] << 16) | (msg[from + 3] << 24));
        }

        private static int typeSize(int dataType)
        {
            switch (dataType)
            {
                case 0x01: case 0x02: case 0x05: return 1;
                case 0x03: case 0x06: return 2;
                case 0x04: case 0x07: case 0x08: return 4;
                case 0x11: case 0x15: case 0x1B: return 8;
                default: return 0;
            }
        }

        private byte[] parseValue(string s, int dataType)
        {
            int size = typeSize(dataType);
            if (size == 0) return text.GetBytes(s);
            if (dataType == 0x08) return BitConverter.GetBytes(float.Parse(s, CultureInfo.InvariantCulture));
            byte[] all = BitConverter.GetBytes(parseNumber(s));
            byte[] v = new byte[size];
            Array.Copy(all, v, size);
            return v;
        }

        /// <summary>Hex (0x..), decimal or negative numbers, and sums with $NODEID as EDS files write them.</summary>
        private long parseNumber(string s)
        {
            long sum = 0;
            foreach (string part in s.Replace(" ", "").Split('+'))
            {
                if (part == "") continue;
                if (part.ToUpper() == "$NODEID") sum += nodeId;
                else if (part.ToLower().StartsWith("0x")) sum += Convert.ToInt64(part.Substring(2), 16);
                else sum += long.Parse(part, CultureInfo.InvariantCulture);
            }
            return sum;
        }

        private static Dictionary<string, Dictionary<string, string>> readIni(string path)
        {
            Dictionary<string, Dictionary<string, string>> ini = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, string> section = null;
            foreach (string raw in File.ReadAllLines(path, text))
            {
                string l = raw.Trim();
                if (l.Length == 0 || l.StartsWith(";")) continue;
                if (l.StartsWith("[") && l.EndsWith("]"))
                {
                    section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    ini[l.Substring(1, l.Length - 2)] = section;
                    continue;
                }
                int eq = l.IndexOf('=');
                if (section != null && eq > 0) section[l.Substring(0, eq).Trim()] = l.Substring(eq + 1).Trim();
            }
            return ini;
        }

        // ---------------------------------------------------------------- sending

        private static byte[] concat(byte first, byte[] rest)
        {
            byte[] r = new byte[1 + rest.Length];
            r[0] = first;
            Array.Copy(rest, 0, r, 1, rest.Length);
            return r;
        }

        private void send(int cobId, params byte[] data)
        {
            CanMessage m = new CanMessage();
            m.Identifier = (uint)cobId;
            m.DataLength = (byte)(cobId >= 0x580 && cobId < 0x600 || cobId == 0x7E4 ? 8 : data.Length);
            for (int i = 0; i < data.Length && i < 8; i++) m[i] = data[i];
            bus.transmit(m, this);
        }

        private void sendExtended(uint id, byte[] data)
        {
            CanMessage m = new CanMessage();
            m.Identifier = id;
            m.ExtendedFrameFormat = true;
            m.DataLength = 8;
            for (int i = 0; i < data.Length && i < 8; i++) m[i] = data[i];
            bus.transmit(m, this);
        }
    }
}
