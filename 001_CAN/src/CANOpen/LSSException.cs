/*
 * An exception that carries only a message and adds no fields or behavior of its own.
 */
using System;

namespace CAN.CANOpen
{
  public class LSSException : Exception
  {
    public LSSException(string msg) : base(msg)
    {
    }
  }
}
