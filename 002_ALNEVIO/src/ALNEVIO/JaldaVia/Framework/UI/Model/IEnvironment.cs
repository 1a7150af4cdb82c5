/*
 * The context that screens read through Environment.Current: the data model, container services,
 * the user, installation and terminal, language strings and configured values. Environment, the
 * implementation shown, resolves the services from the container on each read, so members such as
 * Model and Log need their services registered first.
 */
using System;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.Infrastructure.License;
using ALNEVIO.JaldaVia.Framework.Scripting;
using ALNEVIO.JaldaVia.Framework.Services;
using ALNEVIO.JaldaVia.Framework.UI.Data;

namespace ALNEVIO.JaldaVia.Framework.UI.Model
{
    public interface IEnvironment
    {
        string GetLanguageString(string key, bool b = false);

        object GetLanguageStringInstance(string key);

        string GetLocalPrefixStringAutoUpperCaseDontAddMissing(string prefix, string value);

        /// <summary>
        /// A value matching both page and producingUnit beats one matching only the page, which
        /// beats one matching only the unit, which beats a global one. The result is an empty
        /// string when none fits.
        /// </summary>
        string GetConfigValue(object page, string key, object producingUnit);

        void AddToHistory(object item);

        DataModel Model { get; }

        ILog Log { get; }

        IUnityContainer Container { get; }

        IPythonHost PythonHost { get; }

        ITimeSeriesService TimeSeriesService { get; }

        IProductFeatureHandler ProductFeatureHandler { get; }

        ILicenseHandler LicenseHandler { get; }

        ILocalDataStore LocalSettings { get; }

        IStatistics Statistics { get; }

        IExecutionResults ExecutionResults { get; }

        dynamic Settings { get; }

        dynamic Installation { get; }

        dynamic Terminal { get; }

        /// <summary>
        /// Null while CurrentUserID is Guid.Empty.
        /// </summary>
        object CurrentUser { get; }

        Guid CurrentUserID { get; }

        Guid StartupModuleID { get; set; }

        bool FrameworkInitialized { get; }
    }
}
