using System;

namespace ALNEVIO.JaldaVia.Framework.Data
{
    public static class RSDateTime
    {
        /// <summary>
        /// The current time in ServerTimeZone when one is set, else the local time.
        /// </summary>
        public static DateTime Now
        {
            get
            {
                return ServerTimeZone == null ? DateTime.Now : TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, ServerTimeZone);
            }
        }

        public static TimeZoneInfo ServerTimeZone { get; set; }
    }
}
