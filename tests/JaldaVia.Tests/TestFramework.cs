using System;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.Infrastructure.Threading;
using ALNEVIO.JaldaVia.Modules.OfficeTools;
using DataRepositoryShared;
using DataRepositoryShared.Syncronization;
using Library.SLLocalStorage;
using Servers;
using Unity;
using Xunit;

// Boot makes its environment the process-wide Environment.Current, which the Python host and
// the editors use: tests that boot must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JaldaVia.Tests
{
    /// <summary>
    /// Boots the framework as a host does, over the data server stand-in and its sample data.
    /// </summary>
    public static class TestFramework
    {
        /// <summary>
        /// What a host registers before the framework module: log, UI thread and data store.
        /// </summary>
        public static IUnityContainer NewContainer()
        {
            var container = new UnityContainer();
            container.RegisterInstance<ILog>(new Log());
            container.RegisterInstance<IDispatcherHelper>(new SyncDispatcherHelper());
            container.RegisterInstance<IDataStore>(new DataServer());
            return container;
        }

        /// <summary>
        /// A booted framework; the user is the sample data's system services user unless given.
        /// </summary>
        public static IUnityContainer Boot(Guid? userID = null)
        {
            var container = NewContainer();
            var module = new RSPFrameworkModule(container);
            module.Initialize();
            module.BootFramework(userID ?? RSInstances.RSSystemServicesUser);
            return container;
        }
    }
}
