/*
 * Adds no members; the container resolves it to WorkflowEditorView.
 */
namespace ALNEVIO.JaldaVia.Framework.UI.View
{
    public interface IWorkflowEditorView : IView
    {
    }
}
