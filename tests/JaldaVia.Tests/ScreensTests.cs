/*
 * Drives view models and UI services against a booted sample framework: unread comments, banners,
 * guided tours kept in local settings, execution timings, the IO data analyzer, section selection
 * and the preferred UI type. Several of these screens load on background work, so their tests
 * spin-wait with a five-second limit instead of reading results at once. Tests that need local
 * persistence register a LocalDataStore over a per-instance temporary file, which Dispose deletes.
 * Switching Environment.CurrentUserID is how the tests compare what one user sees with what
 * another sees.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ALNEVIO.JaldaVia.Framework;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.Infrastructure.Threading;
using ALNEVIO.JaldaVia.Framework.UI.Data;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Framework.UI.Services;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using ALNEVIO.JaldaVia.Modules.OfficeTools.UI.ViewModel;
using ALNEVIO.JaldaVia.Modules.OfficeTools.ViewModel;
using DataRepositoryShared;
using DataRepositoryShared.Syncronization;
using Library.SLLocalStorage;
using Module.MessageHubStub;
using Module.WPFUI.Framework.UI.ViewModel;
using ThinkSharp.FeatureTouring.Models;
using Unity;
using Xunit;
using Environment = ALNEVIO.JaldaVia.Framework.UI.Model.Environment;

namespace JaldaVia.Tests
{
    /// <summary>
    /// Some of these screens read Environment.Current, so they run alone, not beside other tests
    /// that boot a framework of their own.
    /// </summary>
    [CollectionDefinition(nameof(ScreensTests), DisableParallelization = true)]
    [Collection(nameof(ScreensTests))]
    public class ScreensTests : IDisposable
    {
        /// <summary>
        /// A second user in the sample data; tests switch the current user to it to compare
        /// per-user results.
        /// </summary>
        private static readonly Guid TestUser = new Guid("6c9cad35-b541-4633-a2e9-f6673bc59506");

        /// <summary>
        /// The file need not exist; tests that never create it still pass through Dispose, since
        /// File.Delete ignores a missing file.
        /// </summary>
        private readonly string settingsFile = Path.Combine(Path.GetTempPath(), "JaldaVia.Tests." + Guid.NewGuid() + ".json");

        public void Dispose()
        {
            File.Delete(settingsFile);
        }

        /// <summary>
        /// Cast to the concrete Environment, through which the tests set CurrentUserID and read
        /// PythonHost.
        /// </summary>
        private static Environment Env(IUnityContainer container) => (Environment)container.Resolve<IEnvironment>();

        [Fact]
        public void IndicatorCountsTheCurrentUsersUnreadCommentsAndOpensTheMessageHub()
        {
            var container = TestFramework.Boot();
            var indicator = new MessageIndicatorViewModel(container);
            IRSProxyItem sent = null;
            // The test object acts as recipient to capture the item the indicator sends when
            // clicked.
            container.Resolve<IMessenger>().Register<IRSProxyItem>(this, item => sent = item);

            // Two of the system user's three comments are unread; the test user has one.
            Assert.True(SpinWait.SpinUntil(() => indicator.UnreadComments == 2, 5000));
            Assert.True(indicator.HasUnreadComments);
            // The click sends one item over the messenger, and its ID is checked against a fixed
            // item of the sample data.
            indicator.NotificationClickedCommand.Execute(null);
            Assert.Equal(new Guid("4a7dbd17-2222-4101-a148-f076f29bcb31"), sent.ID);

            // CommentHelper is called statically yet counts for the newly set user, so it reads
            // the same environment that this container set up.
            Env(container).CurrentUserID = TestUser;
            Assert.Equal(1, CommentHelper.UnreadComments());
        }

        [Fact]
        public void BannerServiceSendsAndRemovesAMessageOnTheRegisteredBanner()
        {
            var container = TestFramework.Boot();
            // Registered before the banner view model is built, because its constructor takes the
            // store.
            container.RegisterInstance<ILocalDataStore>(new LocalDataStore(settingsFile));
            var banner = new BannerViewModel(container, container.Resolve<IEnvironment>(), container.Resolve<ILocalDataStore>());
            var banners = container.Resolve<IBannerService>();

            // The key "maintenance" is what the later removal names.
            banners.AddBannerMessage("Maintenance at noon", "maintenance", severity: BannerMessageSeverity.Mild);
            Assert.Equal("Maintenance at noon", banner.CurrentMessage.Message);
            banners.RemoveBannerMessage("maintenance");
            // With its only message removed, the banner shows nothing.
            Assert.Null(banner.CurrentMessage);
        }

        [Fact]
        public void TourIsShownOncePerUserAgainAfterResetAndItsStatusIsKeptInTheSettings()
        {
            var container = TestFramework.Boot();
            container.RegisterInstance<ILocalDataStore>(new LocalDataStore(settingsFile));
            var environment = Env(container);
            var tours = container.Resolve<IGuidedTourService>();

            // Start returns true when it actually shows the tour.
            Assert.True(tours.Start(GuidedTour.StartPage));
            Assert.Equal("Start page tour", Tour.ActiveTour.Name);
            // The default user has now seen the start page tour, so starting it again leaves the
            // main menu tour active.
            tours.Start(GuidedTour.MainMenu);
            tours.Start(GuidedTour.StartPage);
            Assert.Equal("Main menu tour", Tour.ActiveTour.Name);

            // A user who has not seen the tour gets it shown again.
            environment.CurrentUserID = TestUser;
            Assert.False(tours.HasCurrentUserSeenTour(GuidedTour.StartPage));
            tours.Start(GuidedTour.StartPage);
            Assert.Equal("Start page tour", Tour.ActiveTour.Name);

            environment.CurrentUserID = RSInstances.RSSystemServicesUser;
            // Resetting the status for the default user makes the start page tour show once more,
            // even after another tour has been started.
            tours.ResetTourStatus(GuidedTour.StartPage);
            tours.Start(GuidedTour.ReportInterface);
            tours.Start(GuidedTour.StartPage);
            Assert.Equal("Start page tour", Tour.ActiveTour.Name);

            // A fresh store over the same file, followed by a new service, proves the seen
            // statuses were written to the settings file rather than only kept in memory.
            container.RegisterInstance<ILocalDataStore>(new LocalDataStore(settingsFile));
            var reloaded = new GuidedTourService(environment, container.Resolve<ILog>());
            Assert.True(reloaded.HasCurrentUserSeenTour(GuidedTour.StartPage));
            environment.CurrentUserID = TestUser;
            Assert.True(reloaded.HasCurrentUserSeenTour(GuidedTour.StartPage));
            // The test user saw only the start page tour, never the main menu tour.
            Assert.False(reloaded.HasCurrentUserSeenTour(GuidedTour.MainMenu));
        }

        [Fact]
        public void ExecutionTimingsAddOnlyNewResultsOnRefresh()
        {
            var container = TestFramework.Boot();
            var environment = Env(container);
            var python = environment.PythonHost;
            // Executed before the view model exists, so its first load already finds this result.
            python.ExecuteExpression("1 + 1", python.CreateEmptyScopeWithEnvironment());
            var timings = new ExecutionTimingsViewModel(container, environment, container.Resolve<IDispatcherHelper>());
            Assert.True(SpinWait.SpinUntil(() => timings.Items.Count() == 1, 5000));
            var first = timings.Items.Single();

            // Running the same script again does not add an entry; with "2 + 2", the refresh
            // should end at two items.
            python.ExecuteExpression("1 + 1", python.CreateEmptyScopeWithEnvironment());
            python.ExecuteExpression("2 + 2", python.CreateEmptyScopeWithEnvironment());
            timings.Refresh.Execute(null);

            Assert.True(SpinWait.SpinUntil(() => timings.Items.Count() == 2, 5000));
            // Waits a further 200 ms to make sure no duplicate arrives late.
            Assert.False(SpinWait.SpinUntil(() => timings.Items.Count() > 2, 200));
            // The refresh kept the existing item object and only appended the new one.
            Assert.Same(first, timings.Items.First());

            // Two loads that both read the results before the UI thread takes either add each once.
            var held = new HeldDispatcherHelper();
            // The held helper queues the UI-thread work of the constructor's load and of the
            // refresh without running it.
            var overlapping = new ExecutionTimingsViewModel(container, environment, held);
            overlapping.Refresh.Execute(null);
            // Locked because loads queue their actions from background threads. Three queued
            // actions show that both loads have read the results.
            Assert.True(SpinWait.SpinUntil(() => { lock (held.Actions) return held.Actions.Count == 3; }, 5000));
            // Run all queued work now; even though both loads read before either added, each
            // result must appear only once.
            held.Actions.ForEach(x => x());
            Assert.Equal(2, overlapping.Items.Count());
        }

        /// <summary>
        /// A UI thread that runs what it is handed only when the test runs it.
        /// </summary>
        private class HeldDispatcherHelper : IDispatcherHelper
        {
            /// <summary>
            /// Public so the test can count and run the queued actions; also the lock object.
            /// </summary>
            public readonly List<Action> Actions = new List<Action>();

            /// <summary>
            /// Only queues: nothing runs until the test invokes the actions.
            /// </summary>
            public void Invoke(Action action)
            {
                lock (Actions)
                    Actions.Add(action);
            }
        }

        [Fact]
        public void IODataAnalyzerStepsThroughSessionsAndSwitchesOnAfterOnThresholdCountSamples()
        {
            var container = TestFramework.Boot();
            var environment = Env(container);
            var analyzer = new IODataAnalyzerViewModel(container, environment);
            // The sample data has one IO interface, and selecting it loads its newest session of
            // six samples.
            analyzer.SelectedIOInterface = analyzer.AvailableIOInterfaces.Single();
            Assert.True(SpinWait.SpinUntil(() => analyzer.SessionData.Count == 6, 5000));

            // X only, averaged over two samples, in range from 6, on after two samples in range:
            // the raw 10 at position 2 averages to 5, so it counts only once no longer averaged.
            Assert.Equal(new[] { 0, 0, 5, 10, 10, 10.0 }, analyzer.SessionData.Select(x => x.ModifiedValue));
            Assert.Equal(new[] { 0, 0, 0, 0, 1, 1 }, analyzer.SessionData.Select(x => x.LogicalValue));
            ((dynamic)analyzer.SelectedIOInput).Multiplier = 1;
            Assert.Equal(new[] { 0, 0, 0, 1, 1, 1 }, analyzer.SessionData.Select(x => x.LogicalValue));

            // The newest session is current, so it has no next session.
            DateTime newest = analyzer.CurrentSession.IntervalStart;
            Assert.False(analyzer.NextSessionAvailable);
            analyzer.PreviousSessionCommand.Execute(null);
            Assert.True(analyzer.CurrentSession.IntervalStart < newest);
            // One step back reaches the oldest session, which has no previous one.
            Assert.False(analyzer.PreviousSessionAvailable);
            // Its z frequency misses the second reading: the shortest series sets the sample count.
            Assert.True(SpinWait.SpinUntil(() => analyzer.SessionData.Count == 1, 5000));
            analyzer.NextSessionCommand.Execute(null);
            Assert.Equal(newest, analyzer.CurrentSession.IntervalStart);

            // Starting a session makes a new session current.
            analyzer.StartSession();
            Guid started = analyzer.CurrentSession.ID;
            // The new session has no interval yet: its reload fails and ends the fetch.
            Assert.True(SpinWait.SpinUntil(() => !analyzer.FetchingData, 5000));
            var saved = container.Resolve<IDataStore>().GetItems().Single(x => x.ID == started);
            // Convert because the type of the stored value is not fixed; the new session is saved
            // with 1000 samples.
            Assert.Equal(1000, Convert.ToInt32(saved.Values["Samples"]));
        }

        [Fact]
        public void SectionSelectionListsTopLevelSectionsAndNamesTheSelectedPath()
        {
            var container = TestFramework.Boot();
            var model = container.Resolve<IDataModel>();
            var selection = new SectionSelectionViewModel(container, model);

            // Captions are read through dynamic and sorted, so the order in which sections are
            // listed does not matter.
            Assert.Equal(new[] { "Assembly", "Root" }, ((IEnumerable<object>)selection.Sections).Select(x => ((dynamic)x).Caption).Cast<string>().OrderBy(x => x));
            selection.SelectedSection = model.GetItem(new Guid("6e2a7c91-d4b8-4f35-8a1e-0c9f5b3d7e62"));
            // The path is named from the top section down, joined with " - ".
            Assert.Equal("Root - Child - Leaf", selection.SelectedSectionPathName);
        }

        [Fact]
        public void PreferredUITypeIsTheTerminalsElseTheRoleDefault()
        {
            var container = TestFramework.Boot();
            var settings = new LocalDataStore(settingsFile);
            container.RegisterInstance<ILocalDataStore>(settings);
            var state = container.Resolve<IApplicationState>();

            // With no terminal set, the role's default UI type applies.
            Assert.Equal("Operator tools", ((IRSProxyItem)state.PreferedUIType).Caption);
            // Setting a terminal ID changes the result on the next read, so the state consults the
            // settings on each access.
            settings.TerminalID = new Guid("f9a2d6c0-4b3e-4871-a5c9-1d7e0b8f2a63");
            Assert.Equal("Office tools", ((IRSProxyItem)state.PreferedUIType).Caption);

            // The static instance is one state: a unit set through it is read back through it.
            object unit = container.Resolve<IDataModel>().GetItem(new Guid("afff4065-47a1-4c17-bad2-2e38ee3c94f9"));
            ApplicationState.Instance.ProducingUnit = unit;
            Assert.Same(unit, (object)ApplicationState.Instance.ProducingUnit);
        }
    }
}
