/*
 * Lets a view step through the selected IO interface's data sample intervals as sessions. The
 * availability flags call the session lookup methods on every read, so they follow the current
 * selection without stored state.
 */
using System.Linq;
using System.Windows.Input;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using Microsoft.Practices.Unity;
using NLog;


namespace Module.WPFUI.Framework.UI.ViewModel
{
    public partial class IODataAnalyzerViewModel : ViewModelBase
    {
        private IUnityContainer container = null;
        private IEnvironment environment = null;

        private dynamic selectedIOInterface = null;
        private object selectedIOInput = null;
        private dynamic currentSession = null;

        public ICommand SetIOInterfaceInputCommand { get; set; }
        public ICommand StartSessionCommand { get; set; }
        public ICommand NextSessionCommand { get; set; }
        public ICommand PreviousSessionCommand { get; set; }

        /// <summary>
        /// Recomputed on each get by sorting the whole interval collection; nothing caches the
        /// answer.
        /// </summary>
        public bool NextSessionAvailable 
        { 
            get 
            { 
                return GetNextSession() != null; 
            } 
        }

        public bool PreviousSessionAvailable
        {
            get
            {
                return GetPreviousSession() != null;
            }
        }
        private dynamic GetNextSession()
        {
            if (SelectedIOInput != null)
            {
                if (CurrentSession == null)
                {
                    // With no current session, the interval with the latest IntervalStart is
                    // chosen; starts 1, 5, 9 give 9.
                    return ((RSReferenceCollectionBase)selectedIOInterface.DataSampleIntervals).OrderByDescending(x => x.IntervalStart).FirstOrDefault();
                }
                else
                {
                    // Takes the earliest strictly later start: from 5 this gives 9, from 9 null,
                    // so NextSessionAvailable turns false.
                    return ((RSReferenceCollectionBase)selectedIOInterface.DataSampleIntervals).OrderBy(x => x.IntervalStart).FirstOrDefault(t => t.IntervalStart > CurrentSession.IntervalStart);
                }
            }

            // Without a selected input there is no next session.
            return null;
        }
    }
}
