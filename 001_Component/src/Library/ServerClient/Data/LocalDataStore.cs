/*
 * Supplies ILocalDataStore values for a server process. Most settings return fixed values, and
 * their setters throw NotImplementedException. A few values are held only in memory, in the
 * Settings and GlobalSettings objects the constructor builds: SelectedLocalDbPath and the GPU
 * flags. Directories are built under a Data folder one level above the current working directory
 * and created on first request. ServerClient registers one instance of it in the container.
 */
using ALNEVIO.JaldaVia.Framework.UI.Data;
using System;
using Microsoft.Practices.Unity;
using System.IO;
using DataRepositoryShared;
using DataRepositoryShared.DataStructures;
using ALNEVIO.JaldaVia.Framework;
using Library.DataRepositoryShared;

namespace Library.ServerClient.Data
{
    class LocalDataStore : ILocalDataStore
    {
        private IUnityContainer _container;

        private static readonly object _thelock = new object();

        /// <summary>
        /// Made by the constructor; the local settings hold the installation this store reports.
        /// </summary>
        private Settings _localSettings;
        /// <summary>
        /// LastInstallation is not assigned in this class, so it stays null unless set from
        /// outside; GetCurrentDataDirectory reaches it only when the stored id is zero.
        /// </summary>
        private GlobalSettings _globalSettings;
        private bool _ctrlWasActiveDuringStartup = false;

        public LocalDataStore(IUnityContainer container)
        {            
            _container = container;
            // StoredInstallationID here reads this class's property, so the local settings carry
            // 999999. For example, GetCurrentDataDirectory then returns <cwd>\..\Data\999999.
            _localSettings = new Settings { StoredInstallationID = StoredInstallationID };
            _globalSettings = new GlobalSettings();
        }

        /// <summary>
        /// Fixed value; the setter throws like most setters below.
        /// </summary>
        public string MetaServerAddress
        {
            get
            {
                return "app007.metaserver.example";
            }
            set
            {
                throw new NotImplementedException("Not applicable at server side");
            }
        }

        /// <summary>
        /// Example: with working directory C:\svc\bin this gives C:\svc\bin\..\Data\Local models,
        /// created if absent.
        /// </summary>
        public string GetLocalDataDirectory()
        {
            return GetDataDirectory("Local models");
        }

        /// <summary>
        /// One of the few settings that accepts writes; the value is kept in memory only.
        /// </summary>
        public string SelectedLocalDbPath
        {
            get
            {
                return _localSettings.SelectedLocalDbPath;
            }
            set
            {
                _localSettings.SelectedLocalDbPath = value;
            }
        }

        /// <summary>
        /// Joins the application directory with the given folder name and makes sure it exists
        /// before returning it.
        /// </summary>
        public string GetDataDirectory(string suggestedInstallation)
        {
            var dir1 = Path.Combine(GetApplicationDirectory(), suggestedInstallation);
            EnsurePath(dir1);
            return dir1;
        }

        /// <summary>
        /// Directory.CreateDirectory also creates missing parent folders, so any nesting depth
        /// works.
        /// </summary>
        private void EnsurePath(string path)
        {
            if (!System.IO.Directory.Exists(path))
                System.IO.Directory.CreateDirectory(path);
        }

        public string GetApplicationDirectory()
        {
            // Relative to the current working directory, not the executable's folder, so the
            // result depends on where the process was started. Path.Combine keeps the ".." segment
            // in the returned string.
            var dir1 = Path.Combine(System.IO.Directory.GetCurrentDirectory(), "..", "Data");
            EnsurePath(dir1);
            return dir1;
        }

        #region global settings

        public bool BrowserGPUEnabled
        {
            get
            {
                return _globalSettings.BrowserGPUEnabled;
            }
            set
            {
                _globalSettings.BrowserGPUEnabled = value;
            }
        }

        public bool ApplicationGPUEnabled
        {
            get
            {
                return _globalSettings.ApplicationGPUEnabled;
            }
            set
            {
                _globalSettings.ApplicationGPUEnabled = value;
            }
        }
        #endregion

        /// <summary>
        /// Prefers a stored installation id that is not zero and falls back to LastInstallation. It
        /// throws if neither is set.
        /// </summary>
        public string GetCurrentDataDirectory()
        {
            string installation = null;
            // The null check lets a missing local settings object fall through to
            // LastInstallation. With the constructor's value, 999999 becomes the string "999999".
            if (_localSettings != null && _localSettings.StoredInstallationID != 0)
                installation = _localSettings.StoredInstallationID.ToString();

            if (installation == null)
            {
                // Reached only when the local id is zero; an empty or null LastInstallation then
                // leaves no folder name, so it throws.
                if (string.IsNullOrEmpty(_globalSettings.LastInstallation))
                    throw new Exception("Application settings are not complete enough to save settings file yet, missing installation number.");

                installation = _globalSettings.LastInstallation;
            }


            return GetDataDirectory(installation);
        }

        /// <summary>
        /// Getter returns a fixed value; writing it throws.
        /// </summary>
        public string StoredPassword
        {
            get
            {
                return "PLACEHOLDER_PASSWORD";
            }
            set
            {
                throw new NotImplementedException("Not applicable at server side");
            }
        }

        /// <summary>
        /// Fixed user name; the setter throws.
        /// </summary>
        public string StoredUserName
        {
            get
            {
                return "admin";
            }
            set { throw new NotImplementedException("Not applicable at server side"); }
        }

        /// <summary>
        /// Always reports not configured.
        /// </summary>
        public bool IsConfigured
        {
            get
            {
                return false;
            }
            set { throw new NotImplementedException("Not applicable at server side"); }
        }

        /// <summary>
        /// new Guid() is Guid.Empty, so every call returns the same all-zero id.
        /// </summary>
        public Guid TerminalID
        {
            get
            {
                return new Guid();
            }
            set { throw new NotImplementedException("Not applicable at server side"); }
        }

        /// <summary>
        /// Fixed startup module name.
        /// </summary>
        public string StartupModule
        {
            get
            {
                return "SERVER";
            }
            set { throw new NotImplementedException("Not applicable at server side"); }
        }

        /// <summary>
        /// Always empty; writing throws.
        /// </summary>
        public string MACAddress
        {
            get
            {
                return "";
            }
            set { throw new NotImplementedException("Not applicable at server side"); }
        }

        public bool StartInFullScreen
        {
            get
            {
                return false;
            }
            set { throw new NotImplementedException("Not applicable at server side"); }
        }

        public bool StartIOModule
        {
            get
            {
                return false;
            }
            set { throw new NotImplementedException("Not applicable at server side"); }
        }

        /// <summary>
        /// A fixed installation id is reported; the local settings that GetCurrentDataDirectory
        /// reads are made with it.
        /// </summary>
        public long StoredInstallationID
        {
            get
            {
                return 999999;
            }
            set { throw new NotImplementedException("Not applicable at server side"); }
        }

        /// <summary>
        /// Fixed size of 512 MB.
        /// </summary>
        public long IsolatedStorageSizeInMB
        {
            get
            {
                return 512;
            }
            set { throw new NotImplementedException("Not applicable at server side"); }
        }

        /// <summary>
        /// Same user that ServerClient falls back to when no UserGUID setting is given.
        /// </summary>
        public Guid StoredUserID
        {
            get
            {
                return RSInstances.RSSystemServicesUser;
            }
            set { throw new NotImplementedException("Not applicable at server side"); }
        }

        public bool RebootMachineWhenShuttingDown
        {
            get
            {
                return false;
            }
            set { throw new NotImplementedException("Not applicable at server side"); }
        }

        public bool AutomaticShutdownEnabled
        {
            get
            {
                return false;
            }
            set { throw new NotImplementedException("Not applicable at server side"); }
        }

        /// <summary>
        /// Does nothing; there is no stored data to clear.
        /// </summary>
        public void ClearStorage()
        {
        }

        public bool StartInDiagnosticMode
        {
            get
            {
                return false;
            }
            set { throw new NotImplementedException("Not applicable at server side"); }
        }

        /// <summary>
        /// Auto property, so unlike most members here it can be written without throwing.
        /// </summary>
        public bool BannerDisabled { get; set; }

        /// <summary>
        /// Both AvailableFreeSpace and Quota report 0.
        /// </summary>
        public long AvailableFreeSpace { get { return 0; } }

        public long Quota { get { return 0; } }

        public bool UseTCP
        {
            get
            {
                return false;
            }
            set { throw new NotImplementedException("Not applicable at server side"); }
        }

        public bool RememberMe
        {
            get
            {
                return false;
            }
            set { throw new NotImplementedException("Not applicable at server side"); }
        }

        /// <summary>
        /// In-memory global settings. Defaults: browser GPU off, application GPU on,
        /// LastInstallation null.
        /// </summary>
        public class GlobalSettings
        {
            public string LastInstallation { get; set; }

            private bool _browserGPUEnabled = false;
            public bool BrowserGPUEnabled
            {
                get { return _browserGPUEnabled; }
                set { _browserGPUEnabled = value; }
            }

            private bool _applicationGPUEnabled = true;
            public bool ApplicationGPUEnabled
            {
                get { return _applicationGPUEnabled; }
                set { _applicationGPUEnabled = value; }
            }
        }

        /// <summary>
        /// Only StoredInstallationID and SelectedLocalDbPath are used by the store; the other
        /// properties stay at their defaults.
        /// </summary>
        public class Settings
        {
            public string MACAddress { get; set; }
            public string MetaServerAddress { get; set; }
            public Guid StoredUserID { get; set; }
            public string StoredUserName { get; set; }
            public long StoredInstallationID { get; set; }
            public string StoredPassword { get; set; }
            public bool RebootMachineWhenShuttingDown { get; set; }
            public bool AutomaticShutdownEnabled { get; set; }
            public bool IsConfigured { get; set; }
            public bool StartIOModule { get; set; }
            public Guid TerminalID { get; set; }
            public string StartupModule { get; set; }
            public bool StartInFullScreen { get; set; }
            public bool DisableConfirmExit { get; set; }
            public bool UseTCP { get; set; }
            public bool RememberMe { get; set; }
            public bool StartInDiagnosticMode { get; set; }
            public string SelectedLocalDbPath { get; set; }
        }

        /// <summary>
        /// Reads false; writes are accepted and dropped.
        /// </summary>
        public bool DisableConfirmExit
        {
            get
            {
                return false;
            }
            set
            { }
        }

        /// <summary>
        /// Even reading throws.
        /// </summary>
        public bool StartedInManualMode
        {
            get { throw new NotImplementedException("Not applicable at server side"); }
        }

        public bool StartedWithNewClientID
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The web proxy setters here and below discard their values; the getters report off, an
        /// empty address and port -1.
        /// </summary>
        public bool WebProxyEnabled
        {
            get
            {
                return false;
            }
            set
            {                
            }
        }

        public string WebProxyAddress
        {
            get
            {
                return "";
            }
            set
            {                
            }
        }

        public int WebProxyPort
        {
            get
            {
                return -1;
            }
            set
            {               
            }
        }

        /// <summary>
        /// Both reading and writing throw.
        /// </summary>
        public bool StylusSupport
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Any access throws, as do the members below; DisableVersionCheck is an auto property and
        /// does not throw.
        /// </summary>
        public IKeyValueStore Variables => throw new NotImplementedException();

        public bool DisableVersionCheck { get; set; }
        /// <summary>
        /// Explicit interface implementation, reachable only through an ILocalDataStore reference.
        /// </summary>
        string ILocalDataStore.LastMainWindowSavedState { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public string this[string key] { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public bool UseDefaultWebProxyCredentials { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public string StoredInstallation { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public bool AutomaticLogin { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
    }
}
