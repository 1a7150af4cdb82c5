using System;
using System.Linq;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using DataRepositoryShared;
using Library.SLLocalStorage;
using Servers;
using Unity;

namespace ServerClientHost
{
    /// <summary>
    /// Does the integration server's part for the ServerClient component: a container with a log,
    /// the component's default settings, the data-server stand-in as its store, then the booted
    /// data model.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The component's UI thread (ReportDispatcherHelper) runs for good in the foreground,
            // so the host ends the process itself when it is done.
            int exitCode = Run();
            System.Environment.Exit(exitCode);
            return exitCode;
        }

        private static int Run()
        {
            var container = new UnityContainer();
            container.RegisterInstance<ILog>(new Log());
            var system = new SystemManager(container);

            var component = new Library.ServerClient.ServerClient();
            component.InitializeComponent(system, component.GetDefaultComponentSettings(), 1);
            try
            {
                component.Initialize(new DataServer());
            }
            catch (Exception e)
            {
                // As the server does, a component's failure is reported and the host goes on.
                Console.WriteLine("Initialize failed: " + e.Message);
            }

            var model = component.GetDataModel() as DataModel;
            if (model == null)
            {
                Console.WriteLine("The framework has not booted.");
                return 1;
            }

            // Items per entity type, each counted under its own type only.
            foreach (var definition in model.GetItems(RSEntityTypes.RSEntityDefinition, false))
            {
                int count = model.GetItems((Guid)definition.ID, false).Count();
                if (count > 0)
                    Console.WriteLine(definition.Caption + ": " + count);
            }
            return 0;
        }
    }
}
