/*
 * Takes its list from the environment's model when constructed and keeps one selection. The setter
 * is what refreshes everything else: the Activity change notice and Run's enabled state both
 * follow each assignment to SelectedWorkflow.
 */
using System.Collections.Generic;
using System.Linq;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using DataRepositoryShared;
using GalaSoft.MvvmLight.Command;

namespace ALNEVIO.JaldaVia.Framework.Workflow.ComponentModel
{
    /// <summary>
    /// Lists the workflows and shows the selected one's activity, which Run executes.
    /// </summary>
    public class WorkflowEditorViewModel : ViewModelBase, IWorkflowEditorViewModel
    {
        private IRSProxyItem selectedWorkflow;

        public WorkflowEditorViewModel(IUnityContainer container, IEnvironment environment) : base(container)
        {
            // Workflow items sorted by caption; this is a snapshot, so workflows added to the
            // model later appear only in a new view model.
            Workflows = environment.Model.GetItems(RSEntityTypes.RSWorkflow, true).Cast<IRSProxyItem>().OrderBy(x => x.Caption).ToList();
            // Enabled only while something is selected; executing passes the selected workflow's
            // ID, as a string, to ExecuteWorkflow.
            Run = new RelayCommand(() => ExecuteWorkflow.Execute(SelectedWorkflow.ID.ToString()), () => SelectedWorkflow != null);
        }

        public List<IRSProxyItem> Workflows { get; }

        public IRSProxyItem SelectedWorkflow
        {
            get { return selectedWorkflow; }
            // Each set, even of the same item, raises both notices and refreshes Run.
            set
            {
                selectedWorkflow = value;
                NotifyPropertyChanged(() => SelectedWorkflow);
                NotifyPropertyChanged(() => Activity);
                Run.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// The activity the selected workflow runs.
        /// </summary>
        public object Activity
        {
            get { return selectedWorkflow == null ? null : ((dynamic)selectedWorkflow).Activity; }
        }

        public RelayCommand Run { get; }
    }
}
