/*
 * Holds one test module's run results: captured output, compiler results and an error count, which
 * getChildrenErrors totals over a module's loaded submodules.
 */
using TestEnvironment;
using System.IO;
using System.CodeDom.Compiler;

namespace CANMaster.Forms
{
    public class RunningInformation
    {
        public StringWriter stringWriter;
        public int executionErrors = -2;
        public CompilerResults compileResult;

        /// <summary>
        /// Adds each submodule's executionErrors and its own children's total, depth first; the
        /// first negative count met, such as the initial -2 of a module never run, is returned at
        /// once instead of a sum.
        /// </summary>
        public static int getChildrenErrors(MemoryLoadedTestModule parentModule)
        {
            int errors = 0;
            foreach (MemoryLoadedTestModule mod in parentModule.LoadedSubModules)
            {
                RunningInformation info = (RunningInformation)mod.Info;
                int moderr = info.executionErrors;
                if (moderr < 0)
                {
                    return moderr;
                }
                errors += moderr;
                moderr = getChildrenErrors(mod);
                if (moderr < 0)
                {
                    return moderr;
                }
                errors += moderr;
            }
            return errors;
        }
    }
}
