/*
 * Supplies the library name and a priority of 0.1 through IToolInformation.
 */
using System;

namespace CAN
{
    public class Version : IToolInformation
    {
        public String getName()
        {
            return "CANOpenLibrary";
        }

        public Double getPriority()
        {
            return 0.1;
        }
    }
}
