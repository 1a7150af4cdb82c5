/*
 * Everything goes through the one container passed in, and the environment built in Initialize is
 * kept in a field for BootFramework. Initialize first registers the basic services, then the
 * Python host and executor, then the model, environment and application state. After that come the
 * locator with every view model and page, and last the UI service types. BootFramework then loads
 * the model, sets the user, refreshes licence and feature data, records item counts and announces
 * readiness.
 */
using System;
using System.Linq;
using ALNEVIO.JaldaVia.Data.Client.Model;
using ALNEVIO.JaldaVia.Framework;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.Infrastructure.Event;
using ALNEVIO.JaldaVia.Framework.Infrastructure.Threading;
using ALNEVIO.JaldaVia.Framework.Messages;
using ALNEVIO.JaldaVia.Framework.Scripting;
using ALNEVIO.JaldaVia.Framework.Services;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Framework.UI.Services;
using ALNEVIO.JaldaVia.Framework.UI.View;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using ALNEVIO.JaldaVia.Framework.Workflow;
using ALNEVIO.JaldaVia.Framework.Workflow.ComponentModel;
using ALNEVIO.JaldaVia.Modules.OfficeTools.UI.View;
using ALNEVIO.JaldaVia.Modules.OfficeTools.UI.ViewModel;
using ALNEVIO.JaldaVia.Modules.OfficeTools.View;
using ALNEVIO.JaldaVia.Modules.OfficeTools.ViewModel;
using ALNEVIO.JaldaVia.Modules.OperatorTools;
using DataRepositoryShared;
using Library.DataProxy.Helpers;
using Library.SLLocalStorage;
using Module.WPFUI.Framework.Services;
using Module.WPFUI.Framework.UI.View;
using Module.WPFUI.Framework.UI.ViewModel;
using Unity.Lifetime;
using Environment = ALNEVIO.JaldaVia.Framework.UI.Model.Environment;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools
{
    /// <summary>
    /// Starts the framework in a container: Initialize registers its services, the model, the
    /// environment and the view models with their views; BootFramework loads the model for a user
    /// and tells everyone through FrameworkInitialized. A service the host has registered already
    /// is kept.
    /// </summary>
    public class RSPFrameworkModule : IRSModule
    {
        /// <summary>
        /// Every registration and Resolve in this class uses this container.
        /// </summary>
        private readonly IUnityContainer container;
        /// <summary>
        /// Null until Initialize runs, which is why BootFramework must come after it.
        /// </summary>
        private Environment environment;

        public RSPFrameworkModule(IUnityContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// Calling it again keeps the RegisterIfMissing entries but builds and registers a new
        /// model, environment and locator.
        /// </summary>
        public void Initialize()
        {
            // Each factory runs only when nothing is registered for its type, so a host-supplied
            // instance wins and no spare object is built.
            RegisterIfMissing<ILog>(() => new Log());
            RegisterIfMissing<IMessenger>(() => new Messenger());
            RegisterIfMissing<ITypeResolver>(() => new TypeResolver());
            RegisterIfMissing<ISerializeHelper>(() => new SerializeHelper());
            // The Python host registers the ExecutionResults it records into.
            RegisterIfMissing<IPythonHost>(() => new PythonHost(container, container.Resolve<ILog>()));
            // IDispatcherHelper is resolved but not registered in this method; when
            // IEventDispatcher is missing, the host must already have supplied it.
            RegisterIfMissing<IEventDispatcher>(() => new EventDispatcher(container.Resolve<IDispatcherHelper>(), container.Resolve<ILog>()));
            RegisterIfMissing<IComponentFactory>(() => new ComponentFactory());
            // Takes whichever IPythonHost is registered, whether host-supplied or made above.
            RegisterIfMissing<IExecutor>(() => new Executor(container.Resolve<IPythonHost>()));

            // Registered as DataModel and as IDataModel, so both keys resolve to this one object.
            var model = new DataModel(container);
            container.RegisterInstance(model);
            container.RegisterInstance<IDataModel>(model);

            environment = new Environment(container);
            container.RegisterInstance<IEnvironment>(environment);

            ApplicationState.Container = container;
            RegisterIfMissing<IApplicationState>(() => new ApplicationState());
            // Read back from the container rather than taken from the factory, so a
            // host-registered state also receives the environment.
            var applicationState = container.Resolve<IApplicationState>();
            applicationState.Environment = environment;
            // When the state also implements IOperatorToolsApplicationState and that key is free,
            // the same object is registered under it, so both interfaces give one state.
            if (!container.IsRegistered<IOperatorToolsApplicationState>() && applicationState is IOperatorToolsApplicationState operatorToolsState)
                container.RegisterInstance(operatorToolsState);

            // Built with the messenger and dispatcher helper resolved at this point; skipped when
            // a time series service is already registered.
            if (!container.IsRegistered<ITimeSeriesService>())
                container.RegisterInstance(typeof(ITimeSeriesService), new RemoteTimeDataSeriesService(container, container.Resolve<IMessenger>(), container.Resolve<IDispatcherHelper>()));
            // A new calculator for each load: the power analyzer adds to the results it is handed.
            if (!container.IsRegistered<IPowerCalculator>())
                container.RegisterType<IPowerCalculator, PowerCalculator>();

            // OfficeToolsModule registers itself as IOfficeToolsModule.
            if (!container.IsRegistered<IOfficeToolsModule>())
                new OfficeToolsModule(container);

            // The same locator is registered under both keys and then filled by
            // RegisterViewModels.
            var locator = new ViewModelLocator(container);
            container.RegisterInstance(locator);
            container.RegisterInstance<IViewModelLocator>(locator);
            // Only missing-file and type-load failures are caught; any other exception leaves
            // Initialize before the UI services below are registered.
            try
            {
                RegisterViewModels(locator);
            }
            catch (Exception e) when (e.GetBaseException() is System.IO.FileNotFoundException || e.GetBaseException() is TypeLoadException)
            {
                // Registering reads the view models' members, some of which are WPF types. Where
                // WPF is missing (PresentationCore under Mono) the view models stay unregistered.
                container.Resolve<ILog>().Warning("View models not registered: " + e.Message, "RSPFrameworkModule");
            }

            // Unlike RegisterIfMissing, these calls store type mappings, so Initialize constructs
            // none of these services.
            RegisterSingleton<IViewModelService, Module.WPFUI.Framework.Services.ViewModelService>();
            RegisterSingleton<IWindowService, WindowService>();
            RegisterSingleton<IBannerService, BannerService>();
            RegisterSingleton<IGuidedTourService, GuidedTourService>();
            RegisterSingleton<ICustomViewModelService, CustomViewModelService>();
        }

        /// <summary>
        /// Must follow Initialize. The environment is Current from the start, so model items that
        /// run Python while loading find it.
        /// </summary>
        public void BootFramework(Guid userID)
        {
            Environment.Current = environment;
            var model = environment.Model;
            model.Load();

            // Set after Load, so code run while loading sees the earlier user ID; the licence and
            // feature steps below see the new one.
            environment.CurrentUserID = userID;

            environment.LicenseHandler.Load();
            environment.ProductFeatureHandler.RefreshCaches();

            // Each item is counted under its own type only; GetItems also yields derived types.
            ((Statistics)environment.Statistics).ItemsLoaded(model.GetItems(RSEntityTypes.RSEntityDefinition, true)
                .Sum(definition => model.GetItems((Guid)definition.ID, true).Count(x => x.EntityTypeID == definition.ID)));

            // Set after loading and counting, and before the message is sent, so
            // FrameworkInitialized receivers find the flag already true.
            environment.FrameworkInitialized = true;
            container.Resolve<IMessenger>().Send(new FrameworkInitialized());
        }

        /// <summary>
        /// Pairs each view model with its view in the locator, then calls PageRegistrations last,
        /// so page views and the window controller are registered here only if every earlier call
        /// succeeded.
        /// </summary>
        private void RegisterViewModels(ViewModelLocator locator)
        {
            locator.Register<BannerViewModel, BannerView>();
            locator.Register<ClientStatusViewModel, ClientStatusView>();
            locator.Register<InteractiveConsoleViewModel, InteractiveConsoleView>();
            locator.Register<ManageInstallationsViewModel, ManageInstallationView>();
            locator.Register<MessageIndicatorViewModel, MessageIndicatorView>();
            locator.Register<MyInstallationViewModel, MyInstallationView>();
            locator.Register<PdfViewModel, PdfView>();
            locator.Register<ProductConfiguratorViewModel, ProductConfiguratorView>();
            locator.Register<PythonCodeEditorViewModel, PythonCodeEditorView>();
            locator.Register<PythonEditorViewModel, PythonEditorView>();
            locator.Register<UpdateViewModel, UpdateView>();
            locator.Register<WizardViewModel, WizardView>();
            locator.Register<ClientSettingsViewModel, ClientSettingsView>();
            locator.Register<ExecutionTimingsViewModel, ExecutionTimingsView>();
            locator.Register<StatisticsViewModel, StatisticsView>();
            locator.Register<XamlEditorViewModel, XamlEditorView>();
            locator.Register<XamlLoadErrorsViewModel, XamlLoadErrorsView>();
            locator.Register<IXamlDocumentViewModel, XamlDocumentViewModel, XamlDocumentView>();
            locator.Register<FormsCollectionViewModel, FormsCollectionView>();
            locator.Register<IODataAnalyzerViewModel, IODataAnalyzerView>();
            locator.Register<PowerAnalyzerViewModel, PowerAnalyzerView>();
            locator.Register<ExportDataViewModel, ExportDataView>();
            locator.Register<XMLImportViewModel, XMLImportView>();
            PageRegistrations.Register(container, locator);
        }

        /// <summary>
        /// The result is registered as an instance, so every Resolve of T returns that same object.
        /// </summary>
        private void RegisterIfMissing<T>(Func<T> create)
        {
            if (!container.IsRegistered<T>())
                container.RegisterInstance(create());
        }

        /// <summary>
        /// One instance, made when it is first resolved, after the framework has booted.
        /// </summary>
        private void RegisterSingleton<TFrom, TTo>() where TTo : TFrom
        {
            // Keyed on TFrom alone, so any existing mapping, whatever its class, blocks this one.
            if (!container.IsRegistered<TFrom>())
                container.RegisterType<TFrom, TTo>(new ContainerControlledLifetimeManager());
        }
    }
}
