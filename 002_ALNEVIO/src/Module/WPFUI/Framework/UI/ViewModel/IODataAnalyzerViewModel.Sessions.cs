/*
 * Lets a user pick an IO interface that has a vibration input, then browse its recorded sample
 * intervals ("sessions") or start a new one. Choosing an interface selects its first input and
 * jumps to its latest interval by IntervalStart. The previous-session command steps back to the
 * nearest earlier interval. Starting a session creates and saves a new interval row that becomes
 * current. Entities are reached through dynamic access, so names such as IntervalStart, Inputs and
 * DataSampleIntervals are resolved only at run time.
 */
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Module.WPFUI.Framework.UI.ViewModel
{
    public partial class IODataAnalyzerViewModel : ViewModelBase
    {
        /// <summary>
        /// Entity type passed to CreateNew when a new session interval row is made.
        /// </summary>
        private Guid dataSampleIntervalGuid = new Guid("f38e3995-c847-4345-ae15-32fc79b908aa");
        /// <summary>
        /// Input entity type an interface must have at least once to be listed in
        /// AvailableIOInterfaces.
        /// </summary>
        private Guid vibrationInputGuid = new Guid("80c50997-cc1d-412f-a82e-e023da5dfb53");
        private string xAxleDimensionGuidString = "9300878b-0f16-4b88-b1fe-270fdd0ff2e8";
        private string yAxleDimensionGuidString = "cfe51cbd-3849-4c48-8070-0996019e2dea";
        private string zAxleDimensionGuidString = "f1bd9a4e-5963-4b7e-a7e9-34b03243fc78";
        private string xFrequencyDimensionGuidString = "5c2bf9a8-86ab-4255-8662-3b9d11b6566b";
        private string yFrequencyDimensionGuidString = "1b18d1cd-0932-4762-bb3b-a473d9058746";
        private string zFrequencyDimensionGuidString = "17e509f4-13bd-4ed2-8f40-38fff3446f1f";

        private int sessionLength = 20;
        private bool fetchingData = false;
        private double lastValue = 0;
        private bool currentState = false;
        private int currentStateCount = 0;

        private List<SampleDataValue> sessionData = new List<SampleDataValue>();

        public IODataAnalyzerViewModel(IUnityContainer container, ALNEVIO.JaldaVia.Framework.UI.Model.IEnvironment environment)
            : base(container) 
        { 
            this.container = container; 
            this.environment = environment;

            // Only this command forwards its parameter; the three session commands ignore theirs.
            SetIOInterfaceInputCommand = new GalaSoft.MvvmLight.Command.RelayCommand<object>(x => SetIOInterfaceInput(x));
            StartSessionCommand = new GalaSoft.MvvmLight.Command.RelayCommand<object>(x => StartSession());
            NextSessionCommand = new GalaSoft.MvvmLight.Command.RelayCommand<object>(x => NextSession());
            PreviousSessionCommand = new GalaSoft.MvvmLight.Command.RelayCommand<object>(x => PreviousSession());
        }

        private void PreviousSession()
        {
            CurrentSession = GetPreviousSession();
        }

        private void NextSession()
        {
            CurrentSession = GetNextSession();
        }

        /// <summary>
        /// Sorts the interface's intervals newest first and takes the first one starting before the
        /// current session, which is the nearest earlier one: with starts 1, 3 and 5 and a current
        /// start of 5, it returns the interval at 3. It returns null when no input is selected, no
        /// session is current, or no earlier interval exists, and PreviousSession then sets
        /// CurrentSession to null.
        /// </summary>
        private object GetPreviousSession()
        {
            if (SelectedIOInput != null)
            {
                if (CurrentSession != null)
                {
                    return ((IEnumerable<ALNEVIO.JaldaVia.Framework.Data.Model.IRSProxyItem>)(ALNEVIO.JaldaVia.Framework.Data.Model.RSReferenceCollectionBase)selectedIOInterface.DataSampleIntervals)
                        .OrderByDescending(x => ((dynamic)x).IntervalStart)
                            .Where(x => ((dynamic)x).IntervalStart < CurrentSession.IntervalStart)
                            .FirstOrDefault();
                }
            }

            return null;
        }

        protected override void WakingUp()
        {
            
        }

        protected override void GoingToSleep()
        {
            
        }

        public void SetIOInterfaceInput(dynamic IOInput)
        {
            SelectedIOInput = IOInput;            

            NotifyPropertyChangedGUI("SelectedIOInput");
        }

        /// <summary>
        /// Samples is the session length times 50, so a length of 20 gives 1000 samples. The row is
        /// saved before it becomes CurrentSession.
        /// </summary>
        public void StartSession()
        {
            // Create a data sample interval row
            dynamic entity = environment.Model.CreateNew(dataSampleIntervalGuid);
            // Set parent
            entity.IOInterface = SelectedIOInterface;

            // Set number of samples
            entity.Samples = SessionLength * 50;

            // Save this interval
            environment.Model.Save(entity);

            CurrentSession = entity;            
        }

        public List<object> AvailableIOInterfaces
        {
            get
            {
                // The model is queried again on every read, so each binding refresh builds a new
                // list.
                IEnumerable<ALNEVIO.JaldaVia.Framework.Data.Model.IRSProxyItem> AvailableIOInterfaces = (IEnumerable<ALNEVIO.JaldaVia.Framework.Data.Model.IRSProxyItem>)environment.Model.GetItems(DataRepositoryShared.RSEntityTypes.RSIOInterface, true);

                // An interface is kept only if at least one of its inputs has the vibration entity
                // type; interfaces with no inputs are dropped.
                AvailableIOInterfaces = AvailableIOInterfaces.Where(x => ((IEnumerable<ALNEVIO.JaldaVia.Framework.Data.Model.IRSProxyItem>)(ALNEVIO.JaldaVia.Framework.Data.Model.RSReferenceCollectionBase)((dynamic)x).Inputs).Any(y => y.EntityTypeID == vibrationInputGuid));

                return AvailableIOInterfaces.ToList<object>();
            }
        }

        public object SelectedIOInterface
        {
            get { return selectedIOInterface; }
            set
            {
                // The field is assigned first because the interval lookup below reads
                // selectedIOInterface directly.
                selectedIOInterface = value;

                // FirstOrDefault leaves SelectedIOInput null when there are no inputs.
                SelectedIOInput = IOInputs.FirstOrDefault();

                // The interval with the latest IntervalStart becomes current, or null when the
                // interface has no intervals.
                CurrentSession =
                    ((IEnumerable<ALNEVIO.JaldaVia.Framework.Data.Model.IRSProxyItem>)(ALNEVIO.JaldaVia.Framework.Data.Model.RSReferenceCollectionBase)selectedIOInterface.DataSampleIntervals).OrderByDescending(x => ((dynamic)x).IntervalStart).FirstOrDefault();

                NotifyPropertyChangedGUI("IOInputs");
                NotifyPropertyChangedGUI("SelectedIOInput");
            }
        }
    }
}
