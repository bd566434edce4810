using CAN;
using System;
using System.Windows.Forms;
using System.IO;
using System.Threading;

namespace CAN.CANOpen.Tools
{
    /// <summary>
    /// Uses 0x1F51 sub 1 as control byte, 0x1F57 sub 1 as flash status and 0x1F56 sub 1 as computed
    /// checksum.
    /// </summary>
    public class BootloaderStm32 : Bootloader
    {
        private CANBoard board;
        private int node;


        public BootloaderStm32(CANBoard board, int node)
            : base(board, node)
        {
            this.board = board;
            this.node = node;
        }

        /// <summary>
        /// Check if the target is in boot loader mode
        /// </summary>
        /// <returns>true if bootloader is active</returns>
        public override bool checkIfActive()
        {
            SDO sdo = new SDO(board);
            // Active only when the device name object 0x1008 reads exactly "Boot". An SDO failure
            // propagates instead of giving false.
            if (sdo.getData(node, 0x1008, 0).getString() == "Boot")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// [unstable] tries to set into boot loader mode when needed and set all parameters so a firmware download  is possible
        /// </summary>
        /// <param name="bootloaderIsActive">give if it's set to bootloader</param>
        /// <returns>true if connection seams valid</returns>
        public override bool tryConnectTarget(bool bootloaderIsActive,string password)
        {
            SDO sdo = new SDO(board);

            // When already active, nothing is sent and true is returned.
            if (!bootloaderIsActive)
            {
                try
                {
                    // Sends the password to 0x2010 first; writing control byte 0x80 then requests
                    // boot mode.
                    sdo.putData(node, 0x2010, 0, new SDOData(password));
                    sdo.putData(node, 0x1F51, 1, (Byte)0x80);
                    return true;
                }
                catch (SDOException)
                {
                    // If either write aborts, the same pair is retried with the password at 0x2200
                    // sub 1; any failure there returns false.
                    try
                    {
                        sdo.putData(node, 0x2200, 1, new SDOData(password));
                        sdo.putData(node, 0x1F51, 1, (Byte)0x80);
                        return true;
                    }
                    catch
                    {
                        return false;
                    }
                }
            }
            else
            {
                return true;
            }
         
        }

        /// <summary>
        /// [unstable] erases the flash for new programming
        /// </summary>
        /// <returns>true if operation was successfull</returns>
        public override bool eraseFlash()
        {
            Boolean back = true;
            SDO sdo = new SDO(board);
            try
            {
                // Control byte 0x00 goes before 0x03. The erase counts as running while flash
                // status reads 1, polled every 250 ms with no upper bound.
                sdo.putData(node, 0x1F51, 1, (Byte)0x00);
                sdo.putData(node, 0x1F51, 1, (Byte)0x03);

                while (sdo.getData(node, 0x1F57, 1).getInt() == 1)
                {
                    System.Threading.Thread.Sleep(250);
                }
            }
            catch (SDOException e)
            {
                back = false;
                updateLastSpecificError(e.AbortCode);
            }
            return back;

        }

        public override uint getFlashStatus()
        {
            SDO sdo = new SDO(board);
            try
            {
                return sdo.getData(node, 0x1F57, 1).getInt();
            }
            catch (SDOException e)
            {
                // Rethrown with the same message and abort code, but the original stack trace is
                // lost.
                throw new SDOException(e.Message, e.AbortCode);
            }
        }


        /// <summary>
        /// to reset boot loader mode starting current programmed firmware. If no firmware is loaded - unknown behavior!
        /// </summary>
        public override void startFirmware()
        {
            SDO sdo = new SDO(board);
            try
            {
                // Only status 0 with a non-zero checksum starts the firmware via control byte
                // 0x01. Every other case throws a plain Exception that is not caught here.
                uint flashstatus = getFlashStatus();

                switch (flashstatus)
                {
                    case 0:
                        if (getRemoteCalculatedChecksum() != 0)
                        {
                            sdo.putData(node, 0x1F51, 1, (Byte)0x01);

                        }
                        else
                        {
                            throw new System.Exception("CRC is zero or no programm available");
                        }
                        break;
                    case 1:
                        throw new System.Exception("Flash: In progress");
                    case 2:
                        throw new System.Exception("Flash: No programm available");
                    case 6:
                        throw new System.Exception("Flash: CRC error");
                        
                    default:
                        throw new System.Exception("Flash: unknown status");
                    

                }

            }
            catch (SDOException e1)
            {
                // SDO aborts only update LastSpecificError; the caller sees no exception.
                updateLastSpecificError(e1.AbortCode);
            }

        }


        /// <summary>
        /// [unstable] get the stm32 calculated checksum to validate correct firmware writeing
        /// </summary>
        /// <returns>the checksum</returns>
        public override int getRemoteCalculatedChecksum()
        {
            SDO sdo = new SDO(board);

            int checksum = (int)sdo.getData(node, 0x1F56, 1).getInt();
            return checksum;
        }





        /// <summary>
        /// tranfere a firmware file to the target with block transfer protocol
        /// </summary>
        /// <param name="firmwareFile">unsigned s19 file</param>
        /// <param name="listener">only called when start is sucessfull, indicates the progress, null to ignore updates</param>
        /// <returns>true if transfer was successfull! no in target validation supported!</returns>
        public override bool downloadFirmwareByBlock(String firmwareFile, ProgressNotify listener)
        {
            // Same 7-bytes-per-segment estimate as the base class.
            double size = (new FileInfo(firmwareFile)).Length/7;
            FileStream fs = new FileStream(firmwareFile, FileMode.Open, FileAccess.Read);
            SDO sdo = new SDO(board);
            try
            {


                // Writes to 0x1F50 sub 1 and passes an extra 8 to putBlockData, unlike the base
                // call.
                sdo.putBlockData(node, 0x1F50, 1, fs, delegate(int segmentNr)
                {
                    double act = ((double)segmentNr)/size;
                    if (act > 1.0) { act = 1.0; }
                    if (act < 0.0) { act = 0.0; }

                    if (listener != null) { listener(act); }
                },8);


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
                fs.Close();
            }


        }
    }
}
