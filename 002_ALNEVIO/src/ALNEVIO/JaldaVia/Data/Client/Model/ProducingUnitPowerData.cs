using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ALNEVIO.JaldaVia.Framework.Collections;

namespace ALNEVIO.JaldaVia.Data.Client.Model
{
    public class ProducingUnitPowerData
    {
        public string Name { get; set; }

        public bool IsSelected { get; set; }

        public bool Stack { get; set; }

        public ProducingUnitPowerData Parent { get; set; }

        public ObservableCollection<ProducingUnitPowerData> PowerSources { get; set; }

        public RangeObservableCollection<ProducingUnitPowerData> SelectedPowerSources { get; set; }

        public List<DataLogValue> WattValues { get; set; }

        public List<DataLogValue> KiloWattHourValuesPerHour { get; set; }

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

        public IEnumerable<ArticleData> ArticleData { get; set; }

        public List<object> StopData { get; set; }

        public object ProductionStatusIntervals { get; set; }
    }
}
