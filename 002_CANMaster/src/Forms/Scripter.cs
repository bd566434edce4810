using System;
using System.Windows.Forms;
using CAN.CANOpen;
using CAN.Tools;
using TestEnvironment;

namespace CANMaster.Forms
{
    /// <summary>
    /// Scripter control
    /// </summary>
    public class Scripter : Button, IPosition, ITitle, IFile, ICyclic, IDescription, IConfiguration
    {
        /// <summary>
        /// The node
        /// </summary>
        private Node node;
        /// <summary>
        /// The timer
        /// </summary>
        private Timer timer;

        /// <summary>
        /// Gets or sets the test file.
        /// </summary>
        private string testFile;
        /// <summary>
        /// The loaded test module.
        /// </summary>
        private MemoryLoadedTestModule loadedTestModule;
        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        private string title;
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        private string description;
        private ToolTip buttoninfo = new ToolTip();
        private ToolTip runinfo = new ToolTip();
        private int interval;

        /// <summary>
        /// Initializes a new instance of the <see cref="Scripter"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public Scripter(Node node)
        {
            this.node = node;
            
            this.Size = new System.Drawing.Size(100, 30);
            this.Text = "No Title";
            this.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Click += new EventHandler(Scripter_Click);
            timer = new Timer();
            timer.Enabled = false;
            interval = 0;
            timer.Tick += new EventHandler(timer_Tick);
            buttoninfo.SetToolTip(this, this.description);
            buttoninfo.ShowAlways = true;
            buttoninfo.IsBalloon = true;
        }

        /// <summary>
        /// Handles the Tick event of the timer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // The timer is stopped while the script runs so a slow run cannot start a second
                // tick on top of it. It is enabled again only after a successful run, so the first
                // failing run leaves the cycle stopped.
                timer.Enabled = false;
                if (runScript() == false)  // error occured
                {
                    timer.Enabled = false;
                    this.Text = title + " (Stopped)";
                }
                else
                {
                    timer.Enabled = true;
                }

            }
            catch(Exception exep)
            {
                // An exception from the run leaves the timer disabled, as a failed run does.
                Console.WriteLine(exep.Message);
                this.Text = title + " (Stopped)";
            }
        }

        /// <summary>
        /// Compiles the script.
        /// </summary>
        /// <returns>True if all ok</returns>
        private bool compileScript()
        {
            try
            {
                // Loading and compiling are separate steps. A load failure returns before any
                // submodule is visited, and loadedTestModule then keeps the object from the failed
                // attempt, which is null only if no module had been loaded before.
                loadedTestModule = new MemoryLoadedTestModule(testFile);
            }
            catch(Exception ex)
            {
                MessageBox.Show("Error On Loading Test Structure. (" + ex.Message + ")");
                return false;
            }
            try
            {
                // travers returns true as soon as a visitor returns true. Here true means a
                // compile error was already shown to the user, so compileScript reports failure.
                if (loadedTestModule.travers(delegate(MemoryLoadedTestModule module, SubModuleItem sub, int level)
                {
                    System.CodeDom.Compiler.CompilerResults results = null;
                    try
                    {
                        results = ((TestModule)module).preCompile(System.IO.Path.GetDirectoryName(Application.ExecutablePath), Application.ExecutablePath);
                    }
                    catch(CompilationException cexep)
                    {
                        results = cexep.results;
                        MessageBox.Show("Error On Compiling Test Structure. (" + string.Join("\r\n", System.Linq.Enumerable.Cast<System.CodeDom.Compiler.CompilerError>(results.Errors)) + ")");
                        return true;
                    }
                    catch(ModuleLoadException)
                    {
                        MessageBox.Show("Error On Compiling Test Structure. (No IUserTest implementation)");
                        return true;
                    }
                    return false;
                }, new SubModuleItem(new FileName(loadedTestModule.PathToSource))) == true) // true means abort -> error
                {
                    loadedTestModule = null;
                    return false;
                }
            }
            catch(Exception exep)
            {
                MessageBox.Show("Error On Compiling Test Structure. (" + exep.Message + ")");
                // After any error the module is cleared so the next click tries loading and
                // compiling again.
                loadedTestModule = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Executes the script.
        /// </summary>
        /// <returns>True on successfull execution, else error occured</returns>
        private bool runScript()
        {
            System.IO.StringWriter writer = new System.IO.StringWriter();
            
            // The global variables are reset on every run, then the node id, the baud rate in
            // kBaud, and each sibling field value are published as inputs.
            GlobalVariables.restore();

            GlobalVariables.set("nodeId", node.id.ToString());
            GlobalVariables.set("baudrate", node.board.getCurrentBaudrate().getRateInKBaud().ToString());

            // Parent must be set; the sibling controls that carry both SDO configuration and
            // user-entered values serve as the script's input and output fields.
            foreach (Control control in Parent.Controls)
            {
                if (typeof(IUserEnterValues).IsAssignableFrom(control.GetType()) && typeof(ISDOConfiguration).IsAssignableFrom(control.GetType()))
                {
                    IUserEnterValues uservalues = (IUserEnterValues)control;
                    ISDOConfiguration sdoconfig = (ISDOConfiguration)control;

                    SDOData val = uservalues.getUserEnteredData();

                    if (val != null)
                    {
                        // The key format is obj_0x{index, four hex digits}_0x{subindex, two hex
                        // digits}; for example, index 0x6040 with subindex 1 becomes
                        // "obj_0x6040_0x01". Fields whose value is null are skipped.
                        GlobalVariables.set("obj_0x" + sdoconfig.getIndex().ToString("X04") + "_0x" + sdoconfig.getSubIndex().ToString("X02"), val.getRawString());
                    }
                }
            }
            SDO sdo = new SDO(this.node.board);
            int errors = 0;

            loadedTestModule.travers(delegate(MemoryLoadedTestModule subMod, SubModuleItem add, int level)
            {
                int iter = subMod.execute(writer, node.board, sdo, new System.Threading.AutoResetEvent(false));
                errors += iter;
                // An error in a submodule stops the remaining submodules unless that item allows
                // its siblings to run after an error. The error counts of all submodules that did
                // run are added together.
                if (iter > 0 && false == add.ExecuteSieblingsOnError)
                {
                    return true; // error occured so abort the hole script
                }
                return false;
            }, new SubModuleItem(new FileName(loadedTestModule.PathToSource)));

            if (errors == 0)
            {
                this.BackColor = System.Drawing.Color.LightGreen;
            }
            else
            {
                this.BackColor = System.Drawing.Color.LightSalmon;
            }


            // The green or salmon result color is reset to transparent after 500 ms by a
            // background thread that marshals the change back to the UI thread with Invoke.
            // Exceptions from Invoke are swallowed.
            new System.Threading.Thread(new System.Threading.ThreadStart(delegate()
            {
                System.Threading.Thread.Sleep(500);
                try
                {
                    this.Invoke(new System.Threading.ThreadStart(delegate()
                        {
                            this.BackColor = System.Drawing.Color.Transparent;
                        }));
                }
                catch(Exception)
                { }

            })).Start();
            // The text the scripts wrote is shown as the button's tooltip. Every run sets it on
            // the same ToolTip.
            ToolTip tooltip = runinfo;
            tooltip.AutoPopDelay = 30000;
            tooltip.InitialDelay = 2000;
            tooltip.SetToolTip(this, writer.ToString());

            foreach (Control control in Parent.Controls)
            {
                if (typeof(IUserEnterValues).IsAssignableFrom(control.GetType()) && typeof(ISDOConfiguration).IsAssignableFrom(control.GetType()))
                {
                    IUserEnterValues uservalues = (IUserEnterValues)control;
                    ISDOConfiguration sdoconfig = (ISDOConfiguration)control;

                    // Outputs come back through keys in the same form with a new_ prefix. Only
                    // fields that have such a variable are overwritten, and this happens even when
                    // the run had errors.
                    string max = GlobalVariables.get("new_obj_0x" + sdoconfig.getIndex().ToString("X04") + "_0x" + sdoconfig.getSubIndex().ToString("X02"));
                    if (max != null)
                    {
                        uservalues.setUserEnteredData(new SDOData(max));
                    }

                }
            }
            return errors == 0;
        }

        /// <summary>
        /// Handles the Click event of the Scripter control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Scripter_Click(object sender, EventArgs e)
        {
            // A positive interval makes the click toggle the cyclic timer, with the module
            // compiled on first use or after its file changed. Otherwise a click compiles if
            // needed and then runs the script once.
            if (interval > 0)
            {
                if (timer.Enabled == false)
                {
                    if (loadedTestModule == null || !loadedTestModule.isUpToDate())
                    {
                        if (compileScript() == false)
                            return;
                    }
                    timer.Interval = interval;
                    timer.Enabled = true;
                    this.Text = title + " (Running)";
                }
                else
                {
                    timer.Enabled = false;
                    this.Text = title + " (Stopped)";
                }
                return;
            }
            if(loadedTestModule == null || !loadedTestModule.isUpToDate())
            {
                if (compileScript() == false)
                    return;
            }
            this.runScript();
            
        }

        
        #region IPosition Members

        /// <summary>
        /// Gets the bounds.
        /// </summary>
        /// <returns>the bounds</returns>
        public System.Drawing.Rectangle getBounds()
        {
            return Bounds;
        }
        /// <summary>
        /// Sets the bounds.
        /// </summary>
        /// <param name="bounds">the bounds</param>
        public void setBounds(System.Drawing.Rectangle bounds)
        {
            Bounds = bounds;
        }
        /// <summary>
        /// Gets the anchors.
        /// </summary>
        /// <returns>the anchors</returns>
        public AnchorStyles getAnchors()
        {
            return this.Anchor;
        }
        /// <summary>
        /// Sets the anchors.
        /// </summary>
        /// <param name="anchor">The anchor.</param>
        public void setAnchors(AnchorStyles anchor)
        {
            Anchor = anchor;
        }

        #endregion

        #region ITitle Members
        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <returns>the title</returns>
        public string getTitle()
        {
            return title;
        }
        /// <summary>
        /// Sets the title.
        /// </summary>
        /// <param name="title">The title.</param>
        public void setTitle(string title)
        {
            this.title = title;
            // Changing the title or the description resets the cycle time to 0, so the button
            // stops cycling and becomes a single-shot button.
            this.setCycleTime(0);
        }

        /// <summary>
        /// Title interface function.
        /// </summary>
        /// <returns>false</returns>
        public bool isMultiline()
        {
            return false;
        }

        #endregion

        #region IFile Members

        /// <summary>
        /// Gets the file.
        /// </summary>
        /// <returns>the file</returns>
        public string getFile()
        {
            return testFile;
        }

        /// <summary>
        /// Sets the file.
        /// </summary>
        /// <param name="file">The file.</param>
        public void setFile(string file)
        {
            testFile = file; 
            // Clearing the module forces a fresh load and compile from the new file on the next
            // click.
            loadedTestModule = null;
        }

        /// <summary>
        /// Gets the file filter.
        /// </summary>
        /// <returns>a string with a filefilter.</returns>
        public string getFileFilter()
        {
            return "TestFile (*.xmlTest)|*.xmlTest";
        }
        #endregion

        #region ICyclic Members

        /// <summary>
        /// Gets a value indicating whether this instance is cyclic.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is cyclic; otherwise, <c>false</c>.
        /// </value>
        public bool isCyclic()
        {
            return interval > 0;
        }
        /// <summary>
        /// Gets the cycle time.
        /// </summary>
        /// <returns>cycle time in ms</returns>
        public int getCycleTime()
        {
            return interval;
        }
        /// <summary>
        /// Sets the cycle time.
        /// </summary>
        /// <param name="time">cycle time in ms.</param>
        public void setCycleTime(int time)
        {
            interval = time;
            // Any change to the cycle time stops a running timer. A positive value shows
            // "(Stopped)" so that cyclic buttons can be told apart from single-shot ones.
            timer.Enabled = false;
            if(interval > 0)
            {
                this.Text = title + " (Stopped)";
                
            }
            else
            {
                this.Text = title;
            }
            
            
        }

        #endregion

        #region IDescription Members

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <returns>description text</returns>
        public string getDescription()
        {
            return description;
        }

        /// <summary>
        /// Sets the description.
        /// </summary>
        /// <param name="title">The description.</param>
        public void setDescription(string title)
        {
            description = title;
            buttoninfo.SetToolTip(this, this.description);
            this.setCycleTime(0);
        }
        #endregion
    }

    

    /// <summary>
    /// Scripter Factory
    /// </summary>
    public class ScripterFactory : AbstractObjectFactory
    {
        /// <summary>
        /// Gets the XML name.
        /// </summary>
        /// <returns>The xml node name.</returns>
        public override string getXmlNodeName()
        {

            return "Scripter";
        }
        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <returns>The description.</returns>
        public override string getDescription()
        {
            return "Executes A Script";
        }
        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <returns>The title</returns>
        public override string getTitle()
        {
            return "Script Button";
        }
        /// <summary>
        /// Gets the name of the group.
        /// </summary>
        /// <returns>The name of the factory group.</returns> 
        public override string getGroupName()
        {
            return "Extras";
        }
        /// <summary>
        /// Creates the object.
        /// </summary>
        /// <returns>The control as an object.</returns>
        public override Control createObject(Node node, ObjectDirectory od)
        {
            return new Scripter(node);
        }
        /// <summary>
        /// Determines whether the specified control is the same type as this.
        /// </summary>
        /// <returns>True the object is the same type</returns>
        public override bool isMyType(Control control)
        {
            // An exact type comparison is used, so subclasses of Scripter are not claimed by this
            // factory.
            return typeof(Scripter).Equals(control.GetType());
        }

    }
}
