/*
 * Availability, performance and quality of a unit over a span, with produced and scrap counts; OEE
 * is their product.
 */
using System;

namespace ALNEVIO.JaldaVia.Data.Client.Model
{
    /// <summary>
    /// The OEE figures of a producing unit over a period.
    /// </summary>
    public class RSOEEDataItem
    {
        public Guid ProducingUnitID { get; set; }

        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        public double Availability { get; set; }

        public double Performance { get; set; }

        public double Quality { get; set; }

        public double OEE
        {
            // Worked out on each read: 0.9 × 0.8 × 0.95 gives 0.684.
            get { return Availability * Performance * Quality; }
        }

        public long ProducedCount { get; set; }

        public long ScrapCount { get; set; }
    }
}
