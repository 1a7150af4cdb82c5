using ALNEVIO.JaldaVia.Framework.Infrastructure;
using DataRepositoryShared.Syncronization.RSClient;

namespace ALNEVIO.JaldaVia.Framework.UI.Model
{
    /// <summary>
    /// The counts the client keeps while it runs: the items loaded at boot and the state of the
    /// saves the data model reports. The counts are always kept; the statistics screen is told of
    /// changes only while notifying is on.
    /// </summary>
    public class Statistics : IStatistics
    {
        private readonly StatisticsItem item = new StatisticsItem();
        private bool notifyEnabled;

        public Statistics(IMessenger messenger)
        {
            messenger.Register<SyncStatusMessage>(this, SyncStatusChanged);
        }

        public object CurrentItem => item;

        /// <summary>
        /// Switching it on refreshes every count at once.
        /// </summary>
        public bool NotifyEnabled
        {
            get => notifyEnabled;
            set
            {
                notifyEnabled = value;
                Changed();
            }
        }

        public void ItemsLoaded(int count)
        {
            item.ItemsLoaded = count;
            Changed();
        }

        private void SyncStatusChanged(SyncStatusMessage message)
        {
            item.PendingChanges = message.NumberOfPendingChanges;
            item.FailedChanges = message.NumberOfErrorChanges;
            item.OverdueChanges = message.NumberOfOverdueChanges;
            item.LongestChangeDelaySeconds = message.LongestChangeDelaySeconds;
            item.ConnectionActive = message.ConnectionActive;
            Changed();
        }

        private void Changed()
        {
            if (notifyEnabled)
                item.Refresh();
        }
    }
}
