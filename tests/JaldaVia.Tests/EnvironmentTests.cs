/*
 * Boots the framework over the sample data and checks what the environment offers: the boot and
 * its FrameworkInitialized message, language strings with their fallbacks, config values chosen by
 * specificity, manual license keys, and product features that are toggled, copied and tied to
 * elements. Most tests start from TestFramework.Boot; the first one drives RSPFrameworkModule by
 * hand. Persistence is checked through Reloaded, so an assertion sees what the store holds rather
 * than the objects in memory.
 */
using System;
using System.Linq;
using ALNEVIO.JaldaVia.Framework;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.Infrastructure.License;
using ALNEVIO.JaldaVia.Framework.Infrastructure.Threading;
using ALNEVIO.JaldaVia.Framework.Messages;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using ALNEVIO.JaldaVia.Modules.OfficeTools;
using ALNEVIO.JaldaVia.Modules.OperatorTools;
using DataRepositoryShared;
using DataRepositoryShared.Syncronization;
using Unity;
using Xunit;
using Environment = ALNEVIO.JaldaVia.Framework.UI.Model.Environment;

namespace JaldaVia.Tests
{
    public class EnvironmentTests
    {
        private static readonly Guid SwedishUser = new Guid("6c9cad35-b541-4633-a2e9-f6673bc59506");
        private static readonly Guid StartPage = new Guid("f771323b-cd2c-445d-801e-b5d31acba80c");
        /// <summary>
        /// These are the same sample items as Line and Press in DataTests.
        /// </summary>
        private static readonly Guid Line1 = new Guid("8e1a9383-78e0-4047-a902-fb048b7ff8b2");
        private static readonly Guid Press2 = new Guid("afff4065-47a1-4c17-bad2-2e38ee3c94f9");
        private static readonly Guid ReportsFeature = new Guid("be62ca4c-df0b-40fe-a1e3-1f48dcd35870");

        private static MyInstallationViewModel MyInstallation(IUnityContainer container)
        {
            return new MyInstallationViewModel(container, container.Resolve<IEnvironment>(), container.Resolve<ILog>(),
                container.Resolve<IMessenger>(), container.Resolve<IDispatcherHelper>());
        }

        /// <summary>
        /// The model as the data store now holds it.
        /// </summary>
        private static DataModel Reloaded(IUnityContainer container)
        {
            // The new model is not registered in the container, so the environment keeps using its
            // own model.
            var model = new DataModel(container);
            model.Load();
            return model;
        }

        [Fact]
        public void ModuleBootsOverTheSampleDataAndSendsFrameworkInitialized()
        {
            var container = TestFramework.NewContainer();
            var log = container.Resolve<ILog>();
            // The module is initialized before the listener is registered and booted after it, so
            // the message sent during BootFramework is the one counted.
            var module = new RSPFrameworkModule(container);
            module.Initialize();
            var environment = container.Resolve<IEnvironment>();
            int received = 0;
            // A message counts only if environment.FrameworkInitialized is already true when it
            // arrives. So received == 1 shows that the flag is set before the message goes out,
            // and that the message goes out once.
            container.Resolve<IMessenger>().Register<FrameworkInitialized>(this, m => received += environment.FrameworkInitialized ? 1 : 0);

            module.BootFramework(RSInstances.RSSystemServicesUser);

            Assert.Equal(1, received);
            // Booting keeps the earlier log, puts the model registered under IDataModel into the
            // environment, and gives both application state interfaces one object.
            Assert.Same(log, container.Resolve<ILog>());
            Assert.Same(container.Resolve<IDataModel>(), environment.Model);
            Assert.Same(container.Resolve<IApplicationState>(), container.Resolve<IOperatorToolsApplicationState>());
            Assert.Equal("System services", ((IRSProxyItem)environment.CurrentUser).Caption);
            Assert.Equal("Demo installation", environment.Installation.Caption);
            Assert.Contains(environment.ProductFeatureHandler.GetAllFeatures(), x => x.ID == ReportsFeature);
            Assert.Equal(container.Resolve<IDataStore>().GetItems().Count(), ((StatisticsItem)environment.Statistics.CurrentItem).ItemsLoaded);
        }

        [Fact]
        public void LanguageStringComesInTheCurrentLanguageWithItsFallbacks()
        {
            var environment = (Environment)TestFramework.Boot(SwedishUser).Resolve<IEnvironment>();

            // For the Swedish user, the stored text wins over the inline sv-SE default Tjena, and
            // the prefix call reaches the same key from "greeting".
            Assert.Equal("Hej", environment.GetLanguageString("TEST_GREETING:sv-SE|Tjena|en-EN|Hi"));
            Assert.Equal("Hej", environment.GetLocalPrefixStringAutoUpperCaseDontAddMissing("TEST_", "greeting"));
            // For a missing key, the inline default in the user's language is picked even when
            // another language is listed first. With only en-EN given, that text is used; with no
            // defaults, the key itself is returned.
            Assert.Equal("Saknas", environment.GetLanguageString("TEST_MISSING:en-EN|Missing|sv-SE|Saknas"));
            Assert.Equal("Missing", environment.GetLanguageString("TEST_MISSING:en-EN|Missing"));
            Assert.Equal("TEST_MISSING", environment.GetLanguageString("TEST_MISSING"));
            // The inline defaults used above were returned but not stored, so no instance exists
            // for the missing key.
            Assert.Null(environment.GetLanguageStringInstance("TEST_MISSING:en-EN|Missing"));

            // Without a user the default language is the current one.
            environment.CurrentUserID = Guid.Empty;
            Assert.Equal("Hello", environment.GetLanguageString("TEST_GREETING"));
            Assert.NotNull(environment.GetLanguageStringInstance("TEST_GREETING"));
        }

        [Fact]
        public void ConfigValueIsTheMostSpecificOneSet()
        {
            var environment = TestFramework.Boot().Resolve<IEnvironment>();
            var model = environment.Model;
            object page = model.GetItem(StartPage), line = model.GetItem(Line1), press = model.GetItem(Press2);

            // A value set for both page and unit beats one set for the page alone or the unit
            // alone, and those beat the global value. A key set nowhere gives an empty string, not
            // null.
            Assert.Equal("page and unit", environment.GetConfigValue(page, "TEST_CONFIG", line));
            Assert.Equal("page", environment.GetConfigValue(page, "TEST_CONFIG", press));
            Assert.Equal("unit", environment.GetConfigValue(null, "TEST_CONFIG", line));
            Assert.Equal("global", environment.GetConfigValue(null, "TEST_CONFIG", press));
            Assert.Equal("", environment.GetConfigValue(page, "TEST_UNSET", line));
        }

        [Fact]
        public void ManualLicenseKeyIsRefusedAndTheKeyKept()
        {
            var container = TestFramework.Boot();
            var environment = container.Resolve<IEnvironment>();
            var viewModel = MyInstallation(container);
            viewModel.InManualMode = true;
            viewModel.SuggestedLicenseKey = "ABCD-1234-EFGH";

            // The key is refused: the current key stays empty, the suggestion is kept, and the
            // reloaded installation item holds no key.
            viewModel.UpdateManualLicenseCommand.Execute(null);

            Assert.Equal("", viewModel.CurrentLicenseKey);
            Assert.Equal("ABCD-1234-EFGH", viewModel.SuggestedLicenseKey);
            Assert.Equal("", Reloaded(container).GetItem(environment.Installation.ID).LicenseKey);
            // The licence item is loaded, but with no valid key it licenses nothing.
            Assert.Equal("Energy", Assert.Single(viewModel.Licenses).Name);
            Assert.Null(environment.LicenseHandler.RSEnergyLicense);
            Assert.False(environment.LicenseHandler.HasValidRSOEELicense);
            Assert.Empty(viewModel.ProductFeatures);
        }

        [Fact]
        public void FeatureIsToggledAndCopiedThroughTheScreensAndGivenElements()
        {
            var container = TestFramework.Boot();
            var environment = container.Resolve<IEnvironment>();
            var handler = environment.ProductFeatureHandler;
            // Single throws unless the sample data holds exactly one feature with this ID.
            var feature = handler.GetAllFeatures().Single(x => x.ID == ReportsFeature);

            // Toggling from the installation screen activates the feature in memory and saves it,
            // as the reloaded item shows.
            MyInstallation(container).ActivateFeatureToggled.Execute(feature);
            Assert.True(feature.IsActive);
            Assert.True(Reloaded(container).GetItem(ReportsFeature).IsActive);

            var configurator = new ProductConfiguratorViewModel(container, environment, container.Resolve<ILog>());
            // Previewing the licence that enables the feature licenses nothing by itself.
            configurator.TestLicenseCommand.Execute(LicenseHandler.EnergyLicense);
            Assert.False(feature.IsLicensed);

            // CopyFeatureCommand works on CurrentFeature, so that is set first. The caches are
            // refreshed before the copy is looked up by name.
            configurator.CurrentFeature = feature;
            configurator.CopyFeatureCommand.Execute(null);
            handler.RefreshCaches();
            var copy = handler.GetAllFeatures().Single(x => x.Name == "Reports Copy");
            Assert.NotEqual(ReportsFeature, copy.ID);
            Assert.True(copy.IsActive && copy.IsToggable);
            Assert.NotNull(Reloaded(container).GetItem(copy.ID));

            // The configurator's element trees name their items through WPF-bound members, so the
            // handler is driven directly.
            IRSProxyItem page = environment.Model.GetItem(StartPage);
            // The page is tied to the original feature only, not to the copy made before. The link
            // is saved on the page's Features and is removed from there again.
            handler.AddElementToFeature(feature, page);
            Assert.Same(page, Assert.Single(handler.GetAllElements(feature)));
            Assert.Empty(handler.GetAllElements(copy));
            Assert.Single(Reloaded(container).GetItem(StartPage).Features);
            handler.RemoveElementFromFeature(feature, page);
            Assert.Empty(Reloaded(container).GetItem(StartPage).Features);
        }
    }
}
