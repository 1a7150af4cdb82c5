/*
 * Settings the client keeps on the local machine: login details, the chosen installation and
 * terminal, startup and display choices, web proxy setup, storage directories and size, and a key
 * lookup. Environment treats it as optional: its LocalSettings is null when no implementation is
 * registered in the container. Environment reads StoredInstallationID and TerminalID from it to
 * pick the current installation and terminal.
 */
using System;
using DataRepositoryShared.DataStructures;

namespace ALNEVIO.JaldaVia.Framework.UI.Data
{
    public interface ILocalDataStore
    {
        string LastMainWindowSavedState { get; set; }

        bool BannerDisabled { get; set; }

        /// <summary>
        /// Environment picks the model installation whose InstallationID equals this.
        /// </summary>
        long StoredInstallationID { get; set; }

        string StoredInstallation { get; set; }

        string MetaServerAddress { get; set; }

        string StartupModule { get; set; }

        string SelectedLocalDbPath { get; set; }

        string StoredPassword { get; set; }

        string StoredUserName { get; set; }

        Guid StoredUserID { get; set; }

        bool IsConfigured { get; set; }

        /// <summary>
        /// Environment.Terminal looks up the model item with this ID.
        /// </summary>
        Guid TerminalID { get; set; }

        string MACAddress { get; set; }

        bool StartInFullScreen { get; set; }

        bool StartIOModule { get; set; }

        bool StartInDiagnosticMode { get; set; }

        long IsolatedStorageSizeInMB { get; set; }

        bool RebootMachineWhenShuttingDown { get; set; }

        bool AutomaticShutdownEnabled { get; set; }

        bool AutomaticLogin { get; set; }

        bool RememberMe { get; set; }

        bool UseTCP { get; set; }

        bool DisableConfirmExit { get; set; }

        bool DisableVersionCheck { get; set; }

        bool StylusSupport { get; set; }

        bool BrowserGPUEnabled { get; set; }

        bool ApplicationGPUEnabled { get; set; }

        bool WebProxyEnabled { get; set; }

        string WebProxyAddress { get; set; }

        int WebProxyPort { get; set; }

        bool UseDefaultWebProxyCredentials { get; set; }

        bool StartedInManualMode { get; }

        bool StartedWithNewClientID { get; }

        long AvailableFreeSpace { get; }

        long Quota { get; }

        string GetApplicationDirectory();

        string GetDataDirectory(string suggestedInstallation);

        string GetLocalDataDirectory();

        string GetCurrentDataDirectory();

        void ClearStorage();

        IKeyValueStore Variables { get; }

        /// <summary>
        /// String values looked up by key.
        /// </summary>
        string this[string key] { get; set; }
    }
}
