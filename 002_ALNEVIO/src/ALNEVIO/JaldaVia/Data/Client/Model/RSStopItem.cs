/*
 * Holds one stop of a producing unit: the unit's ID, when the stop starts and ends, and its
 * reason, with the length derived from those times.
 */
using System;

namespace ALNEVIO.JaldaVia.Data.Client.Model
{
    /// <summary>
    /// A stop of a producing unit.
    /// </summary>
    public class RSStopItem
    {
        public Guid ProducingUnitID { get; set; }

        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        /// <summary>
        /// Derived on each read from End minus Start, so a stop from 10:00 to 10:30 gives 30
        /// minutes.
        /// </summary>
        public TimeSpan Duration
        {
            get { return End - Start; }
        }

        public string Reason { get; set; }
    }
}
