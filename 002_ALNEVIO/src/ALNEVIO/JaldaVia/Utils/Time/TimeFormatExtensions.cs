using System;

namespace ALNEVIO.JaldaVia.Utils.Time
{
    public static class TimeFormatExtensions
    {
        public static string FormatTimeSpan(this TimeSpan ts, bool a, bool b = false)
        {
            throw new NotImplementedException();
        }

        public static string FormatTimeSpan(this double seconds, bool a, bool b = false)
        {
            throw new NotImplementedException();
        }
    }
}
