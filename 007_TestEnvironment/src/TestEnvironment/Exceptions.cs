using System;
using System.CodeDom.Compiler;

namespace TestEnvironment
{
    /// <summary>
    /// Exception, die Auftritt, wenn bei der Ausführung eines TestModules etwas schief lief.
    /// </summary>
    public class ExecuteRuntimeException : Exception
    {
        public ExecuteRuntimeException(string m) : base(m) { }
    }

    /// <summary>
    /// Exception, die Auftritt, wenn das Laden eines TestModules fehlschlägt.
    /// </summary>
    public class ModuleLoadException : Exception
    {
        public ModuleLoadException(string m) : base(m) { }
    }

    /// <summary>
    /// Exception, die Auftritt, wenn das Kompilieren des TestModules fehlschlägt.
    /// </summary>
    public class CompilationException : Exception
    {
        /// <summary>
        /// Set only by the constructor below; the message passed to the base is the default one, so
        /// compiler errors must be read from results.
        /// </summary>
        public TestModule module;
        public CompilerResults results;

        /// <summary>
        /// Thrown by preCompile when the compiler reports errors; results.Errors holds the
        /// individual diagnostics.
        /// </summary>
        public CompilationException(TestModule module, CompilerResults results) : base()
        {
            this.module = module;
            this.results = results;
        }
    }
}
