/*
 * Imports a trace text file into a CANOpenTracer. The selected tab picks the parser: a CSV
 * formatter, an old CANMaster formatter, or C# from the editor compiled at run time. Each line of
 * the chosen file is split by the formatter's delimiters and turned into a data, RTR or error
 * frame passed to tracer.addValue, and totals are written to textBox3. Editor sources can be saved
 * under the combo box name in the Formatters folder of the working directory and loaded back by
 * choosing them.
 */
using System;
using System.Windows.Forms;
using System.IO;
using CAN;

namespace CANOpenTracerName {
    public partial class FileFormatDialog : Form {

        private CANOpenTracer tracer;

        public FileFormatDialog(CANOpenTracer tracer) {
            InitializeComponent();
            this.tracer = tracer;
            // The default user formatter reads the layout that
            // CANOpenTracer.appendTracerFrameToWriter writes. For an error line "ts;0;e;0;Name",
            // split[2] is "e" and split[4] is the error name.
            string template =
@"using System;
using CAN;

namespace CANOpenTracerName {
    /// <summary>
    /// The Source File will be proceded line by line.
    /// Each line will be converted to CAN RAW Data by a FileFormater.
    /// 1) Preformating line by preFormatLine
    /// 2) The line ist splitted in to parts. getDelimiters() returns the delimiters
    /// 3) The Data from the line will be converted by the coresponding functions.
    /// 4) showFrame(...) decides if the line will be imported.
    /// </summary>
    public class UserDefinedFormatter : FileFormatter {
        public string preFormatLine(string line) {
            return line;
        }
        public char[] getDelimiters() {
            return new char[] { '\t',' ',',',';'};
        }
        public int getCOBID(string[] split) {
            return Convert.ToInt32(split[1], 16);
        }
        public bool getRTR(string[] split) {
            return split[2] == ""r"";
        }
        public int getLength(string[] split) {
            return Convert.ToInt32(split[3]);
        }
        public byte getData(string[] split, int nr) {
            return Convert.ToByte(split[4 + nr], 16);
        }
        public ulong getTimeStamp(string[] split) {
            return Convert.ToUInt64(split[0]);
        }
        public bool showFrame(int cobId, CANData frame, ulong timespamp) {
            return true;
        }
        public CANBoard.CanError getErrorType(string[] split) {
            if (split[2] != ""e"")
                return CANBoard.CanError.NoError;
            return (CANBoard.CanError)Enum.Parse(typeof(CANBoard.CanError), split[4]);
        }
    }
}";
            // The syntax file for highlighting is loaded from the application's start folder.
            this.codeEditor.Document.SyntaxFile = Application.StartupPath + Path.DirectorySeparatorChar + "CSharp.syn";
            codeEditor.Document.Text = template;
        }

        private void button1_Click(object sender, EventArgs e) {
            FileFormatter formater = null;
            // Indexes follow the tab order: 0 default, 1 old CANMaster, 2 user defined.
            switch (tabControl1.SelectedIndex) {
                case 0:
                    //Default CSV Formatter
                    formater = new CSVFormater();
                    break;
                case 1:
                    //Old CANMaster Format
                    formater = new OldCANMasterFormater();
                    break;
                case 2:
                    //User Defined Format
                    OtherComponents.ScriptCompiler<FileFormatter> compiler = new OtherComponents.ScriptCompiler<FileFormatter>(codeEditor.Document.Text);
                    // The editor text is compiled. On any error every message is listed and no
                    // file is read.
                    System.CodeDom.Compiler.CompilerResults results = compiler.CompileScript();
                    if (results.Errors.HasErrors) {
                        foreach (var res in results.Errors) {
                            textBox3.AppendText(res.ToString() + "\r\n");
                        }
                        textBox3.AppendText("Error while compiling\r\n");
                        return;
                    }
                    else
                        textBox3.AppendText("Compile OK\r\n");

                    formater = compiler.GetCompiledClass();
                    
                    break;
            }
            // Reached when no case matched or when compilation produced no class.
            if (formater == null) {
                textBox3.AppendText("No FileFormater found\r\n");
                return;
            }

            OpenFileDialog ofd = new OpenFileDialog();

            if (ofd.ShowDialog() != DialogResult.OK)
                return;


            TextReader tr = new StreamReader(ofd.FileName);
            textBox3.AppendText("Reading File...");
            //Read File
            string line;
            int countError = 0, countData = 0, countRTR = 0, totalLines = 0, ignoreInvalid=0 ;
            while ((line = tr.ReadLine()) != null) {
                // Any exception while handling a line counts it as ignored and moves on, so
                // malformed lines such as headers don't stop the import.
                try {
                    line = formater.preFormatLine(line);
                    string[] lineSplit = line.Split(formater.getDelimiters(), StringSplitOptions.RemoveEmptyEntries);
                    
                    // NoError marks a data or RTR line; any other value makes the line an error
                    // frame.
                    if (formater.getErrorType(lineSplit) == CAN.CANBoard.CanError.NoError) {//Data

                        int cobId = formater.getCOBID(lineSplit);
                        bool rtr = formater.getRTR(lineSplit);
                        int len = formater.getLength(lineSplit);

                        CAN.CANFrame data = new CAN.CANFrame();
                        data.length = len;
                        data.rtr = rtr;

                        // RTR frames carry no payload, so only the length is kept.
                        if (!data.rtr) {//This is no Error or RTRFrame
                            for (int i = 0; i < data.length; i++) {
                                data.data[i] = formater.getData(lineSplit, i);
                            }
                        }

                        ulong ts = formater.getTimeStamp(lineSplit);
                        

                        // Frames rejected by showFrame are added to no frame counter but still
                        // count in totalLines.
                        if (formater.showFrame(cobId, data, ts) == true) {
                            data.cobId = cobId;
                            data.timestamp = formater.getTimeStamp(lineSplit);
                            tracer.addValue(data);
                            if (data.rtr) countRTR++;
                            else countData++;
                        }

                    }
                    else {//Error
                        // The formatter is asked again for the error type and timestamp of this
                        // line.
                        tracer.addValue(new CANOpenTracer.CANErrorFrame(formater.getErrorType(lineSplit),formater.getTimeStamp(lineSplit)));
                        countError++;
                    }
                    totalLines++; 
                }
                    
                catch (Exception) {
//invalid Text Line - this happens
                      ignoreInvalid++;
                }
            }
            tr.Close();
            textBox3.AppendText(" DONE\r\n");
            // totalLines counts only lines that parsed without an exception.
            textBox3.AppendText("  " + totalLines + " Lines Read / " + ignoreInvalid + " Lines Ignored\r\n");
            textBox3.AppendText(countData + " Data-Frames added\r\n");
            textBox3.AppendText(countRTR + " RTR-Frames added\r\n");
            textBox3.AppendText(countError + " Error-Frames added\r\n");
        }

        private void button2_Click_1(object sender, EventArgs e) {
            this.Close();
        }

        private void button3_Click(object sender, EventArgs e) {
            // Writes the editor text to "<name>.formatter.txt", replacing any file of that name,
            // then refreshes the list.
            StreamWriter writer=File.CreateText(CAN.WorkingDir.Path + "Formatters" + Path.DirectorySeparatorChar + comboBox1.Text + ".formatter.txt");
            writer.Write(codeEditor.Document.Text);
            writer.Close();
            updateFileFormatterList();
        }

        private void updateFileFormatterList() {
            comboBox1.Items.Clear();
            string[] files = Directory.GetFiles(CAN.WorkingDir.Path + "Formatters", "*.formatter.txt");
            foreach (string file in files) {
                // Stripping the extension twice turns "abc.formatter.txt" into "abc".
                comboBox1.Items.Add(Path.GetFileNameWithoutExtension( Path.GetFileNameWithoutExtension(file)));
            }
        }

        private void FileFormatDialog_Load(object sender, EventArgs e) {
            updateFileFormatterList();
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e) {
            // Picking a name replaces the editor text with that saved source. The same combo text
            // names the file on the next save.
            codeEditor.Document.Text = File.ReadAllText(CAN.WorkingDir.Path + "Formatters" + Path.DirectorySeparatorChar + comboBox1.Text + ".formatter.txt");
        }


    }
}
