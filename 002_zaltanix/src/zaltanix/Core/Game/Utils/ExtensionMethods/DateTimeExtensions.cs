using System;

namespace Zaltanix.Core.Game.Utils.ExtensionMethods
{
    public static class DateTimeExtensions
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Whole seconds since 1970-01-01, the server's time unit.
        /// </summary>
        public static int ToTimestamp(this DateTime date)
        {
            return (int)(date - Epoch).TotalSeconds;
        }
    }
}
