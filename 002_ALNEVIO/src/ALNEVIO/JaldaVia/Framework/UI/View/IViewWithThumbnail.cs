/*
 * The title is write-only here; ThumbnailView and WorkflowEditorView store it in auto-properties.
 */
namespace ALNEVIO.JaldaVia.Framework.UI.View
{
    public interface IViewWithThumbnail
    {
        string ThumbnailTitle { set; }
    }
}
