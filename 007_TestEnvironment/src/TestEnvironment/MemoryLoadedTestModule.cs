using System;
using System.Collections.Generic;
using CAN;
using CAN.CANOpen;
using System.Threading;

namespace TestEnvironment
{
    public class RecursiveLoopException : Exception
    {
        public RecursiveLoopException(String m)
            : base(m)
        {
        }
    }

    public class MemoryLoadedTestModule : TestModule
    {
        /// <summary>
        /// Return true to stop the traversal; level is 0 for the starting module.
        /// </summary>
        public delegate Boolean traversal(MemoryLoadedTestModule module, SubModuleItem additionalInformation,int level);
        
        private Object info;
        private List<MemoryLoadedTestModule> loadedChildren;
        private MemoryLoadedTestModule parent;
        private String loadedPath;
        private DateTime loadedFileTimeStamp;

        /// <summary>
        /// Durchgeht rekursiv den ganzen Baum und die Intanzen, wird für jedes Modul die übergebene Methode aufgerufen.
        /// Die Traversierung wird abgebrochen, wenn die übergebene Methode true zurückgibt.
        /// </summary>
        /// <param name="function">Die aufzurufende Methode.</param>
        /// <returns>Gibt an ob die Tranversierung abgebrochen wurde wurde.</returns>
        public Boolean travers(traversal function,SubModuleItem additionalInformation)
        {
            return travers(function, additionalInformation, 0);
        }
        /// <summary>
        /// Durchgeht rekursiv den ganzen Baum und die Intanzen, wird für jedes Modul die übergebene Methode aufgerufen.
        /// Die Traversierung wird abgebrochen, wenn die übergebene Methode true zurückgibt.
        /// </summary>
        /// <param name="function">Die aufzurufende Methode.</param>
        /// <param name="level">Die Tiefe in der Struktur. Dieser Parameter muss eigentlich beim ausserste Aufruf auf null gesetzt werden.</param>
        /// <returns>Gibt an ob die Tranversierung abgebrochen wurde wurde.</returns>
        private Boolean travers(traversal function, SubModuleItem additionalInformation, int level)
        {
            // Pre-order: the callback sees the module before its children.
            bool ret = function(this, additionalInformation, level);

            if (ret)
            {
                return true;
            }

            for(int i=0;i<loadedChildren.Count;i++)
            {
                MemoryLoadedTestModule child = loadedChildren[i];
                // Depends on loadedChildren and Subtests having matching indexes, which reload and
                // the constructor build in the same order.
                if (child.travers(function, Subtests[i], level + 1))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Prüft, ob in den Verkettungen der Eltern ebenfalls bereits ein Modul mit demselben Pfad vorkommt.
        /// </summary>
        private Boolean isAncestorWithFile(String filename)
        {
            if (parent == null)
            {
                return false;
            }
            // Compares raw path strings, so the same file spelled differently is not caught as
            // recursion.
            if (parent.loadedPath == filename)
            {
                return true;
            }
            return parent.isAncestorWithFile(filename);
        }
        /// <summary>
        /// SET /GET - Methoden, welche auf eine beliebiges Objekt verweist.
        /// </summary>
        public Object Info
        {
            get { return info; }
            set { info = value; }
        }

        /// <summary>
        /// Gibt den Pfad zurück, wo diese Instanz geladen wurde.
        /// </summary>
        public String PathToSource
        {
            get { return loadedPath; }
        }

        /// <summary>
        /// Gibt zurück, ob die Datei dieses Moduls seit dem Laden unverändert ist.
        /// </summary>
        /// <returns></returns>
        public Boolean isUpToDate()
        {
            DateTime fileTimeStamp = System.IO.File.GetLastWriteTime(this.loadedPath);
            // An exact match is required; any change to the write time counts as out of date.
            return this.loadedFileTimeStamp.CompareTo(fileTimeStamp) == 0;
        }

        /// <summary>
        /// Lädt das Modul und alle seine Submodule nach.
        /// </summary>
        public void reload()
        {
            // The timestamp is taken before reading, so a write during the load shows up as out of
            // date later.
            this.loadedFileTimeStamp = System.IO.File.GetLastWriteTime(this.loadedPath);
            info = null;
            loadFromFile(loadedPath);
            loadedChildren = new List<MemoryLoadedTestModule>();
            foreach (SubModuleItem item in Subtests)
            {
                loadedChildren.Add(new MemoryLoadedTestModule(item.File.ToString(),this));
            }
        }

        /// <summary>
        /// Gibt die geladenen Submodule zurück.
        /// </summary>
        public List<MemoryLoadedTestModule> LoadedSubModules
        {
            get { return loadedChildren; }
        }

        /// <summary>
        /// Gibt das Object zurück, von dem dieses Module aufgerufen wurde.
        /// </summary>
        /// <param name="mod"></param>
        /// <returns></returns>
        public SubModuleItem getSubModuleItemForChild(MemoryLoadedTestModule mod)
        {
            // Throws if mod is not a direct child, because IndexOf then returns -1.
            return Subtests[loadedChildren.IndexOf(mod)];
        }

        /// <summary>
        /// Konstruktor für das Item. Lädt das Modul + Submodule nach.
        /// </summary>
        /// <param name="file">Dateiname, der geladen werden soll</param>
        public MemoryLoadedTestModule(string file)
            : this(file, null)
        {
        }

        /// <summary>
        /// Konstruktor für das Item. Lädt das Modul + Submodule nach.
        /// </summary>
        /// <param name="file">Dateiname, der geladen werden soll</param>
        /// <param name="parent">Das Eltern-Modul</param>
        private MemoryLoadedTestModule(string file, MemoryLoadedTestModule parent)
        {
            this.parent = parent;

            // parent must be set first, since the check walks up through it; this stops a module
            // including itself directly or indirectly.
            if (isAncestorWithFile(file))
            {
                throw new RecursiveLoopException(file + " wird rekursiv aufgerufen!");
            }
            loadedChildren = new List<MemoryLoadedTestModule>();

            loadedPath = file;
            loadedFileTimeStamp = System.IO.File.GetLastWriteTime(loadedPath);
            loadFromFile(file);
            foreach (SubModuleItem item in Subtests)
            {
                // Every child is loaded recursively right away, so a missing file anywhere in the
                // tree fails the whole load.
                loadedChildren.Add(new MemoryLoadedTestModule(item.File.ToString(),this));
            }
        }

        public int execute(System.IO.TextWriter logging, CANBoard board, SDO sdo, EventWaitHandle eventHandle)
        {
            return execute(logging, board, sdo, eventHandle, this.PathToSource);
        }
    }
}
