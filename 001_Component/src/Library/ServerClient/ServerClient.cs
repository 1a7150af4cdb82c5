/*
 * Hosts the framework as a server-side component. InitializeComponent reads the component
 * settings, takes the system container and registers service instances. Initialize must come after
 * it: it registers the data store and application state, then initializes and boots the framework
 * module as the configured user. When the framework announces FrameworkInitialized, the handler
 * loads the report module in a child container and merges GUI control styles into a WPF
 * Application, creating one if none exists. For integration server clients, a server version
 * change restarts the process, either through a launcher executable or by stopping and starting
 * its Windows service.
 */
using Microsoft.Practices.Unity;
using ALNEVIO.JaldaVia.Data.Client.Model;
using ALNEVIO.JaldaVia.Framework.Data;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.Infrastructure.Threading;
using ALNEVIO.JaldaVia.Framework.UI.Data;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Modules.OfficeTools.Controllers;
using Library.ServerClient.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using ALNEVIO.JaldaVia.Framework;
using System.IO;
using System.Windows.Markup;
using System.Diagnostics;
using Component.ServerClient;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using ALNEVIO.JaldaVia.Framework.Messages;
using ALNEVIO.JaldaVia.Framework.UI.Controls;
using Library.Reports;
using DataRepositoryShared;
using ALNEVIO.JaldaVia.Framework.Scripting;
using System.Management;
using ALNEVIO.JaldaVia.Framework.Workflow.ComponentModel;
using Library.DataProxy.Helpers;
using Library.DataProxy.Model;
using ALNEVIO.JaldaVia.Framework.Services;
using DataRepositoryShared.Syncronization;
using Library.DataRepositoryShared;


namespace Library.ServerClient
{
    public class ServerClient : IComponent, Library.Data.Interfaces.IServerClient
    {

        private IUnityContainer _container;        
        public IUnityContainer Container
        {
            set
            {
                _container = value;
            }

            get
            {
                return _container;
            }

        }

        /// <summary>
        /// Defaults used until InitializeComponent reads the UserGUID and ModuleGUID settings.
        /// </summary>
        Guid CurrentUser = RSInstances.RSSystemServicesUser;
        public Guid CurrentModule = RSEntityTypes.SystemModule_OfficeTools;

        /// <summary>
        /// Makes GetDataModel run GC.Collect only on its first successful call.
        /// </summary>
        bool firstRun = true;
        
        public ServerClient()
        {
        }

        /// <summary>
        /// Takes the ProcessorId of the first processor WMI returns, or "Server" if none is found,
        /// and converts it to a Guid.
        /// </summary>
        private Guid GetUniqueMachineID()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_Processor");
            string name = "Server";

            foreach (ManagementObject mo in searcher.Get())
            {
                name = mo["ProcessorId"].ToString();
                break;
            }
            return DataTypeConverter.ConvertStringToGuid(name, this);
        }

        /// <summary>
        /// Needs _container set and ILog already registered. Constructing ReportDispatcherHelper
        /// blocks until its dispatcher thread is running.
        /// </summary>
        private void RegisterContainerTypes()
        {
            _container.RegisterInstance<IPythonHost>(new PythonHost(_container, _container.Resolve<ILog>()));
            _container.RegisterInstance<IMessenger>(new Messenger());
            _container.RegisterInstance<ITypeResolver>(new ALNEVIO.JaldaVia.Framework.TypeResolver());
            _container.RegisterInstance<ISerializeHelper>(new ALNEVIO.JaldaVia.Framework.SerializeHelper());
            _container.RegisterInstance<IDispatcherHelper>(new ReportDispatcherHelper(_container.Resolve<ILog>()));
            _container.RegisterType<IRSProxyItem, RSProxyItem>();
            _container.RegisterType<IRSItemDataProxy, RSItemDataProxy>();
            _container.RegisterInstance<ILocalDataStore>(new LocalDataStore(_container));
            _container.RegisterInstance<IOfficeToolsModule>(new ALNEVIO.JaldaVia.Framework.OfficeToolsModule(_container));
        }

        #region IComponent Members

        public Guid ComponentId
        {
            // Fixed id; GetDefaultComponentSettings stamps it on every default setting.
            get { return new Guid("66ded596-fcee-4762-9258-09769d567a99"); }
        }

        public string ComponentCaption
        {
            get { return "ServerClient"; }
        }

        public string ComponentDescription
        {
            get { return "ServerClient"; }
        }

        /// <summary>
        /// Three defaults with fixed ids; InitializeComponent looks each one up by the same id.
        /// </summary>
        public List<ComponentSetting> GetDefaultComponentSettings()
        {
            var list = new List<ComponentSetting>();
            list.Add(new ComponentSetting()
            {
                ComponentID = this.ComponentId,
                Id = new Guid("de280d6d-b919-46eb-942e-ca483c78a8f3"),
                SettingName = "UserGUID",
                Value = RSInstances.RSSystemServicesUser.ToString()
            });

            list.Add(new ComponentSetting()
            {
                ComponentID = this.ComponentId,
                Id = new Guid("47789318-d09c-412c-9ae1-b1fb93c0686a"),
                SettingName = "ModuleGUID",
                Value = RSEntityTypes.SystemModule_OfficeTools.ToString()
            });

            list.Add(new ComponentSetting()
            {
                ComponentID = this.ComponentId,
                Id = new Guid("2007b3f3-515a-4132-b43d-32965e35ed43"),
                SettingName = "ServerTimeZone",
                Value = ""
            });

            return list;
        }

        /// <summary>
        /// Each lookup matches by setting id. The fallback applies only when no setting has that
        /// id, so a present value must parse as a Guid or Guid.Parse throws. An empty time zone
        /// leaves RSDateTime.ServerTimeZone unchanged. An id unknown to the system makes
        /// FindSystemTimeZoneById throw. The container is taken from system before
        /// RegisterContainerTypes, which uses it.
        /// </summary>
        public void InitializeComponent(ISystemManager system, List<ComponentSetting> settings, long InstallationID)
        {

            //Set current staff GUID
            this.CurrentUser = Guid.Parse(settings.Where(x => x.Id == new Guid("de280d6d-b919-46eb-942e-ca483c78a8f3")).Select(x => x.Value).FirstOrDefault() ?? RSInstances.RSSystemServicesUser.ToString());

            //Set current view module GUID
            this.CurrentModule = Guid.Parse(settings.Where(x => x.Id == new Guid("47789318-d09c-412c-9ae1-b1fb93c0686a")).Select(x => x.Value).FirstOrDefault() ?? RSEntityTypes.SystemModule_OfficeTools.ToString());


            string timeZone = settings.Where(x => x.Id == new Guid("2007b3f3-515a-4132-b43d-32965e35ed43")).Select(x => x.Value).FirstOrDefault() ?? "";
            if (timeZone != "")
            {
                RSDateTime.ServerTimeZone = TimeZoneInfo.FindSystemTimeZoneById(timeZone);
            }
            this._container = system.Container;

            RegisterContainerTypes();
        }

        /// <summary>
        /// Returns a fresh instance with default user and module and no container.
        /// </summary>
        public IComponent Clone()
        {
            return new ServerClient();
        }

        /// <summary>
        /// Resolves from _container, so InitializeComponent must have run. The handler is
        /// registered before BootFramework so it is in place when the framework reports it has
        /// loaded.
        /// </summary>
        public void Initialize(IDataStore store)
        {
            var messenger = _container.Resolve<IMessenger>();

            //Register to the feramework messenger to get the message FrameworkInitialized. This message is sent when application framework has finished loading.
            messenger.Register<FrameworkInitialized>(this, FrameworkInitialized);

            // Registered before the framework module is built, so the module can resolve it.
            _container.RegisterInstance<IDataStore>(store);

            _container.RegisterInstance<ALNEVIO.JaldaVia.Framework.IApplicationState>(new ALNEVIO.JaldaVia.Framework.ApplicationState() { AppType = ALNEVIO.JaldaVia.Framework.ApplicationType.IntegrationServer });

            //Initialize Framework Module
            var module = new ALNEVIO.JaldaVia.Modules.OfficeTools.RSPFrameworkModule(_container);
            module.Initialize();
            // Runs after module.Initialize and registers only if no ITimeSeriesService exists yet,
            // so one set up by the module is kept.
            RegisterRemoteTimeDataSeries();

            //Set staruppModule
            _container.Resolve<IEnvironment>().StartupModuleID = this.CurrentModule;

            // Resolves the store registered just above.
            var dataStore = _container.Resolve<IDataStore>();

            // Only integration server clients subscribe, so only they restart when the server
            // version changes.
            if (RSClientInformation.GetClientType() == RSEntityTypes.RSIntegrationServerClient)
            {
                dataStore.ServerVersionChangedEvent += DataStore_ServerVersionChangedEvent;
            }

            //Boot Framework with current user GUID
            module.BootFramework(this.CurrentUser);
        }

        private void DataStore_ServerVersionChangedEvent(object sender, ServerVersionChangedEventArgs e)
        {
            RestartServer();
        }

        /// <summary>
        /// Builds the remote service from the messenger and dispatcher helper registered in
        /// RegisterContainerTypes.
        /// </summary>
        private void RegisterRemoteTimeDataSeries()
        {
            if (RSClientInformation.GetClientType() == RSEntityTypes.RSIntegrationServerClient)
            {
                if (!_container.IsRegistered<ITimeSeriesService>())
                {
                    var service = new ALNEVIO.JaldaVia.Framework.Services.RemoteTimeDataSeriesService(_container, _container.Resolve<IMessenger>(), _container.Resolve<IDispatcherHelper>());
                    _container.RegisterInstance(typeof(ITimeSeriesService), service);
                }
            }
        }

        //Called when framework has finished loading.
        private void FrameworkInitialized(FrameworkInitialized obj)
        {
            try
            {
                //Load report module
                var repmod = new ReportModule(_container.CreateChildContainer());
                // The report module gets a child container, so the server dispatcher helper and
                // window controller registered next apply only to resolutions in that child.
                // IReportModel is then resolved there and exposed in the parent.
                repmod.Initialize();
                repmod.Container.RegisterType<IDispatcherHelper, ReportDispatcherHelper>();
                repmod.Container.RegisterType<IWindowController, WindowController>();
                _container.RegisterInstance<IReportModule>(repmod);
                _container.RegisterInstance<IReportModel>(repmod.Container.Resolve<IReportModel>());

                // Creating an Application sets Application.Current, which the merge below and
                // RunningInGuiThread both read.
                if (System.Windows.Application.Current == null) new System.Windows.Application();
                var assembly = typeof(RSGrid).Assembly;
                // Reads the compiled WPF resources of the assembly containing RSGrid. It loads the
                // styles XAML from that stream and merges the resulting dictionary into the
                // application resources.
                using (var stream = assembly.GetManifestResourceStream("Library.GUIControls.g.resources"))
                using (var resourceReader = new System.Resources.ResourceSet(stream))
                {
                    var stylestream = resourceReader.GetObject("Templates/GUIControlsStyles.xaml", true) as UnmanagedMemoryStream;

                    var resourceDic = XamlReader.Load(stylestream) as System.Windows.ResourceDictionary;
                    System.Windows.Application.Current.Resources.MergedDictionaries.Add(resourceDic);
                }

            }
            catch (Exception e)
            {
                // Failures are logged and not rethrown, so the framework keeps running without the
                // report module or styles.
                var log = _container.Resolve<ILog>();
                log?.UnhandledException(e, "Server client framework initialized");            
            }
        }


        public static ReportModule ReportModule { get; set; }

        /// <summary>
        /// Returns null until the environment reports the framework as initialized.
        /// </summary>
        public object GetDataModel()
        {
            if (_container != null && _container.IsRegistered<IEnvironment>())
            {
                var env = _container.Resolve<IEnvironment>();
                if (env != null && env.FrameworkInitialized)
                {
                    if(firstRun)
                        GC.Collect();
                    firstRun = false;
                    return _container.Resolve<IDataModel>();
                }
            }
            return null;
        }



        #endregion
        /// <summary>
        /// Performance counter instances share a process name, with "#1", "#2" and so on added for
        /// duplicates. The loop checks each candidate's "ID Process" value against pid. For
        /// example, with three "svc" processes it tries svc, svc#1 and svc#2. With no match it
        /// returns the last name tried.
        /// </summary>
        private string FindIndexedProcessName(int pid)
        {
            var processName = Process.GetProcessById(pid).ProcessName;
            var processesByName = Process.GetProcessesByName(processName);
            string processIndexdName = null;

            for (var index = 0; index < processesByName.Length; index++)
            {
                processIndexdName = index == 0 ? processName : processName + "#" + index;
                using (var processId = new PerformanceCounter("Process", "ID Process", processIndexdName))
                {
                    if (processId.NextValue() == pid)
                    {
                        return processIndexdName;
                    }
                }
            }

            return processIndexdName;
        }
        /// <summary>
        /// The "Creating Process ID" counter gives the parent's process id, which is then opened as
        /// a Process.
        /// </summary>
        private System.Diagnostics.Process FindPidFromIndexedProcessName(string indexedProcessName)
        {
            using (var parentId = new PerformanceCounter("Process", "Creating Process ID", indexedProcessName))
            {
                return System.Diagnostics.Process.GetProcessById(Convert.ToInt32(parentId.NextValue()));
            }
        }

        private System.Diagnostics.Process GetParentProcess(System.Diagnostics.Process process)
        {
            return FindPidFromIndexedProcessName(FindIndexedProcessName(process.Id)); 
        }

        /// <summary>
        /// WMI query for services hosted in the given process. Returns the last match's name, or ""
        /// if none.
        /// </summary>
        private string GetProcessServiceName(int processId)
        {
            string queryString =
                   "SELECT * FROM Win32_Service where ProcessId = " + processId;
            using (ManagementObjectSearcher searcher =
                   new ManagementObjectSearcher(queryString))
            using (var services = searcher.Get())
            {
                var serviceName = "";
                foreach (ManagementObject service in services)
                {
                    serviceName = service["Name"].ToString();
                }
                return serviceName;
            }
        }

        /// <summary>
        /// Interactive: starts the launcher from the application base directory and exits. As a
        /// service: it finds the service name for this process, or else for its parent. It writes a
        /// batch file that runs net stop and net start on that service, then deletes itself. It
        /// waits 120000 ms (two minutes) for the stop to end this process, and throws if it is
        /// still running.
        /// </summary>
        private void RestartServer()
        {
            if (System.Environment.UserInteractive)
            {
                Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RSServerLauncher.exe"));
                System.Environment.Exit(0);
                throw new Exception("Could not restart installation");
            }
            else
            {
                System.Diagnostics.Process process = System.Diagnostics.Process.GetCurrentProcess();

                int processId = process.Id;
                var serviceName = GetProcessServiceName(processId);
                if (String.IsNullOrEmpty(serviceName))
                {
                    processId = GetParentProcess(process).Id;
                    serviceName = GetProcessServiceName(processId);
                }


                // A new Guid as file name keeps separate restarts from clashing in the temp
                // folder.
                string batchFileName = Guid.NewGuid().ToString() + ".bat";
                string batchFile = Path.Combine(System.Environment.GetEnvironmentVariable("temp"), batchFileName);

                // Create a script file that will restart the application.
                string script = "net stop \"" + serviceName + "\"\n";
                script = script + "net start \"" + serviceName + "\"\n";
                // Batch idiom that deletes the running script file itself once the restart
                // commands are done.
                script += "(goto) 2>nul & del \"%~f0\"";

                System.IO.File.WriteAllText(batchFile, script);
                System.Diagnostics.Process.Start(batchFile);
                System.Threading.Thread.Sleep(120000);

                throw new Exception("Could not restart installation");
            }

        }
    }
}
