/*
 * A WinForms control for one CAN node in a programming list: it reads the node's identity over SDO
 * into its labels, offers bootloader actions in a context menu, and runs firmware downloads on a
 * worker thread. getInfos calls detectGeneralUnitType, which picks the Bootloader subclass and
 * sets bootloaderIsActive, and then getAdditionalInformation, which fills the labels.
 * startProgress and startFullDownload start a thread that runs download_blocking or
 * startFullUpdate_blocking, passes every UI update through Invoke, polls the abort flag through an
 * aborter delegate and finally calls the notify callback. The node id, the J1939 offset, the
 * bootloader object and its active flag are shared by the menu handlers and the worker thread.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CAN;
using CAN.CANOpen;
using CAN.CANOpen.Tools;
using System.Threading;

namespace FirmwareMaster{
public partial class ProgrammingUnit : UserControl{

	/// <summary>
	/// Set by detectGeneralUnitType; the final switch there treats Other like OBTENIX, and only
	/// OBTENIX allows startFullDownload and the hardware-version and MHX menu items.
	/// </summary>
	public enum BootloaderType{
		PROGRAMMINGUNIT_OBTENIX,
		PROGRAMMINGUNIT_STM32_CANOpen,
		PROGRAMMINGUNIT_STM32_J1939,
		PROGRAMMINGUNIT_GAM_Safety,
		Other
	}

	/// <summary>
	/// Maps the fourth byte (data[3]) of object 0x3000 sub 1 to a chip name for lbDeviceName;
	/// several codes share one name, and the static constructor fills it once per process.
	/// </summary>
	static private Dictionary<char,string> chipCodeToString= new Dictionary<char,string>();

	CANBoard board;
	/// <summary>
	/// CAN node id. While a J1939 bootloader is contacted it holds only the low 7 bits, and
	/// j1939AdressOffset keeps the part that was removed until it is added back.
	/// </summary>
	int node;

	/// <summary>
	/// Called on the worker thread when a download ends, with the overall result and this unit.
	/// </summary>
	public delegate void FinishedNotify(bool result, ProgrammingUnit unit);
	/// <summary>
	/// abort is set by abortProgress and read by the worker through the lambda ()=&gt;abort;
	/// running is true from the start call until the worker has its result.
	/// </summary>
	bool abort=false;
	bool running=false;

	/// <summary>
	/// Result of checkIfActive in detectGeneralUnitType; passed to tryConnectTarget and used to
	/// choose which menu items are shown and allowed.
	/// </summary>
	bool bootloaderIsActive=false;
	int j1939AdressOffset=0;

	BootloaderType bootloaderType=BootloaderType.PROGRAMMINGUNIT_OBTENIX;
	/// <summary>
	/// Starts as the base Bootloader from the constructor and is replaced by a type-specific
	/// subclass each time detectGeneralUnitType runs.
	/// </summary>
	Bootloader bootloader;


	static ProgrammingUnit(){
		chipCodeToString.Add('D',"MB90F497G");
		chipCodeToString.Add('E',"MB90F498");
		chipCodeToString.Add('F',"MB90F387");
		chipCodeToString.Add('G',"MB90F387");
		chipCodeToString.Add('H',"MB90F387");
		chipCodeToString.Add('I',"MB90F352S");
		chipCodeToString.Add('J',"MB90F387");
		chipCodeToString.Add('K',"MB90F352ES");
		chipCodeToString.Add('L',"TMS320F28035");
	}


	/// <summary>
	/// Sends nothing on the bus; getInfos must run before the type-specific bootloader and the
	/// labels are set.
	/// </summary>
	public ProgrammingUnit(CANBoard board, int node){
		InitializeComponent();
		this.board=board;
		this.node=node;
		bootloader=new Bootloader(board,node);
	}

	/// <summary>
	/// Disabling the strip blocks every bootloader action from the context menu.
	/// </summary>
	public void setExpertMode(bool expert){
		contextMenuStrip1.Enabled=expert;
	}

	public void controlPasswordField(bool value){
		lbPassword.Visible=value;
		tbPassword.Visible=value;
	}


	/// <summary>
	/// Derived from the second byte of object 0x3000 sub 1 by detectLorsavoBootloaderType.
	/// </summary>
	enum LorsavoBootloaderType{ Bootloader, UpdateLoader, Converter, Other }


	/// <summary>
	/// Calls updateToBootloader_blocking until it reports the wanted bootloader version or the
	/// abort flag is set, then downloads the firmware; download_blocking checks the aborter itself,
	/// so an aborted loop still ends with false. Example: a bootloader with version 10 and a wanted
	/// version of 12 gives UpdateLoader, then Bootloader, then true, if the device reports those
	/// types after each download. The first pass never uses block transfer; later passes use
	/// blFilesSupportBlockTransfer.
	/// </summary>
	bool startFullUpdate_blocking(string bootloader, string converter, string updateLoader, string firmware, bool blFilesSupportBlockTransfer, int wantedBootloaderVersion, Bootloader.ProgressAborter aborter){
		try{
			bool useBlockTransfer=false;
			bool done;
			do{
				done=updateToBootloader_blocking(bootloader, converter, updateLoader, useBlockTransfer, wantedBootloaderVersion, aborter);
				useBlockTransfer=blFilesSupportBlockTransfer;
			}while(!done && !aborter()); //no break anywhere

			if(download_blocking(firmware, blFilesSupportBlockTransfer, aborter)){
				return true;
			}else{
				return false;
			}
		}catch(Exception ex){
			Exception e=ex;
			Invoke((ThreadStart)delegate(){ lbState.Text=e.Message; });
			return false;
		}
	}

	/// <summary>
	/// Returns true only when the running bootloader already has wantedBootloaderVersion. Otherwise
	/// it downloads one intermediate image and returns false, so the caller tries again. Any step
	/// it cannot take is thrown as an exception. blProvider is used only for connecting; the
	/// downloads go through the bootloader field.
	/// </summary>
	bool updateToBootloader_blocking(string bootloader, string converter, string updateLoader, bool useBlockTransfer, int wantedBootloaderVersion, Bootloader.ProgressAborter aborter){
		Bootloader blProvider=new Bootloader(board, node);

		Invoke((ThreadStart)delegate(){ lbState.Text="Check Type ..."; });
		if(!blProvider.tryConnectTarget(bootloaderIsActive, tbPassword.Text)){
			throw new Exception("Can't Connect To Bootloader");
		}

		LorsavoBootloaderType blType=detectLorsavoBootloaderType();

		switch(blType){
		case LorsavoBootloaderType.Other:{
				throw new Exception("No Bootloader");
			}
		case LorsavoBootloaderType.Bootloader:{
				int currentBootloaderVersion=detectLorsavoBootloaderVersion();

				// Version 10 or higher gets the UpdateLoader. A version below 10 with a wanted
				// version of 10 or more gets the Converter, e.g. 8 to 12. Both below 10, e.g. 5 to
				// 8, is rejected.
				if(currentBootloaderVersion==wantedBootloaderVersion){
					return true;
				}else if(currentBootloaderVersion>=10){
					if(!download_blocking(updateLoader,useBlockTransfer,aborter)){
						throw new Exception("Error While Downloading UpdateLoader");
					}
					return false;
				}else if(wantedBootloaderVersion>=10){
					if(!download_blocking(converter,useBlockTransfer,aborter)){
						throw new Exception("Error While Downloading Converter");
					}
					return false;
				}else{
					throw new Exception("Bootloader Upgrades from Vx to Vy not Supported");
				}
			}
		case LorsavoBootloaderType.UpdateLoader:
		case LorsavoBootloaderType.Converter:{
				if(!download_blocking(bootloader,useBlockTransfer,aborter)){
					throw new Exception("Error While Downloader Bootloader");
				}
				return false;
			}
		default:{
				throw new Exception("Illegal Execution State");
			}
		}
	}


	/// <summary>
	/// Runs contact, type detection, erase, programming, firmware start and info refresh in that
	/// order. Each control update goes through Invoke because this runs on the worker thread. Any
	/// failed step, abort or exception gives false, and the reason is shown in lbState.
	/// </summary>
	bool download_blocking(string firmware, bool useBlockTransfer, Bootloader.ProgressAborter aborter){
		try{
			Invoke((ThreadStart)delegate(){ lbState.Text="Contacting ..."; });
			if(!bootloader.tryConnectTarget(bootloaderIsActive,tbPassword.Text)){
				Invoke((ThreadStart)delegate(){ lbState.Text="Problems while contacting"; });
				return false;
			}
			// Splits the node id into its low 7 bits and the rest; e.g. node 0x185 gives offset
			// 0x180 and node 5. The bootloader is then addressed by the 7-bit id until the offset
			// is added back; an offset left by Contact Bootloader is kept.
			j1939AdressOffset+=node-(node & 127);
			node-=j1939AdressOffset;
			Thread.Sleep(250);
			// Detection runs on the UI thread because it changes the password controls and
			// replaces the bootloader field; it addresses the already reduced node id.
			Invoke((ThreadStart)delegate(){ lbState.Text="Update Unit ..."; detectGeneralUnitType(); });
			if(aborter()){
				return false;
			}
			Thread.Sleep(500);


			Invoke((ThreadStart)delegate(){ lbState.Text="Erase Flash ..."; });
			if(!bootloader.eraseFlash()){
				Invoke((ThreadStart)delegate(){ lbState.Text="Problems while erease flash"; });
				return false;
			}
			Thread.Sleep(500);

			if(aborter()){
				return false;
			}
			Invoke((ThreadStart)delegate(){ lbState.Text="Programming ..."; });
			// Only the non-block path gets the aborter, so abort is not checked while block
			// programming runs. The progress fraction is scaled to the bar: 0.456 with Maximum 100
			// gives Value 45 and the text "Programming 45.6%".
			if(useBlockTransfer){
				if(!bootloader.downloadFirmwareByBlock(firmware, delegate(double state){ 
					Invoke((ThreadStart)delegate(){ progressBar1.Value=(int)(state*progressBar1.Maximum); lbState.Text="Programming "+(state*100).ToString("00.0")+"%"; });
				})){
					Invoke((ThreadStart)delegate(){ lbState.Text="Programming Problem "+bootloader.LastSpecificError; });
					return false;
				}
			}else{
				if(!bootloader.downloadFirmwareByExpited(firmware, delegate(double state){ 
					Invoke((ThreadStart)delegate(){ progressBar1.Value=(int)(state*progressBar1.Maximum); lbState.Text="Programming "+(state*100).ToString("00.0")+"%"; });
				}, aborter)){
					Invoke((ThreadStart)delegate(){ lbState.Text="Programming Problem "+bootloader.LastSpecificError; });
					return false;
				}
			}

			Thread.Sleep(300);
			Invoke((ThreadStart)delegate(){ lbState.Text="Start Firmware ..."; });
			bootloader.startFirmware();
			// Restores the full node id after the firmware starts; a step that returns or fails
			// earlier has it restored in finally.
			node+=j1939AdressOffset;
			j1939AdressOffset=0;
			Thread.Sleep(1000);
			// Runs after the node id is restored, so the labels show the unit at its full address.
			Invoke((ThreadStart)delegate(){ getInfos(); });

			return true;
		}catch(Exception ex){
			Exception e=ex;
			Invoke((ThreadStart)delegate(){ lbState.Text=e.Message; });
			return false;
		}finally{
			node+=j1939AdressOffset;
			j1939AdressOffset=0;
		}
	}


	/// <summary>
	/// Runs download_blocking on a new foreground thread; the caller learns the result only through
	/// notify, which runs on that thread.
	/// </summary>
	public void startProgress(FinishedNotify notify, string firmware, bool blockTransfer){
		abort=false;
		running=true;
		(new Thread(delegate(){
			bool result=download_blocking(firmware, blockTransfer, ()=>abort);
			running=false;
			notify(result,this);
		})).Start();
	}

	/// <summary>
	/// Only the OBTENIX bootloader type supports the multi-step bootloader upgrade.
	/// </summary>
	public void startFullDownload(FinishedNotify notify, string bootloader, string converter, string updateLoader, string firmware, bool blFilesSupportBlockTransfer, int wantedBootloaderVersion){
		// For other types it returns at once and calls notify with false on the caller's thread.
		if(bootloaderType!=BootloaderType.PROGRAMMINGUNIT_OBTENIX){
			MessageBox.Show("Complex Download not implementet for this Bootloader type");
			notify(false,this);
			return;
		}

		abort=false;
		running=true;

		(new Thread(delegate(){
			bool result=startFullUpdate_blocking(bootloader, converter, updateLoader, firmware, blFilesSupportBlockTransfer, wantedBootloaderVersion, ()=>abort);
			running=false;
			notify(result,this);
		})).Start();
	}

	public void abortProgress(){
		abort=true;
	}

	public bool isRunning(){
		return running;
	}

	public bool isChecked(){ return cbJob.Checked;}
	public void setChecked(bool state){ cbJob.Checked=state; }
	public void setState(string text){ lbState.Text =text; }
	public void appendState(string text){ lbState.Text+=text; }
	/// <summary>
	/// Must run on the UI thread. Detection comes first so that the bootloader object and active
	/// flag are current before the labels are read.
	/// </summary>
	public void getInfos(){
		detectGeneralUnitType();
		lbNode.Text = node.ToString();
		getAdditionalInformation();
	}
	public string getLbDevciceName(){ return lbDeviceName.Text; }
	public string getLbSWVersion(){ return lbSWVersion.Text; }
	public string getLbInfo(){ return lbInfo.Text; }
	public int getNodeId(){ return node; }

	/// <summary>
	/// Byte 0 must be 0x43. A second byte below 0x30 is a binary version, e.g. 0x08 gives 8. A
	/// digit byte is read with the next byte as two ASCII digits, e.g. '1','2' gives (1)*10+2 = 12.
	/// Any other byte throws.
	/// </summary>
	private int detectLorsavoBootloaderVersion(){
		SDO sdoAccessor=new SDO(board);
		SDOData sdoData=sdoAccessor.getData(node, 0x3000, 0x01);
		if(sdoData.data[0]!=0x43) throw new Exception("No Bootloader" );
		switch((char)sdoData.data[1]){
		case 'O': throw new Exception("No Bootloader");
		case 'U': throw new Exception("No Bootloader");
		default:{
				if(sdoData.data[1]<0x30){
					return sdoData.data[1];
				}else if(sdoData.data[1]<=0x39){
					return (sdoData.data[1]-0x30)*10+(sdoData.data[2]-0x30);
				}else{
					throw new Exception("No Bootloader");
				}
			}
		}
	}

	/// <summary>
	/// Same object as the version read; any second byte other than 'O' or 'U' counts as Bootloader,
	/// even values that detectLorsavoBootloaderVersion rejects.
	/// </summary>
	private LorsavoBootloaderType detectLorsavoBootloaderType(){
		SDO sdoAccessor=new SDO(board);
		SDOData sdoData=sdoAccessor.getData(node, 0x3000, 0x01);
		if(sdoData.data[0]!=0x43) return LorsavoBootloaderType.Other;
		switch((char)sdoData.data[1]){
		case 'O': return LorsavoBootloaderType.Converter;
		case 'U': return LorsavoBootloaderType.UpdateLoader;
		default: return LorsavoBootloaderType.Bootloader;
		}
	}


	/// <summary>
	/// Chooses the bootloader class from the device type in object 0x1000 and checks whether it is
	/// already active. If the CANopen read fails, a J1939 read is tried before falling back to the
	/// OBTENIX class. Types 0x193 and 0x195 keep the previous bootloaderType.
	/// </summary>
	public void detectGeneralUnitType(){
		SDO sdo=new SDO(board);
		try{
			// Masking keeps the low 9 bits, e.g. 0x00020192 becomes 0x192. Values not listed below
			// also leave bootloaderType as it was.
			uint devType=sdo.getData(node,0x1000,0x00).getInt();
			//remove unspecified flags
			devType&=0x1FF;
			Thread.Sleep(50);
			switch(devType){
			case 0x192: // OBTENIX
				bootloaderType=BootloaderType.PROGRAMMINGUNIT_OBTENIX;
				break;
			case 0x194:
			case 0x196:
			case 0x1A1:
				// A readable object 0x2200 marks STM32 CANopen. If it is missing, a device name of
				// "Boot" also marks it. If that name read throws, the type falls back to OBTENIX;
				// if the name differs, the previous type is kept.
				try{
					sdo.getData(node,0x2200,0x00);
					bootloaderType=BootloaderType.PROGRAMMINGUNIT_STM32_CANOpen;
				}catch(SDOException){
					try{
						if(sdo.getData(node,0x1008,0x00).getString()=="Boot"){
							bootloaderType=BootloaderType.PROGRAMMINGUNIT_STM32_CANOpen;
						}
					}catch{
						bootloaderType=BootloaderType.PROGRAMMINGUNIT_OBTENIX;
					}
				}
				break;
			case 0x19A:
				// 0x19A devices whose name in 0x1008 contains "GAM900S" get the safety bootloader;
				// all others get STM32 CANopen.
				if(sdo.getData(node,0x1008,0x00).getString().Contains("GAM900S")){
					bootloaderType=BootloaderType.PROGRAMMINGUNIT_GAM_Safety;
				}else{
					bootloaderType=BootloaderType.PROGRAMMINGUNIT_STM32_CANOpen;
				}
				break;
			case 0x193:
				break;
			case 0x195:
				break;
			}

		}catch(SDOException){
			// Reached only when the CANopen device-type read fails; the same 0x2200 probe over
			// J1939 selects the J1939 STM32 class.
			try{
				SDOoverJ1939 sdoJ=new SDOoverJ1939(board,0xEF00);
				sdoJ.getData(node,0x2200,0x00);
				bootloaderType=BootloaderType.PROGRAMMINGUNIT_STM32_J1939;
			}catch{
				bootloaderType=BootloaderType.PROGRAMMINGUNIT_OBTENIX;
			}
		}

		// Builds the matching subclass at the current node id and queries whether it is active.
		// The password field is shown only for the STM32 types while their bootloader is not yet
		// active.
		switch(bootloaderType){
		case BootloaderType.PROGRAMMINGUNIT_GAM_Safety:{
				bootloader=new BootloaderSafety(board,node);
				bootloaderIsActive=bootloader.checkIfActive();
				controlPasswordField(false);
				break;
			}
		case BootloaderType.PROGRAMMINGUNIT_STM32_CANOpen:{
				bootloader=new BootloaderStm32(board,node);
				bootloaderIsActive=bootloader.checkIfActive();
				controlPasswordField(!bootloaderIsActive);
				break;
			}
		case BootloaderType.PROGRAMMINGUNIT_STM32_J1939:{
				bootloader=new BootloaderStm32J1939(board,node);
				bootloaderIsActive=bootloader.checkIfActive();
				controlPasswordField(!bootloaderIsActive);
				break;
			}
		case BootloaderType.Other:
		case BootloaderType.PROGRAMMINGUNIT_OBTENIX:
		default:{
				bootloader=new BootloaderObtenix(board,node);
				bootloaderIsActive=bootloader.checkIfActive();
				controlPasswordField(false);
				break;
			}
		}
	}

	/// <summary>
	/// Tries three sources in order: the 0x3000 bootloader record, the standard CiA identity
	/// objects, and the same objects over J1939. The labels are reset to "-" first so that values
	/// from an earlier unit do not remain when reads fail. getInfos ignores the returned string.
	/// </summary>
	private string getAdditionalInformation(){
		SDO sdo=new SDO(board);

		lbDeviceName.Text="-";
		lbSWVersion.Text="-";
		lbRevision.Text="-";

		string info="";


		//try to read from bootloader.
		try{
			SDOData bootloaderCode=sdo.getData(node,0x3000,0x01);
			//Read control (hopefully Lorsavo Bootloader)
			if(bootloaderCode.data[0]!=0x43){
				// Throwing here sends control to the CiA identity branch below.
				throw new SDOException("Kein Echter Bootloader",false);
			}
			lbRevision.Text="-";
			switch( (char)bootloaderCode.data[1]){
			case 'O':
				info+="Converter\r\n";
				lbSWVersion.Text="Converter";
				break;
			case 'U':
				info+="UpdateLoader\r\n";
				lbSWVersion.Text="UpdateLoader";
				break;
			default:
				info+="Bootloader\r\n";
				break;
			}

			// 0x08 gives "V8" and '1','2' gives "V1.2". For 'O' or 'U' neither branch matches, so
			// the label keeps "Converter" or "UpdateLoader".
			if(bootloaderCode.data[1]<0x30){
				lbSWVersion.Text="V"+bootloaderCode.data[1];
			}else if(bootloaderCode.data[1]>=0x30 && bootloaderCode.data[1]<= 0x39){
				lbSWVersion.Text="V"+(char)bootloaderCode.data[1]+"."+(char)(bootloaderCode.data[2]);
			}


			// E.g. 'L' gives "TMS320F28035(L)", and an unlisted 'Z' gives "Device Z".
			if(chipCodeToString.ContainsKey((char)bootloaderCode.data[3])){
				lbDeviceName.Text=chipCodeToString[(char)bootloaderCode.data[3]]+"("+(char)bootloaderCode.data[3]+")";
			}else{
				lbDeviceName.Text = "Device "+(char)bootloaderCode.data[3];
			}
			info+="Vendor ID 0x"+sdo.getData(node,0x3000,0x05).getInt().ToString("X");
			info+=" / Product Code 0x"+sdo.getData(node,0x3000,0x06).getInt().ToString("X");
			info+=" / Hardware Version "+sdo.getData(node,0x3000,0x07).getString();
			lbInfo.Text=info;
		}catch(SDOException){
			//ok.. no bootloader
			//let's try the cia readings
			try{
				string devName=sdo.getData(node,0x1008,0x00).getString();
				lbDeviceName.Text=devName;
				long buildVersion=sdo.getData(node,0x1018,0x03).getInt();
				// Upper 16 bits are the major and lower 16 the minor, e.g. 0x00030010 gives Major
				// 3, Minor 16.
				lbRevision.Text="Major: "+(buildVersion>>16)+"\nMinor: "+(buildVersion & 0xFFFF);
				lbSWVersion.Text=sdo.getData(node,0x100A,0x00).getString();
				info+="Serial Number "+sdo.getData(node,0x1018,0x04).getInt();
				SDOData temp=sdo.getData(node,0x1000,0);
				// Low 16 bits are shown in decimal as the profile and the upper 16 in hex, e.g.
				// 0x00020192 gives "CiA402/0x2".
				info+=" / Devicetype CiA"+(temp.getInt() & 0xFFFF);
				info+="/0x"+((temp.getInt())>>16).ToString("X");
				info+=" / Hardware Version "+sdo.getData(node,0x1009,0x00).getString();
				info+=" / Vendor ID 0x"+sdo.getData(node,0x1018,0x01).getInt().ToString("X");
				info+=" / Product Code 0x"+sdo.getData(node,0x1018,0x02).getInt().ToString("X");
				lbInfo.Text=info;

			}catch(SDOException){
				// Any exception from the J1939 reads, not only SDOException, ends in the message
				// below.
				try{
					getAdditionalInfosJ1939();
				}catch{
					lbInfo.Text=" Problems on reading additional information";
				}
				
			}

		}
		return info;
	}

	/// <summary>
	/// Makes the same reads as the CiA branch but over J1939. Errors are not caught here, so the
	/// caller's catch handles them.
	/// </summary>
	private void getAdditionalInfosJ1939(){
		SDOoverJ1939 sdoJ=new SDOoverJ1939(board,0xEF00);
		string info="";

		//let's try the cia readings
		string devName=sdoJ.getData(node,0x1008,0x00).getString();
		lbDeviceName.Text=devName;
		long buildVersion=sdoJ.getData(node,0x1018,0x03).getInt();
		lbRevision.Text="Major: "+(buildVersion>>16)+"\nMinor: "+(buildVersion & 0xFFFF);
		lbSWVersion.Text=sdoJ.getData(node,0x100A,0x00).getString();
		info+="Serial Number "+sdoJ.getData(node,0x1018,0x04).getInt();
		SDOData temp=sdoJ.getData(node,0x1000,0);
		info+=" / Devicetype CiA"+(temp.getInt() & 0xFFFF);
		info+="/0x"+((temp.getInt())>>16).ToString("X");
		info+=" / Hardware Version "+sdoJ.getData(node,0x1009,0x00).getString();
		info+=" / Vendor ID 0x"+sdoJ.getData(node,0x1018,0x01).getInt().ToString("X");
		info+=" / Product Code 0x"+sdoJ.getData(node,0x1018,0x02).getInt().ToString("X");
		lbInfo.Text=info;

	}

	/// <summary>
	/// On success with a J1939 bootloader, the node is reduced to its low 7 bits so the following
	/// menu actions reach the bootloader. Start Firmware or a download adds the offset back. The
	/// refresh afterwards detects the type at the reduced id.
	/// </summary>
	private void contactToolStripMenuItem_Click(object sender, EventArgs e){
		if(bootloader.tryConnectTarget(bootloaderIsActive, tbPassword.Text)){
			if(bootloaderType==BootloaderType.PROGRAMMINGUNIT_STM32_J1939){
				j1939AdressOffset=node-(node & 127);
				node-=j1939AdressOffset;				
			}
		}else{
			MessageBox.Show("Problems on connecting Bootloader");
		}
		Thread.Sleep(100);
		getInfos();
	}

	private void eraseFlashToolStripMenuItem_Click(object sender, EventArgs e){
		if(!bootloader.eraseFlash()){
			MessageBox.Show("Problems on erasing flash");
		}
		Thread.Sleep(100);
		getInfos();
	}

	/// <summary>
	/// Uses a new base Bootloader rather than the type-specific field. "X04" pads the value to four
	/// hex digits, e.g. 0xAB becomes "00AB".
	/// </summary>
	private void getRemoteStoredChecksumToolStripMenuItem_Click(object sender, EventArgs e){
		if(bootloaderIsActive){
			try{
				Bootloader blProvider=new Bootloader(board,node);
				int checkSum=blProvider.getWritedChecksum();
				MessageBox.Show("Checksum stored on target: 0x"+checkSum.ToString("X04"));
			}catch(Exception){
				MessageBox.Show("Problems on reading stored cheksum");
			}
			getInfos();
		}else{
			MessageBox.Show("Contact Bootloader first");
		}
	}


	/// <summary>
	/// Goes through the type-specific bootloader field, unlike the stored-checksum item.
	/// </summary>
	private void getRemoteCalculatedChecksumToolStripMenuItem_Click(object sender, EventArgs e){
		if(bootloaderIsActive){
			try{
				int checkSum=bootloader.getRemoteCalculatedChecksum();
				MessageBox.Show("Checksum calculated on target: 0x"+checkSum.ToString("X04"));
			}catch(Exception){
				MessageBox.Show("Problems on reading calculated cheksum");
			}
			getInfos();
		}else{
			MessageBox.Show("Contact Bootloader first");
		}
	}

	private void setHardwareVersionToolStripMenuItem_Click(object sender, EventArgs e){
		if(bootloaderType==BootloaderType.PROGRAMMINGUNIT_OBTENIX){
			// The hardware version can be written only on OBTENIX devices; for other types this item
			// does nothing.
			InputQuery query=new InputQuery("Hardware Version (4 Char String)");
			if(query.ShowDialog()!=DialogResult.OK){
				return;
			}

			Bootloader blProvider=new Bootloader(board,node);
			if(!blProvider.programmHardwareVersion(query.getValue())){
				MessageBox.Show("Problems on writing Hardware Version");
			}
			getInfos();
		}
	}

	/// <summary>
	/// Restores the full node id as download_blocking does, then refreshes. Errors from the start
	/// are shown in lbState instead of a dialog.
	/// </summary>
	private void startFirmwareToolStripMenuItem_Click(object sender, EventArgs e){
		if(bootloaderIsActive){
			try{
				bootloader.startFirmware();
				node+=j1939AdressOffset;
				j1939AdressOffset=0;
				Thread.Sleep(500);
				getInfos();
			}catch(Exception ex){
				lbState.Text=ex.Message;
			}
		}else{
			MessageBox.Show("Firmware already running");
		}
	}

	private void updateInformationsToolStripMenuItem_Click(object sender, EventArgs e){
		getInfos();
	}

	/// <summary>
	/// The user chooses the file and the transfer mode; the modal ProgrammingForm works on a new
	/// base Bootloader, and any result other than OK is reported.
	/// </summary>
	private void sendMhxStripMenuItem_Click(object sender, EventArgs e){
		OpenFileDialog mhxFile=new OpenFileDialog();
		mhxFile.Filter="mhx-Files|*.mhx|All Files|*.*";
		if(mhxFile.ShowDialog()==DialogResult.OK){
			DialogResult useBtRes=MessageBox.Show("Do you want to use Block Transfer","Block Transfer",MessageBoxButtons.YesNo);

			Bootloader blProvider=new Bootloader(board,node);
			if(new ProgrammingForm(blProvider,mhxFile.FileName,useBtRes==DialogResult.Yes).ShowDialog()!=DialogResult.OK){
				MessageBox.Show("Problems on sending MHX file");
			}
			getInfos();
		}
	}

	/// <summary>
	/// Runs on every opening, so visibility follows the state left by the last getInfos. Items are
	/// looked up by the Name strings set in the designer, so renaming an item there requires
	/// changing these keys. Update Information and Get Unit Type are never hidden.
	/// </summary>
	private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e){

		// While the bootloader is inactive, only contact and the information items stay visible.
		// The hardware-version and MHX items are shown only for an active OBTENIX bootloader.
		if(!bootloaderIsActive){
			contextMenuStrip1.Items["contactToolStripMenuItem"].Visible = true;
			contextMenuStrip1.Items["startFirmwareToolStripMenuItem"].Visible = false;
			contextMenuStrip1.Items["eraseFlashToolStripMenuItem"].Visible = false;
			contextMenuStrip1.Items["getRemoteCalculatedChecksumToolStripMenuItem"].Visible = false;
			contextMenuStrip1.Items["getRemoteStoredChecksumToolStripMenuItem"].Visible = false;
			if(bootloaderType==BootloaderType.PROGRAMMINGUNIT_OBTENIX  ){
				contextMenuStrip1.Items["setHardwareVersionToolStripMenuItem"].Visible = false;
				contextMenuStrip1.Items["sendMhxStripMenuItem"].Visible = false;

			}else{
				contextMenuStrip1.Items["setHardwareVersionToolStripMenuItem"].Visible = false;
				contextMenuStrip1.Items["sendMhxStripMenuItem"].Visible = false;
			}
		}else{
			contextMenuStrip1.Items["contactToolStripMenuItem"].Visible = false;
			contextMenuStrip1.Items["startFirmwareToolStripMenuItem"].Visible = true;
			contextMenuStrip1.Items["eraseFlashToolStripMenuItem"].Visible = true;
			contextMenuStrip1.Items["getRemoteCalculatedChecksumToolStripMenuItem"].Visible = true;
			contextMenuStrip1.Items["getRemoteStoredChecksumToolStripMenuItem"].Visible = true;
			if(bootloaderType!=BootloaderType.PROGRAMMINGUNIT_OBTENIX){
				contextMenuStrip1.Items["setHardwareVersionToolStripMenuItem"].Visible = false;
				contextMenuStrip1.Items["sendMhxStripMenuItem"].Visible = false;
			}else{
				contextMenuStrip1.Items["setHardwareVersionToolStripMenuItem"].Visible = true;
				contextMenuStrip1.Items["sendMhxStripMenuItem"].Visible = true;
			}
		}
	}

	/// <summary>
	/// Shows the runtime class chosen by detectGeneralUnitType, or the base Bootloader if detection
	/// has not run.
	/// </summary>
	private void getUnitTypeToolStripMenuItem_Click(object sender, EventArgs e){
		MessageBox.Show(bootloader.GetType().ToString());
	}
}
}
