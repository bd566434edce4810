using System;
using System.Threading;
using System.Windows.Forms;
using CAN.CANOpen.Tools;

namespace FirmwareMaster{
/// <summary>
/// Modal window that sends one file through the given bootloader on a worker thread and shows
/// its progress. ShowDialog returns OK when the transfer succeeded; on a failure the error stays
/// visible until Close, which returns Abort. Erasing and starting the firmware are not done here.
/// </summary>
public class ProgrammingForm : Form{

	private Label lbFile;
	private Label lbState;
	private ProgressBar progressBar1;
	private Button btCancel;

	Bootloader bootloader;
	string file;
	bool useBlockTransfer;
	bool abort=false;
	bool running=false;

	public ProgrammingForm(Bootloader bootloader, string file, bool useBlockTransfer){
		InitializeComponent();
		this.bootloader=bootloader;
		this.file=file;
		this.useBlockTransfer=useBlockTransfer;
		lbFile.Text=file+(useBlockTransfer?" (Block Transfer)":" (Expedited Transfer)");
	}

	private void ProgrammingForm_Shown(object sender, EventArgs e){
		running=true;
		(new Thread(delegate(){
			bool result=false;
			string error=null;
			try{
				// The expedited transfer checks the aborter after each line; the block transfer
				// cannot be interrupted, so Cancel waits for its end.
				if(useBlockTransfer){
					result=bootloader.downloadFirmwareByBlock(file, progress);
				}else{
					result=bootloader.downloadFirmwareByExpited(file, progress, ()=>abort);
				}
			}catch(Exception ex){
				error=ex.Message;
			}
			BeginInvoke((ThreadStart)delegate(){ finished(result, error); });
		})).Start();
	}

	private void progress(double state){
		BeginInvoke((ThreadStart)delegate(){ progressBar1.Value=(int)(state*progressBar1.Maximum); lbState.Text="Programming "+(state*100).ToString("00.0")+"%"; });
	}

	private void finished(bool result, string error){
		running=false;
		if(result){
			DialogResult=DialogResult.OK;
			return;
		}
		if(error!=null){
			lbState.Text=error;
		}else if(abort){
			lbState.Text="Aborted";
		}else{
			lbState.Text="Programming Problem "+bootloader.LastSpecificError;
		}
		btCancel.Text="Close";
	}

	private void btCancel_Click(object sender, EventArgs e){
		if(running){
			abort=true;
			lbState.Text="Aborting ...";
			return;
		}
		DialogResult=DialogResult.Abort;
	}

	private void ProgrammingForm_FormClosing(object sender, FormClosingEventArgs e){
		// The window stays open while the worker thread still uses the bootloader.
		if(running){
			abort=true;
			e.Cancel=true;
		}
	}

	private void InitializeComponent(){
		this.lbFile=new Label();
		this.lbState=new Label();
		this.progressBar1=new ProgressBar();
		this.btCancel=new Button();
		this.SuspendLayout();
		this.lbFile.Location=new System.Drawing.Point(12, 9);
		this.lbFile.Size=new System.Drawing.Size(360, 32);
		this.lbState.Location=new System.Drawing.Point(12, 44);
		this.lbState.Size=new System.Drawing.Size(360, 20);
		this.lbState.Text="Programming ...";
		this.progressBar1.Location=new System.Drawing.Point(12, 68);
		this.progressBar1.Size=new System.Drawing.Size(360, 20);
		this.progressBar1.Maximum=100;
		this.btCancel.Location=new System.Drawing.Point(297, 98);
		this.btCancel.Size=new System.Drawing.Size(75, 23);
		this.btCancel.Text="Cancel";
		this.btCancel.Click+=new EventHandler(this.btCancel_Click);
		this.ClientSize=new System.Drawing.Size(384, 131);
		this.Controls.Add(this.lbFile);
		this.Controls.Add(this.lbState);
		this.Controls.Add(this.progressBar1);
		this.Controls.Add(this.btCancel);
		this.FormBorderStyle=FormBorderStyle.FixedDialog;
		this.MaximizeBox=false;
		this.MinimizeBox=false;
		this.StartPosition=FormStartPosition.CenterParent;
		this.Text="Send MHX File";
		this.Shown+=new EventHandler(this.ProgrammingForm_Shown);
		this.FormClosing+=new FormClosingEventHandler(this.ProgrammingForm_FormClosing);
		this.ResumeLayout(false);
	}
}
}
