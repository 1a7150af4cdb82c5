using System;
using System.Collections.Generic;
using System.Linq;

namespace ALNEVIO.JaldaVia.Utils.Time
{
    public static class TimeFormatExtensions
    {
        /// <summary>
        /// Writes the span with units, largest first, e.g. "1 h 5 min 3 s". Zero units before the
        /// first non-zero one are left out; later zero units too, unless showZeroParts is set.
        /// Milliseconds are shown only with showMilliseconds.
        /// </summary>
        public static string FormatTimeSpan(this TimeSpan ts, bool showMilliseconds, bool showZeroParts = false)
        {
            var parts = new List<KeyValuePair<int, string>>
            {
                new KeyValuePair<int, string>(ts.Days, "d"),
                new KeyValuePair<int, string>(ts.Hours, "h"),
                new KeyValuePair<int, string>(ts.Minutes, "min"),
                new KeyValuePair<int, string>(ts.Seconds, "s")
            };
            if (showMilliseconds)
                parts.Add(new KeyValuePair<int, string>(ts.Milliseconds, "ms"));

            var shown = parts.SkipWhile(p => p.Key == 0).Where(p => showZeroParts || p.Key != 0).ToList();
            if (shown.Count == 0)
                return "0 " + parts.Last().Value;
            return string.Join(" ", shown.Select(p => p.Key + " " + p.Value));
        }

        /// <summary>
        /// Seconds formatted as a time span.
        /// </summary>
        public static string FormatTimeSpan(this double seconds, bool showMilliseconds, bool showZeroParts = false)
        {
            return TimeSpan.FromSeconds(seconds).FormatTimeSpan(showMilliseconds, showZeroParts);
        }
    }
}
