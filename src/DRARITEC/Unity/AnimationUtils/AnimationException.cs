/*
 * Defines an exception type that adds no members and passes an optional message and inner
 * exception straight to System.Exception.
 */
using System;

namespace DRARITEC.Unity.AnimationUtils
{
    public class AnimationException : Exception
    {
        public AnimationException()
        {
        }

        public AnimationException(string message)
            : base(message)
        {
        }

        public AnimationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
