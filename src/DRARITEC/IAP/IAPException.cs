/*
 * Exception that IAPManager throws when a purchase or restore is requested in a state that doesn't
 * allow it.
 */
using System;

namespace DRARITEC.IAP
{
    public class IAPException : Exception
    {
        public IAPException()
        {
        }

        public IAPException(string message) : base(message)
        {
        }

        public IAPException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
