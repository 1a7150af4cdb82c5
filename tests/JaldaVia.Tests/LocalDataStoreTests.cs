/*
 * Checks that LocalDataStore writes its settings to a JSON file that a second instance over the
 * same path reads back, and how it derives the current data directory. Each test instance gets its
 * own temporary directory, deleted in Dispose, so every store starts without a file.
 */
using System;
using System.IO;
using Library.SLLocalStorage;
using Xunit;

namespace JaldaVia.Tests
{
    public class LocalDataStoreTests : IDisposable
    {
        /// <summary>
        /// The Guid suffix keeps test instances from sharing a directory.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "JaldaVia.Tests." + Guid.NewGuid());

        private string SettingsFile => Path.Combine(dir, "Settings.json");

        public void Dispose()
        {
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
        }

        [Fact]
        public void SettingAndVariableSurviveAReloadOfTheFile()
        {
            // A store over a missing file reports a new client ID.
            var store = new LocalDataStore(SettingsFile);
            Assert.True(store.StartedWithNewClientID);
            store.StoredInstallationID = 42;
            store.Variables["tours"] = "{\"a\":1}";

            // Nothing is saved explicitly, so the setter and the variable write must already have
            // reached the file.
            var reloaded = new LocalDataStore(SettingsFile);

            Assert.False(reloaded.StartedWithNewClientID);
            Assert.Equal(42, reloaded.StoredInstallationID);
            Assert.True(reloaded.Variables.ContainsKey("tours"));
            Assert.Equal("{\"a\":1}", reloaded["tours"]);
            Assert.False(reloaded.Variables.ContainsKey("other"));
            // The current data directory is the stored installation's, beside the settings file.
            Assert.Equal(Path.Combine(dir, "42"), reloaded.GetCurrentDataDirectory());
            // Asking for the data directory creates it as well.
            Assert.True(Directory.Exists(Path.Combine(dir, "42")));
        }

        [Fact]
        public void NoCurrentDataDirectoryWithoutAStoredInstallation()
        {
            var store = new LocalDataStore(SettingsFile);

            // Exactly Exception, not a subtype, since Assert.Throws matches the type exactly; the
            // failed lookup leaves no file behind.
            Assert.Throws<Exception>(() => store.GetCurrentDataDirectory());
            Assert.False(File.Exists(SettingsFile));
        }
    }
}
