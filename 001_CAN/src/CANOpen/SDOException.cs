/*
 * Exception for failed SDO transfers that separates timeouts, flagged by IsTimeout, from aborts,
 * whose AbortCode holds the node's code; AbortCode stays 0 for timeouts and other errors.
 */
using System;

namespace CAN.CANOpen
{
    public class SDOException : Exception
    {
        private bool timeout;
        public bool IsTimeout
        {
            get
            {
                return timeout;
            }
        }

        public UInt32 AbortCode { get; private set; }

        public SDOException(String message, bool timeout)
            : base(message)
        {
            this.timeout = timeout;
            AbortCode = 0;
        }

        public SDOException(String message, UInt32 abortCode)
            : base(message)
        {
            timeout = false;
            AbortCode = abortCode;
        }
    }
}
