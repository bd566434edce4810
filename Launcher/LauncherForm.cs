using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CAN;

namespace Launcher
{
    /// <summary>
    /// Lists every IToolInformation of the assemblies in the startup folder, highest priority
    /// first. Choosing an entry that is an IToolFactory creates that tool on the board and shows it.
    /// </summary>
    public class LauncherForm : Form
    {
        private CANBoard board;
        private ListView lvTools;
        private List<ITool> openedTools = new List<ITool>();

        public LauncherForm(CANBoard board, string folder)
        {
            this.board = board;
            lvTools = new ListView();
            lvTools.Dock = DockStyle.Fill;
            lvTools.View = View.Details;
            lvTools.FullRowSelect = true;
            lvTools.MultiSelect = false;
            lvTools.Columns.Add("Tool", 260);
            lvTools.Columns.Add("Version", 100);
            foreach (IToolInformation info in getTools(folder))
            {
                ListViewItem item = new ListViewItem(new string[] { info.getName(), info.GetType().Assembly.GetName().Version.ToString() });
                item.Tag = info;
                lvTools.Items.Add(item);
            }
            lvTools.ItemActivate += new EventHandler(lvTools_ItemActivate);
            Controls.Add(lvTools);
            ClientSize = new System.Drawing.Size(380, 260);
            Text = "Launcher - " + board.getBoardDescription();
            FormClosed += new FormClosedEventHandler(LauncherForm_FormClosed);
        }

        /// <summary>
        /// Loads every .dll and .exe in the folder (the startup folder), as SelectBoxDialog.getBoards does for
        /// drivers, and makes an instance of each IToolInformation type with a parameterless
        /// constructor. A file or type that fails is logged and skipped.
        /// </summary>
        public static List<IToolInformation> getTools(string folder)
        {
            List<IToolInformation> tools = new List<IToolInformation>();
            List<string> files = new List<string>();
            files.AddRange(System.IO.Directory.GetFiles(folder, "*.dll"));
            files.AddRange(System.IO.Directory.GetFiles(folder, "*.exe"));
            foreach (string file in files)
            {
                try
                {
                    System.Reflection.Assembly a = System.Reflection.Assembly.LoadFile(file);
                    foreach (Type t in a.GetTypes())
                    {
                        if (typeof(IToolInformation).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(new Type[0]) != null)
                        {
                            try
                            {
                                tools.Add((IToolInformation)Activator.CreateInstance(t));
                            }
                            catch (Exception)
                            {
                                Console.WriteLine("Problems with tool " + t);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("Skipped " + file + ": " + e.Message);
                }
            }
            tools.Sort(delegate(IToolInformation a, IToolInformation b) { return b.getPriority().CompareTo(a.getPriority()); });
            return tools;
        }

        private void lvTools_ItemActivate(object sender, EventArgs e)
        {
            IToolFactory factory = lvTools.SelectedItems[0].Tag as IToolFactory;
            if (factory == null)
            {
                return;
            }
            try
            {
                ITool tool = factory.create(board);
                openedTools.Add(tool);
                tool.Show();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                MessageBox.Show(ex.Message, "Launcher");
            }
        }

        private void LauncherForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            foreach (ITool tool in openedTools)
            {
                try
                {
                    tool.Close();
                }
                catch (Exception ex)
                {
                    // A tool the user closed already may refuse a second close.
                    Console.WriteLine(ex.Message);
                }
            }
            // Windows a tool opened itself without an owner (CANMaster's tracer) have no message
            // loop once the launcher's ends, so they are closed too.
            foreach (Form form in new List<Form>(System.Linq.Enumerable.Cast<Form>(Application.OpenForms)))
            {
                if (form != this)
                {
                    form.Close();
                }
            }
        }
    }
}
