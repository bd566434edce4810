/*
 * Button that does a bit-level read-modify-write on one object. Pressing applies the pressed set
 * and clear masks and releasing applies the released ones, each through a new SDO on the node's
 * board. Results go through setState, shown as the button background (temporary) and text colour
 * (persistent). Hovering or focusing the button resets the text colour. One tooltip on the button
 * holds the description, another on the control holds the object name and address, and
 * CommandFactory lets the editor create and recognise these buttons.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using CAN.CANOpen;

namespace CANMaster.Forms {
	public class Command : AbstractSDO,ITitle,ICommandMasks,IDescription,IConfiguration {
		private System.Windows.Forms.Button button1;
		private UInt32 pressedSetMask;
		private UInt32 pressedClearMask;
		private UInt32 releasedSetMask;
		private UInt32 releasedClearMask;
		private String description;
		private ToolTip buttoninfo = new ToolTip();
		private ToolTip objectinfo = new ToolTip();
		public Command(Node node, ObjectDirectory od) : base(node, od) {
			
			InitializeComponent();
			
			button1.Text = "No Title";
			pressedSetMask = 0x0000;
			pressedClearMask = 0x0000;
			releasedSetMask = 0x0000;
			releasedClearMask = 0x0000;
			button1.MouseEnter += new EventHandler(restoreEvent);
			button1.GotFocus += new EventHandler(restoreEvent);
			// description is not yet set here; setDescription refreshes this tooltip later.
			buttoninfo.SetToolTip(button1,description);
			buttoninfo.ShowAlways=true;
			buttoninfo.Active = true;
			buttoninfo.IsBalloon = true;
		}

		private void restoreEvent(object sender, EventArgs e) {
			restorePersistentIndicationColor();
		}
		protected override void updateLabels() {
			ToolTip lTP = objectinfo;
			lTP.SetToolTip(this, getObjectName() + "\r\n" + getObjectAddress());

		}
		private void InitializeComponent() {
			this.button1 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// button1
			// 
			this.button1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.button1.Location = new System.Drawing.Point(0, 0);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(100, 30);
			this.button1.TabIndex = 0;
			this.button1.Text = "Command Name";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button1_MouseDown);
			this.button1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button1_MouseUp);
			// 
			// Command
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this.button1);
			this.Name = "Command";
			this.Size = new System.Drawing.Size(100, 30);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Mask of the low WriteLength bits: 16 gives 0xFFFF, and 32 shifts by 0, giving
		/// 0xFFFFFFFF.
		/// </summary>
		private UInt32 getFullMask() {
			return (UInt32)(UInt32.MaxValue >> (32 - WriteLength));
		}
		private void button1_MouseUp(object sender, MouseEventArgs e) {
			// With both release masks zero, releasing sends nothing on the bus.
			if (releasedClearMask == 0 && releasedSetMask == 0) {
				return;
			}
			CAN.CANOpen.SDO sdo = new CAN.CANOpen.SDO(node.board);
			try {
				UInt32 newValue;
				// A clear mask covering every bit makes the read unneeded, so the value starts
				// from 0. Example at 16 bits, with current 0x00F0, clear 0x0030 and set 0x0001:
				// 0x00F0 & ~0x0030 = 0x00C0, then | 0x0001 gives 0x00C1.
				if (releasedClearMask != getFullMask()) {
					newValue = (UInt32)sdo.getData(node.id, getIndex(), getSubIndex()).getInt();
					newValue &= ~(UInt32)releasedClearMask;
				} else {
					newValue = 0;
				}
				newValue |= releasedSetMask;
				// Writes 8 or 16 bits for those lengths and 32 otherwise; the narrower casts drop
				// the upper bits.
				switch (WriteLength) {
					case 8:
						sdo.putData(node.id, getIndex(), getSubIndex(), (byte)newValue);
						break;
					case 16:
						sdo.putData(node.id, getIndex(), getSubIndex(), (UInt16)newValue);
						break;
					default:
						sdo.putData(node.id, getIndex(), getSubIndex(), (UInt32)newValue);
						break;
				}
				setState(UpdateResult.Done);
			} catch (SDOException ex) {
				if (ex.IsTimeout) {
					setState(UpdateResult.Timeout);
				} else {
					setState(UpdateResult.Failed);
				}
			}
			
		}

		private void button1_MouseDown(object sender, MouseEventArgs e) {
			if(pressedClearMask==0 && pressedSetMask==0){
				return;
			}
			CAN.CANOpen.SDO sdo = new CAN.CANOpen.SDO(node.board);
			try {
				UInt32 newValue;
				if (pressedClearMask != getFullMask()) {
					newValue = (UInt32)sdo.getData(node.id, getIndex(), getSubIndex()).getInt();
					newValue &= ~(UInt32)pressedClearMask;
				} else {
					newValue = 0;
				}
				newValue |= pressedSetMask;
				// Saves the configured timeout so it can be set back after the 2500 limit used for
				// indices 0x1010 and 0x1011.
				int timeout = Convert.ToInt32(CAN.Preferences.inst().get("sdoTimeout"));
				if (getIndex() == 0x1010 || getIndex() == 0x1011) {
					sdo.setTimeout(2500);
				}
				switch (WriteLength) {
					case 8:
						sdo.putData(node.id, getIndex(), getSubIndex(), (byte)newValue);
						break;
					case 16:
						sdo.putData(node.id, getIndex(), getSubIndex(), (UInt16)newValue);
						break;
					default:
						sdo.putData(node.id, getIndex(), getSubIndex(), (UInt32)newValue);
						break;
				}
				if (getIndex() == 0x1010 || getIndex() == 0x1011) {
					sdo.setTimeout(timeout);
				}
				setState(UpdateResult.Done);
			} catch (SDOException ex) {
				if (ex.IsTimeout) {
					setState(UpdateResult.Timeout);
				} else {
					setState(UpdateResult.Failed);
				}
			}
		}

		public override void setPersistentIndicationColor(Color color) {
			button1.ForeColor = color;
		}
		public override void restorePersistentIndicationColor() {
			button1.ForeColor = SystemColors.ControlText;
		}
		public override void setTemporaryIndicationColor(Color color) {
			button1.BackColor = color;
		}
		public override void restoreTemporaryIndicationColor() {
			button1.BackColor = SystemColors.Control;
		}
		public string getTitle() {
			return button1.Text;
		}

		public void setTitle(string title) {
			this.button1.Text = title;
		}
		public bool isMultiline() {
			return false;
		}
		public UInt32 getPressedSetMask() {
			return pressedSetMask;
		}

		public void setPressedSetMask(uint mask) {
			pressedSetMask = mask;
		}

		public uint getPressedClearMask() {
			return pressedClearMask;
		}

		public void setPressedClearMask(uint mask) {
			pressedClearMask = mask;
		}

		public uint getReleasedSetMask() {
			return releasedSetMask;
		}

		public void setReleasedSetMask(uint mask) {
			releasedSetMask = mask;
		}

		public uint getReleasedClearMask() {
			return releasedClearMask;
		}

		public void setReleasedClearMask(uint mask) {
			releasedClearMask = mask;
		}
		public String getDescription(){
			return this.description;
		}

		public void setDescription(String title){
			this.description=title;
			buttoninfo.SetToolTip(button1,description);
		}
	}
	public class CommandFactory : AbstractObjectFactory {

		public override string getXmlNodeName() {
			return "Command";
		}

		public override string getDescription() {
			return "Sets Or Clears Some Bits In An Object";
		}

		public override string getTitle() {
			return "Command Button";
		}
		public override string getGroupName() {
			return "SDO";
		}
		/// <summary>
		/// Returns a new button bound to the given node and directory. isMyType below also accepts
		/// subclasses of Command.
		/// </summary>
		public override Control createObject(Node node, ObjectDirectory od) {
			return new Command(node, od);
		}

		public override bool isMyType(Control control) {
			return typeof(Command).IsAssignableFrom(control.GetType());
		}

	}


}
