/*
 * PowerCalculator.LoadData builds one of these per load, setting the unit list, totals, peak and
 * last watt, hourly price and emission curves, averages and production totals; it leaves the waste
 * totals and TotalStopData at zero and empty.
 */
using System.Collections.Generic;
using ALNEVIO.JaldaVia.Framework.Collections;

namespace ALNEVIO.JaldaVia.Data.Client.Model
{
    /// <summary>
    /// What a power calculator found for a period: per producing unit, and over all of them.
    /// </summary>
    public class PowerResults
    {
        public IEnumerable<ProducingUnitPowerData> ProducingUnitData { get; set; }

        public List<object> TotalStopData { get; set; } = new List<object>();

        public double WasteTotalkWh { get; set; }

        public double WasteTotalCO2e { get; set; }

        public double WasteTotalCost { get; set; }

        public double TotalCO2e { get; set; }

        public double TotalCost { get; set; }

        public double TotalkWh { get; set; }

        public double TotalMaxWatt { get; set; }

        public double LastWatt { get; set; }

        /// <summary>
        /// TotalCost / TotalkWh, or 0 when TotalkWh is 0; AverageCO2eFactor is worked out the same
        /// way.
        /// </summary>
        public double AverageCost { get; set; }

        public double AverageCO2eFactor { get; set; }

        public List<DataLogValue> CostValues { get; set; }

        public List<DataLogValue> EmissonValues { get; set; }

        /// <summary>
        /// TotalCost less the waste cost; the kWh and CO2e production totals below are taken the
        /// same way.
        /// </summary>
        public double ProductionTotalCost { get; set; }

        public double ProductionTotalkWh { get; set; }

        public double ProductionTotalCO2e { get; set; }
    }
}
