/*
 * Exception thrown when an address is already occupied or is too high for a record format.
 */
using System;

namespace ProgrammingFilesLibrary
{
    public class AddressConflictException : Exception
    {
        public AddressConflictException(string message) : base(message)
        { 
        }
    }
}
