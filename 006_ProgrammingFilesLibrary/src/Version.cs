/*
 * Reports the fixed name ProgrammingFileLibrary and a priority of 0.1 through the
 * CAN.IToolInformation interface.
 */
using CAN;
using System;

namespace ProgrammingFilesLibrary
{
    public class Version : CAN.IToolInformation
    {
        public string getName()
        {
            return "ProgrammingFileLibrary";
        }

        public double getPriority()
        {
            return 0.1;
        }
    }
}
