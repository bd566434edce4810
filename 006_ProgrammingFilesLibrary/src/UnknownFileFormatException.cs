/*
 * Thrown by buildFileFromFile when a file name has no recognised extension.
 */
using System;

namespace ProgrammingFilesLibrary
{
    public class UnknownFileFormatException : Exception
    {
        public UnknownFileFormatException(string message) : base(message)
        { 
        }
    }
}
