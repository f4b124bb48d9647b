using System;

namespace Valbetra.Dornezo.Core
{
    /// <summary>
    /// Converts between DateTime and the device's unix seconds, with no time-zone change, so the
    /// two conversions are exact inverses.
    /// </summary>
    public static class DateTimeConverter
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0);

        public static DateTime UnixTimeStampToDateTime(uint unixTimeStamp)
        {
            return Epoch.AddSeconds(unixTimeStamp);
        }

        public static uint ConvertToUnixTimestamp(this DateTime date)
        {
            return (uint)(date - Epoch).TotalSeconds;
        }
    }
}
