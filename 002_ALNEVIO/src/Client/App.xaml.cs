using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;
using ALNEVIO.JaldaVia.Framework;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.Infrastructure.Threading;
using ALNEVIO.JaldaVia.Framework.UI.Data;
using ALNEVIO.JaldaVia.Framework.UI.Messages;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Framework.UI.View;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using ALNEVIO.JaldaVia.Modules.OfficeTools;
using DataRepositoryShared;
using DataRepositoryShared.Syncronization;
using Library.SLLocalStorage;
using Library.Utils;
using Unity;

namespace JaldaVia.Client
{
    /// <summary>
    /// The client program: builds the container, boots the framework and shows the shell with the
    /// start module's page.
    /// </summary>
    public partial class App : Application, IJaldaViaApplication
    {
        /// <summary>
        /// Read by ShellView through Application.Current.
        /// </summary>
        public IUnityContainer Container { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            var localSettings = new LocalDataStore();
            localSettings.StartedInManualMode = (Keyboard.Modifiers & ModifierKeys.Control) != 0;

            LogConfiguration.Configure(Path.Combine(localSettings.GetApplicationDirectory(), "JaldaVia.log"));

            Container = new UnityContainer();
            Container.RegisterInstance<IJaldaViaApplication>(this);
            Container.RegisterInstance<ILocalDataStore>(localSettings);
            Container.RegisterInstance<IDataStore>(new Servers.DataServer());
            Container.RegisterInstance<IDispatcherHelper>(new DispatcherHelper());

            var module = new RSPFrameworkModule(Container);
            module.Initialize();

            // The start module is the stored one, the OfficeTools module when none is stored.
            var environment = Container.Resolve<IEnvironment>();
            environment.StartupModuleID = Guid.TryParse(localSettings.StartupModule, out var startupModule) ? startupModule : RSEntityTypes.SystemModule_OfficeTools;

            module.BootFramework(localSettings.StoredUserID);

            var shell = new ShellView();
            Container.RegisterInstance<IShellView>(shell);
            shell.DataContext = new ShellViewModel(Container);
            MainWindow = shell;
            shell.Show();

            // A new server version shows the update screen, unless version checks are disabled.
            Container.Resolve<IDataStore>().ServerVersionChangedEvent += (sender, args) =>
            {
                if (!localSettings.DisableVersionCheck)
                    Container.Resolve<IDispatcherHelper>().Invoke(() =>
                        Container.Resolve<IMessenger>().Send(new NavigateMessage() { Destination = Container.Resolve<ViewModelLocator>().Locate<UpdateViewModel>() }));
            };

            // The start module's item leads to its page as any page or menu item does.
            Container.Resolve<IMessenger>().Send(new NavigateMessage() { Destination = environment.StartupModuleID });
        }

        /// <summary>
        /// Ends the program; with restart, a new client is started first.
        /// </summary>
        public void CloseApplication(bool restart)
        {
            if (restart)
                Process.Start(VersionHelper.GetCurrentRSPath());
            Shutdown();
        }
    }
}
