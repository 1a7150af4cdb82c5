using System;
using System.Collections.Generic;
using System.Linq;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.Infrastructure.License;
using ALNEVIO.JaldaVia.Framework.Scripting;
using ALNEVIO.JaldaVia.Framework.Services;
using ALNEVIO.JaldaVia.Framework.UI.Data;
using DataRepositoryShared;

namespace ALNEVIO.JaldaVia.Framework.UI.Model
{
    /// <summary>
    /// The context every screen works in: the model, the services of the container, the booted
    /// user, the installation and terminal, language strings and configured values. The framework
    /// module creates one and makes it Current when it boots.
    /// </summary>
    public class Environment : IEnvironment
    {
        private readonly List<object> history = new List<object>();

        public static IEnvironment Current { get; set; }

        public Environment(IUnityContainer container)
        {
            Container = container;
            var messenger = container.Resolve<IMessenger>();
            LicenseHandler = new LicenseHandler(this, messenger);
            ProductFeatureHandler = new ProductFeatureHandler(this);
            Statistics = new Statistics(messenger);
        }

        public IUnityContainer Container { get; }

        /// <summary>
        /// The services are read from the container on each call, so a service the host registers
        /// after the framework module is the one handed out.
        /// </summary>
        public DataModel Model => Container.Resolve<DataModel>();

        public ILog Log => Container.Resolve<ILog>();

        public IPythonHost PythonHost => Container.Resolve<IPythonHost>();

        public ITimeSeriesService TimeSeriesService => Container.Resolve<ITimeSeriesService>();

        public IExecutionResults ExecutionResults => Container.Resolve<IExecutionResults>();

        /// <summary>
        /// Null on a host that keeps no local settings.
        /// </summary>
        public ILocalDataStore LocalSettings => Container.IsRegistered<ILocalDataStore>() ? Container.Resolve<ILocalDataStore>() : null;

        public ILicenseHandler LicenseHandler { get; }

        public IProductFeatureHandler ProductFeatureHandler { get; }

        public IStatistics Statistics { get; }

        public dynamic Settings => Model.GetItems(RSEntityTypes.RSSystemSettings, true).FirstOrDefault();

        /// <summary>
        /// The installation whose InstallationID the local settings store; without local settings,
        /// the model's first installation.
        /// </summary>
        public dynamic Installation
        {
            get
            {
                var settings = LocalSettings;
                var installations = Model.GetItems(RSEntityTypes.RSInstallation, true);
                return settings == null
                    ? installations.FirstOrDefault()
                    : installations.FirstOrDefault(x => x.InstallationID == settings.StoredInstallationID);
            }
        }

        public dynamic Terminal => LocalSettings == null ? null : Model.GetItem(LocalSettings.TerminalID);

        public object CurrentUser => CurrentUserID == Guid.Empty ? null : Model.GetItem(CurrentUserID);

        public Guid CurrentUserID { get; set; }

        public Guid StartupModuleID { get; set; }

        public bool FrameworkInitialized { get; set; }

        /// <summary>
        /// The navigation history: the items navigated to, the latest last.
        /// </summary>
        public void AddToHistory(object item)
        {
            history.Add(item);
        }

        /// <summary>
        /// The value configured for the key: the one set for both the page and the producing unit
        /// wins over the one for the page, which wins over the one for the unit, which wins over
        /// the global one. A value set for another page or unit does not count. "" when none fits.
        /// </summary>
        public string GetConfigValue(object page, string key, object producingUnit)
        {
            string value = "";
            int best = -1;
            foreach (var item in Model.GetItems(RSEntityTypes.RSConfigValue, true))
            {
                if (item.Name != key)
                    continue;
                int rank = Rank(item.Page, page, 2) + Rank(item.ProducingUnit, producingUnit, 1);
                if (rank > best)
                {
                    best = rank;
                    value = item.Value?.ToString() ?? "";
                }
            }
            return value;
        }

        private static int Rank(IRSProxyItem configuredFor, object given, int weight)
        {
            if (configuredFor == null)
                return 0;
            return configuredFor.ID == (given as IRSProxyItem)?.ID ? weight : -10;
        }

        /// <summary>
        /// Takes a key, or the inline form KEY:sv-SE|Swedish text|en-EN|English text. The text in
        /// the current language comes from the stored language string of that key first, then from
        /// the inline text of that language, then from the first inline text; the key is returned
        /// when there is none. The flag is taken for the callers' sake and changes nothing.
        /// </summary>
        public string GetLanguageString(string key, bool b = false)
        {
            var inline = new List<KeyValuePair<string, string>>();
            string name = SplitLanguageString(key, inline);
            string code = CurrentLanguageCode();

            dynamic stored = FindLanguageString(name, code);
            if (stored != null)
                return stored.Text;

            return inline.Where(x => x.Key == code).Select(x => x.Value).FirstOrDefault()
                ?? inline.Select(x => x.Value).FirstOrDefault()
                ?? name;
        }

        /// <summary>
        /// The stored language string of the key in the current language, null when there is none.
        /// </summary>
        public object GetLanguageStringInstance(string key)
        {
            return FindLanguageString(SplitLanguageString(key, new List<KeyValuePair<string, string>>()), CurrentLanguageCode());
        }

        public string GetLocalPrefixStringAutoUpperCaseDontAddMissing(string prefix, string value)
        {
            return GetLanguageString((prefix + value).ToUpper());
        }

        /// <summary>
        /// Returns the key of the text and adds its inline texts, by language code, to inline.
        /// </summary>
        private static string SplitLanguageString(string text, List<KeyValuePair<string, string>> inline)
        {
            int colon = text.IndexOf(':');
            if (colon < 0 || text.IndexOf('|', colon) < 0)
                return text;

            var parts = text.Substring(colon + 1).Split('|');
            for (int i = 0; i + 1 < parts.Length; i += 2)
                inline.Add(new KeyValuePair<string, string>(parts[i], parts[i + 1]));
            return text.Substring(0, colon);
        }

        private dynamic FindLanguageString(string name, string code)
        {
            return Model.GetItems(RSEntityTypes.RSLanguageString, true)
                .FirstOrDefault(x => x.Name == name && x.Language?.Code == code);
        }

        /// <summary>
        /// The current user's language, else the default language.
        /// </summary>
        private string CurrentLanguageCode()
        {
            dynamic user = CurrentUser;
            if (user != null && user.Language != null)
                return user.Language.Code;

            return Model.GetItems(RSEntityTypes.RSLanguage, true).FirstOrDefault(x => x.IsDefault)?.Code;
        }
    }
}
