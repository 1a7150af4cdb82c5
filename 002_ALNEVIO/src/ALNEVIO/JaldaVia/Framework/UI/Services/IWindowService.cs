/*
 * Shows a view model in a popup window; every other argument is optional, defaulting to non-modal,
 * 800 by 600, closable, disposeOnClose true and not in a new tab.
 */
using System;
using System.Windows.Controls;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;

namespace ALNEVIO.JaldaVia.Framework.UI.Services
{
    public interface IWindowService
    {
        void ShowViewPopup(IViewModelBase viewModel, bool isModal = false, string title = "", Action afterCloseWindowCallback = null, bool maximized = false, ContentControl owner = null, bool disposeOnClose = true, bool canClose = true, object icon = null, int width = 800, int height = 600, IRSProxyItem documentationItem = null, bool openInNewTab = false);
    }
}
