/*
 * One shape serves a unit and each of its power sources. A unit's curves are its sources' curves
 * summed at equal times, and its thresholds and totals are their sums. PowerCalculator sets waste,
 * articles and status intervals on the sources only, and puts the unit's stops in its first
 * source's StopData.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ALNEVIO.JaldaVia.Framework.Collections;

namespace ALNEVIO.JaldaVia.Data.Client.Model
{
    /// <summary>
    /// The power and energy figures of a producing unit, or of one of its power sources, over a
    /// period.
    /// </summary>
    public class ProducingUnitPowerData
    {
        public string Name { get; set; }

        public bool IsSelected { get; set; }

        public bool Stack { get; set; }

        public ProducingUnitPowerData Parent { get; set; }

        public ObservableCollection<ProducingUnitPowerData> PowerSources { get; set; } = new ObservableCollection<ProducingUnitPowerData>();

        public RangeObservableCollection<ProducingUnitPowerData> SelectedPowerSources { get; set; }

        /// <summary>
        /// Mean watts per period step, keyed by the step's start; empty when loaded without
        /// details.
        /// </summary>
        public List<DataLogValue> WattValues { get; set; } = new List<DataLogValue>();

        /// <summary>
        /// One value per hour with samples: the hour's mean watts / 1000, so samples of 2000 and
        /// 4000 W give 3 kWh.
        /// </summary>
        public List<DataLogValue> KiloWattHourValuesPerHour { get; set; } = new List<DataLogValue>();

        public double MaxWatt { get; set; }

        public double LastWatt { get; set; }

        public double WattHourThreshold { get; set; }

        public double WattThreshold { get; set; }

        public double TotalkWh { get; set; }

        public double TotalCO2e { get; set; }

        public double TotalCost { get; set; }

        public double WasteTotalkWh { get; set; }

        public double WasteTotalCO2e { get; set; }

        public double WasteTotalCost { get; set; }

        public IEnumerable<ArticleData> ArticleData { get; set; } = new List<ArticleData>();

        public List<object> StopData { get; set; } = new List<object>();

        /// <summary>
        /// Set to a list of DataLogValue: 1 where producing starts, 0 where a stop starts.
        /// </summary>
        public object ProductionStatusIntervals { get; set; }
    }
}
