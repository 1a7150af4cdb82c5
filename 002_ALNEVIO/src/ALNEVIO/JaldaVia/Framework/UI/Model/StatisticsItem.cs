using ALNEVIO.JaldaVia.Framework.Model;

namespace ALNEVIO.JaldaVia.Framework.UI.Model
{
    /// <summary>
    /// The counts Statistics shows; Refresh tells the view that each of them may have changed.
    /// </summary>
    public class StatisticsItem : PropertyChangedBase
    {
        public int ItemsLoaded { get; set; }

        public long PendingChanges { get; set; }

        public long FailedChanges { get; set; }

        public long OverdueChanges { get; set; }

        public long LongestChangeDelaySeconds { get; set; }

        public bool ConnectionActive { get; set; }

        public void Refresh()
        {
            foreach (var property in GetType().GetProperties())
                NotifyPropertyChanged(property.Name);
        }
    }
}
