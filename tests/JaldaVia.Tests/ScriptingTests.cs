/*
 * Runs the scripting screens against a booted sample framework whose local settings name
 * installation 1 and a hub address. It covers the interactive console run locally and on the hub,
 * saving from the Python and XAML editors, the code editor's listing of a type, running a stored
 * workflow, and the product configurator's stored script. Saved edits are checked through Reload,
 * which loads a new DataModel from the container's data store, so a passing check means the edit
 * reached the store and not only the in-memory item. Each instance's settings live in a fresh
 * temporary directory that Dispose removes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.UI.Data;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using ALNEVIO.JaldaVia.Modules.OfficeTools.UI.ViewModel;
using DataRepositoryShared;
using Library.SLLocalStorage;
using Unity;
using Xunit;

namespace JaldaVia.Tests
{
    public class ScriptingTests : IDisposable
    {
        /// <summary>
        /// IDs of sample items: a machine, a stored script with Code, and a page with ViewContent.
        /// </summary>
        private static readonly Guid PressID = new Guid("afff4065-47a1-4c17-bad2-2e38ee3c94f9");
        private static readonly Guid ScriptID = new Guid("6365be5f-a5b2-4a01-9580-e86ebb54a36c");
        private static readonly Guid StartPageID = new Guid("f771323b-cd2c-445d-801e-b5d31acba80c");

        private readonly string dir = Path.Combine(Path.GetTempPath(), "JaldaVia.Tests." + Guid.NewGuid());

        public void Dispose()
        {
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
        }

        /// <summary>
        /// A booted framework whose local settings name the sample installation and a hub.
        /// </summary>
        private IUnityContainer Boot()
        {
            var container = TestFramework.Boot();
            container.RegisterInstance<ILocalDataStore>(new LocalDataStore(Path.Combine(dir, "Settings.json")) { StoredInstallationID = 1, MetaServerAddress = "https://hub.example" });
            return container;
        }

        /// <summary>
        /// The model as a fresh load from the data store reads it.
        /// </summary>
        private static dynamic Reload(IUnityContainer container, Guid id)
        {
            // A new model loaded from the store, not the container's model, which still holds the
            // edited item.
            var model = new DataModel(container);
            model.Load();
            return model.GetItem(id);
        }

        [Fact]
        public void ConsoleRunsALocalScriptShowsOneGridPerTypeAndKeepsTheScriptForTheNextConsole()
        {
            var container = Boot();
            var console = container.Resolve<InteractiveConsoleViewModel>();
            // Prints a line, then returns a list of producing units, which the console shows as
            // grids, one per item type.
            var script = "print('units:')\nlist(_environment.Model.GetItems(RSEntityTypes.RSProducingUnit, True))";
            console.PythonEditorViewModel.Python = script;

            console.Execute.Execute(null);

            // The output is the printed text first, then the result's type, then the result
            // itself.
            Assert.StartsWith("units:\nType of result: IronPython.Runtime.PythonList\nResult:\n", console.ConsoleText);
            Assert.Contains("1: Press 2", console.ConsoleText);
            Assert.True(console.ViewResultInGrid);
            Assert.Equal(new[] { "Machine", "Producing unit" }, console.Grids.Select(x => x.Name).OrderBy(x => x));
            Assert.Equal(PressID, ((IRSProxyItem)console.Grids.Single(x => x.Name == "Machine").Data.Single()).ID);
            Assert.Equal(new[] { "Caption", "SerialNumber", "Section", "CycleTime" }, console.Grids.Single(x => x.Name == "Machine").Columns);

            // A newly resolved console shows the last script, so the script outlives this console
            // instance.
            Assert.Equal(script, container.Resolve<InteractiveConsoleViewModel>().PythonEditorViewModel.Python);

            console.PythonEditorViewModel.Python = "undefined_name";
            console.Execute.Execute(null);
            // A failing script replaces the output with an error header and a message naming the
            // unknown name.
            Assert.StartsWith("Error:\nError description:\n", console.ConsoleText);
            Assert.Contains("undefined_name", console.ConsoleText);
        }

        [Fact]
        public void ConsoleRunsARemoteScriptOnTheHub()
        {
            var console = Boot().Resolve<InteractiveConsoleViewModel>();
            // Sends the script to the hub named in the settings instead of the local host.
            console.RemoteExecution = true;
            console.PythonEditorViewModel.Python = "print('on the hub')\nString.Join('-', ['a', 'b'])";

            console.Execute.Execute(null);

            var watch = Stopwatch.StartNew();
            // The console text starts with "..." while the hub is working, and the test polls for
            // up to ten seconds.
            while (console.ConsoleText.StartsWith("...") && watch.ElapsedMilliseconds < 10000)
                Thread.Sleep(20);
            // A remote run returns the printed line and the result joined by a newline, with no
            // type header.
            Assert.Equal("on the hub\na-b", console.ConsoleText);
        }

        [Fact]
        public void PythonAndXamlEditorsSaveIntoTheItemTheModelReturns()
        {
            var container = Boot();
            var model = container.Resolve<IDataModel>();
            // The editor is bound to the item's Code property; its save writes the edited text
            // into that item.
            var python = new PythonEditorViewModel("Code", "old", (object)model.GetItem(ScriptID), container, model);
            python.CodeEditor.Python = "print('new')";
            python.Save.Execute(null);
            Assert.Equal("print('new')", (string)Reload(container, ScriptID).Code.Value);

            // The same save path as above, this time for the page's ViewContent.
            var xaml = new XamlEditorViewModel("ViewContent", "<Grid />", (object)model.GetItem(StartPageID), container);
            xaml.Xaml = "<StackPanel />";
            xaml.Save.Execute(null);
            Assert.Equal("<StackPanel />", (string)Reload(container, StartPageID).ViewContent.Value);

            // The preview's data context is what its script returns; a failing script keeps it.
            xaml.DCScript = new RSPythonString { Value = "_environment.Installation" };
            Assert.Equal("Demo installation", ((IRSProxyItem)xaml.XamlDataContext).Caption);
            xaml.DCScript = new RSPythonString { Value = "1 +" };
            Assert.Equal("Demo installation", ((IRSProxyItem)xaml.XamlDataContext).Caption);
        }

        [Fact]
        public void CodeEditorListsATypesFieldsWithItsBaseTypesAndThenTheirMethods()
        {
            var container = Boot();
            var editor = new PythonCodeEditorViewModel("", container, container.Resolve<IDataModel>());
            // Machine is chosen because it has a base type, whose fields and method must be listed
            // as well.
            editor.SelectedEntityType = editor.EntityTypes.Single(x => x.Caption == "Machine");

            var listed = editor.Properties.Select(x => x.PropertyName + ": " + x.DataType).ToList();

            // By name: the fields of the type and of its base type, with the back-references of
            // the fields pointing at the base type, each under the name its field gives it (its
            // type is the type declaring the field); then the base type's method.
            Assert.Equal(new[]
            {
                "_BaseTypeID: " + RSEntityTypes.RSProducingUnit, "_EntityTypeID: eb260c02-3a7c-40b0-a0fd-4ce10115bdee",
                "ConfigValues: Config value (ManyReference)", "CycleTime: Double", "PowerSources: Power source (ManyReference)",
                "Section: Section (SingleReference)", "Sections: Section (ManyReference)", "SerialNumber: String",
                "Terminals: Terminal (ManyReference)",
                "FullName(String separator): String"
            }, listed);

            // A synthetic ID entry has no item to open.
            editor.SelectedProperty = editor.Properties.Single(x => x.PropertyName == "_EntityTypeID");
            // The command must complete without throwing on an entry that has no item behind it.
            editor.OpenCommand.Execute(null);
        }

        [Fact]
        public void WorkflowCommandRunsAStoredActivityOnceAndIgnoresAMalformedOrMissingId()
        {
            var container = Boot();
            var environment = container.Resolve<IEnvironment>();
            var viewModel = new PythonCodeEditorViewModel("", container, environment.Model);
            // The expected script is read from a stored item before anything runs.
            string code = environment.Model.GetItem(new Guid("f8958aa4-3732-41a2-8d9b-6a559210ee09")).Code.Value;

            // A malformed ID and an unknown ID both run nothing, which leaves the single result
            // below to the valid ID.
            viewModel.ExecuteWorkflow.Execute("not a guid");
            viewModel.ExecuteWorkflow.Execute(Guid.NewGuid().ToString());
            viewModel.ExecuteWorkflow.Execute("a1999304-850c-4a79-b1f5-9b1526ce73ff");

            var run = environment.ExecutionResults.GetItems().Cast<ExecutionResult>().Single();
            // One execution, counted once, whose script is the stored code.
            Assert.Equal(1, run.Count);
            Assert.Equal(code, run.Script);
        }

        [Fact]
        public void ProductConfiguratorRunsTheStoredDocumentationScript()
        {
            var container = Boot();
            var environment = container.Resolve<IEnvironment>();
            var configurator = new ProductConfiguratorViewModel(container, environment, environment.Log);

            // The command runs the stored script with no arguments; the single result shows that
            // it ran once.
            configurator.UpdateConfluenceCommand.Execute(null);

            var run = environment.ExecutionResults.GetItems().Cast<ExecutionResult>().Single();
            // The executed script must match the stored script as a fresh load from the store
            // reads it.
            Assert.Equal((string)Reload(container, ScriptID).Code.Value, run.Script);
        }
    }
}
