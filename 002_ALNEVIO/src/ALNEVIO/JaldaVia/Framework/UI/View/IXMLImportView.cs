/*
 * Adds no members; XMLImportView implements it and forwards DataContext to the control.
 */
namespace ALNEVIO.JaldaVia.Framework.UI.View
{
    public interface IXMLImportView : IView
    {
    }
}
