/*
 * Lists the nodes found by a CANopen and J1939 bus scan as ProgrammingUnit rows and downloads
 * firmware to the checked rows one after another. btStart_Click starts the first checked row. Each
 * row's finish callback is marshalled onto the UI thread into unitFinished, which logs the result
 * and starts the next checked row below it. This repeats until no checked row is left or the abort
 * flag is set. The fields currentUnit and abort carry that chain between calls, and lockForm
 * brackets it. Guarding and emergency events are also marshalled to the UI thread and shown with a
 * tick counter that ages their display.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using CAN;
using CANOpen = CAN.CANOpen;
using System.IO;

namespace FirmwareMaster
{
  public partial class FirmwareMaster : Form, ITool
  {
    private CANBoard board = null;
    private CAN.CANOpen.Guarding guarding = null;
    private CAN.CANOpen.Emergency emergency = null;

    /// <summary>
    /// The board is stored before InitializeComponent, but the selector's Board can only be set
    /// after it, because the selector is created there.
    /// </summary>
    public FirmwareMaster(CANBoard board)
    {
      this.board = board;
      InitializeComponent();

      baudrateSelector1.Board = board;

      try
      {
        // If WorkingDir.Path throws, the exception text is put in the log path box instead, so the
        // form still opens.
        tbLogfile.Text = WorkingDir.Path + "FirmwareMasterLog.csv";
      }
      catch (Exception ex)
      {
        tbLogfile.Text = ex.Message;
      }

      emergency = new CAN.CANOpen.Emergency(board);
      emergency.OnEmergency += new CAN.CANOpen.Emergency.OnEmergencyMessageHandler(emergency_OnEmergency);

      guarding = new CAN.CANOpen.Guarding(board);
      guarding.onGuardingMessage += new CAN.CANOpen.Guarding.OnGuardingMessageHandler(guarding_onGuardingMessage);


      // Maps each file-selection button to the label beside it, because fileSelection_Click is
      // shared by all five buttons. Each label's Text later serves as the file path handed to the
      // download.
      buttonToLabel = new Dictionary<Button, Label>();
      buttonToLabel.Add(btSelectFirmware, lbFirmware);
      buttonToLabel.Add(btComplexSelectFw, lbComplexFirmware);
      buttonToLabel.Add(btComplexSelectBl, lbComplexBootloader);
      buttonToLabel.Add(btComplexSelectCo, lbComplexConverter);
      buttonToLabel.Add(btComplexSelectUL, lbComplexUpdateLoader);
    }

    private void FirmwareMaster_Load(object sender, EventArgs e)
    {
      // The Expert Mode menu item starts unchecked, so this hides the expert controls and removes
      // the complex tab at startup.
      updateMode(advancedModeToolStripMenuItem.Checked);
      this.Height = 600;
      this.Width = 800;
      // Items are added in the order of Baudrate.rates, so cbForceBaudrate.SelectedIndex indexes
      // back into that array in btForceBaudrate_Click.
      foreach (int rate in CAN.Baudrate.rates)
        cbForceBaudrate.Items.Add(rate + "KBaud");
    }




    private void btSearch_Click(object sender, EventArgs e)
    {
      string searchForButtonText = btSearch.Text;
      btSearch.Text = "searching ...";
      // Repaints now so the "searching ..." caption shows, because the scan below blocks the UI
      // thread.
      this.Update();
      devices.Controls.Clear();
      cbSelectAll.Checked = false;
      CANOpen.Netscan netScan = new CANOpen.Netscan(board);
      // Scans for J1939 nodes and for CANopen nodes that answer object 0x1000 sub 0 (device type).
      // Node ids 0 to 253 are then checked against either result.
      netScan.scanJ1939(500);
      netScan.setScanForIndex(0x1000);
      netScan.setScanForSubIndex(0);
      netScan.scan(true);
      int searchResultTop = 0;
      bool rowAB = false;
      for (int nodeId = 0; nodeId < 254; nodeId++)
      {
        if (netScan.isOnBus(nodeId) || netScan.isOnJ1939Bus(nodeId))
        {
          ProgrammingUnit progUnit = new ProgrammingUnit(board, nodeId);
          progUnit.getInfos();
          progUnit.Top = searchResultTop;
          progUnit.Left = 0;
          progUnit.Width = devices.Width;
          progUnit.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
          progUnit.setExpertMode(advancedModeToolStripMenuItem.Checked);
          // Rows are stacked by accumulating their heights, and rowAB alternates the background.
          // For example, the third found node gets LightGray again.
          searchResultTop += progUnit.Height;
          if (rowAB)
            progUnit.BackColor = Color.DarkGray;
          else
            progUnit.BackColor = Color.LightGray;
          rowAB = !rowAB;
          devices.Controls.Add(progUnit);
        }
      }   
      btSearch.Text = searchForButtonText;
    }

    private void btStop_Click(object sender, EventArgs e)
    {
      // Setting abort first makes unitFinished stop the chain instead of starting the next row.
      // Exceptions are swallowed here, for example when no unit has been started yet.
      abort = true;
      try
      {
        currentUnit.abortProgress();
      }
      catch (Exception)
      { }
      lockForm(false);
    }

    /// <summary>
    /// Runs on the UI thread via Invoke. A successful row is unchecked, so pressing Start again
    /// only retries the failed and untouched rows.
    /// </summary>
    private void unitFinished(bool result, ProgrammingUnit unit)
    {
      if (result)
      {
        unit.setState("OK\n(" + DateTime.Now.ToString() + ")");
        unit.setChecked(false);
      }
      else
      {
        unit.appendState("\nError\n(" + DateTime.Now.ToString() + ")");
      }
      // Refreshes the row's info before logging, so the row shows what the device reports after
      // programming.
      unit.getInfos();
      log(unit.getNodeId(), result);
      // exit if the user pressed the stop button

      if (abort)
      {
        lockForm(false);
        return;
      }


      // The search starts after this row's index, so rows above it are never revisited in the same
      // run.
      int unitIndex = devices.Controls.IndexOf(unit);
      ProgrammingUnit nextDevice = null;
      for (int i = unitIndex + 1; i < devices.Controls.Count; i++)
      {
        try
        {
          nextDevice = (ProgrammingUnit)devices.Controls[i];
          if (nextDevice.isChecked())
          {
            // Setting i to Count ends the loop while keeping the found row in nextDevice.
            i = devices.Controls.Count;
          }  // found a checked one  -> finish for loop
          else
          {
            nextDevice = null;
          } // unchecked device      -> set nextDevice to zero and look for another          
        }
        catch (Exception)
        { }

      }
      // no other checked device found -> return
      if (nextDevice == null)
      {
        lockForm(false);
        return;
      }
      currentUnit = nextDevice;
      startDownloadingProgrammingUnit(nextDevice);
    }



    private void btStart_Click(object sender, EventArgs e)
    {
      lockForm(true);
      // This local shadows the field of the same name, and the field is only assigned once a
      // checked row is found.
      ProgrammingUnit currentUnit = null;
      for (int i = 0; i < devices.Controls.Count; i++)
      {
        try
        {
          currentUnit = (ProgrammingUnit)devices.Controls[i];
          if (currentUnit.isChecked())
          {
            i = devices.Controls.Count;
          }  // found a checked one  -> finish for loop
          else
          {
            currentUnit = null;
          } // unchecked device      -> set currentUnit to zero and look for another          
        }
        catch (Exception)
        { }

      }
      // no checked device found -> unlock form
      if (currentUnit == null)
      {
        // With no checked row there is nothing to start, so the lock taken above is undone at
        // once.
        lockForm(false);
      }
      else
      {
        abort = false;
        this.currentUnit = currentUnit;
        startDownloadingProgrammingUnit(currentUnit);
      }
      // The form stays locked while programming; unitFinished or Stop unlocks it.
    }

    private void startDownloadingProgrammingUnit(ProgrammingUnit unit)
    {
      // The selected tab decides the mode. The simple tab sends a single firmware file, and the
      // complex tab sends bootloader, converter, update loader and firmware files together with
      // the bootloader version.
      if (tcFileSelection.SelectedTab != tbFull)
      {
        // Invoke blocks the download thread until unitFinished has run on the UI thread, so the
        // next row is started before this callback returns.
        unit.startProgress(delegate(bool state, ProgrammingUnit pu) { Invoke(new ProgrammingUnit.FinishedNotify(unitFinished), state, pu); }, lbFirmware.Text, cbBlockTransfer.Checked);
      }
      else
      {
        ProgrammingUnit.FinishedNotify notify = delegate(bool state, ProgrammingUnit pu) { Invoke(new ProgrammingUnit.FinishedNotify(unitFinished), state, pu); };
        unit.startFullDownload(notify,
          lbComplexBootloader.Text,
          lbComplexConverter.Text,
          lbComplexUpdateLoader.Text,
          lbComplexFirmware.Text,
          cbBlockTransfer.Checked,
          (int)nmBootloaderVersion.Value);
      }

    }


    private void lockForm(bool locked)
    {
      tcFileSelection.Enabled = !locked;
      gbCANSetup.Enabled = !locked;
      groupBox3.Enabled = !locked;
      btStart.Enabled = !locked;
      // btStop is the only control with the opposite state: it is enabled only while the form is
      // locked.
      btStop.Enabled = locked;
      cbSelectAll.Enabled = !locked;
      cbBlockTransfer.Enabled = !locked;
      foreach (Control c in devices.Controls)
        c.Enabled = !locked;
      extrasToolStripMenuItem.Enabled = !locked;
      gbTools.Enabled = !locked;
    }

    private void cbSelectAll_CheckedChanged(object sender, EventArgs e)
    {
      // The cast throws for any child that is not a ProgrammingUnit, and the catch skips that
      // child.
      for (int i = 0; i < devices.Controls.Count; i++)
      {
        try
        {
          ((ProgrammingUnit)devices.Controls[i]).setChecked(cbSelectAll.Checked);
        }
        catch (Exception)
        { }
      }

    }

    private void exitToolStripMenuItem_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    private void advancedModeToolStripMenuItem_Click(object sender, EventArgs e)
    {
      advancedModeToolStripMenuItem.Checked = !advancedModeToolStripMenuItem.Checked;
      updateMode(advancedModeToolStripMenuItem.Checked);
    }

    private void updateMode(bool advanced)
    {
      foreach (Control c in devices.Controls)
      {
        try
        {
          ((ProgrammingUnit)c).setExpertMode(advanced);
        }
        catch (Exception)
        { }
      }
      cbForceBaudrate.Visible = advanced;
      btForceBaudrate.Visible = advanced;
      lbForceTitle.Visible = advanced;
      lbForecConnectionState.Visible = advanced;
      cbForceConnection.Visible = advanced;
      tbForceConnection.Visible = advanced;
      lbBaudrateChangeTitle.Visible = advanced;
      complexFileDownloadToolStripMenuItem.Visible = advanced;
      // The complex tab page is removed rather than hidden, so the tab control's SelectedTab can
      // only be tbFull in expert mode.
      if (advanced)
        tcFileSelection.TabPages.Add(tbFull);
      else
        tcFileSelection.TabPages.Remove(tbFull);
    }

    private void log(int node, bool result)
    {
      string logfile = tbLogfile.Text;
      try
      {
        // Creates the folder of the log path on every call. The header line is written only when
        // the file does not exist yet.
        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(logfile));
        if (!File.Exists(logfile))
          File.AppendAllText(logfile, "Time;Result;NodeId;SerialNr;DeviceName;MajorRevision;MinorRevision;SWVersion;Additional;\r\n");
        System.IO.StreamWriter sw = File.AppendText(logfile);
        sw.Write(DateTime.Now + ";");
        if (result)
          sw.Write("OK;");
        else
          sw.Write("ERROR;");
        sw.Write(node + ";");
        string serial = "-";
        string deviceName = "-";
        string majorRev = "-";
        string minorRev = "-";
        string swVersion = "-";
        string additional = "-";
        // The fields are read over SDO after programming. They are the standard CANopen identity
        // objects: 0x1018 sub 4 is the serial number, sub 3 the revision, 0x1008 the device name
        // and 0x100A the software version.
        CANOpen.SDO sdo = new CAN.CANOpen.SDO(board);
        try
        {
          serial = "" + sdo.getData(node, 0x1018, 4).getInt();
          deviceName = sdo.getData(node, 0x1008, 0).getString();
          long revision = sdo.getData(node, 0x1018, 3).getInt();
          // The revision splits into its upper and lower 16 bits. For example, 131077 (0x00020005)
          // gives major 2 and minor 5.
          majorRev = "" + (revision / (65536));
          minorRev = "" + (revision % (65536));
          swVersion = sdo.getData(node, 0x100a, 0).getString();
          additional = "-";
        }
        catch (CAN.CANOpen.SDOException e)
        {
          // Fields read before the failing SDO keep their values and the rest stay "-". The
          // exception message goes into the Additional column.
          additional = e.Message;
        }
        sw.Write(serial + ";");
        sw.Write(deviceName + ";");
        sw.Write(majorRev + ";");
        sw.Write(minorRev + ";");
        sw.Write(swVersion + ";");
        sw.Write(additional + ";");
        sw.WriteLine();
        sw.Close();
      }
      catch (Exception e)
      {
        // Any other failure, such as an invalid path in the log box, only shows a message, and
        // programming goes on.
        MessageBox.Show("Can't Write to the log file.\n" + e.Message);
      }
    }

    private void btForceBaudrate_Click(object sender, EventArgs e)
    {
      string searchForButtonText = btForceBaudrate.Text;
      btForceBaudrate.Text = "force baudrate ...";
      this.Update();
      CAN.CANOpen.NMT nmt = new CAN.CANOpen.NMT(board);
      CAN.CANOpen.SDO sdo = new CANOpen.SDO(board);
      sdo.setTimeout(2000);
      bool saved = false;
      for (int i = 0; i < devices.Controls.Count; i++)
      {
        try
        {
          ProgrammingUnit unit = (ProgrammingUnit)devices.Controls[i];
          if (unit.isChecked())
          {
            // Each checked node is reset and given a second to restart. Then the selected combo
            // index is written as a byte to 0x2100 sub 0, and "save" is written to 0x1010 sub 1
            // (store parameters).
            nmt.reset(unit.getNodeId());
            Thread.Sleep(1000);
            sdo.putData(unit.getNodeId(), 0x2100, 0, (byte)cbForceBaudrate.SelectedIndex);
            sdo.putData(unit.getNodeId(), 0x1010, 1, new CANOpen.SDOData("save"));
            saved = true;
          }
        }
        catch (CAN.CANOpen.SDOException ex)
        {
          // An SDO failure on one node is only printed to the console, and the loop goes on with
          // the remaining rows.
          Console.WriteLine(ex.Message);
        }
      }
      if (saved)
      {
        Thread.Sleep(1000);
        // NMT node id 0 addresses every node, so all devices restart with their stored rate. The
        // local board is then restarted at the same rate so it can still talk to them.
        nmt.reset(0);
        Thread.Sleep(100);
        board.start(new Baudrate(Baudrate.rates[cbForceBaudrate.SelectedIndex]));
      }
      Thread.Sleep(500);
      // Rescans so the list reflects the nodes reachable at the new rate.
      btSearch_Click(null, null);
      btForceBaudrate.Text = searchForButtonText;
    }


    private void button6_Click(object sender, EventArgs e)
    {
      try
      {
        // Restarting the board at its current rate is how the "Reset Bus Errors" button clears bus
        // errors. Any failure is ignored.
        board.start(board.getCurrentBaudrate());
      }
      catch (Exception)
      { }
    }

    private void fileSelection_Click(object sender, EventArgs e)
    {
      OpenFileDialog fd = new OpenFileDialog();
      fd.Filter = "Firmware-Files (*.mhx;*.bin)|*.mhx;*.bin|All Files (*.*)|*.*";
      if (fd.ShowDialog() != DialogResult.OK)
        return;
      // The sender picks the label through buttonToLabel. Cancelling the dialog leaves both the
      // label and btStart unchanged.
      buttonToLabel[(Button)sender].Text = fd.FileName;
      btStart.Enabled = true;
    }


    /// <summary>
    /// Filled in the constructor. An extra selection button must also be added here, or
    /// fileSelection_Click throws KeyNotFoundException.
    /// </summary>
    Dictionary<Button, Label> buttonToLabel;
    /// <summary>
    /// Set by Stop and cleared by Start. unitFinished reads it after each row.
    /// </summary>
    bool abort = false;
    /// <summary>
    /// The row currently being programmed, so that Stop can call abortProgress on it.
    /// </summary>
    ProgrammingUnit currentUnit = null;

    private void guarding_onGuardingMessage(int nodeId, CANOpen.Guarding.GuardingState state, bool rtr, bool toggleBit)
    {
      // BeginInvoke posts the update to the UI thread without waiting, so the caller raising the
      // event is never held by the form.
      BeginInvoke(new CANOpen.Guarding.OnGuardingMessageHandler(guarding_onGuardingMessage_Synchronized), new object[] { nodeId, state, rtr, toggleBit });
    }

    void emergency_OnEmergency(int nodeId, byte errorRegister, ushort emergencyCode, byte[] manufactorData)
    {
      BeginInvoke(new CANOpen.Emergency.OnEmergencyMessageHandler(emergency_OnEmergency_Synchronized), new object[] { nodeId, errorRegister, emergencyCode, manufactorData });
    }

    private void emergency_OnEmergency_Synchronized(int nodeId, byte errorRegister, ushort emergencyCode, byte[] manufactorData)
    {
        // Shows the node id and the code's text, and clears the emergency object. Resetting
        // emergencyAge and enabling the timer restarts the age display at zero.
        string emergencyText = "" + nodeId + ": " + CANOpen.Emergency.getEmergencyCode(emergencyCode);
        lbEmergencyState.Text = emergencyText;
        emergency.Clear();
        emergencyAge = 0;
        timerEmergency.Enabled = true;
    }

    private void guarding_onGuardingMessage_Synchronized(int nodeId, CANOpen.Guarding.GuardingState state, bool rtr, bool toggleBit)
        {
            string guardText = "" + nodeId + ": ";
            // An RTR frame shows only "RTR", and the state and toggle bit are ignored for it.
            if (rtr)
            {
                if (rtr)
                    guardText += "RTR";
            }
            else
            {
                switch (state)
                {
                    case CANOpen.Guarding.GuardingState.BootUp:
                        guardText += "Boot Up";
                        break;
                    case CANOpen.Guarding.GuardingState.Stopped:
                        guardText += "Stopped";
                        break;
                    case CANOpen.Guarding.GuardingState.Peroperational:
                        guardText += "Peroperational";
                        break;
                    case CANOpen.Guarding.GuardingState.Operational:
                        guardText += "Operational";
                        break;
                    case CANOpen.Guarding.GuardingState.Undefined:
                        guardText += "Undefined";
                        break;
                }
                if (toggleBit)
                    guardText += ", ToggleBit";
            }
            lbNMTState.Text = guardText;
            // Restarts the age count, so each new message turns the state text green again in
            // timerNMT_Tick.
            nmtAge = 0;
            timerNMT.Enabled = true;
        }

        private int emergencyAge = 0;
    private int nmtAge = 0;

    /// <summary>
    /// The designer sets no Interval for this timer, so it ticks at the WinForms default of 100 ms.
    /// That is why nmtAge / 10 is seconds: for example, 35 ticks show "3.5s".
    /// </summary>
    private void timerNMT_Tick(object sender, EventArgs e)
    {
      nmtAge++;
      // After 200 ticks (20.0 s) the timer stops and the text turns back to black. The first tick
      // shows "<=0.1s", because the message may have come at any time within that first interval.
      if (nmtAge >= 200)
      {
          lbNMTTime.Text = "Time since capture: >=" + ((double)nmtAge / 10.0).ToString("0.0") + "s";
        timerNMT.Enabled = false;
        lbNMTState.ForeColor = Color.Black;
      }
      else if (nmtAge == 1)
      {
        lbNMTState.ForeColor = Color.Green;
        lbNMTTime.Text = "Time since capture: <=" + ((double)nmtAge / 10.0).ToString("0.0") + "s";
      }
      else
      {
        lbNMTState.ForeColor = Color.Green;
        lbNMTTime.Text = "Time since capture: " + ((double)nmtAge / 10.0).ToString("0.0") + "s";
      }
    }

    private void timerEmergency_Tick(object sender, EventArgs e)
    {
      emergencyAge++;
      // The same ageing scheme as timerNMT_Tick, but a fresh emergency is shown in red.
      if (emergencyAge >= 200)
      {
          lbEmergencyTime.Text = "Time since capture: >=" + ((double)emergencyAge / 10.0).ToString("0.0") + "s";
        timerEmergency.Enabled = false;
        lbEmergencyState.ForeColor = Color.Black;
      }
      else if (emergencyAge == 1)
      {
          lbEmergencyTime.Text = "Time since capture: <=" + ((double)emergencyAge / 10.0).ToString("0.0") + "s";
        lbEmergencyState.ForeColor = Color.Red;
      }
      else
      {
          lbEmergencyTime.Text = "Time since capture: " + ((double)emergencyAge / 10.0).ToString("0.0") + "s";
        lbEmergencyState.ForeColor = Color.Red;
      }
    }

    #region forcing bootloader connection

    private void checkBox1_CheckedChanged(object sender, EventArgs e)
    {
      // The checkbox drives the polling timer directly. Bold red text marks that polling is
      // active.
      timerForceConnection.Enabled = cbForceConnection.Checked;
      if (timerForceConnection.Enabled)
      {
        cbForceConnection.ForeColor = Color.Red;
        cbForceConnection.Font = new Font(this.Font, FontStyle.Bold);
      }
      else
      {
        cbForceConnection.ForeColor = this.ForeColor;
        cbForceConnection.Font = this.Font;
      }
    }

    /// <summary>
    /// Every 50 ms this tries a 10 ms SDO read of 0x3000 sub 1 from the node id typed in the box.
    /// The first answer unchecks the box, and through checkBox1_CheckedChanged that stops the
    /// timer.
    /// </summary>
    private void timerForceConnection_Tick(object sender, EventArgs e)
    {
      CAN.CANOpen.SDO sdo = new CAN.CANOpen.SDO(board);
      try
      {
        int nodeId = Convert.ToInt32(tbForceConnection.Text);
        sdo.setTimeout(10);
        sdo.getData(nodeId, 0x3000, 1);
        lbForecConnectionState.Text = "OK";
        cbForceConnection.Checked = false;
      }
      catch (CAN.CANOpen.SDOException)
      {
        lbForecConnectionState.Text = "FAILED";
      }
      catch (Exception)
      {
        // Any other exception, for example non-numeric text in the node id box, is reported as a
        // configuration error, and polling continues.
        lbForecConnectionState.Text = "CONFIG ERROR";
      }
    }

    #endregion

    #region Complex File Download

    private void saveToolStripMenuItem_Click(object sender, EventArgs e)
    {
        SaveFileDialog fd = new SaveFileDialog();
        fd.Filter = "Binary Collection Files|*.bcxml|All Files|*.*";
        if (fd.ShowDialog() != DialogResult.OK)
            return;
        // Bundles the complex tab's current selections, that is the label texts used as paths, the
        // bootloader version and the block-transfer flag, into one exported file.
        BinaryFileCollection data = new BinaryFileCollection();
        data.BlockTransferSupport = cbBlockTransfer.Checked;
        data.FirmwareFile = lbComplexFirmware.Text;
        data.BootloaderFile = lbComplexBootloader.Text;
        data.BootloaderVersion = (int)nmBootloaderVersion.Value;
        data.UpdateLoaderFile = lbComplexUpdateLoader.Text;
        data.ConverterFile = lbComplexConverter.Text;

        data.ExportToFile(fd.FileName);
        tcFileSelection.SelectedTab = tbFull;    
    }

    private void loadToolStripMenuItem_Click(object sender, EventArgs e)
    {
        OpenFileDialog fd = new OpenFileDialog();
        fd.Filter = "Binary Collection Files|*.bcxml|All Files|*.*";
        if (fd.ShowDialog() != DialogResult.OK)
            return;
        // The imported collection is extracted into a temp folder under the working directory. The
        // labels then receive the file names that ExtractAndImport reports.
        string path = WorkingDir.Path + "temp";
        if (!Directory.Exists(path))
            Directory.CreateDirectory(path);


        BinaryFileCollection data = new BinaryFileCollection();
        data.ExtractAndImport(fd.FileName, path);
        cbBlockTransfer.Checked = data.BlockTransferSupport;
        lbComplexFirmware.Text = data.FirmwareFile;
        lbComplexBootloader.Text = data.BootloaderFile;
        // NumericUpDown throws ArgumentOutOfRangeException if the imported version lies outside 0
        // to 99. In that case the labels assigned after this line are left unchanged.
        nmBootloaderVersion.Value = data.BootloaderVersion;
        lbComplexUpdateLoader.Text = data.UpdateLoaderFile;
        lbComplexConverter.Text = data.ConverterFile;
        tcFileSelection.SelectedTab = tbFull;
        btStart.Enabled = true;
    }

    #endregion
  }
}
