/*
 * Empty view model contract for the parts manager, adding no members.
 */
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.UI.Model.Configurator
{
    public interface IPartsManagerViewModel : IViewModelBase
    {
    }
}
