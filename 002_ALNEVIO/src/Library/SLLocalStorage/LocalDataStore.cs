/*
 * Keeps one Settings object in memory, read once from the JSON file when the store is built, and
 * serves it through the ILocalDataStore properties and, via Variables, as an IKeyValueStore of
 * string variables. Each setter changes the in-memory object and then calls Save, which rewrites
 * the whole file under a lock shared by all instances. The directory helpers take every data path
 * from the settings file's folder and create each folder when it is asked for.
 * GetCurrentDataDirectory works only once an installation ID other than 0 has been stored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ALNEVIO.JaldaVia.Framework.UI.Data;
using DataRepositoryShared;
using DataRepositoryShared.DataStructures;
using Newtonsoft.Json;

namespace Library.SLLocalStorage
{
    /// <summary>
    /// The client's ILocalDataStore. Every setting, the variables and the main window's placement
    /// are kept in one JSON file, which is written whenever one of them is set. The data
    /// directories are made beside that file.
    /// </summary>
    public class LocalDataStore : ILocalDataStore, IKeyValueStore
    {
        /// <summary>
        /// Static, so every instance in the process serializes its writes on the same lock, even
        /// instances that write different files.
        /// </summary>
        private static readonly object _thelock = new object();

        private readonly string _settingsFile;
        /// <summary>
        /// Taken once at construction, so it stays true for the life of this instance even after
        /// Save has created the file.
        /// </summary>
        private readonly bool _startedWithNewClientID;
        /// <summary>
        /// ClearStorage reassigns this field, and every property reads through it, so all of them
        /// see the new defaults at once.
        /// </summary>
        private Settings _settings;

        /// <summary>
        /// Uses Settings.json in a JaldaVia folder under the user's local application data.
        /// </summary>
        public LocalDataStore()
            : this(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "JaldaVia", "Settings.json"))
        {
        }

        public LocalDataStore(string settingsFile)
        {
            _settingsFile = settingsFile;
            // A missing file means this client runs here for the first time; it keeps the
            // defaults until a setting is written.
            _startedWithNewClientID = !File.Exists(settingsFile);
            // Json.NET fills the object made by Settings' constructor, so a property missing from
            // the file keeps its initializer, e.g. IsolatedStorageSizeInMB stays 512.
            _settings = _startedWithNewClientID ? new Settings() : JsonConvert.DeserializeObject<Settings>(File.ReadAllText(settingsFile));
        }

        private void Save()
        {
            // Serializing and writing both happen inside the lock, so two saves cannot interleave
            // their writes to the file.
            lock (_thelock)
            {
                // The folder is made on the first save, so a first-run client whose folder does
                // not exist yet can still write its settings.
                EnsurePath(Path.GetDirectoryName(_settingsFile));
                File.WriteAllText(_settingsFile, JsonConvert.SerializeObject(_settings, Formatting.Indented));
            }
        }

        private void EnsurePath(string path)
        {
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
        }

        #region Data directories

        public string GetApplicationDirectory()
        {
            // GetFullPath makes a relative settings path absolute; a bare Settings.json resolves
            // under the current directory.
            var dir1 = Path.GetDirectoryName(Path.GetFullPath(_settingsFile));
            EnsurePath(dir1);
            return dir1;
        }

        public string GetDataDirectory(string suggestedInstallation)
        {
            // suggestedInstallation becomes a folder name under the application directory, e.g.
            // "Local models" or an installation number such as "42".
            var dir1 = Path.Combine(GetApplicationDirectory(), suggestedInstallation);
            EnsurePath(dir1);
            return dir1;
        }

        public string GetLocalDataDirectory()
        {
            return GetDataDirectory("Local models");
        }

        /// <summary>
        /// The directory of the stored installation; it throws while no installation is stored.
        /// </summary>
        public string GetCurrentDataDirectory()
        {
            // 0 is the default of a long, so this throws from first run until an installation ID
            // other than 0 is stored.
            if (StoredInstallationID == 0)
                throw new Exception("Application settings are not complete enough to save settings file yet, missing installation number.");

            return GetDataDirectory(StoredInstallationID.ToString());
        }

        /// <summary>
        /// The free space of the drive that holds the application directory, found through that
        /// directory's root.
        /// </summary>
        public long AvailableFreeSpace => new DriveInfo(Path.GetPathRoot(GetApplicationDirectory())).AvailableFreeSpace;

        /// <summary>
        /// Megabytes to bytes, in long arithmetic: the default 512 gives 512 * 1024 * 1024 =
        /// 536,870,912.
        /// </summary>
        public long Quota => IsolatedStorageSizeInMB * 1024 * 1024;

        /// <summary>
        /// Puts every setting and variable back to its default and writes the file.
        /// </summary>
        public void ClearStorage()
        {
            // StartedWithNewClientID and StartedInManualMode are not held in Settings, so this
            // reset leaves them as they are.
            _settings = new Settings();
            Save();
        }

        #endregion

        #region Variables

        /// <summary>
        /// The store is its own variable store: ContainsKey and the indexer below act on
        /// _settings.Variables.
        /// </summary>
        public IKeyValueStore Variables => this;

        public bool ContainsKey(string key)
        {
            return _settings.Variables.ContainsKey(key);
        }

        /// <summary>
        /// A variable that was never set reads as null.
        /// </summary>
        public string this[string key]
        {
            get { return _settings.Variables.TryGetValue(key, out var value) ? value : null; }
            set
            {
                // Set under the lock the file is written under, so the variables are not changed
                // while they are being written.
                lock (_thelock)
                {
                    // Setting an existing key replaces its value; setting null stores null under
                    // the key rather than removing it, so ContainsKey stays true.
                    _settings.Variables[key] = value;
                }
                // Called after the lock is released; Save takes the lock itself for the write.
                Save();
            }
        }

        #endregion

        #region Settings

        /// <summary>
        /// Set by the client when it starts with Ctrl held down; not kept in the file.
        /// </summary>
        public bool StartedInManualMode { get; set; }

        public bool StartedWithNewClientID => _startedWithNewClientID;

        /// <summary>
        /// Each property below reads from _settings and, when set, stores the value and rewrites
        /// the whole file, even if the value has not changed; setting several in a row writes the
        /// file once for each.
        /// </summary>
        public string LastMainWindowSavedState { get => _settings.LastMainWindowSavedState; set { _settings.LastMainWindowSavedState = value; Save(); } }
        public bool BannerDisabled { get => _settings.BannerDisabled; set { _settings.BannerDisabled = value; Save(); } }
        /// <summary>
        /// Any value other than 0 lets GetCurrentDataDirectory return a directory named after it.
        /// </summary>
        public long StoredInstallationID { get => _settings.StoredInstallationID; set { _settings.StoredInstallationID = value; Save(); } }
        public string StoredInstallation { get => _settings.StoredInstallation; set { _settings.StoredInstallation = value; Save(); } }
        public string MetaServerAddress { get => _settings.MetaServerAddress; set { _settings.MetaServerAddress = value; Save(); } }
        public string StartupModule { get => _settings.StartupModule; set { _settings.StartupModule = value; Save(); } }
        public string SelectedLocalDbPath { get => _settings.SelectedLocalDbPath; set { _settings.SelectedLocalDbPath = value; Save(); } }
        public string StoredPassword { get => _settings.StoredPassword; set { _settings.StoredPassword = value; Save(); } }
        public string StoredUserName { get => _settings.StoredUserName; set { _settings.StoredUserName = value; Save(); } }
        public Guid StoredUserID { get => _settings.StoredUserID; set { _settings.StoredUserID = value; Save(); } }
        public bool IsConfigured { get => _settings.IsConfigured; set { _settings.IsConfigured = value; Save(); } }
        public Guid TerminalID { get => _settings.TerminalID; set { _settings.TerminalID = value; Save(); } }
        public string MACAddress { get => _settings.MACAddress; set { _settings.MACAddress = value; Save(); } }
        public bool StartInFullScreen { get => _settings.StartInFullScreen; set { _settings.StartInFullScreen = value; Save(); } }
        public bool StartIOModule { get => _settings.StartIOModule; set { _settings.StartIOModule = value; Save(); } }
        public bool StartInDiagnosticMode { get => _settings.StartInDiagnosticMode; set { _settings.StartInDiagnosticMode = value; Save(); } }
        /// <summary>
        /// Quota is derived from this value, so changing it changes Quota at once.
        /// </summary>
        public long IsolatedStorageSizeInMB { get => _settings.IsolatedStorageSizeInMB; set { _settings.IsolatedStorageSizeInMB = value; Save(); } }
        public bool RebootMachineWhenShuttingDown { get => _settings.RebootMachineWhenShuttingDown; set { _settings.RebootMachineWhenShuttingDown = value; Save(); } }
        public bool AutomaticShutdownEnabled { get => _settings.AutomaticShutdownEnabled; set { _settings.AutomaticShutdownEnabled = value; Save(); } }
        public bool AutomaticLogin { get => _settings.AutomaticLogin; set { _settings.AutomaticLogin = value; Save(); } }
        public bool RememberMe { get => _settings.RememberMe; set { _settings.RememberMe = value; Save(); } }
        public bool UseTCP { get => _settings.UseTCP; set { _settings.UseTCP = value; Save(); } }
        public bool DisableConfirmExit { get => _settings.DisableConfirmExit; set { _settings.DisableConfirmExit = value; Save(); } }
        public bool DisableVersionCheck { get => _settings.DisableVersionCheck; set { _settings.DisableVersionCheck = value; Save(); } }
        public bool StylusSupport { get => _settings.StylusSupport; set { _settings.StylusSupport = value; Save(); } }
        public bool BrowserGPUEnabled { get => _settings.BrowserGPUEnabled; set { _settings.BrowserGPUEnabled = value; Save(); } }
        public bool ApplicationGPUEnabled { get => _settings.ApplicationGPUEnabled; set { _settings.ApplicationGPUEnabled = value; Save(); } }
        public bool WebProxyEnabled { get => _settings.WebProxyEnabled; set { _settings.WebProxyEnabled = value; Save(); } }
        public string WebProxyAddress { get => _settings.WebProxyAddress; set { _settings.WebProxyAddress = value; Save(); } }
        /// <summary>
        /// Reads as -1 until a port is stored.
        /// </summary>
        public int WebProxyPort { get => _settings.WebProxyPort; set { _settings.WebProxyPort = value; Save(); } }
        public bool UseDefaultWebProxyCredentials { get => _settings.UseDefaultWebProxyCredentials; set { _settings.UseDefaultWebProxyCredentials = value; Save(); } }

        #endregion

        /// <summary>
        /// What the settings file holds. The start module is the OfficeTools module until one is
        /// stored; -1 means no proxy port.
        /// </summary>
        private class Settings
        {
            public string LastMainWindowSavedState { get; set; }
            public bool BannerDisabled { get; set; }
            public long StoredInstallationID { get; set; }
            public string StoredInstallation { get; set; }
            public string MetaServerAddress { get; set; }
            public string StartupModule { get; set; } = RSEntityTypes.SystemModule_OfficeTools.ToString();
            public string SelectedLocalDbPath { get; set; }
            public string StoredPassword { get; set; }
            public string StoredUserName { get; set; }
            public Guid StoredUserID { get; set; }
            public bool IsConfigured { get; set; }
            public Guid TerminalID { get; set; }
            public string MACAddress { get; set; }
            public bool StartInFullScreen { get; set; }
            public bool StartIOModule { get; set; }
            public bool StartInDiagnosticMode { get; set; }
            public long IsolatedStorageSizeInMB { get; set; } = 512;
            public bool RebootMachineWhenShuttingDown { get; set; }
            public bool AutomaticShutdownEnabled { get; set; }
            public bool AutomaticLogin { get; set; }
            public bool RememberMe { get; set; }
            public bool UseTCP { get; set; }
            public bool DisableConfirmExit { get; set; }
            public bool DisableVersionCheck { get; set; }
            public bool StylusSupport { get; set; }
            public bool BrowserGPUEnabled { get; set; }
            public bool ApplicationGPUEnabled { get; set; } = true;
            public bool WebProxyEnabled { get; set; }
            public string WebProxyAddress { get; set; }
            public int WebProxyPort { get; set; } = -1;
            public bool UseDefaultWebProxyCredentials { get; set; }
            /// <summary>
            /// Initialized so that a file with no Variables entry still gives an empty dictionary
            /// for the indexer and ContainsKey to use.
            /// </summary>
            public Dictionary<string, string> Variables { get; set; } = new Dictionary<string, string>();
        }
    }
}
