/*
 * Tests check that the server client reads its user, module and time zone from three settings
 * found by id. They also check that missing settings keep the built-in defaults and malformed
 * values throw, and that a clone starts without a container or data model. Further tests cover
 * running work under a named mutex with a time-out callback, and placing local data folders under
 * a Data folder beside the working directory. Each test builds its own component, and NewSystem
 * gives each initialization a fresh container holding only a log.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.UI.Data;
using ALNEVIO.JaldaVia.Framework.Workflow.ComponentModel;
using Component.ServerClient;
using DataRepositoryShared;
using Library.SLLocalStorage;
using Unity;
using Xunit;

namespace JaldaVia.Tests
{
    public class ServerClientTests
    {
        /// <summary>
        /// The order of these three ids matches the order GetDefaultComponentSettings returns them
        /// in, and the tests find each setting by its id.
        /// </summary>
        private static readonly Guid UserSetting = new Guid("de280d6d-b919-46eb-942e-ca483c78a8f3");
        private static readonly Guid ModuleSetting = new Guid("47789318-d09c-412c-9ae1-b1fb93c0686a");
        private static readonly Guid TimeZoneSetting = new Guid("2007b3f3-515a-4132-b43d-32965e35ed43");

        /// <summary>
        /// The smallest possible system, with only a new container; InitializeComponent adopts this
        /// very container, as the Same assertion shows.
        /// </summary>
        private class SystemManager : ISystemManager
        {
            public IUnityContainer Container { get; } = new UnityContainer();
        }

        private static ISystemManager NewSystem()
        {
            var system = new SystemManager();
            system.Container.RegisterInstance<ILog>(new Log());
            return system;
        }

        private static Guid CurrentUser(Library.ServerClient.ServerClient component)
        {
            // GetField returns null if the field is renamed or made static, and GetValue then
            // throws NullReferenceException rather than failing an assertion.
            return (Guid)typeof(Library.ServerClient.ServerClient).GetField("CurrentUser", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(component);
        }

        [Fact]
        public void SettingsAreReadByTheirDefaultIds()
        {
            var component = new Library.ServerClient.ServerClient();
            var settings = component.GetDefaultComponentSettings();
            // Adding, dropping or reordering a default setting makes this assertion fail.
            Assert.Equal(new[] { UserSetting, ModuleSetting, TimeZoneSetting }, settings.Select(x => x.Id));

            var user = Guid.NewGuid();
            var module = Guid.NewGuid();
            // Values are Guid strings, which initialization parses (see the FormatException case).
            settings.Single(x => x.Id == UserSetting).Value = user.ToString();
            settings.Single(x => x.Id == ModuleSetting).Value = module.ToString();
            var system = NewSystem();
            component.InitializeComponent(system, settings, 1);

            Assert.Equal(user, CurrentUser(component));
            Assert.Equal(module, component.CurrentModule);
            Assert.Same(system.Container, component.Container);
            // Initialization registers the local data store in the container it was given.
            Assert.True(component.Container.IsRegistered<ILocalDataStore>());
        }

        [Fact]
        public void MissingSettingsKeepTheDefaultsAndBadValuesThrow()
        {
            var component = new Library.ServerClient.ServerClient();
            // Only the time-zone setting is passed, so user and module fall back to their built-in
            // defaults.
            component.InitializeComponent(NewSystem(), component.GetDefaultComponentSettings().Where(x => x.Id == TimeZoneSetting).ToList(), 1);
            Assert.Equal(RSInstances.RSSystemServicesUser, CurrentUser(component));
            Assert.Equal(RSEntityTypes.SystemModule_OfficeTools, component.CurrentModule);

            var notAGuid = component.GetDefaultComponentSettings();
            notAGuid.Single(x => x.Id == UserSetting).Value = "service user";
            // Each attempt gets a new system, so a half-finished earlier initialization cannot
            // affect it.
            Assert.Throws<FormatException>(() => component.InitializeComponent(NewSystem(), notAGuid, 1));

            var unknownZone = component.GetDefaultComponentSettings();
            unknownZone.Single(x => x.Id == TimeZoneSetting).Value = "Nowhere/Standard Time";
            Assert.Throws<TimeZoneNotFoundException>(() => component.InitializeComponent(NewSystem(), unknownZone, 1));
        }

        [Fact]
        public void CloneIsFreshAndTheModelIsNullBeforeBoot()
        {
            var component = new Library.ServerClient.ServerClient();
            // InitializeComponent alone does not create a data model.
            Assert.Null(component.GetDataModel());
            component.InitializeComponent(NewSystem(), component.GetDefaultComponentSettings(), 1);
            Assert.Null(component.GetDataModel());

            var clone = (Library.ServerClient.ServerClient)component.Clone();
            Assert.NotSame(component, clone);
            // The clone shares nothing with its source and must be initialized on its own.
            Assert.Null(clone.Container);
            Assert.Null(clone.GetDataModel());
        }

        [Fact]
        public void InvokeLockedRunsUnderTheNamedMutexAndReportsATimeOut()
        {
            var helper = new ReportDispatcherHelper(new Log());
            // A unique name per run keeps any other process or test from holding the same named
            // mutex.
            var name = "JaldaVia.Tests." + Guid.NewGuid();
            bool ran = false, timedOut = false;

            helper.InvokeLocked(() => ran = true, name, 1000, () => timedOut = true);
            Assert.True(ran);
            Assert.False(timedOut);

            using (var held = new ManualResetEvent(false))
            using (var release = new ManualResetEvent(false))
            {
                // The lock is held on another thread because a mutex is reentrant for its owning
                // thread, so taking it again from the test thread would succeed. Held tells the
                // test thread that the mutex is now owned.
                var holder = new Thread(() => helper.InvokeLocked(() => { held.Set(); release.WaitOne(); }, name));
                holder.Start();
                held.WaitOne();
                ran = false;
                // While the holder owns the mutex, the 50 ms wait runs out, so the action is
                // skipped and the time-out callback runs instead.
                helper.InvokeLocked(() => ran = true, name, 50, () => timedOut = true);
                // The holder has to be released before Join, or Join would wait forever.
                release.Set();
                holder.Join();
            }
            Assert.False(ran);
            Assert.True(timedOut);
        }

        [Fact]
        public void DataDirectoriesAreCreatedUnderDataBesideTheWorkingDirectory()
        {
            // A path such as temp/guid/Server makes the ../Data folder fall inside the unique temp
            // folder.
            var start = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "Server");
            Directory.CreateDirectory(start);
            var before = Directory.GetCurrentDirectory();
            var component = new Library.ServerClient.ServerClient();
            component.InitializeComponent(NewSystem(), component.GetDefaultComponentSettings(), 1);
            try
            {
                // The current directory is set after initialization, yet the paths follow it, so
                // the store works out its folders when they are asked for. It is process-wide
                // state, so the finally block restores it.
                Directory.SetCurrentDirectory(start);
                var store = component.Container.Resolve<ILocalDataStore>();
                var directory = store.GetLocalDataDirectory();
                Assert.Equal(Path.GetFullPath(Path.Combine(start, "..", "Data", "Local models")), Path.GetFullPath(directory));
                Assert.True(Directory.Exists(directory));

                // The current installation's folder is the one of the installation the store reports.
                Assert.Equal(Path.GetFullPath(Path.Combine(start, "..", "Data", "999999")), Path.GetFullPath(store.GetCurrentDataDirectory()));
                store.SelectedLocalDbPath = "model.rsp";
                Assert.Equal("model.rsp", store.SelectedLocalDbPath);
                // GPU use is on by default.
                Assert.True(store.ApplicationGPUEnabled);
            }
            finally
            {
                Directory.SetCurrentDirectory(before);
            }
        }
    }
}
