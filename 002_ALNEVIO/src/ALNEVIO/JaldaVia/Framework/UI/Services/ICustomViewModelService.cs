/*
 * Makes view models for custom page items; the results are untyped objects.
 */
namespace ALNEVIO.JaldaVia.Framework.UI.Services
{
    public interface ICustomViewModelService
    {
        object CreateViewModel(Framework.Data.Model.IRSProxyItem customPageItem);

        object CloneRSViewModel(object obj, object customPage);
    }
}
