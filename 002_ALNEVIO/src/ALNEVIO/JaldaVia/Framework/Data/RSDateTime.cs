using System;

namespace ALNEVIO.JaldaVia.Framework.Data
{
    public static class RSDateTime
    {
        public static DateTime Now { get; set; }

        public static TimeZoneInfo ServerTimeZone { get; set; }
    }
}
