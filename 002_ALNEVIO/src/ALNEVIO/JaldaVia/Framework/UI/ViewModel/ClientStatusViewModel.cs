/*
 * Turns sync status messages from the messenger into the values a status indicator binds to: a
 * colour and a number for pending sync work, a connection colour, a collapse flag and a multi-line
 * summary text. Each SyncStatusMessage passes through the dispatcher helper to UpdateSyncStatus,
 * which copies the counts into fields and picks the colours and the number. SyncStatusSummary and
 * CollapseSyncStatus are computed from those fields each time they are read, so the update raises
 * their notifications itself. Until the first message that is not local-only arrives, the state
 * keeps its initial post-init form.
 */
using System.Runtime.Remoting.Channels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Practices.Unity;
using ALNEVIO.JaldaVia.Utils.Time;
using System.Windows.Media;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.Infrastructure.Threading;
using System.Runtime.CompilerServices;
using DataRepositoryShared.Syncronization.RSClient;

namespace ALNEVIO.JaldaVia.Framework.UI.ViewModel
{
    public class ClientStatusViewModel : ViewModelBase
    {
        private IUnityContainer container;
        private UI.Model.IEnvironment environment;

        private IMessenger messenger;
        private IDispatcherHelper dispatcher;

        /// <summary>
        /// These counts come from the last message that was not local-only, and the summary text
        /// reads them.
        /// </summary>
        private long numberOfPendingChanges;
        private long numberOfErrorChanges;
        private long numberOfOverdueChanges;
        /// <summary>
        /// Holds seconds, which are passed through FormatTimeSpan for the summary.
        /// </summary>
        private long longestOverdueSeconds;

        private Color syncStatusColor;
        private Color connectionStatusColor;
        private long syncStatusNumber;

        

        private readonly Color localModelSyncStatusColor = Color.FromArgb(255, 45, 64, 137);
        private readonly Color localModelConnectionStatusColor = Color.FromArgb(255, 255, 72, 133);
       
        private readonly Color syncStatusOkColor = Color.FromArgb(255, 48, 140, 48);
        private readonly Color syncStatusOverdueColor = Color.FromArgb(255, 234, 210, 80);
        private readonly Color syncStatusPostInitColor = Color.FromArgb(255, 136, 136, 136);
        private readonly Color syncStatusPendingColor = Color.FromArgb(255, 64, 161, 213);
        private readonly Color syncStatusErrorColor = Color.FromArgb(255, 205, 47, 47);

        private readonly Color connectionOKColor = Color.FromArgb(255, 48, 140, 48);
        private readonly Color connectionFailColor = Color.FromArgb(255, 234, 210, 80);


        /// <summary>
        /// Stays true until the first update that is not local-only and adds a loading line to the
        /// summary while it does. Local-only updates leave it unchanged.
        /// </summary>
        private bool postInit = true;
        private bool localOnly = false;

        /// <summary>
        /// Only CollapseSyncStatus reads this, and it does so on each read.
        /// </summary>
        public bool CollapseWhenOK { get; set; } = false;

        /// <summary>
        /// Starts true, so the connection shows as fine until a message says otherwise.
        /// </summary>
        private bool connectionOK = true;

        public ClientStatusViewModel(IUnityContainer container, IMessenger messenger, IDispatcherHelper dispatcher) : base(container)
        {
            this.container = container;
            this.messenger = messenger;
            this.dispatcher = dispatcher;

            // The starting post-init colour and OK connection colour match postInit and
            // connectionOK before any message has arrived.
            syncStatusColor = syncStatusPostInitColor;
            environment = container.Resolve<Model.IEnvironment>();
            connectionStatusColor = connectionOKColor;

            // Registers this instance as the recipient, so SyncStatusChanged receives each
            // SyncStatusMessage sent through the messenger.
            this.messenger.Register<SyncStatusMessage>(this, SyncStatusChanged);
            
        }

        private void SyncStatusChanged(SyncStatusMessage statusMessage)
        {
            // All state changes and notifications go through the dispatcher helper rather than
            // running directly in the sender's call.
            dispatcher.Invoke(() => UpdateSyncStatus(statusMessage));
        }

        private void UpdateSyncStatus(SyncStatusMessage statusMessage)
        {
            localOnly = statusMessage.LocalOnly;
            // A local-only message shows the fixed local colours and a zero. It keeps the earlier
            // counts, connection flag and postInit as they were.
            if (localOnly)
            {
                ConnectionStatusColor = localModelConnectionStatusColor;
                SyncStatusColor = localModelSyncStatusColor;
                SyncStatusNumber = 0;
                NotifyPropertyChanged(() => SyncStatusSummary);
                NotifyPropertyChanged(() => CollapseSyncStatus);
            }
            else
            {
                

                numberOfPendingChanges = statusMessage.NumberOfPendingChanges;
                numberOfErrorChanges = statusMessage.NumberOfErrorChanges;
                numberOfOverdueChanges = statusMessage.NumberOfOverdueChanges;
                longestOverdueSeconds = statusMessage.LongestChangeDelaySeconds;
                connectionOK = statusMessage.ConnectionActive;

                // Only one count is shown, chosen by severity: errors first, then overdue, then
                // pending. For example, 2 errors and 5 pending give SyncStatusNumber 2 in the
                // error colour, while zero of all three gives 0 in the OK colour.
                if (numberOfErrorChanges > 0)
                {
                    SyncStatusNumber = numberOfErrorChanges;
                    SyncStatusColor = syncStatusErrorColor;
                }
                else if (numberOfOverdueChanges > 0)
                {
                    SyncStatusNumber = numberOfOverdueChanges;
                    SyncStatusColor = syncStatusOverdueColor;
                }
                else if (numberOfPendingChanges > 0)
                {
                    SyncStatusNumber = numberOfPendingChanges;
                    SyncStatusColor = syncStatusPendingColor;
                } else
                {
                    SyncStatusNumber = 0;
                    SyncStatusColor = syncStatusOkColor;
                }

                if (connectionOK)
                {
                    ConnectionStatusColor = connectionOKColor;
                }
                else
                {
                    ConnectionStatusColor = connectionFailColor;
                }
                postInit = false;

                // These are raised after the fields and SyncStatusNumber are set, so readers of
                // the computed properties see the new values.
                NotifyPropertyChanged(() => SyncStatusSummary);
                NotifyPropertyChanged(() => CollapseSyncStatus);
            }
        }

        public bool CollapseSyncStatus
        {
            get
            {
                // Never collapses in local-only mode.
                if (localOnly)
                {
                    return false;
                }
                else
                {
                    // Collapses only when CollapseWhenOK is set, the connection is up and the
                    // shown number is 0, which means no errors, no overdue and no pending changes.
                    return (CollapseWhenOK && connectionOK && SyncStatusNumber == 0);
                }
            }
        }


        public Color SyncStatusColor
        {
            get
            {
                return syncStatusColor;
            }
            set
            {
                // Raises a notification only on a real change; the other two setters below work
                // the same way.
                if (value != syncStatusColor)
                {
                    syncStatusColor = value;
                    NotifyPropertyChanged(() => SyncStatusColor);
                }
            }
        }

        public Color ConnectionStatusColor
        {
            get
            {
                return connectionStatusColor;
            }
            set
            {
                if (value != connectionStatusColor)
                {
                    connectionStatusColor = value;
                    NotifyPropertyChanged(() => ConnectionStatusColor);
                }
            }
        }

        public long SyncStatusNumber
        {
            get
            {
                return syncStatusNumber;
            }
            set
            {
                if (value != syncStatusNumber)
                {
                    syncStatusNumber = value;
                    NotifyPropertyChanged(() => SyncStatusNumber);
                }
            }
        }

        public string SyncStatusSummary
        {
            get
            {
                // In local-only mode the text is fixed, and the stored counts are not shown.
                if (localOnly) {
                    return "(local - no changes)";
                } else { 
                    string t = "";

                    bool somethingWrong = false;

                // Lists each non-zero count on its own line in the order pending, failed, delayed,
                // which differs from the error-first order of SyncStatusNumber. Overdue changes
                // add a second line with the longest delay. For example, 3 pending with everything
                // else 0, postInit false and the connection up gives the pending line, a blank
                // line, then the connection text.
                if (numberOfPendingChanges > 0) {
                    t += environment.GetLanguageString("STATUS_PENDING_CHANGES:sv-SE|Pågående sparningar:|en-EN|Pending changes:") + " " + numberOfPendingChanges.ToString() + "\n";
                    somethingWrong = true;
                }
                if (numberOfErrorChanges > 0)
                {
                    t += environment.GetLanguageString("STATUS_ERROR_CHANGES:sv-SE|Misslyckade sparningar:|en-EN|Failed changes:") + " " + numberOfErrorChanges.ToString() + "\n";
                    somethingWrong = true;
                }
                if (numberOfOverdueChanges > 0)
                {
                    t += environment.GetLanguageString("STATUS_OVERDUE_CHANGES:sv-SE|Försenade sparningar:|en-EN|Delayed changes:") + " " + numberOfOverdueChanges.ToString() + "\n";
                    t += "(" + environment.GetLanguageString("STATUS_OVERDUE_LONGEST:sv-SE|Längsta väntetid:|en-EN|Longest delay:") + " " + ((double)longestOverdueSeconds).FormatTimeSpan(false) + ")\n";
                    somethingWrong = true;
                }

                // A blank line separates any count lines from the status lines that follow.
                if (somethingWrong)
                {
                        t += "\n";
                }
                    if (postInit)
                    {
                        t += environment.GetLanguageString("STATUS_POST_INIT:sv-SE|Laddar resterande data..|en-EN|Loading remaining data...");
                        t += "\n\n";
                    }

                    // The connection line always comes last and has no trailing newline.
                    if (connectionOK)
                    {
                        t += environment.GetLanguageString("STATUS_CONNECTION_OK:sv-SE|Ansluten till server|en-EN|Connection OK");
                    }
                    else
                    {
                        t += environment.GetLanguageString("STATUS_CONNECTION_BAD:sv-SE|Ingen anslutning till servern|en-EN|No connection with server");
                    }

                    return t;
                }
            }
        }
    }
}
