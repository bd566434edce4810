using System;
using System.Collections.Generic;
using System.Xml;
using System.CodeDom.Compiler;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Reflection;
using UserTestModules;
using CAN;
using CAN.CANOpen;
using System.Threading;
using Microsoft.CSharp;
using System.IO;
using CAN.Tools;

namespace TestEnvironment
{
    /// <summary>
    /// Modul, das getestet werden soll.
    /// </summary>
    public class TestModule
    {
        /// <summary>
        /// The names are written to and read from the XML "type" attribute verbatim, so renaming a
        /// member breaks existing module files.
        /// </summary>
        public enum EnCodeType { fullCode, partitialCode };

        /// <summary>
        /// Konstanten für die XML-Nodes
        /// </summary>
        private const String ROOT_NAME = "testmodule";
        private const String TITLE_NAME = "title";
        private const String COMMENT_NAME = "comment";
        private const String DESCRIPTION_NAME = "description";
        private const String HISTORY_NAME = "history";
        private const String POSTCONDITIONS_NAME = "postconditions";
        private const String PRECONDITIONS_NAME = "preconditions";
        private const String CODE_NAME = "code";
        private const String CODETYPE_ATTRIBUTE = "type";
        private const String CHILDREN_NAME = "subtests";
        private const String CHILD_NAME = "test";
        private const String FILES_NAME = "files";
        private const String FILE_NAME = "file";
        private const String DLLS_NAME = "dlls";
        private const String DLL_NAME = "dll";

        /// <summary>
        /// Daten dieses TestModules
        /// </summary>
        private String code;
        private EnCodeType codeType;
        private String title;
        private String comment;
        private String preConditions;
        private String postConditions;
        private String description;
        private String history;
        private List<SubModuleItem> subtests;
        private List<FileName> referencedFiles;
        private List<FileName> referencedDlls;
        /// <summary>
        /// Non-null only after a successful preCompile; Code and CodeType setters clear it so a
        /// changed module must be compiled again.
        /// </summary>
        protected IUserTest testClass;

        /// <summary>
        /// Das Default Code-Template für das ausführbar machen des Codes
        /// </summary>
        static TestModule()
        {
            // The template stops inside the body of execute(); partial code is pasted directly
            // after it, so it must be method-body statements that end with a return of an int.
            Preferences.inst().registerDefaultValue("codeBefore", "using System;\r\nusing System.Threading;\r\nusing System.Text;\r\nusing System.IO;\r\nusing CAN;\r\nusing CAN.CANOpen;\r\nusing TestEnvironment;\r\nusing System.Collections.Generic;\r\n\r\nnamespace UserTestModules{\r\n    public class UserTest : IUserTest{\r\n\r\n        /// <summary>\r\n        /// Konstruktor. Wird beim Laden aufgerufen\r\n        /// </summary>\r\n        public UserTest() {      \r\n        }\r\n        \r\n        private TextWriter logging;\r\n        private CANBoard board;\r\n        private SDO sdo;\r\n        private EventWaitHandle updateState;\r\n        \r\n        /// <summary>\r\n        /// Wird zur Intialisierung aufgerufen\r\n        /// </summary>\r\n        /// <param name=\"logging\">Ein Textwritter der zum Loggen von Informationen, Fehlern etc.\r\n        /// verwendet werden kann</param>\r\n        /// <param name=\"board\">CANBoard das verwendet wird</param>\r\n        /// <param name=\"sdo\">SDO Service</param>\r\n        /// <param name=\"updateState\">Kann bei einer Änderung des Status getriggert werden.</param>\r\n        public void init(TextWriter logging,CANBoard board,SDO sdo,EventWaitHandle updateState) {\r\n            this.logging = logging;\r\n            this.board = board;\r\n            this.sdo = sdo;\r\n            this.updateState = updateState;\r\n            terminated = false;\r\n        }\r\n        /// <summary>\r\n        /// Wird aufgerufen, um das Modul zu schliessen\r\n        /// </summary>\r\n        public void close() {\r\n\r\n        }        \r\n\r\n\r\n        // Signalisiert, wenn der Test abgebrochen werden soll.\r\n        private bool terminated = false;        \r\n\r\n        /// <summary>\r\n        /// Wird aufgerufen, wenn der Benutzer den Testvorgang abbrechen möchte,\r\n        /// </summary>\r\n        public void terminate() {\r\n            terminated = true;\r\n        }\r\n        \r\n        \r\n        private string readableState =\"\";\r\n        private Object readableStateLock = new Object();\r\n \r\n        /// <summary>\r\n        /// Gibt einen Lesbaren Zustand des Modules zurück\r\n        /// </summary>\r\n        /// <returns>Anzahl Fehler bei der Ausführung</returns>\r\n        public string getReadableState() {\r\n            lock(readableStateLock)\r\n                return readableState;\r\n        }\r\n\r\n        /// <summary>\r\n        /// Setzt den lesbaren Zustand des Modules. Triggert ebenfalls den Event\r\n        /// </summary>\r\n        /// <returns>Anzahl Fehler bei der Ausführung</returns>\r\n        private void setReadableState(string value) {\r\n            lock(readableStateLock)\r\n                readableState = value;\r\n            updateState.Set();\r\n        }\r\n\r\n        /// <summary>\r\n        /// Wird zur Ausführung des Tests aufgerufen\r\n        /// </summary>\r\n        /// <returns>Anzahl Fehler bei der Ausführung</returns>\r\n        public int execute() {\r\n");
            // Closes the execute method, the class and the namespace opened by codeBefore, three
            // braces in total.
            Preferences.inst().registerDefaultValue("codeAfter", "\r\n        }\r\n    }\r\n}");
            // Comma-separated lists read back through getValuesFromCSVKey in preCompile.
            Preferences.inst().registerDefaultValue("referencedSystemAssemblies", "System.Windows.Forms.dll,System.dll");
            // These names are resolved relative to the userPath given to preCompile, not the
            // system path.
            Preferences.inst().registerDefaultValue("referencedUserAssemblies", "CANOpenLibrary.dll,TestEnvironmentLibrary.dll");
            Preferences.inst().registerDefaultValue("embeddedResources", "");
        }

        /// <summary>
        /// Gibt zurück, ob dieses TestModule
        /// erfolgreich kompiliert wurde.
        /// </summary>
        /// <returns></returns>
        public bool isCompiled()
        {
            return testClass != null;
        }

        /// <summary>
        /// SET / GET - Methoden für das ModuleCode
        /// </summary>
        public String Code
        {
            get { return code; }
            set
            {
                // Changing the source invalidates the compiled instance, so isCompiled returns
                // false until preCompile runs again.
                testClass = null;
                code = value;
            }
        }

        /// <summary>
        /// SET / GET - Methoden für den Titel des Moduls
        /// </summary>
        public String Title
        {
            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// SET / GET - Methoden für den Änderungsverlauf des Moduls
        /// </summary>
        public String History
        {
            get { return history; }
            set { history = value; }
        }

        /// <summary>
        /// SET / GET - Methoden für die Beschreibung des Moduls
        /// </summary>
        public String Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// SET / GET - Methoden für die Bemerkungen des Moduls
        /// </summary>
        public String Comment
        {
            get { return comment; }
            set { comment = value; }
        }

        /// <summary>
        /// SET / GET - Methoden für die Vorbedingungen des Moduls
        /// </summary>
        public String PreConditions
        {
            get { return preConditions; }
            set { preConditions = value; }
        }

        /// <summary>
        /// SET / GET - Methoden für die Nachbedingungen des Moduls
        /// </summary>
        public String PostConditions
        {
            get { return postConditions; }
            set { postConditions = value; }
        }

        /// <summary>
        /// SET / GET - Methoden für die Art der Übergabe des Codes.
        /// fullCode: Ist der gesamte Modulcode
        /// partitialCode: Ist nur ein Teil des gesamten Modulcodes.
        /// </summary>
        public EnCodeType CodeType
        {
            get { return codeType; }
            set
            {
                // Switching between full and partial code changes the compiled text, so the old
                // instance is dropped as well.
                testClass = null;
                codeType = value;
            }
        }

        /// <summary>
        /// GET - Methode für die Liste der aufgerufenen Testmodule
        /// </summary>
        public List<SubModuleItem> Subtests
        {
            get { return subtests; }
        }

        /// <summary>
        /// GET - Methode für die Liste der referenzierten Dateien
        /// </summary>
        public List<FileName> ReferencedFiles
        {
            get { return referencedFiles; }
        }

        /// <summary>
        /// GET - Methode für die Liste der referenzierten DLLs
        /// </summary>
        public List<FileName> ReferencedDlls
        {
            get { return referencedDlls; }
        }

        /// <summary>
        /// Standardkonstruktor für das Testmodul
        /// </summary>
        public TestModule()
        {
            codeType = EnCodeType.partitialCode;
            subtests = new List<SubModuleItem>();
            referencedFiles = new List<FileName>();
            referencedDlls = new List<FileName>();
            // A new module compiles as a partial body that reports zero errors.
            code = "return 0;";
        }

        /// <summary>
        /// Speichert das Modul als XML-Datei unter dem angegebenen Namen
        /// </summary>
        /// <param name="file">Dateiname, unter dem gespeichert wird</param>
        public void saveToFile(String file)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root;
            XmlElement elem;
            XmlAttribute attr;

            root = doc.CreateElement(ROOT_NAME);
            doc.AppendChild(root);

            elem = doc.CreateElement(TITLE_NAME);
            elem.InnerText = title;
            root.AppendChild(elem);

            elem = doc.CreateElement(DESCRIPTION_NAME);
            elem.InnerText = description;
            root.AppendChild(elem);

            elem = doc.CreateElement(COMMENT_NAME);
            elem.InnerText = comment;
            root.AppendChild(elem);

            elem = doc.CreateElement(HISTORY_NAME);
            elem.InnerText = history;
            root.AppendChild(elem);

            elem = doc.CreateElement(POSTCONDITIONS_NAME);
            elem.InnerText = postConditions;
            root.AppendChild(elem);

            elem = doc.CreateElement(PRECONDITIONS_NAME);
            elem.InnerText = preConditions;
            root.AppendChild(elem);

            elem = doc.CreateElement(CODE_NAME);
            attr = doc.CreateAttribute(CODETYPE_ATTRIBUTE);
            // Any other enum value would leave the attribute empty, and loadFromFile rejects an
            // empty value.
            switch (codeType)
            {
                case EnCodeType.fullCode:
                    attr.Value = "fullCode";
                    break;
                case EnCodeType.partitialCode:
                    attr.Value = "partitialCode";
                    break;
            }
            elem.InnerText = code;
            elem.Attributes.Append(attr);
            root.AppendChild(elem);

            XmlElement additionalTags;

            //Testmodule, die nacheinander aufgerufen werden.
            additionalTags = doc.CreateElement(CHILDREN_NAME);
            root.AppendChild(additionalTags);
            foreach (SubModuleItem item in subtests)
            {
                elem = doc.CreateElement(CHILD_NAME);
                // The module's own file path is passed so referenced paths can be written relative
                // to it.
                item.setPropertiesOnNode(elem, file);
                additionalTags.AppendChild(elem);
            }

            //Files, die in den Test einbezogen werden.
            additionalTags = doc.CreateElement(FILES_NAME);
            root.AppendChild(additionalTags);
            foreach (FileName fn in referencedFiles)
            {
                elem = doc.CreateElement(FILE_NAME);
                // Written relative to the saved file, and loadFromFile resolves them against the
                // same path.
                elem.InnerText = fn.ToString(file);
                additionalTags.AppendChild(elem);
            }

            //DLLs, die in den Test einbezogen werden.
            additionalTags = doc.CreateElement(DLLS_NAME);
            root.AppendChild(additionalTags);
            foreach (FileName fn in referencedDlls)
            {
                elem = doc.CreateElement(DLL_NAME);
                elem.InnerText = fn.ToString(file);
                additionalTags.AppendChild(elem);
            }
            // Overwrites an existing file at this path.
            doc.Save(file);
        }

        /// <summary>
        /// Sucht einen Knoten mit einem bestimmten Namen unmittelbar unter einem anderen Knoten/Element
        /// </summary>
        /// <param name="parent">Der übergeordnete Knoten/Element</param>
        /// <param name="elementName">Der gewünschte Name</param>
        /// <returns>Das entsprechende Element oder null</returns>
        private XmlElement searchNode(XmlNode parent, String elementName)
        {
            // Returns only the first match; later elements with the same name are ignored.
            foreach (XmlNode child in parent.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element && child.Name == elementName)
                {
                    return (XmlElement)child;
                }
            }
            return null;
        }

        /// <summary>
        /// Sucht ein Attribut mit dem bestimmten Namen des angegebenen Knotens
        /// </summary>
        /// <param name="node">Der Knoten</param>
        /// <param name="attributeName">Der gewünschte Name</param>
        /// <returns>Das entsprechende Attribut oder null</returns>
        private XmlAttribute searchAttribute(XmlNode node, String attributeName)
        {
            // Assumes an element node; for other node types Attributes may be null.
            foreach (XmlAttribute attr in node.Attributes)
            {
                if (attr.Name == attributeName)
                {
                    return attr;
                }
            }
            return null;
        }

        /// <summary>
        /// Läd das Modul aus einer XML-Datei.
        /// </summary>
        /// <param name="file">Der Dateiname, aus dem gelesen wird.</param>
        public void loadFromFile(String file)
        {
            XmlDocument doc = new XmlDocument();
            // No resolver, so external entities or DTDs referenced by the file are not fetched.
            doc.XmlResolver = null;
            doc.Load(file);

            XmlElement root = doc.DocumentElement;
            // A file whose root is not "testmodule" is rejected before any field is changed.
            if (root.Name != ROOT_NAME)
                throw new FormatException("wrong file format");

            XmlElement searchElement;

            // A missing element keeps the field's current value instead of clearing it.
            searchElement = searchNode(root, TITLE_NAME);
            if (searchElement != null)
                title = searchElement.InnerText;

            searchElement = searchNode(root, DESCRIPTION_NAME);
            if (searchElement != null)
                description = searchElement.InnerText;

            searchElement = searchNode(root, COMMENT_NAME);
            if (searchElement != null)
                comment = searchElement.InnerText;

            searchElement = searchNode(root, HISTORY_NAME);
            if (searchElement != null)
                history = searchElement.InnerText;

            searchElement = searchNode(root, PRECONDITIONS_NAME);
            if (searchElement != null)
                preConditions = searchElement.InnerText;

            searchElement = searchNode(root, POSTCONDITIONS_NAME);
            if (searchElement != null)
                postConditions = searchElement.InnerText;

            searchElement = searchNode(root, CODE_NAME);
            if (searchElement != null)
            {
                XmlAttribute attr = searchAttribute(searchElement, CODETYPE_ATTRIBUTE);
                // Without a type attribute the code is not read either, so the previous code and
                // code type stay.
                if (attr != null)
                {
                    switch (attr.Value)
                    {
                        case "fullCode":
                            codeType = EnCodeType.fullCode;
                            break;
                        case "partitialCode":
                            codeType = EnCodeType.partitialCode;
                            break;
                        default:
                            throw new FormatException("wrong attribute format");
                    }
                    // Loaded code drops the instance compiled earlier, as the Code setter does, so
                    // the module is compiled again before it runs.
                    testClass = null;
                    code = searchElement.InnerText;
                }
            }

            //Einlesen der Submodule
            subtests.Clear();
            // The lists are cleared first so loading into an existing instance does not append to
            // the old entries.
            XmlElement children = searchNode(root, CHILDREN_NAME);
            if (children != null)
            {
                foreach (XmlNode child in children.ChildNodes)
                {
                    if (child.NodeType == XmlNodeType.Element && child.Name == CHILD_NAME)
                    {
                        subtests.Add(new SubModuleItem((XmlElement)child, file));
                    }
                }
            }

            //Einlesen der Files
            referencedFiles.Clear();
            XmlElement files = searchNode(root, FILES_NAME);
            if (files != null)
            {
                foreach (XmlNode child in files.ChildNodes)
                {
                    if (child.NodeType == XmlNodeType.Element && child.Name == FILE_NAME)
                    {
                        referencedFiles.Add(new FileName(child.InnerText,file));
                    }
                }
            }

            //Einlesen der Dlls
            referencedDlls.Clear();
            XmlElement dlls = searchNode(root, DLLS_NAME);
            if (dlls != null)
            {
                foreach (XmlNode child in dlls.ChildNodes)
                {
                    if (child.NodeType == XmlNodeType.Element && child.Name == DLL_NAME)
                    {
                        referencedDlls.Add(new FileName(child.InnerText,file));
                    }
                }
            }
            
        }

        /// <summary>
        /// Kompiliert das Modul.
        /// </summary>
        /// <param name="userPath">User-Pfad für die Referenzen</param>
        /// <param name="pathToExe">Pfad zur EXE-Datei, die referenziert wird</param>
        /// <returns>Gibt die Compilerergebnisse zurück oder löst eine Exception aus, wenn dabei ein Fehler aufgetreten ist.</returns>
        public CompilerResults preCompile(String userPath, String pathToExe)
        {
            CSharpCodeProvider codeProvider;
            CompilerParameters parameters;
            CompilerResults results;

            codeProvider = new CSharpCodeProvider(); //Compiler für C#
            parameters = new CompilerParameters(); //Compilerparameter
            parameters.GenerateInMemory = true; //In Speicher compilieren
            parameters.GenerateExecutable = false; //Keine EXE-Datei

            //Referenzierte System-Bibliotheken
            parameters.ReferencedAssemblies.Add(pathToExe);
            foreach (String system in Preferences.inst().getValuesFromCSVKey("referencedSystemAssemblies"))
            {
                parameters.ReferencedAssemblies.Add(system);
            }
            foreach (String user in Preferences.inst().getValuesFromCSVKey("referencedUserAssemblies"))
            {
                parameters.ReferencedAssemblies.Add(userPath + Path.DirectorySeparatorChar + user);
            }
            foreach (String res in Preferences.inst().getValuesFromCSVKey("embeddedResources"))
            {
                parameters.EmbeddedResources.Add(res);
            }

            // Module-specific DLLs are added after the configured defaults.
            foreach (FileName fileName in referencedDlls)
            {
                parameters.ReferencedAssemblies.Add(fileName.ToString());
            }

            //Zu kompilierende Quelltexte
            string[] files = new string[1];
            if (codeType == EnCodeType.partitialCode)//partitialCode wird noch in den Modulkörper eingebettet
            {
                // Example: the default code "return 0;" becomes the body of UserTest.execute().
                files[0] = Preferences.inst().get("codeBefore") + code + Preferences.inst().get("codeAfter");
            }
            else//Code wird komplett verwendet
            {
                files[0] = code;
            }

            //Das Modul schonmal freigeben.
            testClass = null;
            parameters.WarningLevel = 4; //erweiterte Warnungen

            //Kompilieren
            results = codeProvider.CompileAssemblyFromSource(parameters, files);
            if (results.Errors.HasErrors)
            {
                throw new CompilationException(this,results);         
            }

            //Assembly abrufen.
            Assembly ass = results.CompiledAssembly;

            //Suche nach einer verwendbaren Klasse im Assembly
            foreach (Type t in ass.GetTypes())
            {
                // The first class implementing IUserTest is used, in GetTypes order; others are
                // ignored.
                if (t.IsClass && typeof(IUserTest).IsAssignableFrom(t))
                {
                    // Needs a public parameterless constructor; otherwise the result is null and
                    // execute later treats the module as not compiled.
                    testClass = ass.CreateInstance(t.FullName) as IUserTest;
                    return results;
                }
            }

            //Keine Klasse gefunden
            throw new ModuleLoadException("Keine Implementation des Interface IUserTest vorhanden");
        }

        /// <summary>
        /// Führt den Test aus. Setzt ein erfolgreich kompiliertes Modul voraus.
        /// </summary>
        /// <param name="logging">Logging-Output</param>
        /// <param name="board">Das Board, mit dem kommuniziert wird</param>
        /// <param name="sdo">Der SDO-Service des Boards</param>
        /// <param name="eventHandle">Event, der bei Statusänderungen gesetzt wird</param>
        /// <param name="filename">Dateiname</param>
        public int execute(TextWriter logging, CANBoard board, SDO sdo, EventWaitHandle eventHandle, string filename)
        {
            if (testClass == null)
            {
                throw new ExecuteRuntimeException("Dieses Modul wurde nicht erfolgreich kompiliert");
            }

            int error = 0;
            try
            {
                testClass.init(logging, board, sdo, eventHandle);

                // Published globally before execute so the test code can read which file it came
                // from.
                GlobalVariables.set("filename",filename);

                error += testClass.execute();
                testClass.close();
            }
            catch (SDOException e)
            {
                testClass.close();
                logging.WriteLine(e.Message + " hat den Abbruch des Moduls verursacht");
                error++;
            }
            catch (Exception e)
            {
                testClass.close();
                throw new ExecuteRuntimeException(e.ToString());
            }

            return error;
        }

        /// <summary>
        /// Requires a compiled module; throws if testClass is null.
        /// </summary>
        public string getReadableState()
        {
            return testClass.getReadableState();
        }

        public void terminate()
        {
            testClass.terminate();
        }
    }

    /// <summary>
    /// Repräsentiert den im Modulbaum referenzierten Eintrag auf ein weiteres Testmodul.
    /// </summary>
    public class SubModuleItem
    {
        /// <summary>
        /// Default false; set from "ExecuteSieblingsOnError" when loading.
        /// </summary>
        private bool executeSieblingsOnError;
        private Dictionary<String, String> parameters;
        private int loopCount;
        private FileName file;

        /// <summary>
        /// Konstruktor für das Item
        /// </summary>
        /// <param name="file">Dateiname, der referenziert werden soll</param>
        public SubModuleItem(FileName file)
        {
            this.file = file;
            ExecuteSieblingsOnError = false;
            loopCount = 1;
            parameters = new Dictionary<string, string>();
        }

        /// <summary>
        /// Konstruktor für das Item
        /// </summary>
        /// <param name="node">XML Node, welches die Referenz des Moduls enthält</param>
        public SubModuleItem(XmlNode node,string callingFile)
        {
            ExecuteSieblingsOnError = false;
            loopCount = 1;
            parameters = new Dictionary<string, string>();

            // The element's text is used as a first guess, but a later "Filename" child overrides
            // it.
            try
            {
                file = new FileName(node.InnerText,callingFile);
            }
            catch(NotSupportedException)
            {
                // An unsupported path format is replaced by a placeholder instead of failing the
                // whole load.
                file = new FileName("invalidPathName");
            }
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element)
                {
                    XmlElement childElem = (XmlElement)child;
                    switch (childElem.Name)
                    {
                        case "CallParameter":
                            // A duplicate key makes Dictionary.Add throw and stops the load.
                            parameters.Add(childElem.GetAttribute("key"), childElem.InnerText);
                            break;
                        case "ExecuteSieblingsOnError":
                            ExecuteSieblingsOnError = bool.Parse(childElem.InnerText);
                            break;
                        case "Loopcount":
                            // A non-numeric value throws a FormatException.
                            loopCount = System.Convert.ToInt32(childElem.InnerText);
                            break;
                        case "Filename":
                            file = new FileName(childElem.InnerText,callingFile);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the same element names the XML constructor reads, so the two must stay in step.
        /// </summary>
        public void setPropertiesOnNode(XmlElement node, String callingFile)
        {
            XmlElement elem;
            foreach (KeyValuePair<String,String> pair in parameters)
            {
                elem = node.OwnerDocument.CreateElement("CallParameter");
                elem.SetAttribute("key", pair.Key);
                elem.InnerText = pair.Value;
                node.AppendChild(elem);
            }
            elem = node.OwnerDocument.CreateElement("ExecuteSieblingsOnError");
            elem.InnerText = ExecuteSieblingsOnError.ToString();
            node.AppendChild(elem);

            elem = node.OwnerDocument.CreateElement("Loopcount");
            elem.InnerText = Loops.ToString();
            node.AppendChild(elem);

            elem = node.OwnerDocument.CreateElement("Filename");
            elem.InnerText = File.ToString(callingFile);
            node.AppendChild(elem);

        }

        /// <summary>
        /// SET /GET - Methoden für den Dateinamen des Modules
        /// </summary>
        public FileName File
        {
            get { return file; }
            set { file = value; }
        }

        /// <summary>
        /// SET /GET - Methoden, für die Bestimmung ob, der Test auch bei einem Fehler abgebrochen werden soll oder nicht.
        /// </summary>
        public bool ExecuteSieblingsOnError
        {
            get { return executeSieblingsOnError; }
            set { executeSieblingsOnError = value; }
        }

        /// <summary>
        /// SET /GET - Methoden, für die Anzahl der Schleifendurchläufe.
        /// </summary>
        public int Loops
        {
            get { return loopCount; }
            set { loopCount = value; }
        }

        /// <summary>
        /// Gibt die Dictionary der Übergabeparameter des Modules zurück.
        /// </summary>
        public Dictionary<String, String> CallParameters
        {
            get
            {
                return parameters;
            }
        }

        /// <summary>
        /// Gibt die String-Repäsentation dieser Instanz zurück.
        /// </summary>
        /// <returns>String-Repräsentation</returns>
        public override String ToString()
        {
            String repres = Loops + "x " + File.ToString();
            if (ExecuteSieblingsOnError)
                repres += ", continue on error";

            if (parameters.Count != 0)
            {
                repres += " (";
                foreach (KeyValuePair<String, String> pair in parameters)
                {
                    repres += pair.Key + ": " + pair.Value + " / ";
                }
                // Drops the trailing " / " (three characters) and closes the bracket, e.g. "2x
                // a.xml (n: 5)".
                repres = repres.Substring(0, repres.Length - 3) + ")";
            }
            return repres;
        }
        public String ToString(FileName toFile)
        {
            String repres = Loops + "x " + File.ToString(toFile.ToString());
            if (ExecuteSieblingsOnError)
                repres += ", continue on error";

            if (parameters.Count != 0)
            {
                repres += " (";
                foreach (KeyValuePair<String, String> pair in parameters)
                {
                    repres += pair.Key + ": " + pair.Value + " / ";
                }
                repres = repres.Substring(0, repres.Length - 3) + ")";
            }
            return repres;
        }
    }
}
