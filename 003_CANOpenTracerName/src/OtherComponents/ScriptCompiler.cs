using System;
using System.CodeDom.Compiler;
using System.Reflection;
using Microsoft.CSharp;

namespace OtherComponents {
	/// <summary>
	/// Compiles one C# source text in memory and yields an instance of the first class in it that
	/// implements T. The source may use T's assembly and the assemblies that one references.
	/// </summary>
	public class ScriptCompiler<T> where T : class {
		private string sourceCode;
		private CompilerResults results;

		public ScriptCompiler(string sourceCode) {
			this.sourceCode = sourceCode;
		}

		public CompilerResults CompileScript() {
			CompilerParameters parameters = new CompilerParameters();
			parameters.GenerateInMemory = true;
			parameters.GenerateExecutable = false;
			parameters.ReferencedAssemblies.Add(typeof(T).Assembly.Location);
			foreach (AssemblyName name in typeof(T).Assembly.GetReferencedAssemblies()) {
				if (name.Name != "mscorlib") parameters.ReferencedAssemblies.Add(Assembly.Load(name).Location);
			}
			results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, sourceCode);
			return results;
		}

		/// <summary>
		/// Null when nothing was compiled or no class implements T; the class needs a public
		/// parameterless constructor.
		/// </summary>
		public T GetCompiledClass() {
			if (results == null || results.Errors.HasErrors) return null;
			foreach (Type t in results.CompiledAssembly.GetTypes()) {
				if (t.IsClass && typeof(T).IsAssignableFrom(t)) return (T)Activator.CreateInstance(t);
			}
			return null;
		}
	}
}
