/*
 * Tracks which IO input and which session the analyzer works on, and keeps derived data current.
 * Each setter moves the PropertyChanged subscription from the old item to the new one. Input
 * changes recompute SessionData at once through UpdateCalculations, while session changes start
 * UpdateSessionData on a background task.
 */
#region Using Directives

using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;

#endregion

namespace Module.WPFUI.Framework.UI.ViewModel
{
    public partial class IODataAnalyzerViewModel : ViewModelBase
    {
        public List<object> IOInputs { get
            {
                // With no interface selected this returns an empty list; otherwise it keeps only
                // inputs whose EntityTypeID equals vibrationInputGuid, ordered by IdNumber, which
                // is looked up at runtime through dynamic.
                if (selectedIOInterface != null)
                    return ((IEnumerable<IRSProxyItem>)(RSReferenceCollectionBase)selectedIOInterface.Inputs).Where(x => x.EntityTypeID == vibrationInputGuid).OrderBy(x => ((dynamic)x).IdNumber).ToList<object>(); else return new List<object>();
            } }

        public object SelectedIOInput
        {
            get { return selectedIOInput; }
            set { 

                // Detaching the old input first stops its later changes from still triggering
                // recalculation.
                if (selectedIOInput != null)
                    ((IRSProxyItem)selectedIOInput).PropertyChanged -= IODataAnalyzerViewModel_PropertyChanged;

                selectedIOInput = value;

                if (selectedIOInput != null)
                    ((IRSProxyItem)selectedIOInput).PropertyChanged += IODataAnalyzerViewModel_PropertyChanged;

                sessionData = UpdateCalculations(SessionData);
                NotifyPropertyChangedGUI("SessionData");

            }

        }

        private void IODataAnalyzerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            sessionData = UpdateCalculations(SessionData);
            NotifyPropertyChangedGUI("SessionData");
        }

        public int SessionLength { get => sessionLength; set => sessionLength = value; }

        public bool FetchingData { get => fetchingData; }

        public dynamic CurrentSession
        {
            get { return currentSession; }
            set
            {
                if (currentSession != null)
                    ((IRSProxyItem)currentSession).PropertyChanged -= Session_PropertyChanged;

                currentSession = value;

                if (currentSession != null)
                    ((IRSProxyItem)currentSession).PropertyChanged += Session_PropertyChanged;

                // Because this runs on the thread pool, CurrentSession is announced before the
                // data refresh finishes.
                Task.Run(() => UpdateSessionData());
                NotifyPropertyChanged("CurrentSession");
            }
        }

        private void Session_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            Task.Run(() => UpdateSessionData());
        }
    }
}
