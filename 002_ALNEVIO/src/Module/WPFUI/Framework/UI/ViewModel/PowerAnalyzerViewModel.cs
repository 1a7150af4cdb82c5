/*
 * Backs a WPF power analysis screen: it keeps a selected date range, loads power, energy, cost and
 * emission results for it through an IPowerCalculator on a background task, and rolls them up into
 * totals and a "Total" tree of producing units and their power sources. Changes to the selected
 * dates are debounced and arrive on the dispatcher as a call to Calculate, which starts a new load
 * only if the selection changed after the last finished load. LoadTotalDone returns on the
 * dispatcher, drops any result that is not from the newest calculator, and then fills totals,
 * article data and the tree. The selection and stack commands later recompute a node's sums from
 * its checked children. The five view commands only switch which panel is visible before asking
 * for a recalculation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Effects;

using GalaSoft.MvvmLight.Command;

using ALNEVIO.JaldaVia.Data.Client.Model;
using ALNEVIO.JaldaVia.Framework.Collections;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.Infrastructure.Threading;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;

using ClientModel = ALNEVIO.JaldaVia.Data.Client.Model;

using Microsoft.Practices.Unity;

namespace Module.WPFUI.Framework.UI.ViewModel
{
    public class PowerAnalyzerViewModel : ViewModelBase
    {
        private readonly IEnvironment environment;
        private IUnityContainer container;
        private readonly IDispatcherHelper dispatcherHelper;

        /// <summary>
        /// A selected range no longer than this seven-day span turns details on in GetPeriod; any
        /// longer range turns them off and blurs the detail area.
        /// </summary>
        private TimeSpan MaxDetailInterval = new TimeSpan(7, 0, 0, 0);
        public List<TimePeriod> GroupByPeriods { get; set; }

        /// <summary>
        /// Rebuilt on each new load; LoadTotalDone adds one collection holding every article of
        /// every power source plus the production totals.
        /// </summary>
        public List<ArticleDataCollection> ArticleData { get; set; } = new List<ArticleDataCollection>();


        /// <summary>
        /// Falls back to "-" when no price currency is configured; the setter discards any value
        /// assigned to it.
        /// </summary>
        public string Currency
        {
            get
            {
                return environment.Settings.EnergySettings.PriceCurrency?.ToString() ?? "-";
            }
            set { }
        }

        public string EmissonLocation
        {
            get
            {
                return environment.Settings.EnergySettings.EmissionLocation?.ToString() ?? "-";
            }
            set { }
        }

        public string DeliveryArea
        {
            get
            {
                return environment.Settings.EnergySettings.ElectricityDeliveryArea?.ToString() ?? "-";
            }
            set { }
        }

        public string Amount { get => "pcs"; set { } }
        /// <summary>
        /// Built from the other unit strings, so with no currency configured it reads "-/pcs".
        /// </summary>
        public string CurrencyPerAmount { get => Currency + "/" + Amount; set { } }
        public string CurrencyPerKWh { get => Currency + "/kWh"; set { } }
        public DateTime PeriodStart { get; set; }
        public DateTime PeriodEnd { get; set; }
        public DateTime VisiblePeriodStart { get; set; }
        public DateTime VisiblePeriodEnd { get; set; }
        /// <summary>
        /// Each assignment schedules a debounced reload through SendSelectionChangedEvent rather
        /// than raising a property change.
        /// </summary>
        public DateTime SelectedStartDate
        {
            get => selectedStartDate;
            set
            {
                selectedStartDate = value;
                SendSelectionChangedEvent();
            }
        }
        public DateTime SelectedEndDate
        {
            get => selectedEndDate;
            set
            {
                selectedEndDate = value;
                SendSelectionChangedEvent();
            }
        }

        public TimeSpan MinSelectionRange { get; set; }

        public PowerResults Data { get; set; }
        public ProducingUnitPowerData TotalPowerData { get; set; }

        public ObservableCollection<EnergyTypeSelection> EnergyTypes { get; set; } = new ObservableCollection<EnergyTypeSelection>();


        /// <summary>
        /// Plain auto properties with no change notification of their own; the view only sees new
        /// values when NotifyChanges runs after a load or a selection change.
        /// </summary>
        public double TotalCO2e { get; set; }
        public double TotalCost { get; set; }
        public double TotalkWh { get; set; }
        public double TotalProductionCO2e { get; set; }
        public double TotalProductionCost { get; set; }
        public double TotalProductionkWh { get; set; }
        public double TotalWasteCO2e { get; set; }
        public double TotalWasteCost { get; set; }
        public double TotalWastekWh { get; set; }
        public double TotalPower { get; set; }
        public double AverageCO2eFactor { get; set; }
        public double AverageCost { get; set; }
        public List<DataLogValue> CostValues { get; set; }
        public List<DataLogValue> EmissonValues { get; set; }

        /// <summary>
        /// Calling Calculate here does not force a reload: it only loads when the date selection
        /// changed after the last finished load.
        /// </summary>
        public TimePeriod SelectedGroupByPeriod { get => selectedGroupByPeriod; set { selectedGroupByPeriod = value; Calculate(); } }

        /// <summary>
        /// Each command maps to a view number 1 to 5 in SwitchView.
        /// </summary>
        public RelayCommand ShowTotals { get; private set; }
        public RelayCommand ShowProduction { get; private set; }
        public RelayCommand ShowWaste { get; private set; }
        public RelayCommand ShowPriceAndEnergy { get; private set; }
        public RelayCommand ShowPower { get; private set; }

        public RelayCommand<ProducingUnitPowerData> SelectionChangedCommand { get; private set; }
        public RelayCommand<ProducingUnitPowerData> ActivateStackToggled { get; private set; }

        public bool HasValidRSOEELicense { get => environment.LicenseHandler.HasValidRSOEELicense; }

        DateTime selectedEndDate;
        DateTime selectedStartDate;
        DateTime selectionChangedDate;
        /// <summary>
        /// True while a debounced Calculate is pending, so further date changes in that short
        /// window do not start a second one.
        /// </summary>
        bool aboutToSendEvent = false;

        TimePeriod selectedGroupByPeriod;

        private object busyLock = new object();
        /// <summary>
        /// Counts loads that have started and have not yet returned to LoadTotalDone; IsBusy stays
        /// set until it falls back to zero.
        /// </summary>
        private int busyCount = 0;
        private bool detailsEnabled;
        private Effect detailsDisabledEffect;
        private readonly BlurEffect blur = new BlurEffect() { Radius = 20 };
        private bool totalsVisible;
        private bool productionVisible;
        private bool wasteVisible;
        private bool priceAndEnergyVisible;
        private bool powerVisible;
        private int view;

        /// <summary>
        /// Sets the selectable period and the initial one-day selection, builds the energy type
        /// list, and then triggers the first load through SwitchView(1).
        /// </summary>
        public PowerAnalyzerViewModel(Unity.IUnityContainer container, IEnvironment environment)
            : base(container)
        {
            this.container = container;
            this.environment = environment;
            dispatcherHelper = container.Resolve<IDispatcherHelper>();

            //Overview
            long minTicks = new DateTime(2023, 02, 22).Ticks;
            DateTime startDateTime;
            try
            {
                // The earliest selectable day is today minus the licensed history days, but never
                // before a fixed earliest date.
                startDateTime = DateTime.Now.Date.AddDays(-environment.LicenseHandler.RSEnergyLicense.DataHistoryDays);
                startDateTime = new DateTime(Math.Max(startDateTime.Ticks, minTicks));
            }
            catch (Exception ex)
            {
                // Any failure while reading the license, for example a missing energy license,
                // leaves the fixed earliest date as the start.
                startDateTime = new DateTime(minTicks);
            }
            DateTime endDateTime = DateTime.Now.Date;

            PeriodStart = startDateTime;
            // Adding one day lets the whole of today, up to tomorrow's midnight, be selected.
            PeriodEnd = endDateTime.AddDays(1);
            VisiblePeriodStart = endDateTime.AddMonths(-1);
            VisiblePeriodEnd = endDateTime;
            MinSelectionRange = TimeSpan.FromHours(1);

            // Only energy types with at least one power source are kept, plus one fixed type that
            // is kept regardless; every kept type starts selected.
            foreach (var energyType in this.environment.Model.GetItems(new Guid("02e13860-79f9-48e8-b977-18ae4930854d"), true).Where(x => x.PowerSources.Count > 0 || x.ID == Guid.Parse("c8752320-5917-4710-be3b-2f70b551e33c")))
            {
                var energyTypeSelection = new EnergyTypeSelection();
                energyTypeSelection.EnergyType = energyType;
                energyTypeSelection.IsSelected = true;
                EnergyTypes.Add(energyTypeSelection);
            }

            // The fields are set directly so the start-up selection does not schedule a debounced
            // reload; it covers today from midnight to the next midnight.
            selectedEndDate = DateTime.Now.Date.AddDays(1);
            selectedStartDate = selectedEndDate.AddDays(-1);
            // Stamping the change time now makes it later than the still-default last load time,
            // so the first Calculate call does load.
            selectionChangedDate = DateTime.Now;

            ShowTotals = new RelayCommand(() => SwitchView(1));
            ShowProduction = new RelayCommand(() => SwitchView(2));
            ShowWaste = new RelayCommand(() => SwitchView(3));
            ShowPriceAndEnergy = new RelayCommand(() => SwitchView(4));
            ShowPower = new RelayCommand(() => SwitchView(5));
            SelectionChangedCommand = new RelayCommand<ProducingUnitPowerData>(SelectionChangedAction);
            ActivateStackToggled = new RelayCommand<ProducingUnitPowerData>(ActivateStackToggledAction);

            SwitchView(1);
        }

        private void ActivateStackToggledAction(ProducingUnitPowerData producingUnitPowerData)
        {
            // Flips the stack flag on every child, whether or not it is selected.
            foreach (var item in producingUnitPowerData.PowerSources)
                item.Stack = !item.Stack;

            var selected = new List<ProducingUnitPowerData>(producingUnitPowerData.PowerSources.Where(x => x.IsSelected).ToList());

            // With no selected child the node's SelectedPowerSources is left as it was; otherwise
            // it is rebuilt from the same selected children.
            if (selected.Count() == 0)
                return;

            producingUnitPowerData.SelectedPowerSources.Clear();
            producingUnitPowerData.SelectedPowerSources.AddRange(selected);
        }

        /// <summary>
        /// Recomputes a node's sums from its checked children, or from all children when none is
        /// checked, and then resets which items the node shows as selected.
        /// </summary>
        private void SelectionChangedAction(ProducingUnitPowerData selectionChanged)
        {
            var selected = new List<ProducingUnitPowerData>(selectionChanged.PowerSources.Where(x => x.IsSelected).ToList());
            // The flag is true when nothing is checked; in that case every child counts, and the
            // node itself becomes its only selected entry.
            bool singleSelected = selected.Count() == 0;
            if (singleSelected)
                selected.AddRange(selectionChanged.PowerSources);

            // Only producing units get a Parent in LoadTotalDone, so this branch handles a unit
            // and the else branch handles the Total root.
            if (selectionChanged.Parent != null)
            {
                CalculateChangedItem(selectionChanged, selected);

                // Removing the unit and inserting it again at the same index raises collection
                // changes on the Total's children, so views bound to that list see the new sums.
                int sumIndex = TotalPowerData.PowerSources.IndexOf(selectionChanged);
                TotalPowerData.PowerSources.Remove(selectionChanged);
                TotalPowerData.PowerSources.Insert(sumIndex, selectionChanged);
            }
            else
            {
                // For the Total root the sums come from the power sources of the counted units,
                // one level below them. Example: with units A and B and none checked, the sums
                // cover every source of A and B.
                var included = new List<ProducingUnitPowerData>();
                foreach (var item in selected)
                {
                    included.AddRange(item.PowerSources);
                }
                CalculateChangedItem(selectionChanged, included);
            }

            selectionChanged.SelectedPowerSources.Clear();
            selectionChanged.SelectedPowerSources.AddRange(singleSelected ? new List<ProducingUnitPowerData>() { selectionChanged } : selected);

            NotifyChanges();
        }

        /// <summary>
        /// Overwrites the sum item's peak, latest value, thresholds and energy, CO2e and cost
        /// totals with values derived from the given items.
        /// </summary>
        private void CalculateChangedItem(ProducingUnitPowerData sumItem, List<ProducingUnitPowerData> fromItems)
        {
            Dictionary<DateTime, double> valueByDate = new Dictionary<DateTime, double>();
            foreach (var item in fromItems)
            {
                foreach (var value in item.WattValues)
                {
                    // Watt values that share a timestamp are added together. Example: item 1 with
                    // 100 W at t1 and 50 W at t2, and item 2 with 30 W at t2, give t1 = 100 and t2
                    // = 80.
                    valueByDate[value.Time] = valueByDate.ContainsKey(value.Time) ? valueByDate[value.Time] + value.Value : value.Value;
                }
            }

            // In that example the peak is 100; with no values at all, both peak and latest become
            // 0.
            sumItem.MaxWatt = valueByDate.Count > 0 ? Math.Round(valueByDate.Values.Max(), 2) : 0;
            // The latest value is the summed value at the newest timestamp, 80 in the example
            // above.
            sumItem.LastWatt = valueByDate.Count > 0 ? Math.Round(valueByDate[valueByDate.Keys.Max()], 2) : 0;
            sumItem.WattHourThreshold = fromItems.Sum(x => x.WattHourThreshold);
            sumItem.WattThreshold = fromItems.Sum(x => x.WattThreshold);
            sumItem.TotalkWh = fromItems.Sum(x => x.TotalkWh);
            sumItem.TotalCO2e = fromItems.Sum(x => x.TotalCO2e);
            sumItem.TotalCost = fromItems.Sum(x => x.TotalCost);
        }

        /// <summary>
        /// Starts a fresh background load when the date selection is newer than the last finished
        /// load; otherwise it does nothing.
        /// </summary>
        public void Calculate()
        {
            // loadTotalDate is only set when a current load finishes, so calls made by view
            // switches with no date change in between do not reload.
            if (selectionChangedDate > loadTotalDate)
            {
                // Overview
                ArticleData = new List<ArticleDataCollection>();
                Data = new PowerResults();
                TotalkWh = 0;
                TotalCO2e = 0;
                TotalCost = 0;
                TotalProductionCO2e = 0;
                TotalProductionCost = 0;
                TotalProductionkWh = 0;
                TotalWasteCO2e = 0;
                TotalWasteCost = 0;
                TotalWastekWh = 0;
                TotalPower = 0;

                var calculator = container.Resolve<IPowerCalculator>();
                // Only the latest load's results are shown; an earlier load still running is
                // ignored when it is done, as its totals were reset here.
                loadingCalculator = calculator;
                // The count is raised here and lowered in LoadTotalDone on the dispatcher, also
                // for results that are dropped as stale.
                busyCount++;
                IsBusy = true;
                // The lambda runs on the thread pool, so the dates are read there; arguments are
                // evaluated left to right, so DetailsEnabled is read after GetPeriod has just set
                // it.
                Task.Run(() => calculator.LoadData(selectedStartDate, selectedEndDate, GetPeriod(), DetailsEnabled, LoadTotalDone));
            }
        }
        IPowerCalculator loadingCalculator;
        /// <summary>
        /// Time the last current load finished; Calculate compares it with selectionChangedDate.
        /// </summary>
        DateTime loadTotalDate;
        DateTime loadProductionDate;
        DateTime loadWasteDate;
        /// <summary>
        /// Callback for a finished load; all its work runs through the dispatcher.
        /// </summary>
        public void LoadTotalDone(IPowerCalculator calculator)
        {
            dispatcherHelper.Invoke(() =>
            {
                try
                {
                    // A result from an older calculator is dropped, but the finally block still
                    // lowers the busy count.
                    if (calculator != loadingCalculator)
                        return;
                    loadTotalDate = DateTime.Now;
                    this.Data = calculator.Data;
                    ArticleDataCollection totalData = new ArticleDataCollection();

                    var articleDatas = new List<ArticleData>();
                    foreach (var item in calculator.Data.ProducingUnitData)
                    {
                        foreach (var item2 in item.PowerSources)
                        {
                            articleDatas.AddRange(item2.ArticleData);
                            // The same growing list is assigned on every pass, so in the end it
                            // holds the articles of all sources.
                            totalData.Articles = articleDatas;
                            TotalWasteCO2e += item2.WasteTotalCO2e;
                            TotalWasteCost += item2.WasteTotalCost;
                            TotalWastekWh += item2.WasteTotalkWh;
                            // Production is a source's total minus its waste. Example: 10 kWh in
                            // total with 2 kWh of waste adds 8 to production and 2 to waste.
                            TotalProductionCO2e += item2.TotalCO2e - item2.WasteTotalCO2e;
                            TotalProductionCost += item2.TotalCost - item2.WasteTotalCost;
                            TotalProductionkWh += item2.TotalkWh - item2.WasteTotalkWh;

                            if (item2.StopData.Count > 0)
                                Data.TotalStopData.AddRange(item2.StopData);

                            // Waste totals and stop data are rolled up twice: into the overall
                            // results and into the producing unit that owns the source.
                            Data.WasteTotalkWh += item2.WasteTotalkWh;
                            Data.WasteTotalCO2e += item2.WasteTotalCO2e;
                            Data.WasteTotalCost += item2.WasteTotalCost;
                            // These add to whatever waste values the unit already carries from the
                            // calculator.
                            item.WasteTotalkWh += item2.WasteTotalkWh;
                            item.WasteTotalCost += item2.WasteTotalCost;
                            item.WasteTotalCO2e += item2.WasteTotalCO2e;
                            if (item2.StopData.Count > 0)
                                item.StopData.AddRange(item2.StopData);

                        }
                    }
                    // The totals were reset to zero in Calculate, so after these additions they
                    // equal the calculator's totals.
                    TotalCO2e += calculator.Data.TotalCO2e;
                    TotalCost += calculator.Data.TotalCost;
                    TotalkWh += calculator.Data.TotalkWh;
                    CostValues = calculator.Data.CostValues;
                    EmissonValues = calculator.Data.EmissonValues;
                    TotalPower += calculator.Data.TotalMaxWatt;
                    AverageCost = calculator.Data.AverageCost;
                    AverageCO2eFactor = calculator.Data.AverageCO2eFactor;

                    // Menu
                    TotalPowerData = new ProducingUnitPowerData();
                    // The "Total" root holds every producing unit as a child; its peak and latest
                    // watt set here are replaced when SelectionChangedAction runs on it below.
                    TotalPowerData.Name = "Total";
                    TotalPowerData.PowerSources = new ObservableCollection<ProducingUnitPowerData>(calculator.Data.ProducingUnitData);
                    TotalPowerData.MaxWatt = calculator.Data.TotalMaxWatt;
                    TotalPowerData.LastWatt = calculator.Data.LastWatt;

                    // Sums the units' watt and hourly kWh values per timestamp, the same way
                    // CalculateChangedItem sums watt values.
                    Dictionary<DateTime, double> watts = new Dictionary<DateTime, double>();
                    Dictionary<DateTime, double> consumptions = new Dictionary<DateTime, double>();
                    foreach (var item in TotalPowerData.PowerSources)
                    {
                        // A unit takes the production status intervals of its first source, or
                        // null when it has no sources.
                        item.ProductionStatusIntervals = item.PowerSources.FirstOrDefault()?.ProductionStatusIntervals;
                        foreach (var value in item.WattValues)
                        {
                            if (watts.ContainsKey(value.Time))
                                watts[value.Time] += value.Value;
                            else
                                watts[value.Time] = value.Value;
                        }

                        foreach (var value in item.KiloWattHourValuesPerHour)
                        {
                            if (consumptions.ContainsKey(value.Time))
                                consumptions[value.Time] += value.Value;
                            else
                                consumptions[value.Time] = value.Value;
                        }

                        // The Parent link is what SelectionChangedAction uses to tell a unit from
                        // the root; the root is given no Parent here.
                        item.Parent = TotalPowerData;
                    }

                    // Ordering by time puts the summed series into the root in time order.
                    foreach (var item in watts.OrderBy(x => x.Key))
                    {
                        TotalPowerData.WattValues.Add(new DataLogValue(item.Key, item.Value));
                    }

                    foreach (var item in consumptions.OrderBy(x => x.Key))
                    {
                        TotalPowerData.KiloWattHourValuesPerHour.Add(new DataLogValue(item.Key, item.Value));
                    }

                    // The root shows its selected units, or itself when no unit is selected.
                    var selected = TotalPowerData.PowerSources.Where(x => x.IsSelected).ToList();
                    if (selected.Count() == 0)
                        selected.Add(TotalPowerData);

                    TotalPowerData.SelectedPowerSources = new RangeObservableCollection<ProducingUnitPowerData>();
                    TotalPowerData.SelectedPowerSources.AddRange(selected);

                    // Each unit likewise shows its selected sources, or itself when none is
                    // selected.
                    foreach (var item in calculator.Data.ProducingUnitData)
                    {
                        var itemSelected = item.PowerSources.Where(x => x.IsSelected).ToList();
                        if (itemSelected.Count() == 0)
                            itemSelected.Add(item);

                        item.SelectedPowerSources = new RangeObservableCollection<ProducingUnitPowerData>();
                        item.SelectedPowerSources.AddRange(itemSelected);
                    }
                    totalData.ProductionTotalCost = calculator.Data.ProductionTotalCost;
                    totalData.ProductionTotalkWh = calculator.Data.ProductionTotalkWh;
                    totalData.ProductionTotalCO2e = calculator.Data.ProductionTotalCO2e;
                    ArticleData.Add(totalData);

                    // Recomputes the root's sums from the sources of its selected units, or of all
                    // units, and resets its selected list.
                    SelectionChangedAction(TotalPowerData);

                    NotifyChanges();
                }
                finally
                {
                    // Once every started load has returned, including stale ones, the busy
                    // indicator is cleared.
                    if (busyCount > 0) busyCount--;
                    if (busyCount == 0) IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Raises change notifications by name for the plain properties that loads and selection
        /// changes update.
        /// </summary>
        private void NotifyChanges()
        {
            NotifyPropertyChanged("TotalCO2e");
            NotifyPropertyChanged("TotalCost");
            NotifyPropertyChanged("TotalProductionCO2e");
            NotifyPropertyChanged("TotalProductionCost");
            NotifyPropertyChanged("TotalWasteCO2e");
            NotifyPropertyChanged("TotalWasteCost");
            NotifyPropertyChanged("AverageCost");
            NotifyPropertyChanged("AverageCO2eFactor");
            NotifyPropertyChanged("CostValues");
            NotifyPropertyChanged("EmissonValues");
            NotifyPropertyChanged("TotalPower");
            NotifyPropertyChanged("Data");
            NotifyPropertyChanged("ArticleData");
            NotifyPropertyChanged("TotalWastekWh");
            NotifyPropertyChanged("TotalProductionkWh");
            NotifyPropertyChanged("TotalkWh");
            NotifyPropertyChanged("TotalPowerData");
            NotifyPropertyChanged("PowerSources");
        }

        /// <summary>
        /// View numbers 1 to 5 show exactly one of the five panels; any other number leaves the
        /// flags unchanged, and Calculate runs in every case.
        /// </summary>
        void SwitchView(int view)
        {
            this.view = view;
            switch (view)
            {
                case 1:
                    TotalsVisible = true;
                    ProductionVisible = false;
                    WasteVisible = false;
                    PriceAndEnergyVisible = false;
                    PowerVisible = false;
                    break;
                case 2:
                    TotalsVisible = false;
                    ProductionVisible = true;
                    WasteVisible = false;
                    PriceAndEnergyVisible = false;
                    PowerVisible = false;
                    break;
                case 3:
                    TotalsVisible = false;
                    ProductionVisible = false;
                    WasteVisible = true;
                    PriceAndEnergyVisible = false;
                    PowerVisible = false;
                    break;
                case 4:
                    TotalsVisible = false;
                    ProductionVisible = false;
                    WasteVisible = false;
                    PriceAndEnergyVisible = true;
                    PowerVisible = false;
                    break;
                case 5:
                    TotalsVisible = false;
                    ProductionVisible = false;
                    WasteVisible = false;
                    PriceAndEnergyVisible = false;
                    PowerVisible = true;
                    break;
            }
            Calculate();
        }

        /// <summary>
        /// With details off, the blur effect is applied to the detail area.
        /// </summary>
        void SetStatus(bool value)
        {
            DetailsEnabled = value;
            DetailsDisabledEffect = value ? null : blur;
        }

        public bool DetailsEnabled { get => detailsEnabled; set { detailsEnabled = value; NotifyPropertyChanged("DetailsEnabled"); } }
        public Effect DetailsDisabledEffect { get => detailsDisabledEffect; set { detailsDisabledEffect = value; NotifyPropertyChanged("DetailsDisabledEffect"); } }

        public bool PowerVisible
        {
            get => powerVisible;
            set
            {
                powerVisible = value;
                NotifyPropertyChanged("PowerVisible");
            }
        }
        public bool TotalsVisible
        {
            get => totalsVisible;
            set
            {
                totalsVisible = value;
                NotifyPropertyChanged("TotalsVisible");
            }
        }
        public bool ProductionVisible
        {
            get => productionVisible;
            set
            {
                productionVisible = value;
                NotifyPropertyChanged("ProductionVisible");
            }
        }
        public bool WasteVisible
        {
            get => wasteVisible;
            set
            {
                wasteVisible = value;
                NotifyPropertyChanged("WasteVisible");
            }
        }
        public bool PriceAndEnergyVisible
        {
            get => priceAndEnergyVisible;
            set
            {
                priceAndEnergyVisible = value;
                NotifyPropertyChanged("PriceAndEnergyVisible");
            }
        }
        /// <summary>
        /// Derives the sampling step from the selection length: one minute per started day, capped
        /// at 60. Example: 1 day gives 1 minute, 30 days give 30 minutes, and 90 days give 60
        /// minutes.
        /// </summary>
        private TimeSpan GetPeriod()
        {
            var period = TimeSpan.FromDays(1);
            var interval = selectedEndDate - selectedStartDate;
            // This also switches details on or off, so calling it has a side effect on
            // DetailsEnabled and the blur.
            SetStatus(interval <= MaxDetailInterval);
            double minutes = Math.Min(Math.Ceiling(interval.TotalDays), 60);
            period = TimeSpan.FromMinutes(minutes);

            return period;
        }


        /// <summary>
        /// Debounces date changes: the first change records its time and, about 10 ms later on the
        /// dispatcher, runs Calculate once and clears the pending flag.
        /// </summary>
        private void SendSelectionChangedEvent()
        {
            // Changes arriving while a call is pending, such as setting the end date right after
            // the start date, are picked up by that same Calculate, because Calculate reads the
            // fields when it runs.
            if (!aboutToSendEvent)
            {
                selectionChangedDate = DateTime.Now;
                aboutToSendEvent = true;
                Task.Factory.StartNew(() => Thread.Sleep(10))
                            .ContinueWith(x => dispatcherHelper.Invoke(() => { Calculate(); aboutToSendEvent = false; }));
            }
        }
    }
}
