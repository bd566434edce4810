using CAN;
using System;
using System.Windows.Forms;
using System.IO;
using System.Threading;

namespace CAN.CANOpen.Tools
{
    /// <summary>
    /// Bietet Werkzeuge an, um eine Firmware an einen CANOpen Knoten zu übertragen. Es liegt ein Protokoll zugrunde, welches mit neueren Knoten funktionieren sollte. Es ist noch nicht für andere Hersteller validiert.
    /// </summary>
    public class Bootloader
    {
        private CANBoard board;
        private int node;

        private string lastSpecificError = "Unknown";

        /// <summary>
        /// Keeps the bus and node id; every call below makes a new SDO on this board and addresses
        /// this node.
        /// </summary>
        public Bootloader(CANBoard board, int node)
        {
            this.board = board;
            this.node = node;
        }

        /// <summary>
        /// read the flashstatus from tagret
        /// </summary>
        /// <returns>the flash status</returns>
        public virtual uint getFlashStatus()
        {
            // The base class always reports 0; overriding classes read a real status.
            return 0;
        }

        /// <summary>
        /// Check if the target is in boot loader mode
        /// </summary>
        /// <returns>true if bootloader is active</returns>
        public virtual bool checkIfActive()
        {
            // Reading 0x3000 sub 1 is the boot mode probe. Any SDO abort counts as not active, and
            // other exceptions reach the caller.
            SDO sdo = new SDO(board);
            try
            {
                sdo.getData(node, 0x3000, 1);
                return true;
            }
            catch (SDOException)
            {
                return false;
            }

        }

        /// <summary>
        /// [unstable] tries to set into boot loader mode when needed and set all parameters so a firmware download  is possible
        /// </summary>
        /// <param name="bootloaderIsActive">give if it's set to bootloader</param>
        /// <returns>true if connection seams valid</returns>
        public virtual bool tryConnectTarget(bool bootloaderIsActive,string password)
        {
            Boolean back = true;

            NMT nmt = new NMT(board);
            // Reset the node first, then send the raw request five times, 40 ms apart, without
            // waiting for any answer.
            nmt.reset(node);

            for (int i = 0; i < 5; i++)
            {
                System.Threading.Thread.Sleep(40);
                // An SDO upload request for 0x3000 sub 1: command byte 0x40, then the index low
                // byte first, then the subindex.
                CANFrame cf = new CANFrame();
                cf.length = 4;
                cf.data[0] = 0x40;
                cf.data[1] = 0x00;
                cf.data[2] = 0x30;
                cf.data[3] = 0x01;
                // Only this final length of 8 is sent; bytes 4 to 7 stay zero because a new
                // frame's array starts cleared.
                cf.length = 8;
                // This is the SDO request COB-ID for the node, e.g. node 5 gives 0x605.
                cf.cobId = node + 0x600;
                board.sendObject(cf);
            }

            // Waits 500 ms before the confirming read. The result depends only on that read;
            // bootloaderIsActive and password play no part here.
            System.Threading.Thread.Sleep(500);

            SDO sdo = new SDO(board);
            try
            {
                sdo.getData(node, 0x3000, 1);
            }
            catch (SDOException)
            {
                back = false;
            }

            return back;

        }

        /// <summary>
        /// to reset boot loader mode starting current programmed firmware. If no firmware is loaded - unknown behavior!
        /// </summary>
        public virtual void startFirmware()
        {
            SDO sdo = new SDO(board);
            try
            {
                // Reading 0x3000 sub 2 is the start request. An abort is swallowed, so the caller
                // gets no error and LastSpecificError stays unchanged.
                sdo.getData(node, 0x3000, 2);
            }
            catch (SDOException)
            {
            }

        }

        /// <summary>
        /// tranfere a firmware file to the target | better use downloadFirmwareByBlock!
        /// </summary>
        /// <param name="firmwareFile">unsigned s19 file</param>
        /// <returns>true if transfer was successfull! no in target validation supported!</returns>
        public bool downloadFirmware(String firmwareFile)
        {
            // Line-by-line expedited transfer with no progress callback and no abort callback.
            return downloadFirmwareByExpited(firmwareFile, null, null);
        }




        /// <summary>
        /// tranfere a firmware file to the target with block transfer protocol
        /// </summary>
        /// <param name="firmwareFile">unsigned s19 file</param>
        /// <param name="listener">only called when start is sucessfull, indicates the progress, null to ignore updates</param>
        /// <returns>true if transfer was successfull! no in target validation supported!</returns>
        public virtual bool downloadFirmwareByBlock(String firmwareFile, ProgressNotify listener)
        {
            // Progress is estimated as segments against file length / 7, 7 being the data bytes
            // per block segment; a 7000-byte file gives 1000. This is integer division before the
            // conversion to double.
            double size = (new FileInfo(firmwareFile)).Length / 7;
            FileStream fs = new FileStream(firmwareFile, FileMode.Open, FileAccess.Read);
            SDO sdo = new SDO(board);
            try
            {


                sdo.putBlockData(node, 0x3001, 0, fs, delegate(int segmentNr)
                {
                    double act = ((double)segmentNr) / size;
                    // Clamped to 0..1 because the estimate can overshoot.
                    if (act > 1.0) { act = 1.0; }
                    if (act < 0.0) { act = 0.0; }
                    if (listener != null) { listener(act); }
                });


                // True only means the transfer finished; the target does not check the image here.
                return true;
            }
            catch (SDOException se)
            {
                Console.WriteLine(se.Message);
                updateLastSpecificError(se.AbortCode);
                return false;
            }
            finally
            {
                // The file is closed on every path, including exceptions other than SDOException.
                fs.Close();
            }


        }


        /// <summary>
        /// progress runs from 0.0 to 1.0.
        /// </summary>
        public delegate void ProgressNotify(double progress);
        /// <summary>
        /// Returning true stops the expedited download.
        /// </summary>
        public delegate bool ProgressAborter();

        /// <summary>
        /// tranfere a firmware file to the target (old Protocol!)
        /// </summary>
        /// <param name="firmwareFile">unsigned s19 file</param>
        /// <param name="listener">only called when start is sucessfull, indicates the progress, null to ignore updates</param>
        /// <param name="aborter">will be called after each transfered line or null. If returns true the process is interrupted, the read line will be transfered</param>
        /// <returns>true if transfer was successfull! no in target validation supported!</returns>
        public bool downloadFirmwareByExpited(String firmwareFile, ProgressNotify listener, ProgressAborter aborter)
        {
            // A first pass counts the lines for progress, so the file is opened twice.
            StreamReader sr = new StreamReader(firmwareFile);

            int lineCount = 0;
            while (sr.ReadLine() != null)
            {
                lineCount++;
            }
            sr.Close();
            sr = new StreamReader(firmwareFile);

            Boolean back = true;
            SDO sdo = new SDO(board);
            // Each 4-character write may take up to 2 s.
            sdo.setTimeout(2000);
            int state = 0;
            try
            {
                string strLine;
                while ((strLine = sr.ReadLine()) != null)
                {
                    // Reported before each line, so inside the loop it reaches at most (n-1)/n.
                    // 1.0 comes only after the loop; an empty file reports just 1.0.
                    if (listener != null) { listener((double)state / (double)lineCount); };
                    // Every line ends with exactly one '\n' and is padded with NUL to a multiple
                    // of 4, because each write carries 4 characters. A 40-character line becomes
                    // 41, is padded to 44, and is sent in 11 writes.
                    strLine = strLine.Trim() + "\n";
                    while (strLine.Length % 4 != 0)
                    {
                        strLine = strLine + (char)0;
                    }
                    int pages = strLine.Length / 4;

                    // S0 header records are not sent but still count toward progress.
                    if (!strLine.ToUpper().StartsWith("S0"))
                    {
                        for (int i = 0; i < pages; i++)
                        {
                            sdo.putData(node, 0x3000, 0,
                                new SDOData(strLine.Substring(4 * i, 4)));
                        }
                    }
                    state++;

                    // Checked after the line is sent, so an abort leaves that line transferred. It
                    // returns false without the final 1.0 progress.
                    if ((aborter != null) && aborter())
                    {
                        sr.Close();

                        return false;
                    }
                }
                if (listener != null) { listener((double)1.0); };
            }
            catch (SDOException e)
            {
                Console.WriteLine(e);
                // The abort code is mapped to LastSpecificError and the method returns false.
                updateLastSpecificError(e.AbortCode);
                back = false;
            }
            finally
            {
                sr.Close();
            }
            return back;
        }


        /// <summary>
        /// [unstable] erases the flash for new programming
        /// </summary>
        /// <returns>true if operation was successfull</returns>
        public virtual bool eraseFlash()
        {
            Boolean back = true;
            SDO sdo = new SDO(board);
            // Allows up to 10 s for the erase answer.
            sdo.setTimeout(10000);
            try
            {
                // Reading 0x3000 sub 3 triggers the erase; the value read is discarded.
                sdo.getData(node, 0x3000, 3).getInt();
            }
            catch (SDOException e)
            {
                back = false;
                updateLastSpecificError(e.AbortCode);
            }
            return back;

        }

        /// <summary>
        /// [unstable] get the checksum to validate correct firmware writeing
        /// </summary>
        /// <returns>the checksum</returns>
        public int getWritedChecksum()
        {
            SDO sdo = new SDO(board);

            // Unlike the other calls, an SDOException here propagates to the caller.
            int checksum = (int)sdo.getData(node, 0x3000, 0x8).getInt();
            return checksum;
        }


        /// <summary>
        /// [unstable] get the stm32 calculated checksum to validate correct firmware writeing
        /// </summary>
        /// <returns>the checksum</returns>
        public virtual int getRemoteCalculatedChecksum()
        {
            SDO sdo = new SDO(board);

            int checksum = (int)sdo.getData(node, 0x3000, 0x9).getInt();
            return checksum;
        }

        /// <summary>
        /// [unstable] programms the hardware version of the tagret if needed.
        /// </summary>
        /// <param name="hardware">hardware version</param>
        /// <returns>true if successfull!</returns>
        public bool programmHardwareVersion(String hardware)
        {
            SDO sdo = new SDO(board);
            try
            {
                // Only the first four characters are sent. A shorter string throws
                // ArgumentOutOfRangeException, which is not caught.
                sdo.putData(node, 0x3000, 7, new SDOData(hardware.Substring(0, 4)));
                return true;
            }
            catch (SDOException e)
            {
                updateLastSpecificError(e.AbortCode);
                return false;
            }
        }


        public void updateLastSpecificError(uint error)
        {

            // Indexed by abort code minus 0x8000000, e.g. 0x8000003 gives ERR_CHECKSUM, so the
            // order must match those codes.
            String[] a = new String[]{
                "OK",
                "ERR_LINE_LENGTH",
                "ERR_LENGTH",
                "ERR_CHECKSUM",
                "ERR_MAX_LINE_LENGTH",
                "ERR_FORMAT",
                "ERR_BAD_CHAR",
                "ERR_UNSUPPORTED_RECORD" ,
                "ERR_MEMORY_PROTECTION",
                "ERR_READBACK",
                "ERR_FLASHING",
                "ERR_ERASING" };

            // The strict '>' sends 0x8000000 itself to the generic abort text. The table covers up
            // to 0x800000B.
            if ((error > 0x8000000) && ((long)error < (0x8000000 + a.Length)))
            {
                lastSpecificError = a[error - 0x8000000];
            }
            else
            {
                lastSpecificError = SDO.getSDOAbortCode(error);
            }
        }


        /// <summary>
        /// Stays "Unknown" until a failure records a code; success never resets it.
        /// </summary>
        public string LastSpecificError
        {
            get { return lastSpecificError; }
        }
    }
}
