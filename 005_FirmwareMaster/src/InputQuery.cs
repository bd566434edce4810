using System;
using System.Windows.Forms;

namespace FirmwareMaster{
/// <summary>
/// Small modal text prompt: the caller shows it with ShowDialog, and on OK reads the typed text
/// with getValue.
/// </summary>
public class InputQuery : Form{

	private Label lbPrompt;
	private TextBox tbValue;
	private Button btOk;
	private Button btCancel;

	public InputQuery(string prompt){
		InitializeComponent();
		lbPrompt.Text=prompt;
	}

	public string getValue(){ return tbValue.Text; }

	private void InitializeComponent(){
		this.lbPrompt=new Label();
		this.tbValue=new TextBox();
		this.btOk=new Button();
		this.btCancel=new Button();
		this.SuspendLayout();
		this.lbPrompt.Location=new System.Drawing.Point(12, 9);
		this.lbPrompt.Size=new System.Drawing.Size(260, 20);
		this.tbValue.Location=new System.Drawing.Point(12, 32);
		this.tbValue.Size=new System.Drawing.Size(260, 20);
		this.btOk.Location=new System.Drawing.Point(116, 62);
		this.btOk.Size=new System.Drawing.Size(75, 23);
		this.btOk.Text="OK";
		this.btOk.DialogResult=DialogResult.OK;
		this.btCancel.Location=new System.Drawing.Point(197, 62);
		this.btCancel.Size=new System.Drawing.Size(75, 23);
		this.btCancel.Text="Cancel";
		this.btCancel.DialogResult=DialogResult.Cancel;
		this.AcceptButton=this.btOk;
		this.CancelButton=this.btCancel;
		this.ClientSize=new System.Drawing.Size(284, 95);
		this.Controls.Add(this.lbPrompt);
		this.Controls.Add(this.tbValue);
		this.Controls.Add(this.btOk);
		this.Controls.Add(this.btCancel);
		this.FormBorderStyle=FormBorderStyle.FixedDialog;
		this.MaximizeBox=false;
		this.MinimizeBox=false;
		this.StartPosition=FormStartPosition.CenterParent;
		this.Text="Input";
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}
}
