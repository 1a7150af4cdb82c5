using System;
using DataRepositoryShared.DataStructures;

namespace ALNEVIO.JaldaVia.Framework.UI.Data
{
    public interface ILocalDataStore
    {
        string LastMainWindowSavedState { get; set; }

        bool BannerDisabled { get; }

        long StoredInstallationID { get; }

        Guid TerminalID { get; }

        string MetaServerAddress { get; }

        string StartupModule { get; }

        string GetLocalDataDirectory();

        string GetCurrentDataDirectory();

        IKeyValueStore Variables { get; }

        string this[string key] { get; }
    }
}
