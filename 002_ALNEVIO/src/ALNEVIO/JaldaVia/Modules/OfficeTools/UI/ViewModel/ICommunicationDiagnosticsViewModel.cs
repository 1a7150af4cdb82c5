/*
 * Empty contract for the diagnostics view model, adding nothing to the framework's base contract.
 */
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.UI.ViewModel
{
    public interface ICommunicationDiagnosticsViewModel : IViewModelBase
    {
    }
}
