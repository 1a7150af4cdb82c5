/*
 * Turns the client's requests for pages, popups and deletes into calls on services that it
 * resolves from the container at each call, so it keeps no state besides the container. A page
 * request becomes a page menu item for the view-model service, and popups go to the window
 * service. Deletes are confirmed in a message box first, and then each item is disabled and saved
 * through the data model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Framework.UI.Services;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using ALNEVIO.JaldaVia.Modules.OfficeTools.UI.ViewModel;
using Module.WPFUI.Framework.Services;
using Telerik.Windows.Controls;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.Controllers
{
    /// <summary>
    /// The client's window controller: popups through the window service, pages through the
    /// view-model service.
    /// </summary>
    public class OfficeToolsWindowController : IWindowController
    {
        private readonly IUnityContainer container;

        public OfficeToolsWindowController(IUnityContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// Opens the view model of a page: a page item (or a PageMenuItem) shown for the given item.
        /// </summary>
        public IViewModelBase LoadPageViewModel(object item, object viewPage, Dictionary<string, Object> extraParameters = null)
        {
            // A PageMenuItem is used as it is, and its own Parameters stay. Any other page object
            // is read dynamically, so it needs URL, PageType, ViewContent and ID members, and its
            // PageType must be a number that casts to the PageType enum.
            PageMenuItem page = viewPage as PageMenuItem;
            if (page == null)
            {
                dynamic pageItem = viewPage;
                page = new PageMenuItem()
                {
                    URL = pageItem.URL,
                    ViewType = (PageType)pageItem.PageType,
                    ViewContent = pageItem.ViewContent,
                    ID = pageItem.ID,
                    Parameters = extraParameters ?? new Dictionary<string, object>()
                };
            }
            // The extra parameters go along here as well, even when they were already put into
            // Parameters above.
            return container.Resolve<IViewModelService>().GetViewModelFromPage(page, item, true, true, extraParameters);
        }

        public void ShowDeleteEntitiesPopup(IEnumerable<IRSProxyItem> deleteItems, EventHandler<WindowClosedEventArgs> onClosed)
        {
            // The list is made once, so the captions and the deleted items come from a single pass
            // over the sequence.
            var items = deleteItems.ToList();
            ConfirmDelete(items, string.Join(", ", items.Select(x => x.Caption)), onClosed);
        }

        public void ShowDeleteEntityPopup(IRSProxyItem currentItem, EventHandler<WindowClosedEventArgs> onClosed)
        {
            ConfirmDelete(new List<IRSProxyItem>() { currentItem }, currentItem.Caption, onClosed);
        }

        /// <summary>
        /// Asks before deleting; on yes each item is disabled (the model's delete) and saved. The
        /// callback gets the answer as the dialog result.
        /// </summary>
        private void ConfirmDelete(List<IRSProxyItem> items, string names, EventHandler<WindowClosedEventArgs> onClosed)
        {
            var environment = container.Resolve<IEnvironment>();
            // The names follow the translated question, and the question ends with a question
            // mark. For example, items captioned A and B give the question, then " A, B?".
            bool delete = MessageBox.Show(environment.GetLanguageString("DELETE_CONFIRM:sv-SE|Vill du ta bort|en-EN|Do you want to delete") + " " + names + "?",
                environment.GetLanguageString("DELETE:sv-SE|Ta bort|en-EN|Delete"), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
            if (delete)
            {
                var model = container.Resolve<IDataModel>();
                foreach (var item in items)
                {
                    // Disabling the item and saving it is how the model deletes it; each item is
                    // saved on its own.
                    item.Disabled = true;
                    model.Save(item);
                }
            }
            // The callback runs for both answers, so callers read DialogResult to learn whether
            // anything was deleted.
            onClosed?.Invoke(this, new WindowClosedEventArgs() { DialogResult = delete });
        }

        /// <summary>
        /// Shows the item's details view (located by its entity type) in a popup; windowClosed gets
        /// the item when the popup closes.
        /// </summary>
        public void ShowEditViewPopup(IRSProxyItem item, Action<object> windowClosed = null)
        {
            // The details view model is found by the entity type's ID as text. newItem is false
            // because the item already exists.
            var viewModel = container.Resolve<IViewModelLocator>().Locate<IDetailsViewModel>(item.EntityTypeID.ToString(),
                new ParameterOverride("item", item), new ParameterOverride("newItem", false)) as IViewModelBase;
            // The popup is 800 by 600, not modal, and disposed when it closes. The item is its
            // documentation item.
            ShowViewPopup(viewModel, false, item.Caption, () => windowClosed?.Invoke(item), null, null, 800, 600, true, item);
        }

        public void ShowViewPopup(IViewModelBase viewModel, bool isModal = false, string title = "", Action afterCloseCallback = null, ContentControl owner = null, object icon = null, int width = 800, int height = 600, bool disposeOnClose = true, IRSProxyItem documentationItem = null, bool openInNewTab = false)
        {
            container.Resolve<IWindowService>().ShowViewPopup(viewModel, isModal, title, afterCloseCallback, false, owner, disposeOnClose, true, icon, width, height, documentationItem, openInNewTab);
        }
    }
}
