using System;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using DataRepositoryShared.Syncronization.RSClient;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.UI.ViewModel
{
    /// <summary>
    /// Shows the data store's connection and sync status as the model last reported it.
    /// </summary>
    public class CommunicationDiagnosticsViewModel : ViewModelBase, ICommunicationDiagnosticsViewModel
    {
        private SyncStatusMessage status;
        private DateTime? lastUpdate;

        public CommunicationDiagnosticsViewModel(IUnityContainer container, IMessenger messenger) : base(container)
        {
            // Dispose unregisters this view model from the messenger.
            messenger.Register<SyncStatusMessage>(this, x =>
            {
                Status = x;
                LastUpdate = DateTime.Now;
            });
        }

        /// <summary>
        /// The last sync status; null until the first one arrives.
        /// </summary>
        public SyncStatusMessage Status
        {
            get { return status; }
            private set
            {
                status = value;
                // Sync status may be sent from a background thread.
                NotifyPropertyChangedGUI(() => Status);
            }
        }

        public DateTime? LastUpdate
        {
            get { return lastUpdate; }
            private set
            {
                lastUpdate = value;
                NotifyPropertyChangedGUI(() => LastUpdate);
            }
        }
    }
}
