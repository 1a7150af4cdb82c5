using DataRepositoryShared;
using DataRepositoryShared.Syncronization;
using GalaSoft.MvvmLight.Command;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.Infrastructure.Threading;
using ALNEVIO.JaldaVia.Framework.Model;
using ALNEVIO.JaldaVia.Framework.Scripting;
using ALNEVIO.JaldaVia.Framework.UI.Data;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Modules.OfficeTools.UI.ViewModel;
using Library.DataProxy;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Practices.Unity;
using NLog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ALNEVIO.JaldaVia.Framework.UI.ViewModel
{
    public class InteractiveConsoleViewModel : ViewModelBase
    {
        /// <summary>
        /// Public field that write reads on every call; while false, output mentioning "obsolete"
        /// is suppressed.
        /// </summary>
        public bool showObsoloteWarnings = false;

        public InteractiveConsoleViewModel(IUnityContainer container, IEnvironment environment, ILog log)
            : base(container)
        {
            this.container = container;
            this.environment = environment;
            this.log = log;
            this.python = container.Resolve<IPythonHost>();
            // The editor is resolved with an empty script and then filled from the backup file at
            // the end of the constructor.
            this.pythonEditorViewModel = container.Resolve<PythonCodeEditorViewModel>(new ParameterOverride("python", ""));
            var localdb = container.Resolve<ILocalDataStore>();

            this.RemoteInstallation = localdb.StoredInstallationID;
            this.RemoteUrl = localdb.MetaServerAddress;

            this.Execute = new RelayCommand(this.ExecuteScriptAction);
            this.ToClipBoard = new RelayCommand(this.ToClipBoardAction);
            // Restore runs before the console registers for log output, so the editor already
            // holds the previous session's script.
            this.pythonEditorViewModel.Python = TryRestoreScript();
            // From here log messages reach write; Dispose unregisters, or the target keeps this
            // instance alive.
            InteractiveConsoleNLogTarget.RegisterConsole(this);
        }
        /// <summary>
        /// The grid and text panes are mutually exclusive; both flags are only switched when the
        /// value really changes.
        /// </summary>
        public bool ViewResultInGrid
        {
            get { return viewResultInGrid; }
            set
            {
                if (value != viewResultInGrid)
                {
                    viewResultInGrid = value;
                    NotifyPropertyChanged("ViewResultInGrid");
                    if (value)
                    {
                        OutputOpen = false;
                        GridOpen = true;
                    }
                    else
                    {
                        OutputOpen = true;
                        GridOpen = false;
                    }
                }
            }
        }

        public bool OutputOpen
        {
            get { return outputOpen; }
            set
            {
                outputOpen = value;
                NotifyPropertyChanged("OutputOpen");
            }
        }



        public bool GridOpen
        {
            get { return gridOpen; }
            set
            {
                gridOpen = value;
                NotifyPropertyChanged("GridOpen");
            }
        }

        public IGridViewModel GridViewModel
        {
            get { return gridViewModel; }
            set
            {
                gridViewModel = value;
                NotifyPropertyChanged("GridViewModel");
            }
        }

        public bool AutoImport
        {
            get { return autoImport; }
            set
            {

                if (value != autoImport)
                {
                    autoImport = value;
                    NotifyPropertyChanged("AutoImport");
                }
            }
        }

        private bool autoImport = true;


        public string ConsoleText
        {
            get { return consoleText; }
            set
            {
                consoleText = value;
                NotifyPropertyChanged("ConsoleText");
            }
        }

        public string Error
        {
            get { return error; }
            set
            {
                if (error != value)
                {
                    error = value;
                    NotifyPropertyChanged("Error");
                }
            }
        }
        private string error;

        private string consoleText = "";
        public RelayCommand Execute { get; set; }

        public PythonCodeEditorViewModel PythonEditorViewModel
        {
            get { return pythonEditorViewModel; }
            set { pythonEditorViewModel = value; }
        }

        public bool RemoteAllowUnsecureExecution
        {
            get
            {
                return remoteAllowUnsecureExecution;
            }
            set
            {
                if (value != remoteAllowUnsecureExecution)
                {
                    remoteAllowUnsecureExecution = value;
                    NotifyPropertyChanged("RemoteAllowUnsecureExecution");
                }
            }
        }

        public bool RemoteExecution
        {
            get { return remoteExecution; }
            set
            {
                remoteExecution = value;
                NotifyPropertyChanged(() => RemoteExecution);
            }
        }

        public long RemoteInstallation
        {
            get { return remoteInstallation; }
            set
            {
                remoteInstallation = value;
                NotifyPropertyChanged(() => RemoteInstallation);
            }
        }

        public string RemotePassword
        {
            get { return remotePassword; }
            set
            {
                remotePassword = value;
                NotifyPropertyChanged(() => RemotePassword);
            }
        }

        public string RemoteUrl
        {
            get { return remoteUrl; }
            set
            {
                remoteUrl = value;
                NotifyPropertyChanged(() => RemoteUrl);
            }
        }

        public string RemoteUsername
        {
            get { return remoteUsername; }
            set
            {
                remoteUsername = value;
                NotifyPropertyChanged(() => RemoteUsername);
            }
        }

        public RelayCommand ToClipBoard { get; set; }

        /// <summary>
        /// Called as sys.stdout and sys.stderr by local scripts, so the lowercase name is what
        /// Python looks up; null or empty output is ignored.
        /// </summary>
        public void write(string output)
        {
            if (string.IsNullOrEmpty(output))
                return;

            // Text containing "obsolete" anywhere is dropped unless showObsoloteWarnings is set,
            // so a real message that merely contains the word is lost too.
            if (!showObsoloteWarnings && output.Contains("obsolete"))
                return;

            CancellationTokenSource myWaiter;
            // Scripts and log events write from several threads, so the text and the pending
            // refresh are changed under one lock.
            lock (writeLock)
            {
                // The field is appended directly and the change notification is delayed, so a burst of
                // writes costs one UI refresh instead of one per call.
                consoleText += output;

                // Each write cancels the previous pending refresh; only the last write in a 100 ms
                // quiet window raises the notification.
                waiter.Cancel();
                waiter = new CancellationTokenSource();
                // The token is captured locally because the field is replaced on every write, and the
                // task must test the token it was started with.
                myWaiter = waiter;
            }
            Task.Run(() =>
            {
                //Buffer!
                Thread.Sleep(100);
                if (myWaiter.IsCancellationRequested == false)
                {
                    // Once the buffer passes 800 * 1048576 characters (838,860,800), everything
                    // but the latest output is discarded.
                    lock (writeLock)
                        if (consoleText.Length > 800 * 1048576)
                            consoleText = output;

                    // This runs on a pool thread, so the notification goes through the GUI variant
                    // rather than NotifyPropertyChanged.
                    NotifyPropertyChangedGUI("ConsoleText");
                }
            });
        }
        protected override void Dispose(bool disposing)
        {
            InteractiveConsoleNLogTarget.UnregisterConsole(this);
            base.Dispose(disposing);
        }

        private void ExecuteLocal()
        {
            try
            {
                ConsoleText = "";
                string result = "[no result]";
                string typeOfResult = "[none]";

                var pythonScope = python.CreateConsoleScope();
                // These names are referenced by PrepareScript's header and by user scripts;
                // renaming them breaks the script prologue.
                pythonScope.SetVariable("myStdOut", this);
                pythonScope.SetVariable("_environment", environment);
                pythonScope.SetVariable("_container", container);
                var script = PrepareScript();
                var data = python.ExecuteExpression(script, pythonScope);

                if (data != null)
                {
                    typeOfResult = data.GetType().ToString();
                    // Strings are enumerable but are shown as a single value, not character by
                    // character.
                    if (typeof(IEnumerable).IsAssignableFrom(data.GetType()) && data.GetType() != typeof(string))
                    {
                        try
                        {
                            var sb = new StringBuilder();
                            int i = 0;
                            // Each element is printed with its index, e.g. "0: A" and "1: B"; null
                            // elements produce "2: ".
                            foreach (var item in data as IEnumerable)
                                sb.AppendLine((i++) + ": " + item?.ToString());
                            result = sb.ToString();
                        }
                        catch
                        {
                            // Falls back to the collection's own ToString if enumeration throws
                            // partway.
                            result = data.ToString();
                        }

                        try
                        {
                            List<GridDataContainer> grids = new List<GridDataContainer>();

                            // Value-type sequences such as List<int> are boxed by Cast. Proxy items
                            // are grouped by entity type, other objects by runtime type.
                            foreach (var group in (data as IEnumerable).Cast<object>().GroupBy(x => (x as IRSProxyItem)?.EntityTypeID ?? (object)x.GetType()))
                            {
                                var first = group.First();
                                string key = first.GetType().Name;
                                // Only proxy items get a grid, one per entity type, named by the
                                // caption of its entity type; other groups are skipped.
                                if (typeof(IRSProxyItem).IsAssignableFrom(first.GetType()))
                                {
                                    key = environment.Model.GetItem((first as IRSProxyItem).EntityTypeID).Caption;
                                    grids.Add(new GridDataContainer() { Data = group.ToList(), Name = key, Columns = Modules.OfficeTools.UI.ViewModel.GridViewModel.ColumnsOf(environment.Model, (first as IRSProxyItem).EntityTypeID) });
                                }
                            }
                            Grids = grids;

                            // The pane shows the grid only when at least one grid was built;
                            // otherwise the text result.
                            ViewResultInGrid = Grids.Count > 0;
                        }
                        catch
                        {
                            // A failed grid build, such as a failed entity lookup, leaves no grid
                            // of an earlier run behind.
                            Grids = new List<GridDataContainer>();
                            ViewResultInGrid = false;
                        }
                    }
                    else
                    {
                        ViewResultInGrid = false;
                        result = data.ToString();
                    }
                }

                // Appended rather than assigned, so script output written through myStdOut during
                // execution stays above the result.
                ConsoleText += string.Format("Type of result: {0}\nResult:\n{1}", typeOfResult, result);
            }
            catch (Exception ex)
            {
                ConsoleText += string.Format("Error:\nError description:\n{0}", ex);
            }
        }

        
        public List<GridDataContainer> Grids
        {
            get { return grids; }
            set { grids = value; NotifyPropertyChanged("Grids"); }
        }

        private void ExecuteRemote()
        {
            string script = PrepareScript();


            // Resolved as dynamic so RunScriptOnHub is bound at run time; a missing member
            // surfaces as a binder exception in the catch below.
            dynamic store = container.Resolve<IDataStore>();



            ConsoleText = "... waiting for response from remote execution ... ";

            // The hub call runs off the UI thread and results are marshalled back through the
            // dispatcher.
            Task.Run(() =>
            {
                try
                {
                    // Credentials and the script are read inside the task, so values changed after
                    // clicking may be the ones used.
                    dynamic result = store.RunScriptOnHub(RemoteUrl, RemoteUsername, RemotePassword, RemoteInstallation, script, RemoteAllowUnsecureExecution);

                    container.Resolve<IDispatcherHelper>().Invoke(() =>
                    {
                        ConsoleText = result;
                    });

                }
                catch (Exception ex)
                {
                    container.Resolve<IDispatcherHelper>().Invoke(() =>
                    {
                        ConsoleText = "Error when trying to execute remote\n" + ex.ToString();
                    });
                }
            });
        }

        private void ExecuteScriptAction()
        {
            if (RemoteExecution)
                ExecuteRemote();
            else
                ExecuteLocal();
        }

        private string GetConsoleBackupFilename()
        {
            var data = container.Resolve<ILocalDataStore>();
            // One backup per installation and startup module, stored in the current data
            // directory.
            return Path.Combine(data.GetCurrentDataDirectory(), string.Format("InteractiveConsoleBackup-{0}-{1}.py", data.StoredInstallationID, data.StartupModule));
        }

        private string PrepareScript()
        {
            string console = pythonEditorViewModel.Python;
            List<string> imports = new List<string>() { "import System", "import clr", "clr.ImportExtensions(System.Linq)", "from System import *",
                "from DataRepositoryShared import *",
                "from ALNEVIO.JaldaVia.Framework.Data.Model import *" };
            string head = "";
            // With AutoImport off the header is empty and the script starts with a blank line.
            if (AutoImport)
                head = string.Join("\n", imports);
            // Stdout redirection is local only, since myStdOut exists only in the local scope.
            if (!RemoteExecution)
                head += "\nimport sys\nsys.stdout=myStdOut\nsys.stderr=myStdOut";

            string script = head + "\n" + console;

            // The raw editor text is saved without the generated header, so a restore does not
            // duplicate the imports.
            TrySaveScript(console);
            return script;

        }

        private void ToClipBoardAction()
        {
            Clipboard.SetText(ConsoleText);
        }

        /// <summary>
        /// Any read failure is logged and yields an empty script, so construction never fails on a
        /// bad backup.
        /// </summary>
        private string TryRestoreScript()
        {
            string script = "";
            try
            {
                if (File.Exists(GetConsoleBackupFilename()))
                    script = File.ReadAllText(GetConsoleBackupFilename());
            }
            catch (Exception ex)
            {
                log.UnhandledException(ex, "TryRestoreScript");
            }
            return script;

        }
        /// <summary>
        /// Write failures are logged and swallowed so that execution still continues.
        /// </summary>
        private void TrySaveScript(string script)
        {
            try
            {
                File.WriteAllText(GetConsoleBackupFilename(), script);
            }
            catch (Exception ex)
            {
                log.UnhandledException(ex, "TrySaveScript");
            }
        }

        /// <summary>
        /// Public field probably read by the Python print machinery on the stdout object.
        /// </summary>
        public bool softspace = false;


        private IUnityContainer container;

        private IEnvironment environment;

        private ILog log;

        private IPythonHost python;

        private PythonCodeEditorViewModel pythonEditorViewModel;

        private bool remoteExecution = false;

        private bool remoteAllowUnsecureExecution;
        private long remoteInstallation;

        private string remotePassword;

        private string remoteUrl;

        private string remoteUsername;
        private bool viewResultInGrid;
        private bool outputOpen;
        private bool gridOpen;
        private IGridViewModel gridViewModel;
        private List<GridDataContainer> grids;
        private CancellationTokenSource waiter = new CancellationTokenSource();
        private readonly object writeLock = new object();
    }
}
