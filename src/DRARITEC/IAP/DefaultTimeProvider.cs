/*
 * Supplies the current UTC time through ITimeProvider from the system clock.
 */
using System;

namespace DRARITEC.IAP
{
    internal class DefaultTimeProvider : ITimeProvider
    {
        public DateTime GetUtcNow()
        {
            return DateTime.UtcNow;
        }
    }
}
