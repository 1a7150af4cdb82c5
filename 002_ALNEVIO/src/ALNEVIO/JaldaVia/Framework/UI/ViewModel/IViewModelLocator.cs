/*
 * Returns a view model of the asked type for a view name, passing on resolver overrides.
 */
namespace ALNEVIO.JaldaVia.Framework.UI.ViewModel
{
    public interface IViewModelLocator
    {
        TViewModel Locate<TViewModel>(string viewName, params ResolverOverride[] resolverOverrides);
    }
}
