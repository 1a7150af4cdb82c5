/*
 * Empty contract for the entity model view model, adding nothing to IViewModelBase.
 */
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.ViewModel.EntityModel
{
    public interface IEntityModelViewModel : IViewModelBase
    {
    }
}
