using System;
using CAN;

namespace TestEnvironment
{
    /// <summary>
    /// Liefert die Informationen zu dieser Library.
    /// </summary>
    public class Version : CAN.IToolInformation
    {
        public String getName()
        {
            return "TestEnvironmentLibrary";
        }

        public double getPriority()
        {
            // Priority value reported for this library through IToolInformation.
            return 0.1;
        }
    }
}
