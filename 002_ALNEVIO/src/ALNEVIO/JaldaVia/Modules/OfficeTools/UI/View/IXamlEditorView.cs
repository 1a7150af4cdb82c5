/*
 * Empty marker contract for the XAML editor view; it does not extend IView.
 */
namespace ALNEVIO.JaldaVia.Modules.OfficeTools.UI.View
{
    public interface IXamlEditorView
    {
    }
}
