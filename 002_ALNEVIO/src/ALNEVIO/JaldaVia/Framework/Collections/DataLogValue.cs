/*
 * A time-stamped value. Curves are lists of these, and sums add the values that share a Time.
 */
using System;

namespace ALNEVIO.JaldaVia.Framework.Collections
{
    public class DataLogValue
    {
        public DataLogValue(DateTime time, double value)
        {
            Time = time;
            Value = value;
        }

        public DateTime Time { get; set; }

        public double Value { get; set; }
    }
}
