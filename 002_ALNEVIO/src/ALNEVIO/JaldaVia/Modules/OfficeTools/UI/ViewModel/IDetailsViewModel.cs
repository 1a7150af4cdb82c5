/*
 * Empty contract for the details view model; it does not extend IViewModelBase.
 */
namespace ALNEVIO.JaldaVia.Modules.OfficeTools.UI.ViewModel
{
    public interface IDetailsViewModel
    {
    }
}
