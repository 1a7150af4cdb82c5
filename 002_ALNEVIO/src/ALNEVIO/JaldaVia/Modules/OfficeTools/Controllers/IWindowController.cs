/*
 * Opens the client's pages and popups. LoadPageViewModel returns a view model for an item and a
 * page, with optional extra parameters. The delete popups report back through a Telerik
 * WindowClosed handler. ShowViewPopup takes most of IWindowService's options but has no maximized
 * or canClose flag. PageRegistrations maps this interface to OfficeToolsWindowController.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using Telerik.Windows.Controls;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.Controllers
{
    public interface IWindowController
    {
        IViewModelBase LoadPageViewModel(object item, object viewPage, Dictionary<string, Object> extraParameters = null);

        void ShowDeleteEntitiesPopup(IEnumerable<IRSProxyItem> deleteItems, EventHandler<WindowClosedEventArgs> onClosed);

        void ShowDeleteEntityPopup(IRSProxyItem currentItem, EventHandler<WindowClosedEventArgs> onClosed);

        void ShowEditViewPopup(IRSProxyItem item, Action<object> windowClosed = null);

        void ShowViewPopup(IViewModelBase viewModel, bool isModal = false, string title = "", Action afterCloseCallback = null, ContentControl owner = null, object icon = null, int width = 800, int height = 600, bool disposeOnClose = true, IRSProxyItem documentationItem = null, bool openInNewTab = false);
    }
}
