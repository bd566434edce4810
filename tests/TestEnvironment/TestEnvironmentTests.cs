/*
 * Loads xmlTest modules from the source tree, compiles them, and runs them on channel 0 of a VCI3
 * board at 125 kbit/s, where the simulated node answers as node 1. The run helper compiles the
 * whole tree first, then executes it in one traversal and sums the error counts. Global variables
 * set before a run feed the module code and are read back afterwards. Compile errors, a module
 * without a test class, and a reload with changed code are checked without opening the bus.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Threading;
using CAN;
using CAN.CANOpen;
using CAN.VCI3;
using TestEnvironment;
using Xunit;

namespace Tests.TestEnvironment
{
    /// <summary>
    /// Test modules loaded, compiled against CANOpenLibrary.dll and TestEnvironmentLibrary.dll in bin/ and run
    /// on the simulated node the way the Script Button runs them: every module of the tree in pre-order, stopping
    /// after a module with errors unless its item lets the siblings run.
    /// </summary>
    [Collection("Bus")]
    public class TestEnvironmentTests
    {
        static string dir = Path.Combine(WorkingDir.Path, "..", "tests", "TestEnvironment");

        /// <summary>
        /// Two passes over the tree: because everything is compiled first, a compile error throws
        /// before the board is opened. Returning false from the first pass lets it visit every
        /// module.
        /// </summary>
        static int run(MemoryLoadedTestModule root, StringWriter log)
        {
            int errors = 0;
            root.travers(delegate (MemoryLoadedTestModule module, SubModuleItem item, int level)
            {
                // Modules compile against the libraries in the working directory and this test
                // assembly.
                module.preCompile(WorkingDir.Path, typeof(TestEnvironmentTests).Assembly.Location);
                return false;
            }, null);
            // The board is freed in finally even when a module throws, so the next Bus test can
            // open the channel again.
            CANBoard board = VCI3BoardDescriptor.scanForBoards()[0].createBoard(0);
            board.start(new Baudrate(125));
            try
            {
                root.travers(delegate (MemoryLoadedTestModule module, SubModuleItem item, int level)
                {
                    // Each module gets its own SDO and event on the shared board; the value it
                    // returns is its error count.
                    int e = module.execute(log, board, new SDO(board), new AutoResetEvent(false));
                    errors += e;
                    // Returning true ends the traversal: a module with errors stops the run unless
                    // its item lets the siblings run.
                    return e > 0 && !item.ExecuteSieblingsOnError;
                }, new SubModuleItem(new CAN.Tools.FileName(root.PathToSource)));
            }
            finally
            {
                board.free();
            }
            return errors;
        }

        [Fact]
        public void ModuleReadsAnObjectAndFailsOnAWrongValue()
        {
            var module = new MemoryLoadedTestModule(Path.Combine(dir, "ReadObject.xmlTest"));
            Assert.Equal("Build number", module.Title);
            Assert.Equal(TestModule.EnCodeType.partitialCode, module.CodeType);

            // Globals are restored before the test's own values are set, so each run starts from
            // the same set.
            GlobalVariables.restore();
            GlobalVariables.set("nodeId", "1");
            GlobalVariables.set("expected", "11223344");
            var log = new StringWriter();
            Assert.Equal(0, run(module, log));
            Assert.Contains("0x2005 = 0x11223344", log.ToString());
            // The value 0x11223344 read back is stored in decimal: 287454020.
            Assert.Equal("287454020", GlobalVariables.get("new_obj_0x2005_0x00"));
            Assert.Equal(module.PathToSource, GlobalVariables.get("filename"));

            GlobalVariables.set("expected", "11223345");
            log = new StringWriter();
            // Changing only the expected value makes the same compiled module report one error.
            Assert.Equal(1, run(module, log));
            Assert.Contains("expected 0x11223345", log.ToString());
        }

        [Fact]
        public void SubModulesRunInOrderAndAnSdoAbortCountsAsAnError()
        {
            var suite = new MemoryLoadedTestModule(Path.Combine(dir, "Suite.xmlTest"));
            Assert.Equal(2, suite.LoadedSubModules.Count);
            Assert.Equal(TestModule.EnCodeType.fullCode, suite.LoadedSubModules[0].CodeType);

            GlobalVariables.restore();
            GlobalVariables.set("nodeId", "1");
            var log = new StringWriter();
            // order records which modules ran: the suite, then the module named missing, whose SDO
            // abort is the single error, then the sibling, which its failing neighbour's item
            // allows to run.
            Assert.Equal(1, run(suite, log));
            Assert.Equal("suite,missing,sibling", GlobalVariables.get("order"));
            Assert.Contains("hat den Abbruch des Moduls verursacht", log.ToString());

            // Without ExecuteSieblingsOnError the run stops after the failing module.
            suite.Subtests[0].ExecuteSieblingsOnError = false;
            Assert.Equal(1, run(suite, new StringWriter()));
            Assert.Equal("suite,missing", GlobalVariables.get("order"));
        }

        [Fact]
        public void CompileErrorsAreReported()
        {
            var module = new TestModule();
            module.Code = "return undefinedName;";
            var error = Assert.Throws<CompilationException>(() => module.preCompile(WorkingDir.Path, typeof(TestEnvironmentTests).Assembly.Location));
            // Warnings may come first, so the first non-warning is taken; CS0103 is the C# error
            // for a name not found.
            CompilerError first = error.results.Errors.Cast<CompilerError>().First(e => !e.IsWarning);
            Assert.Equal("CS0103", first.ErrorNumber);
            Assert.Contains("undefinedName", first.ErrorText);
            Assert.False(module.isCompiled());
            // A module that failed to compile throws when executed instead of silently doing
            // nothing.
            Assert.Throws<ExecuteRuntimeException>(() => module.execute(TextWriter.Null, null, null, null, ""));

            module.CodeType = TestModule.EnCodeType.fullCode;
            module.Code = "public class NoTest { }";
            // fullCode that compiles but has no usable test class fails at load time, which is a
            // different exception from a compile error.
            Assert.Throws<ModuleLoadException>(() => module.preCompile(WorkingDir.Path, typeof(TestEnvironmentTests).Assembly.Location));
        }

        [Fact]
        public void AModuleReloadedWithNewCodeRunsOnlyOnceCompiledAgain()
        {
            string file = Path.Combine(Path.GetTempPath(), "te_" + Guid.NewGuid().ToString("N") + ".xmlTest");
            File.WriteAllText(file, "<testmodule><code type=\"partitialCode\">return 0;</code></testmodule>");
            var module = new MemoryLoadedTestModule(file);
            // The module is compiled with return 0; then the file is changed to return 2; and
            // reloaded.
            module.preCompile(WorkingDir.Path, typeof(TestEnvironmentTests).Assembly.Location);
            File.WriteAllText(file, "<testmodule><code type=\"partitialCode\">return 2;</code></testmodule>");
            module.reload();
            File.Delete(file);
            // The old code must not run for the new one.
            Assert.False(module.isCompiled());
            Assert.Throws<ExecuteRuntimeException>(() => module.execute(TextWriter.Null, null, null, null, ""));
            module.preCompile(WorkingDir.Path, typeof(TestEnvironmentTests).Assembly.Location);
            // After a fresh compile, the new code's return value of 2 comes back.
            Assert.Equal(2, module.execute(TextWriter.Null, null, null, new AutoResetEvent(false), ""));
        }
    }
}
