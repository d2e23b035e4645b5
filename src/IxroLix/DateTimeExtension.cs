using System;

namespace IxroLix
{
    public static class DateTimeExtension
    {
        private static readonly DateTime _origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Seconds since 1970 UTC, truncated to int. A local-kind DateTime is converted to UTC first.
        /// </summary>
        public static int ToUnixTimestamp(this DateTime dateTime)
        {
            return (int) (dateTime.ToUniversalTime() - _origin).TotalSeconds;
        }
    }
}
