/*
 * A contract for building a view model either from a navigation message or from a page menu item,
 * its item and options.
 */
using ALNEVIO.JaldaVia.Framework.UI.Messages;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;

namespace Module.WPFUI.Framework.Services
{
    public interface IViewModelService
    {
        IViewModelBase GetViewModelFromNavigateMessage(NavigateMessage msg);

        IViewModelBase GetViewModelFromPage(PageMenuItem page, dynamic item, bool useToolBar, bool cloneVM, dynamic parameters = null);
    }
}
