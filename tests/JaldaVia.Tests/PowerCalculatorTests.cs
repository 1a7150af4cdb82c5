using System;
using System.Collections.Generic;
using System.Linq;
using ALNEVIO.JaldaVia.Data.Client.Model;
using ALNEVIO.JaldaVia.Framework.Collections;
using Unity;
using Xunit;

namespace JaldaVia.Tests
{
    /// <summary>
    /// The power calculator over the sample data's Oven 3: a heater and a fan sampled every ten
    /// minutes from 08:00 to 09:00, a price of 0.25 per kWh and 0.05 kg CO2e per kWh for that
    /// hour, a stop from 08:20 to 08:40, and 30 brackets produced.
    /// </summary>
    public class PowerCalculatorTests
    {
        private static readonly DateTime Eight = new DateTime(2024, 2, 1, 8, 0, 0);

        private static PowerResults Load(bool detailsEnabled, int periodMinutes = 1)
        {
            var calculator = TestFramework.Boot().Resolve<IPowerCalculator>();
            IPowerCalculator done = null;
            calculator.LoadData(Eight, Eight.AddHours(1), TimeSpan.FromMinutes(periodMinutes), detailsEnabled, x => done = x);
            Assert.Same(calculator, done);
            return done.Data;
        }

        [Fact]
        public void SourcesEnergyCostAndCO2eFromTheSamplesAndTheHourlyPriceAndFactor()
        {
            var unit = Load(true).ProducingUnitData.Single();
            var heater = unit.PowerSources[0];
            var fan = unit.PowerSources[1];

            Assert.Equal("Oven 3", unit.Name);
            Assert.Equal(new[] { "Heater", "Fan" }, unit.PowerSources.Select(x => x.Name));
            Assert.Equal(new[] { 6000.0, 6000, 1200, 1200, 6000, 3600 }, heater.WattValues.Select(x => x.Value));
            Assert.Equal(6000, heater.MaxWatt);
            Assert.Equal(3600, heater.LastWatt);
            Assert.Equal(5000, heater.WattThreshold);
            Assert.Equal(4500, heater.WattHourThreshold);
            // The samples average 4000 W and 2000 W over the hour.
            Assert.Equal(4.0, heater.KiloWattHourValuesPerHour.Single().Value, 9);
            Assert.Equal(Eight, heater.KiloWattHourValuesPerHour.Single().Time);
            Assert.Equal(new[] { 4.0, 1.0, 0.2 }, new[] { heater.TotalkWh, heater.TotalCost, heater.TotalCO2e }, new Close());
            Assert.Equal(new[] { 2.0, 0.5, 0.1 }, new[] { fan.TotalkWh, fan.TotalCost, fan.TotalCO2e }, new Close());

            // Two of the six samples of the hour fall in the stop.
            Assert.Equal(new[] { 0.4, 0.1, 0.02 }, new[] { heater.WasteTotalkWh, heater.WasteTotalCost, heater.WasteTotalCO2e }, new Close());
            Assert.Equal(new[] { 0.2, 0.05, 0.01 }, new[] { fan.WasteTotalkWh, fan.WasteTotalCost, fan.WasteTotalCO2e }, new Close());
            var stop = (RSStopItem)heater.StopData.Single();
            Assert.Equal(TimeSpan.FromMinutes(20), stop.Duration);
            Assert.Equal(new[] { 1.0, 0, 1 }, ((List<DataLogValue>)heater.ProductionStatusIntervals).Select(x => x.Value));
            Assert.Equal(Eight.AddMinutes(40), ((List<DataLogValue>)heater.ProductionStatusIntervals).Last().Time);

            // The brackets carry all that the heater spent on production.
            var bracket = heater.ArticleData.Single();
            Assert.Equal(30, bracket.Count);
            Assert.Equal(new[] { 3.6, 0.9, 0.18 }, new[] { bracket.TotalkWh, bracket.TotalCost, bracket.TotalCO2e }, new Close());

            // Samples are averaged per period.
            Assert.Equal(new[] { 6000.0, 1200, 4800 }, Load(true, 20).ProducingUnitData.Single().PowerSources[0].WattValues.Select(x => x.Value));
        }

        [Fact]
        public void UnitSumsItsSourcesAndTheResultsSumTheUnits()
        {
            var data = Load(true);
            var unit = data.ProducingUnitData.Single();

            Assert.Equal(new[] { 6.0, 1.5, 0.3 }, new[] { unit.TotalkWh, unit.TotalCost, unit.TotalCO2e }, new Close());
            Assert.Equal(new[] { 8000.0, 7000 }, new[] { unit.WattThreshold, unit.WattHourThreshold });
            // The peak and the last value of the summed curve.
            Assert.Equal(new[] { 8400.0, 7200 }, new[] { unit.MaxWatt, unit.LastWatt });
            Assert.Equal(6.0, unit.KiloWattHourValuesPerHour.Single().Value, 9);

            Assert.Equal(new[] { 6.0, 1.5, 0.3 }, new[] { data.TotalkWh, data.TotalCost, data.TotalCO2e }, new Close());
            Assert.Equal(new[] { 8400.0, 7200 }, new[] { data.TotalMaxWatt, data.LastWatt });
            Assert.Equal(new[] { 0.25, 0.05 }, new[] { data.AverageCost, data.AverageCO2eFactor }, new Close());
            Assert.Equal(new[] { 0.25, 0.05 }, new[] { data.CostValues.Single().Value, data.EmissonValues.Single().Value });
            Assert.Equal(new[] { 5.4, 1.35, 0.27 }, new[] { data.ProductionTotalkWh, data.ProductionTotalCost, data.ProductionTotalCO2e }, new Close());
            // The view model adds the sources' waste and stops to the unit and the results.
            Assert.Equal(0, unit.WasteTotalkWh + data.WasteTotalkWh);
            Assert.Empty(unit.StopData.Concat(data.TotalStopData));
        }

        [Fact]
        public void EachStopOfAUnitIsListedOnceAsTheViewModelAddsUpItsSourcesStops()
        {
            var unit = Load(true).ProducingUnitData.Single();

            // The heater and the fan both waste energy during the stop; the heater lists it.
            Assert.Single(unit.PowerSources.SelectMany(x => x.StopData));
        }

        [Fact]
        public void WithoutDetailsOnlyTheHourlyFiguresAreMade()
        {
            var data = Load(false);
            var heater = data.ProducingUnitData.Single().PowerSources[0];

            Assert.Equal(4.0, heater.KiloWattHourValuesPerHour.Single().Value, 9);
            Assert.Equal(new[] { 4.0, 1.0, 0.2 }, new[] { heater.TotalkWh, heater.TotalCost, heater.TotalCO2e }, new Close());
            Assert.Empty(heater.WattValues);
            Assert.Empty(heater.StopData);
            Assert.Empty((List<DataLogValue>)heater.ProductionStatusIntervals);
            Assert.Equal(0, heater.WasteTotalkWh);
            Assert.Equal(6.0, data.ProductionTotalkWh, 9);
        }

        private class Close : IEqualityComparer<double>
        {
            public bool Equals(double x, double y) => Math.Abs(x - y) < 1e-9;

            public int GetHashCode(double value) => 0;
        }
    }
}
