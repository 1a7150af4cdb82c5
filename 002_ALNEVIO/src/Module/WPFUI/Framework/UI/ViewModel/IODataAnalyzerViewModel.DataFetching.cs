/*
 * Rebuilds the analyzer's session data from the time-series service for the current session.
 * Inside a lock, it queries six series: X, Y and Z axle, and X, Y and Z frequency. It trims each
 * series to the session interval, sorts it by time, and pairs the series by index into numbered
 * SampleDataValue rows. Those rows pass through UpdateCalculations and are then stored. The GUI is
 * notified of the data, the previous/next session availability and the fetching flag after every
 * reload, whether it succeeded, failed or had no session.
 */
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Library.DataProxy.Model;
using ALNEVIO.JaldaVia.Framework.Collections;

namespace Module.WPFUI.Framework.UI.ViewModel
{
    public partial class IODataAnalyzerViewModel : ViewModelBase
    {

        /// <summary>
        /// Reloads run one at a time, each on the session current when it starts, so the last
        /// reload is always on the latest session.
        /// </summary>
        private readonly object reloadLock = new object();

        /// <summary>
        /// Blocks the calling thread until any running reload ends, then reloads synchronously, so
        /// a caller on the GUI thread waits for every service query.
        /// </summary>
        private void UpdateSessionData()
        {
            lock (reloadLock)
            {
                // The field is read once, so the whole reload uses one session even if
                // currentSession changes while the queries run.
                var session = currentSession;

                //without a current session the session data is cleared
                if (session == null)
                    SessionData.Clear();
                else
                { 
                    // The flag is raised and announced before the slow queries so a busy indicator
                    // can appear; it is only announced as cleared at the end.
                    fetchingData = true;
                    this.NotifyPropertyChangedGUI("FetchingData");

                    try
                    {
                        #region DataFetching

                        DateTime intervalEnd = session.IntervalEnd;

                        // Each query filters on two strings, a dimension GUID and the
                        // RSIOInterface entity type name. It reads one hour either side of the
                        // session. For example, a 10:00–11:00 session queries 09:00–12:00, and the
                        // filter below keeps 10:00 to 11:00 inclusive.
                        IEnumerable<DataLogValue> xTimeSeries = environment.TimeSeriesService.GetValues(session.IntervalStart.AddHours(-1), intervalEnd.AddHours(1), new string[] { xAxleDimensionGuidString, DataRepositoryShared.RSEntityTypes.RSIOInterface.ToString() });
                        IEnumerable<DataLogValue> yTimeSeries = environment.TimeSeriesService.GetValues(session.IntervalStart.AddHours(-1), intervalEnd.AddHours(1), new string[] { yAxleDimensionGuidString, DataRepositoryShared.RSEntityTypes.RSIOInterface.ToString() });
                        IEnumerable<DataLogValue> zTimeSeries = environment.TimeSeriesService.GetValues(session.IntervalStart.AddHours(-1), intervalEnd.AddHours(1), new string[] { zAxleDimensionGuidString, DataRepositoryShared.RSEntityTypes.RSIOInterface.ToString() });

                        // Frequency series are fetched the same way, with their own dimension
                        // GUIDs.
                        IEnumerable<DataLogValue> xFreqTimeSeries = environment.TimeSeriesService.GetValues(session.IntervalStart.AddHours(-1), intervalEnd.AddHours(1), new string[] { xFrequencyDimensionGuidString, DataRepositoryShared.RSEntityTypes.RSIOInterface.ToString() });
                        IEnumerable<DataLogValue> yFreqTimeSeries = environment.TimeSeriesService.GetValues(session.IntervalStart.AddHours(-1), intervalEnd.AddHours(1), new string[] { yFrequencyDimensionGuidString, DataRepositoryShared.RSEntityTypes.RSIOInterface.ToString() });
                        IEnumerable<DataLogValue> zFreqTimeSeries = environment.TimeSeriesService.GetValues(session.IntervalStart.AddHours(-1), intervalEnd.AddHours(1), new string[] { zFrequencyDimensionGuidString, DataRepositoryShared.RSEntityTypes.RSIOInterface.ToString() });

                        //Minimize search space only until current session
                        List<DataLogValue> xTimeSeriesFinal = xTimeSeries.ToList().Where(x => x.Time >= session.IntervalStart && x.Time <= intervalEnd).OrderBy(x => x.Time).ToList();
                        // Sorting by time is what lets the index-based pairing below match samples
                        // from different series.
                        List<DataLogValue> yTimeSeriesFinal = yTimeSeries.ToList().Where(x => x.Time >= session.IntervalStart && x.Time <= intervalEnd).OrderBy(x => x.Time).ToList();
                        List<DataLogValue> zTimeSeriesFinal = zTimeSeries.ToList().Where(x => x.Time >= session.IntervalStart && x.Time <= intervalEnd).OrderBy(x => x.Time).ToList();

                        List<DataLogValue> xFreqTimeSeriesFinal = xFreqTimeSeries.ToList().Where(x => x.Time >= session.IntervalStart && x.Time <= intervalEnd).OrderBy(x => x.Time).ToList();
                        List<DataLogValue> yFreqTimeSeriesFinal = yFreqTimeSeries.ToList().Where(x => x.Time >= session.IntervalStart && x.Time <= intervalEnd).OrderBy(x => x.Time).ToList();
                        List<DataLogValue> zFreqTimeSeriesFinal = zFreqTimeSeries.ToList().Where(x => x.Time >= session.IntervalStart && x.Time <= intervalEnd).OrderBy(x => x.Time).ToList();

                        List<SampleDataValue> fetchedData = new List<SampleDataValue>();

                        // Each sample takes index i from all six lists, so it assumes they are aligned by
                        // time. The shortest list sets the sample count; extra entries in the others are
                        // dropped.
                        int count = new[] { xTimeSeriesFinal.Count, yTimeSeriesFinal.Count, zTimeSeriesFinal.Count, xFreqTimeSeriesFinal.Count, yFreqTimeSeriesFinal.Count, zFreqTimeSeriesFinal.Count }.Min();
                        // When any series is empty, count is 0 and an empty list is passed on to
                        // UpdateCalculations.
                        for (int i = 0; i < count; i++)
                        {
                            SampleDataValue sdv = new SampleDataValue();
                            sdv.XAxle = xTimeSeriesFinal[i].Value;
                            sdv.YAxle = yTimeSeriesFinal[i].Value;
                            sdv.ZAxle = zTimeSeriesFinal[i].Value;

                            sdv.XFrequency = xFreqTimeSeriesFinal[i].Value;
                            sdv.YFrequency = yFreqTimeSeriesFinal[i].Value;
                            sdv.ZFrequency = zFreqTimeSeriesFinal[i].Value;

                            // Position is the index in the trimmed series, starting at 0, and does
                            // not come from the timestamp.
                            sdv.Position = i;
                            fetchedData.Add(sdv);
                        }
                        #endregion

                        // The flag is cleared before the calculation, so a failure inside
                        // UpdateCalculations also leaves it false through the catch.
                        fetchingData = false;

                        // Assigning the backing field raises no change event itself; the
                        // SessionData notification after the try block does that.
                        this.sessionData = this.UpdateCalculations(fetchedData);
                    }
                    catch (Exception e)
                    {
                        // A failed reload is logged and ends the fetch; the previous data stays shown.
                        fetchingData = false;
                        environment.Log.UnhandledException(e, "UpdateSessionData");
                    }
                }

                // These notifications run inside the lock on every path, including when there is
                // no session and when an exception occurred.
                this.NotifyPropertyChangedGUI("SessionData");
                this.NotifyPropertyChangedGUI("NextSessionAvailable");
                this.NotifyPropertyChangedGUI("PreviousSessionAvailable");
                this.NotifyPropertyChangedGUI("FetchingData");
            }
        }
    }
}
