using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ALNEVIO.JaldaVia.Framework.Collections;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.Services;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using DataRepositoryShared;

namespace ALNEVIO.JaldaVia.Data.Client.Model
{
    /// <summary>
    /// Works out the power and energy of the producing units' power sources over a period, from
    /// their power samples and the hourly electricity price and emission factor of the energy
    /// settings. The power sources are those of the energy types; each names its producing unit.
    /// A source's energy in an hour is the mean of its samples in that hour times one hour, so
    /// each sample stands for an equal share of its hour; the share of the samples taken during a
    /// stop of the unit is waste. The view model that reads the results adds the sources' waste
    /// and stops to their unit and to the results, so there they are left at zero and empty.
    /// </summary>
    public class PowerCalculator : IPowerCalculator
    {
        // Time-series tags (a query names every tag a series must carry): a power source's samples
        // in W carry the source's ID and its type's ID, as the IO interfaces' samples do; the price
        // per kWh of each hour carries the delivery area and "Price"; the emission factor (kg
        // CO2e per kWh) of each hour carries the emission location and "CO2e"; the pieces of an
        // article a unit produced carry the unit's ID and the article's ID.
        private static readonly Guid EnergyTypes = new Guid("02e13860-79f9-48e8-b977-18ae4930854d");

        private readonly IEnvironment environment;
        private ITimeSeriesService series;
        private DateTime start;
        private DateTime end;
        private TimeSpan period;
        private bool detailsEnabled;
        private Dictionary<DateTime, double> priceByHour;
        private Dictionary<DateTime, double> factorByHour;

        public PowerCalculator(IUnityContainer container)
        {
            environment = container.Resolve<IEnvironment>();
        }

        public PowerResults Data { get; private set; }

        /// <summary>
        /// Fills Data for [start, end) and calls onDone. The samples are averaged per period; without
        /// details only the hourly figures are made: no samples, stops, status intervals or waste.
        /// </summary>
        public void LoadData(DateTime start, DateTime end, TimeSpan period, bool detailsEnabled, Action<IPowerCalculator> onDone)
        {
            this.start = start;
            this.end = end;
            this.period = period;
            this.detailsEnabled = detailsEnabled;
            series = environment.TimeSeriesService;
            var energySettings = environment.Settings.EnergySettings;
            var prices = PerHour(series.GetValues(Hour(start), end, new[] { (string)energySettings.ElectricityDeliveryArea, "Price" }));
            var factors = PerHour(series.GetValues(Hour(start), end, new[] { (string)energySettings.EmissionLocation, "CO2e" }));
            priceByHour = prices.ToDictionary(x => x.Time, x => x.Value);
            factorByHour = factors.ToDictionary(x => x.Time, x => x.Value);

            var sources = environment.Model.GetItems(EnergyTypes, true).SelectMany(x => (IEnumerable<object>)x.PowerSources).Distinct().ToList();
            var units = new List<ProducingUnitPowerData>();
            double wastekWh = 0, wasteCost = 0, wasteCO2e = 0;
            foreach (IRSProxyItem unit in environment.Model.GetItems(RSEntityTypes.RSProducingUnit, true))
            {
                var unitSources = sources.Where(x => (object)((dynamic)x).ProducingUnit == unit).Cast<IRSProxyItem>().ToList();
                if (unitSources.Count == 0)
                    continue;

                var stops = detailsEnabled ? Stops(unit) : new List<RSStopItem>();
                var produced = Produced(unit);
                var sourceData = unitSources.Select(x => Source(x, stops, produced)).ToList();
                // The view model adds each source's stops to its unit and to the results, so the
                // unit's stops go with its first source only, the one whose status intervals the
                // unit shows.
                sourceData[0].StopData.AddRange(stops);
                var unitData = new ProducingUnitPowerData
                {
                    Name = unit.Caption,
                    PowerSources = new ObservableCollection<ProducingUnitPowerData>(sourceData),
                    WattValues = Sum(sourceData.Select(x => x.WattValues)),
                    KiloWattHourValuesPerHour = Sum(sourceData.Select(x => x.KiloWattHourValuesPerHour)),
                    WattThreshold = sourceData.Sum(x => x.WattThreshold),
                    WattHourThreshold = sourceData.Sum(x => x.WattHourThreshold),
                    TotalkWh = sourceData.Sum(x => x.TotalkWh),
                    TotalCost = sourceData.Sum(x => x.TotalCost),
                    TotalCO2e = sourceData.Sum(x => x.TotalCO2e)
                };
                unitData.MaxWatt = unitData.WattValues.Select(x => x.Value).DefaultIfEmpty(0).Max();
                unitData.LastWatt = unitData.WattValues.Select(x => x.Value).LastOrDefault();
                units.Add(unitData);
                wastekWh += sourceData.Sum(x => x.WasteTotalkWh);
                wasteCost += sourceData.Sum(x => x.WasteTotalCost);
                wasteCO2e += sourceData.Sum(x => x.WasteTotalCO2e);
            }

            var watts = Sum(units.Select(x => x.WattValues));
            double totalkWh = units.Sum(x => x.TotalkWh), totalCost = units.Sum(x => x.TotalCost), totalCO2e = units.Sum(x => x.TotalCO2e);
            Data = new PowerResults
            {
                ProducingUnitData = units,
                TotalkWh = totalkWh,
                TotalCost = totalCost,
                TotalCO2e = totalCO2e,
                TotalMaxWatt = watts.Select(x => x.Value).DefaultIfEmpty(0).Max(),
                LastWatt = watts.Select(x => x.Value).LastOrDefault(),
                CostValues = prices,
                EmissonValues = factors,
                AverageCost = totalkWh > 0 ? totalCost / totalkWh : 0,
                AverageCO2eFactor = totalkWh > 0 ? totalCO2e / totalkWh : 0,
                ProductionTotalkWh = totalkWh - wastekWh,
                ProductionTotalCost = totalCost - wasteCost,
                ProductionTotalCO2e = totalCO2e - wasteCO2e
            };
            onDone(this);
        }

        private ProducingUnitPowerData Source(IRSProxyItem source, List<RSStopItem> stops, List<ArticleData> produced)
        {
            var samples = series.GetValues(start, end, new[] { source.ID.ToString(), source.EntityTypeID.ToString() }).ToList();
            var data = new ProducingUnitPowerData
            {
                Name = source.Caption,
                WattThreshold = ((dynamic)source).WattThreshold,
                WattHourThreshold = ((dynamic)source).WattHourThreshold
            };
            foreach (var hour in samples.GroupBy(x => Hour(x.Time)))
            {
                double price, factor;
                priceByHour.TryGetValue(hour.Key, out price);
                factorByHour.TryGetValue(hour.Key, out factor);
                double kWh = hour.Average(x => x.Value) / 1000;
                double wastekWh = hour.Where(x => stops.Any(s => s.Start <= x.Time && x.Time < s.End)).Sum(x => x.Value) / hour.Count() / 1000;
                data.KiloWattHourValuesPerHour.Add(new DataLogValue(hour.Key, kWh));
                data.TotalkWh += kWh;
                data.TotalCost += kWh * price;
                data.TotalCO2e += kWh * factor;
                data.WasteTotalkWh += wastekWh;
                data.WasteTotalCost += wastekWh * price;
                data.WasteTotalCO2e += wastekWh * factor;
            }

            // Each article gets the share of the production (all but the waste) that its pieces
            // are of all pieces.
            double pieces = produced.Sum(x => x.Count);
            data.ArticleData = produced.Select(x => new ArticleData
            {
                Name = x.Name,
                Count = x.Count,
                TotalkWh = (data.TotalkWh - data.WasteTotalkWh) * x.Count / pieces,
                TotalCost = (data.TotalCost - data.WasteTotalCost) * x.Count / pieces,
                TotalCO2e = (data.TotalCO2e - data.WasteTotalCO2e) * x.Count / pieces
            }).ToList();

            if (!detailsEnabled)
            {
                data.ProductionStatusIntervals = new List<DataLogValue>();
                return data;
            }
            data.WattValues = samples.GroupBy(x => start + TimeSpan.FromTicks((x.Time - start).Ticks / period.Ticks * period.Ticks))
                .Select(x => new DataLogValue(x.Key, x.Average(v => v.Value))).ToList();
            data.MaxWatt = data.WattValues.Select(x => x.Value).DefaultIfEmpty(0).Max();
            data.LastWatt = data.WattValues.Select(x => x.Value).LastOrDefault();
            data.ProductionStatusIntervals = StatusIntervals(stops);
            return data;
        }

        /// <summary>
        /// The unit's stops that overlap the period.
        /// </summary>
        private List<RSStopItem> Stops(IRSProxyItem unit)
        {
            return environment.Model.GetItems(RSEntityTypes.RSStopItem, true)
                .Select(x => new RSStopItem { ProducingUnitID = (Guid)x.ProducingUnitID, Start = (DateTime)x.Start, End = (DateTime)x.End, Reason = (string)x.Reason })
                .Where(x => x.ProducingUnitID == unit.ID && x.Start < end && x.End > start)
                .OrderBy(x => x.Start).ToList();
        }

        /// <summary>
        /// The articles the unit produced in the period, with their piece counts.
        /// </summary>
        private List<ArticleData> Produced(IRSProxyItem unit)
        {
            return environment.Model.GetItems(RSEntityTypes.RSPart, true).Cast<IRSProxyItem>()
                .Select(x => new ArticleData { Name = x.Caption, Count = series.GetValues(start, end, new[] { unit.ID.ToString(), x.ID.ToString() }).Sum(v => v.Value) })
                .Where(x => x.Count > 0).ToList();
        }

        /// <summary>
        /// Where each interval of the period begins: 1 when the unit produces from then on, 0 when
        /// it is stopped.
        /// </summary>
        private List<DataLogValue> StatusIntervals(List<RSStopItem> stops)
        {
            var intervals = new List<DataLogValue> { new DataLogValue(start, 1) };
            foreach (var stop in stops.OrderBy(x => x.Start))
            {
                var from = stop.Start > start ? stop.Start : start;
                var last = intervals.Last();
                // Stopped to the end of the period already: later stops change nothing.
                if (last.Value == 0)
                    continue;
                // A stop that begins before the unit produces again lengthens the one before it.
                if (intervals.Count > 1 && from <= last.Time)
                {
                    if (stop.End <= last.Time)
                        continue;
                    intervals.Remove(last);
                }
                else
                {
                    if (last.Time == from)
                        intervals.Remove(last);
                    intervals.Add(new DataLogValue(from, 0));
                }
                if (stop.End < end)
                    intervals.Add(new DataLogValue(stop.End, 1));
            }
            return intervals;
        }

        /// <summary>
        /// The curves added up at each time, in time order.
        /// </summary>
        private static List<DataLogValue> Sum(IEnumerable<List<DataLogValue>> curves)
        {
            return curves.SelectMany(x => x).GroupBy(x => x.Time).OrderBy(x => x.Key)
                .Select(x => new DataLogValue(x.Key, x.Sum(v => v.Value))).ToList();
        }

        private static List<DataLogValue> PerHour(IEnumerable<DataLogValue> values)
        {
            return values.GroupBy(x => Hour(x.Time)).Select(x => new DataLogValue(x.Key, x.Average(v => v.Value))).ToList();
        }

        private static DateTime Hour(DateTime time)
        {
            return new DateTime(time.Year, time.Month, time.Day, time.Hour, 0, 0, time.Kind);
        }
    }
}
