/*
 * Adds no members; it keys WorkflowEditorViewModel's registration in PageRegistrations.
 */
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;

namespace ALNEVIO.JaldaVia.Framework.Workflow.ComponentModel
{
    public interface IWorkflowEditorViewModel : IViewModelBase
    {
    }
}
