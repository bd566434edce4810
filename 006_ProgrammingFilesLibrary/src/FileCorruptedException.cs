/*
 * Exception type whose constructor passes its message straight to the base Exception.
 */
using System;

namespace ProgrammingFilesLibrary
{
    public class FileCorruptedException : Exception
    {
        public FileCorruptedException(string message) : base(message)
        { 
        }
    }
}
