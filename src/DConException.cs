/*
 * Defines an exception that carries a DConExceptionReason with its message, plus a parameterless
 * subclass that always reports OperationCancelledByTheUser with "Operation cancelled".
 */
using System;

namespace renvedex
{
    class DConException : Exception
    {
        DConExceptionReason _reason;
        public DConExceptionReason Reason
        {
            get { return _reason; }
        }

        public DConException(string message, DConExceptionReason reason) : base(message) {
            _reason = reason;
        }
    }

    class DConExceptionInterrupted : DConException
    {
        public DConExceptionInterrupted()
            : base("Operation cancelled", DConExceptionReason.OperationCancelledByTheUser)
        {
        }
    }
}
