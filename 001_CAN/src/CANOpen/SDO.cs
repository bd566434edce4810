/*
 * Implements a CANopen SDO client on top of a CANBoard: each transfer sends request frames to
 * COB-ID node + 0x600 and reads the node's replies from a FrameBuffer opened on node + 0x580.
 * getData reads an object and handles expedited replies itself, handing non-expedited ones to
 * segmentTransfer. Writes go through putData for 1, 2 or 4 byte values, segmentTransferDownload
 * for segmented writes, and putBlockData for block writes, which calls initBlockDownload, then
 * downloadBlock repeatedly, then endBlockDownload. Each wait for a reply is bounded by timeout,
 * and timeouts, aborts and unexpected replies surface as SDOException. A static table turns abort
 * codes into text.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace CAN.CANOpen
{
    public class SDO
    {
        /// <summary>
        /// Command byte of an abort frame; the four bytes from offset 4 carry the abort code that
        /// getSDOAbortCode translates.
        /// </summary>
        internal const int SDO_ABORT                         = 0x80;

        /// <summary>
        /// Expedited download command bytes: bits 2-3 count how many of the four data bytes are
        /// unused, so 0x23 sends 4 bytes, 0x2b sends 2 and 0x2f sends 1; 0x22 leaves the size
        /// unstated.
        /// </summary>
        internal const int SDO_DOWNLOAD_REQUEST_MAX          = 0x22;
        internal const int SDO_DOWNLOAD_REQUEST_4BYTES       = 0x23;
        internal const int SDO_DOWNLOAD_REQUEST_2BYTES       = 0x2b;
        internal const int SDO_DOWNLOAD_REQUEST_1BYTES       = 0x2f;
        /// <summary>
        /// Reply byte that putData and segmentTransferDownload accept for an initiate, compared
        /// without masking.
        /// </summary>
        internal const int SDO_DOWNLOAD_RESPONSE             = 0x60;

        // Abort Transfer Request
        internal const int ABORT_CODE = 0x80;
        // Upload Frames
        internal const int UPLOAD_REQUEST_CODE         = 0x40;
        internal const int UPLOAD_SEGMENT_REQUEST_CODE = 0x60;
        internal const int UPLOAD_RESPONSE_CODE        = 0x40;
        internal const int UPLOAD_SEGMENT_RESPONSE_CODE= 0x00;
        /// <summary>
        /// The upper three bits of an upload reply give its command; getData and segmentTransfer
        /// mask with this before comparing with UPLOAD_RESPONSE_CODE or
        /// UPLOAD_SEGMENT_RESPONSE_CODE.
        /// </summary>
        internal const int UPLOAD_CODE_MASK            = 0xE0;
        /// <summary>
        /// Toggle bit that segmentTransfer alternates from one segment request to the next.
        /// </summary>
        internal const int UPLOAD_TOGGLE_MASK          = 0x10;
        /// <summary>
        /// In an upload reply, e marks an expedited transfer with the data in bytes 4-7, and s
        /// marks that a size is given.
        /// </summary>
        internal const int UPLOAD_E_MASK               = 0x02;
        internal const int UPLOAD_S_MASK               = 0x01;
        /// <summary>
        /// Same bit as UPLOAD_S_MASK; in a segment frame it flags the last segment.
        /// </summary>
        internal const int UPLOAD_C_MASK               = 0x01;

        /// <summary>
        /// Bound for each wait on a reply, passed to every PopNextOrZero call; set from the
        /// sdoTimeout preference (default 500) and replaceable with setTimeout.
        /// </summary>
        private int timeout;

        /// <summary>
        /// Board used for sending every request and handed to each FrameBuffer that collects
        /// replies.
        /// </summary>
        private CANBoard board;

        /// <summary>
        /// Byte count of an expedited upload reply with s set: bits 2-3 of the command byte say how
        /// many of the four data bytes are unused. Example: 0x4B &gt;&gt; 2 = 18, 18 % 4 = 2, so 4
        /// - 2 = 2 bytes.
        /// </summary>
        private int getUploadSize(CANData data) 
        {
            return 4 - (((data.data[0] >> 2) % 4));
        }

        /// <summary>
        /// Data bytes in an upload segment reply: bits 1-3 of the command byte count the unused
        /// bytes out of seven. Example: 0x15 &gt;&gt; 1 = 10, 10 % 8 = 2, so 7 - 2 = 5 bytes.
        /// </summary>
        private int getSegmentSize(CANData data)
        {
            return 7 - ((data.data[0] >> 1) % 8);
        }

        /// <summary>
        /// The timeout is read once here; later changes to the sdoTimeout preference do not reach
        /// an existing instance, only setTimeout does. The static constructor has already
        /// registered the default by the time this runs.
        /// </summary>
        public SDO(CANBoard board)
        {
            this.board = board;
            timeout = Preferences.inst().getInt("sdoTimeout");
        }

        /// <summary>
        /// Marked obsolete as an error, so any call fails to compile; the body does nothing.
        /// </summary>
        [Obsolete("Ein Instanz von SDO benötigt keine Resourcen", true)]
        public void free()
        {
        }

        /// <summary>
        /// Applies to every transfer started afterwards on this instance.
        /// </summary>
        public void setTimeout(int time) {
            timeout = time;
        }

        /// <summary>
        /// Reads object index/subIndex from node and returns its bytes. Sends an upload request,
        /// then decodes the reply's command byte: expedited replies are copied straight from bytes
        /// 4-7, a non-expedited reply with a size is continued by segmentTransfer, and aborts, the
        /// e=0,s=0 form, unknown commands and a missing reply throw SDOException.
        /// </summary>
        public SDOData getData(int node, int index, int subIndex)
        {
            // Opened before the request is sent and disposed in finally on every path, including
            // throws.
            FrameBuffer buf = new FrameBuffer(board, FrameBuffer.BufferTypeEn.RXOnly, Int32.MaxValue, node + 0x580);
            try
            {
                CANFrame msg = new CANFrame();
                msg.length = 4;
                msg.data[0] = SDO.UPLOAD_REQUEST_CODE;
                // Index goes little-endian: 0x1018 gives byte 1 = 0x18 and byte 2 = 0x10.
                msg.data[1] = (byte)(index % 256);
                msg.data[2] = (byte)(index / 256);
                msg.data[3] = (byte)(subIndex);
                msg.length = 8;
                msg.cobId = (int)(node + 0x600);
                board.sendObject(msg);

                // A null reply is treated as a timeout: the SDOException thrown below has
                // IsTimeout true.
                CANData ret = buf.PopNextOrZero(timeout);

                if (ret == null)
                {
                    throw new SDOException("Timeout On SDO GetData. Node: 0x" + node.ToString("X2"), true);
                }

                SDOData retVal = new SDOData();

                // An abort reply 0x80 is unchanged by the 0xE0 mask, so it reaches the SDO_ABORT
                // case.
                switch (ret.data[0] & SDO.UPLOAD_CODE_MASK)
                {
                    case SDO.UPLOAD_RESPONSE_CODE:
                        if ((ret.data[0] & SDO.UPLOAD_E_MASK) == SDO.UPLOAD_E_MASK)
                        {
                            // Size given: take only the announced byte count from bytes 4-7.
                            if ((ret.data[0] & SDO.UPLOAD_S_MASK) == SDO.UPLOAD_S_MASK)
                            {
                                retVal = new SDOData();
                                retVal.data = new byte[getUploadSize(ret)];
                                for (int i = 0; i < retVal.data.Length; i++)
                                {
                                    retVal.data[i] = ret.data[4 + i];
                                }
                            }
                            else
                            {
                                retVal = new SDOData();
                                // No size given: take every byte after offset 4 that the reply
                                // frame holds; Math.Max keeps a frame shorter than 4 bytes from
                                // giving a negative array length. An 8-byte reply yields 4 bytes.
                                retVal.data = new byte[Math.Max(ret.length - 4, 0)];
                                for (int i = 0; i < retVal.data.Length; i++)
                                {
                                    retVal.data[i] = ret.data[4 + i];
                                }
                            }
                        }
                        else
                        {
                            if ((ret.data[0] & SDO.UPLOAD_S_MASK) == SDO.UPLOAD_S_MASK)
                            {
                                // Non-expedited reply: bytes 4-7 carry the total length, which
                                // segmentTransfer then fetches in segments.
                                int bytesToRead = (int)ret.getValue(4, 4);
                                retVal = segmentTransfer(node, bytesToRead);
                            }
                            else
                            {
                                // The message includes the first eight reply bytes in hex, and the
                                // value of bytes 4-7 is passed as the abort code.
                                throw new SDOException("SDO e=0,s=0 not is reserved. Node: 0x" + node.ToString("X2") + " Item: 0x" + index.ToString("X4") + "-0x" + subIndex.ToString("X2") + " AbortCode: " + charToHex(ret.data, 8), (UInt32)ret.getValue(4, 4));
                            }
                        }
                        break;
                    case SDO.SDO_ABORT:
                        throw new SDOException("Abort On SDO GetData. Node: 0x" + node.ToString("X2") + " Item: 0x" + index.ToString("X4") + "-0x" + subIndex.ToString("X2") + " Code: " + SDO.getSDOAbortCode((UInt32)ret.getValue(4, 4)), (UInt32)ret.getValue(4, 4));
                    default:
                        throw new SDOException("Unknown SDO-Response Command(0x" + ret.data[0].ToString("X2") + "). Node: 0x" + node.ToString("X2") + " Item: 0x" + index.ToString("X4") + "-0x" + subIndex.ToString("X2"), false);
                }

                return retVal;
            }
            finally
            {
                buf.Dispose();
            }
        }

        /// <summary>
        /// Writes data to index/subIndex by segmented download. An initiate frame announces the
        /// total length, then the bytes go out in 7-byte segments with an alternating toggle bit,
        /// each waiting for its confirmation; a final segment carries the remainder with its
        /// unused-byte count and the last-segment bit. Example: 17 bytes give 2 full segments and
        /// an overhang of 3.
        /// </summary>
        public void segmentTransferDownload(int node, int index, int subIndex, byte[] data)
        {
            FrameBuffer buf = new FrameBuffer(board, FrameBuffer.BufferTypeEn.RXOnly, Int32.MaxValue, node + 0x580);
            try
            {
                CANFrame msg = new CANFrame();
                UInt32 segmentPairs = (UInt32)data.Length / 7;
                UInt32 overhang = (UInt32)data.Length % 7;
                msg.cobId = node + 0x600;
                // 0x21 is a download initiate with the size given in bytes 4-7 and no expedited
                // data.
                msg.data[0] = 0x21;
                msg.data[1] = (byte)(index % 256);
                msg.data[2] = (byte)(index / 256);
                msg.data[3] = (byte)subIndex;
                msg.setInt((uint)data.Length, 4);
                msg.length = 8;
                msg.extendedFrame = false;
                board.sendObject(msg);

                CANData ret = buf.PopNextOrZero(timeout);

                if (ret == null)
                {
                    throw new SDOException("Timeout On SDO Write Segmented SDO. Node: 0x" + node.ToString("X2") + " Item: 0x" + index.ToString("X4") + "-0x" + subIndex.ToString("X2"), true);
                }
                // The initiate must be answered with exactly 0x60; any byte other than that or an
                // abort is reported as unknown.
                switch (ret.data[0])
                {
                    case SDO.SDO_DOWNLOAD_RESPONSE:
                        break;
                    case SDO.SDO_ABORT:
                        throw new SDOException("Abort On SDO PutData. Node: 0x" + node.ToString("X2") + " Item: 0x" + index.ToString("X4") + "-0x" + subIndex.ToString("X2") + " Code: " + SDO.getSDOAbortCode((UInt32)ret.getValue(4, 4)), (UInt32)ret.getValue(4, 4));
                    default:
                        throw new SDOException("Unknown SDO-Response Command(0x" + ret.data[0].ToString("X2") + "). Node: 0x" + node.ToString("X2") + " Item: 0x" + index.ToString("X4") + "-0x" + subIndex.ToString("X2"), false);
                }

                UInt32 toggle = 0;
                for (int i = 0; i < segmentPairs; i++)
                {
                    // Full segments use command byte 0x00 or 0x10 depending on the toggle, with
                    // all seven data bytes used.
                    msg.data[0] = (byte)(toggle << 4);
                    msg.data[1] = data[0 + (i * 7)];
                    msg.data[2] = data[1 + (i * 7)];
                    msg.data[3] = data[2 + (i * 7)];
                    msg.data[4] = data[3 + (i * 7)];
                    msg.data[5] = data[4 + (i * 7)];
                    msg.data[6] = data[5 + (i * 7)];
                    msg.data[7] = data[6 + (i * 7)];
                    board.sendObject(msg);

                    ret = buf.PopNextOrZero(timeout);

                    if (ret == null)
                    {
                        throw new SDOException("Timeout On SDO Write Segmented SDO. Node: 0x" + node.ToString("X2") + " Item: 0x" + index.ToString("X4") + "-0x" + subIndex.ToString("X2"), true);
                    }
                    // Each segment must be confirmed with 0x20 plus the same toggle bit, so the
                    // expected replies alternate 0x20, 0x30, 0x20 and so on.
                    if (ret.data[0] != (0x20 | (byte)(toggle << 4)))
                    {
                        throw new SDOException("Wrong SDO-Response Command(0x" + ret.data[0].ToString("X2") + "). Node: 0x" + node.ToString("X2") + " Item: 0x" + index.ToString("X4") + "-0x" + subIndex.ToString("X2"), false);
                    }
                    toggle ^= 1;
                }

                // Final segment: toggle in bit 4, unused bytes (7 - overhang) in bits 1-3, bit 0
                // set as last. With 17 bytes the toggle is back to 0 after two segments and 7 - 3
                // = 4, giving 0x09. When the length is a multiple of 7, including 0, overhang is 0
                // and this segment carries no data, giving 0x0F or 0x1F.
                msg.data[0] = (byte)((toggle << 4) | (7 - (data.Length - (segmentPairs * 7))) << 1 | 1);
                for (int i = 0; i < overhang; i++)
                { 
                    msg.data[1 + i] = data[7 * segmentPairs + i];
                }
                // Zeroes the bytes after the remainder so that no bytes from the previous full
                // segment stay in the frame.
                for (int i = (int)overhang + 1; i < 8; i++)
                {
                    msg.data[i] = 0;
                }
                board.sendObject(msg);

                ret = buf.PopNextOrZero(timeout);
                if (ret == null)
                {
                    throw new SDOException("Timeout On SDO Write Segmented SDO. Node: 0x" + node.ToString("X2") + " Item: 0x" + index.ToString("X4") + "-0x" + subIndex.ToString("X2"), true);
                }
                // The last segment is confirmed like the others, with the toggle it was sent with.
                if (ret.data[0] != (0x20 | (byte)(toggle << 4)))
                {
                    throw new SDOException("Unknown SDO-Response Command(0x" + ret.data[0].ToString("X2") + "). Node: 0x" + node.ToString("X2") + " Item: 0x" + index.ToString("X4") + "-0x" + subIndex.ToString("X2"), false);
                }
            }
            finally
            {
                buf.Dispose();
            }
        }

        /// <summary>
        /// Fetches bytesToRead bytes by repeated segment upload requests after getData's initiate
        /// exchange. Requests alternate the toggle (0x60, then 0x70); each reply's upper three bits
        /// must be 0, and its bytes, cut to what is still missing, are appended. The loop ends on
        /// byte count alone; with bytesToRead 0 no request is sent and an empty SDOData comes back.
        /// </summary>
        private SDOData segmentTransfer(int node, int bytesToRead)
        {
            FrameBuffer buf = new FrameBuffer(board, FrameBuffer.BufferTypeEn.RXOnly, Int32.MaxValue, node + 0x580);
            try
            {
                // A negative size cannot be met, so it is refused before any frame is sent.
                if (bytesToRead < 0)
                {
                    throw new SDOException("Invalid SDO segment transfer size (" + bytesToRead + "). Node: 0x" + node.ToString("X2"), false);
                }
                SDOData ret = new SDOData();
                List<byte> received = new List<byte>();
                int toggle = 0;

                while (received.Count < bytesToRead)
                {
                    CANFrame msg = new CANFrame();
                    msg.data[0] = (byte)(SDO.UPLOAD_SEGMENT_REQUEST_CODE + (toggle * SDO.UPLOAD_TOGGLE_MASK));
                    msg.length = 8;
                    msg.cobId = node + 0x600;
                    board.sendObject(msg);
                    CANData data = buf.PopNextOrZero(timeout);
                    if (data == null)
                    {
                        throw new SDOException("Timeout On SDO GetData. Node: 0x" + node.ToString("X2"), true);
                    }
                    if ((data.data[0] & SDO.UPLOAD_CODE_MASK) != SDO.UPLOAD_SEGMENT_RESPONSE_CODE)
                    {
                        throw new SDOException("Unknown SDO-Response on SegmentTransfer Command(0x" + data.data[0].ToString("X2") + "). Node: 0x" + node.ToString("X2"), false);
                    }
                    // Clamped to the bytes still missing: a reply announcing 5 bytes when 3 remain
                    // adds only 3.
                    int segmentSize = Math.Min(getSegmentSize(data), bytesToRead - received.Count);
                    for (int i = 0; i < segmentSize; i++)
                    {
                        received.Add(data.data[1 + i]);
                    }
                    toggle = (toggle + 1) % 2;
                }

                ret.data = received.ToArray();
                return ret;
            }
            finally
            {
                buf.Dispose();
            }
        }

        /// <summary>
        /// Like the UInt16 and UInt32 overloads, wraps the value in an SDOData whose length matches
        /// the type and hands it to the expedited putData below.
        /// </summary>
        public void putData(int node, int index, int subIndex, byte data)
        {
            putData(node, index, subIndex, new SDOData(data));
        }

        public void putData(int node, int index, int subIndex, UInt16 data)
        {
            putData(node, index, subIndex, new SDOData(data));
        }

        public void putData(int node, int index, int subIndex, UInt32 data)
        {
            putData(node, index, subIndex, new SDOData(data));
        }

        /// <summary>
        /// Expedited download of a 1, 2 or 4 byte value: the command byte encodes the length, the
        /// value bytes go to offset 4 in their stored order, and the node must reply exactly 0x60.
        /// Any other length, including 0 and 3, throws before anything is sent.
        /// </summary>
        public void putData(int node, int index, int subIndex, SDOData data)
        {
            FrameBuffer buf = new FrameBuffer(board, FrameBuffer.BufferTypeEn.RXOnly, Int32.MaxValue, node + 0x580);
            try
            {
                CANFrame msg = new CANFrame();
                switch (data.data.Length)
                {
                    case 1:
                        msg.data[0] = SDO.SDO_DOWNLOAD_REQUEST_1BYTES;
                        msg.length = 5;
                        break;
                    case 2:
                        msg.data[0] = SDO.SDO_DOWNLOAD_REQUEST_2BYTES;
                        msg.length = 6;
                        break;
                    case 4:
                        msg.data[0] = SDO.SDO_DOWNLOAD_REQUEST_4BYTES;
                        msg.length = 8;
                        break;
                    default:
                        throw new SDOException(data.ToString() + " is not an allowed or supported size", false);
                }
                // For a UInt32 value 0x12345678 the frame bytes 4-7 become 78 56 34 12.
                for (int i = 0; i < data.data.Length; i++)
                {
                    msg.data[4 + i] = data.data[i];
                }
                msg.data[1] = (byte)(index % 256);
                msg.data[2] = (byte)(index / 256);
                msg.data[3] = (byte)(subIndex);
                msg.length = 8;
                msg.cobId = (int)(node + 0x600);
                board.sendObject(msg);

                CANData ret = buf.PopNextOrZero(timeout);
                if (ret == null)
                {
                    throw new SDOException("Timeout On SDO PutData. Node: 0x" + node.ToString("X2") + " Item: 0x" + index.ToString("X4") + "-0x" + subIndex.ToString("X2"), true);
                }
                switch (ret.data[0])
                {
                    case SDO.SDO_DOWNLOAD_RESPONSE:
                        break;
                    case SDO.SDO_ABORT:
                        throw new SDOException("Abort On SDO PutData. Node: 0x" + node.ToString("X2") + " Item: 0x" + index.ToString("X4") + "-0x" + subIndex.ToString("X2") + " Code: " + SDO.getSDOAbortCode((UInt32)ret.getValue(4, 4)), (UInt32)ret.getValue(4, 4));
                    default:
                        throw new SDOException("Unknown SDO-Response Command(0x" + ret.data[0].ToString("X2") + "). Node: 0x" + node.ToString("X2") + " Item: 0x" + index.ToString("X4") + "-0x" + subIndex.ToString("X2"), false);
                }
            }
            finally
            {
                buf.Dispose();
            }
        }

        /// <summary>
        /// Called after each block with the running total of segments the node has granted so far.
        /// </summary>
        public delegate void BlockDownloadedNotifier(int segment);
        
        /// <summary>
        /// Known length: the size is announced in the initiate frame.
        /// </summary>
        public void putBlockData(int node, int index, int subIndex, SDOData data)
        {
            putBlockData(node, index, subIndex, new System.IO.MemoryStream(data.data), (uint)(data.data.Length), null, 0);
        }

        /// <summary>
        /// UInt32.MaxValue marks the length as unknown, so initBlockDownload sends the initiate
        /// without a size.
        /// </summary>
        public void putBlockData(int node, int index, int subIndex, System.IO.Stream data)
        {
            putBlockData(node, index, subIndex, data, UInt32.MaxValue, null, 0);
        }

        /// <summary>
        /// delay is passed to Thread.Sleep after each non-final segment, pausing that many
        /// milliseconds between frames.
        /// </summary>
        public void putBlockData(int node, int index, int subIndex, System.IO.Stream data, int delay)
        {
            putBlockData(node, index, subIndex, data, UInt32.MaxValue, null, delay);
        }

        public void putBlockData(int node, int index, int subIndex, System.IO.Stream data, BlockDownloadedNotifier notify)
        {
            putBlockData(node, index, subIndex, data, UInt32.MaxValue, notify, 0);
        }

        public void putBlockData(int node, int index, int subIndex, System.IO.Stream data, BlockDownloadedNotifier notify, int delay)
        {
            putBlockData(node, index, subIndex, data, UInt32.MaxValue, notify, delay);
        }

        /// <summary>
        /// Runs a block download: initBlockDownload returns the first block size, downloadBlock
        /// sends blocks until the stream runs out and each time returns the size granted for the
        /// next block, and endBlockDownload reports how many bytes of the last segment were unused.
        /// </summary>
        private void putBlockData(int node, int index, int subIndex, System.IO.Stream data, UInt32 size, BlockDownloadedNotifier notify, int delay)
        {
            int segments = initBlockDownload(node, index, subIndex, size);

            byte lastSegmentSize;
            int readInCount = 0;
            // One byte is read ahead so that downloadBlock can tell, while filling a segment, that
            // the stream has ended, and mark that segment as the last. An empty stream gives -1
            // here, and the loop still runs once, sending a single empty segment 0x81.
            int preData = data.ReadByte();
            do { 
                // Added before sending, so notify reports the granted segment count including this
                // block, e.g. 127 after the first of 127-segment blocks, even when the final block
                // used fewer.
                readInCount += segments;
                segments = downloadBlock(node, segments, ref preData, data, out lastSegmentSize, delay);
                if (notify != null)
                {
                    notify(readInCount);
                }
            } while (preData != -1);

            // lastSegmentSize comes from the final downloadBlock call, the only one that ends with
            // the stream exhausted.
            endBlockDownload(node, lastSegmentSize);
        }

        /// <summary>
        /// Sends the end frame 0xc1 with the unused byte count of the last segment in bits 2-4, and
        /// requires 0xa1 in reply. Example: a last segment holding 6 bytes gives 0xc1 + (1 &lt;&lt;
        /// 2) = 0xc5; an empty one gives 0xdd.
        /// </summary>
        private void endBlockDownload(int node, byte lastSegmentSize)
        {
            const int EndResponseCode = 0xa1;

            FrameBuffer buf = new FrameBuffer(board, FrameBuffer.BufferTypeEn.RXOnly, Int32.MaxValue, node + 0x580);
            try
            {
                CANFrame frame = new CANFrame();
                frame.data[0] = 0xc1;
                frame.data[0] += (byte)((7 - lastSegmentSize) << 2);
                frame.length = 8;
                frame.cobId = node + 0x600;
                board.sendObject(frame);

                CANData response = buf.PopNextOrZero(timeout);
                if (response == null)
                {
                    throw new SDOException("Timeout On SDO Init Block Download. Node: 0x" + node.ToString("X2"), true);
                }
                switch (response.data[0])
                {
                    case EndResponseCode:
                        break;
                    case SDO.SDO_ABORT:
                        throw new SDOException("Abort On SDO PutData. Node: 0x" + node.ToString("X2") + " Code: " + SDO.getSDOAbortCode((UInt32)response.getValue(4, 4)), (UInt32)response.getValue(4, 4));
                    default:
                        throw new SDOException("Unknown SDO-Response Command(0x" + response.data[0].ToString("X2") + "). Node: 0x" + node.ToString("X2"), false);
                }
            }
            finally
            {
                buf.Dispose();
            }
        }

        /// <summary>
        /// Sends up to maxSegments segments, numbered 1, 2, and so on in byte 0, each with seven
        /// bytes taken through the lookahead preData, then waits for one block acknowledgement. The
        /// segment where the stream ends gets bit 0x80 and ends the block early. Returns the next
        /// block size from the reply, and the byte count of the final segment through
        /// lastSegmentSize.
        /// </summary>
        private byte downloadBlock(int node, int maxSegments, ref int preData, System.IO.Stream data, out byte lastSegmentSize, int delay)
        {
            FrameBuffer buf = new FrameBuffer(board, FrameBuffer.BufferTypeEn.RXOnly, Int32.MaxValue, node + 0x580);
            try
            {
                int count = 0, c = 0;
                while (c < maxSegments)
                {
                    // Any frame already buffered from the node before a segment goes out ends the
                    // transfer with an exception.
                    if (buf.AvailableFrames > 0)
                    {
                        throw new SDOException("False Response. Frame: " + buf.PopNext(0), false);
                    }
                    CANFrame frame = new CANFrame();
                    frame.length = 8;
                    frame.cobId = node + 0x600;
                    frame.data[0] = (byte)(c++ + 1);
                    count = 0;
                    while ((count < 7) && (preData != -1))
                    {
                        frame.data[1 + count++] = (byte)preData;
                        preData = data.ReadByte();
                    }
                    // preData is -1 only after the byte just written was the stream's last, so
                    // this segment is the final one and count is its real length: 1 to 7, or 0 for
                    // an empty stream.
                    if (preData == -1)
                    {
                        frame.data[0] |= 0x80;
                        board.sendObject(frame);
                        break;
                    }
                    // 255 stands for a full, non-final segment. It reaches lastSegmentSize only if
                    // the block fills up before the stream ends, and putBlockData then calls
                    // again, so the value is replaced.
                    count = 255;
                    board.sendObject(frame);
                    Thread.Sleep(delay);
                }


                CANData ret = buf.PopNextOrZero(timeout);
                if (ret == null)
                {
                    throw new SDOException("Timeout On SDO Block Download. Node: 0x" + node.ToString("X2"), true);
                }
                byte segments;
                // 0xa2 is the block acknowledgement: byte 1 is the last sequence number received
                // and byte 2 the next block size. Anything short of the full block (c) would need
                // a retransmit and throws. Example: 20 bytes with block size 127 send segments 1,
                // 2 and 0x83 (6 bytes), so byte 1 must be 3 and lastSegmentSize becomes 6.
                switch (ret.data[0])
                {
                    case 0xa2:
                        if (ret.data[1] == 0)
                        {
                            throw new SDOException("Retransmit On SDO Block Transfer not Supported. Node: 0x" + node.ToString("X2"), false);
                        }
                        if (ret.data[1] != c)
                        {
                            throw new SDOException("Retransmit On SDO Block Transfer not Supported. Node: 0x" + node.ToString("X2"), false);
                        }
                        lastSegmentSize = (byte)count;
                        segments = ret.data[2];
                        break;
                    case SDO.SDO_ABORT:
                        throw new SDOException("Abort On SDO PutData. Node: 0x" + node.ToString("X2") + " Code: " + SDO.getSDOAbortCode((UInt32)ret.getValue(4, 4)), (UInt32)ret.getValue(4, 4));
                    default:
                        throw new SDOException("Unknown SDO-Response Command(0x" + ret.data[0].ToString("X2") + "). Node: 0x" + node.ToString("X2"), false);
                }

                return segments;
            }
            finally
            {
                buf.Dispose();
            }
        }

        /// <summary>
        /// Opens a block download and returns the block size the node grants, taken from byte 4 of
        /// its reply. Command 0xc2 announces the size in bytes 4-7; for UInt32.MaxValue, 0xc0 goes
        /// out without a size. Replies 0xa0 and 0xa2 are both accepted.
        /// </summary>
        private byte initBlockDownload(int node, int index, int subIndex, uint size)
        {
            const int SDO_BLOCKDOWN_RESPONSE_OK = 0xa0;
            const int SDO_BLOCKDOWN_END_RESPONSE = 0xa2;

            FrameBuffer buf = new FrameBuffer(board, FrameBuffer.BufferTypeEn.RXOnly, Int32.MaxValue, node + 0x580);
            try
            {
                CANFrame frame = new CANFrame();
                if (size == UInt32.MaxValue)
                {
                    frame.data[0] = 0xc0;
                    frame.setInt(0, 4);
                }
                else
                {
                    frame.data[0] = 0xc2;
                    frame.setInt(size, 4);
                }
                frame.data[1] = (byte)(index % 256);
                frame.data[2] = (byte)(index / 256);
                frame.data[3] = (byte)(subIndex);
                frame.length = 8;
                frame.cobId = node + 0x600;
                board.sendObject(frame);

                CANData ret = buf.PopNextOrZero(timeout);
                if (ret == null)
                {
                    throw new SDOException("Timeout On SDO Init Block Download. Node: 0x" + node.ToString("X2") + " Item: 0x" + index.ToString("X4") + "-0x" + subIndex.ToString("X2"), true);
                }
                switch (ret.data[0])
                {
                    case SDO.SDO_ABORT:
                        throw new SDOException("Abort On SDO PutData. Node: 0x" + node.ToString("X2") + " Item: 0x" + index.ToString("X4") + "-0x" + subIndex.ToString("X2") + " Code: " + SDO.getSDOAbortCode((UInt32)ret.getValue(4, 4)), (UInt32)ret.getValue(4, 4));
                    case SDO_BLOCKDOWN_RESPONSE_OK:
                    case SDO_BLOCKDOWN_END_RESPONSE:
                        return ret.data[4];
                    default:
                        throw new SDOException("Unknown SDO-Response Command(0x" + ret.data[0].ToString("X2") + "). Node: 0x" + node.ToString("X2") + " Item: 0x" + index.ToString("X4") + "-0x" + subIndex.ToString("X2"), false);
                }
            }
            finally
            {
                buf.Dispose();
            }
        }

        /// <summary>
        /// Hex dump of the first length bytes with an apostrophe after every fourth: bytes 01 to 08
        /// give 0x01020304'05060708'. The array must hold at least length bytes.
        /// </summary>
        private String charToHex(byte[] data, int length)
        {
            String ret = "0x";
            for (int i = 0; i < length; i++)
            {
                ret += data[i].ToString("X2");
                if (i % 4 == 3)
                {
                    ret += "'";
                }
            }
            return ret;
        }

        /// <summary>
        /// Object index from bytes 1-2, little-endian: 0x18, 0x10 gives 0x1018.
        /// </summary>
        private int getIndex(CANData data)
        {
            return data.data[1] + (256 * data.data[2]);
        }

        /// <summary>
        /// Splits a COB-ID at bit 7; getNode gives the low seven bits. For 0x585 this gives 11 here
        /// and node 5 there.
        /// </summary>
        private int getType(int id)
        {
            return id / 128;
        }

        private int getSubIndex(CANData data)
        {
            return data.data[3];
        }

        private int getNode(int id)
        {
            return id % 128;
        }

        
        /// <summary>
        /// Filled once by the static constructor and only read afterwards, through getSDOAbortCode.
        /// </summary>
        private static Dictionary<UInt32, String> sdoAbortCodes = new Dictionary<uint, string>();

        /// <summary>
        /// Runs before any instance exists, so the sdoTimeout default of 500 is registered before
        /// the constructor reads it. Dictionary.Add throws on a repeated key, which would make the
        /// type fail to initialise, so each code may appear only once.
        /// </summary>
        static SDO()
        {
            Preferences.inst().registerDefaultValue("sdoTimeout", "500");

            sdoAbortCodes.Add(0x05030000, "Toggle bit not alternated");
            sdoAbortCodes.Add(0x05040000, "SDO protocol timed out");
            sdoAbortCodes.Add(0x05040001, "Client/server command specifier not valid or unknown");
            sdoAbortCodes.Add(0x05040002, "Invalid block size (block mode only)");
            sdoAbortCodes.Add(0x05040003, "Invalid sequence number (block mode only)");
            sdoAbortCodes.Add(0x05040004, "CRC error (block mode only)");
            sdoAbortCodes.Add(0x05040005, "Out of memory");
            sdoAbortCodes.Add(0x06010000, "Unsupported access to an object");
            sdoAbortCodes.Add(0x06010001, "Attempt to read a write only object");
            sdoAbortCodes.Add(0x06010002, "Attempt to write a read only object");
            sdoAbortCodes.Add(0x06020000, "Object does not exist in the object dictionary");
            sdoAbortCodes.Add(0x06040041, "Object cannot be mapped to the PDO");
            sdoAbortCodes.Add(0x06040042, "The number and length of the objects to be mapped would exceed PDO length");
            sdoAbortCodes.Add(0x06040043, "General parameter incompatibility reason");
            sdoAbortCodes.Add(0x06040047, "General internal incompatibility in the device");
            sdoAbortCodes.Add(0x06060000, "Access failed due to an hardware error");
            sdoAbortCodes.Add(0x06070010, "Data type does not match, length of service parameter does not match");
            sdoAbortCodes.Add(0x06070012, "Data type does not match, length of service parameter too high");
            sdoAbortCodes.Add(0x06070013, "Data type does not match, length of service parameter too low");
            sdoAbortCodes.Add(0x06090011, "Sub-index does not exist");
            sdoAbortCodes.Add(0x06090030, "Value range of parameter exceeded (only for write access)");
            sdoAbortCodes.Add(0x06090031, "Value of parameter written too high");
            sdoAbortCodes.Add(0x06090032, "Value of parameter written too low");
            sdoAbortCodes.Add(0x06090036, "Maximum value is less than minimum value");

            sdoAbortCodes.Add(0x08000000, "general error");
            sdoAbortCodes.Add(0x08000020, "Data cannot be transferred or stored to the application");
            sdoAbortCodes.Add(0x08000021, "Data cannot be transferred or stored to the application because of local control");
            sdoAbortCodes.Add(0x08000022, "Data cannot be transferred or stored to the application because of the present device state");
            sdoAbortCodes.Add(0x08000023, "Object dictionary dynamic generation fails or no object dictionary is present");
        }

        /// <summary>
        /// Known codes map to their text; others are shown as 8 hex digits, e.g. 0x12345678 gives
        /// Undefined: 0x12345678.
        /// </summary>
        public static String getSDOAbortCode(uint code)
        {
            if (sdoAbortCodes.ContainsKey(code))
            {
                return sdoAbortCodes[code];
            }
            return "Undefined: 0x" + code.ToString("X8");
        }


        
    }
}
