/*
 * Implements IWindowController with no behaviour: LoadPageViewModel returns null and every popup
 * method returns at once. ServerClient registers it in the report module's child container, so
 * report code asking for a window there gets no window.
 */
using Library.DataProxy.Model;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ALNEVIO.JaldaVia.Modules.OfficeTools.Controllers;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using Telerik.Windows.Controls;
using ALNEVIO.JaldaVia.Framework;
using DataRepositoryShared;
using Library.DataRepositoryShared;

using ALNEVIO.JaldaVia.Data.Client.Model;

namespace Component.ServerClient
{
    public class WindowController : IWindowController
    {
        /// <summary>
        /// Always null, so callers get no view model for any item or page.
        /// </summary>
        public IViewModelBase LoadPageViewModel(object item, object viewPage, Dictionary<string, Object> extraParameters = null)
        {
            return null;
        }

        /// <summary>
        /// The onClosed handler is never raised, here or in ShowDeleteEntityPopup.
        /// </summary>
        public void ShowDeleteEntitiesPopup(IEnumerable<IRSProxyItem> deleteItems, EventHandler<WindowClosedEventArgs> onClosed)
        {
        }

        public void ShowDeleteEntityPopup(IRSProxyItem currentItem, EventHandler<WindowClosedEventArgs> onClosed)
        {
        }

        public void ShowEditViewPopup(IRSProxyItem item, Action<object> windowClosed = null)
        {
        }

        /// <summary>
        /// Ignores every argument; no callback such as afterCloseCallback is invoked.
        /// </summary>
        public void ShowViewPopup(IViewModelBase viewModel, bool isModal = false, string title = "", Action afterCloseCallback = null, ContentControl owner = null, object icon = null, int width = 800, int height = 600, bool disposeOnClose = true, IRSProxyItem documentationItem = null, bool openInNewTab = false)
        {
        }
    }
}
