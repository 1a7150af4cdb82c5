/*
 * Adds no members; it keys XamlDocumentViewModel's registration with the locator.
 */
namespace ALNEVIO.JaldaVia.Framework.UI.ViewModel
{
    public interface IXamlDocumentViewModel : IViewModelBase
    {
    }
}
