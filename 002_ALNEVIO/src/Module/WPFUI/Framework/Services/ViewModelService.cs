/*
 * Turns navigation requests and page descriptions into view models resolved from a Unity
 * container. GetViewModelFromNavigateMessage reduces a NavigateMessage (a proxy page or menu item,
 * a ready view model, a typed URL or a Guid) to a PageMenuItem and hands it to
 * GetViewModelFromPage. GetViewModelFromPage first checks whether the page is a stored custom page
 * and otherwise branches on the page's view type to resolve and configure the matching view model.
 * Both methods recurse: a Guid destination is looked up and the message processed again, and a
 * thumbnail page builds one view model per child menu. The container, environment and log are set
 * once by the constructor and shared by every call.
 */
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.UI.Controls;
using ALNEVIO.JaldaVia.Framework.UI.Messages;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Framework.UI.Services;
using ALNEVIO.JaldaVia.Framework.UI.View;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using ALNEVIO.JaldaVia.Framework.Workflow.ComponentModel;
using ALNEVIO.JaldaVia.Modules.OfficeTools.UI.Messages;
using ALNEVIO.JaldaVia.Modules.OfficeTools.UI.Model.Configurator;
using ALNEVIO.JaldaVia.Modules.OfficeTools.UI.View;
using ALNEVIO.JaldaVia.Modules.OfficeTools.UI.ViewModel;
using ALNEVIO.JaldaVia.Modules.OfficeTools.ViewModel.EntityModel;
using ALNEVIO.JaldaVia.Modules.OfficeTools.ViewModel.Report;
using ALNEVIO.JaldaVia.Modules.OfficeTools.ViewModel.Report.Filters;
using DataRepositoryShared;
using Microsoft.Practices.Unity;
using Module.WPFUI.Framework.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;

namespace Module.WPFUI.Framework.Services
{
    /// <summary>
    /// Implements view model services
    /// </summary>
    /// <seealso cref="ALNEVIO.JaldaVia.Framework.UI.Services.IViewModelService" />
    public class ViewModelService : IViewModelService
    {
        /// <summary>
        /// Used both to resolve view models, with constructor values supplied through
        /// ParameterOverride, and to reach services such as IDataModel, ITypeResolver and
        /// IViewModelLocator.
        /// </summary>
        private readonly IUnityContainer container;
        /// <summary>
        /// Supplies the data model used for item lookups and the navigation history that proxy
        /// destinations are added to.
        /// </summary>
        private readonly ALNEVIO.JaldaVia.Framework.UI.Model.IEnvironment environment;
        private readonly ALNEVIO.JaldaVia.Framework.Infrastructure.ILog log;

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewModelService"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="environment">The shell.</param>
        /// <param name="log">The log.</param>
        public ViewModelService(IUnityContainer container, ALNEVIO.JaldaVia.Framework.UI.Model.IEnvironment environment, ILog log)
        {
            this.container = container;
            this.environment = environment;
            this.log = log;
        }

        /// <summary>
        /// Loads the xaml.
        /// </summary>
        /// <param name="xaml">The xaml.</param>
        /// <returns>RSPage.</returns>
        private RSPage LoadXaml(string xaml, string source = "")
        {
            // The loaded root must be an RSPage or the cast throws; the callers sit inside
            // GetViewModelFromPage's outer catch, so such a page yields null. The source text they
            // pass is built from the page and its ID.
            return (RSPage)XamlService.Load(xaml, true, source);
        }


        /// <summary>
        /// Gets a ViewModel based on a NavigateMessage. You can use this method to get a connected ViewModel for a given item where you only ahve a NavigateMessage.
        /// </summary>
        /// <param name="msg">The message.</param>
        /// <returns>IViewModelBase.</returns>
        public IViewModelBase GetViewModelFromNavigateMessage(NavigateMessage msg)
        {
            // Proxy items are handled only when their base type is a page or a menu item; any
            // other proxy item falls through to the final return of null.
            if (msg.Destination is IRSProxyItem)
            {
                if (msg.Destination.BaseTypeID == RSEntityTypes.RSPage ||
                    msg.Destination.BaseTypeID == RSEntityTypes.RSMenuItem)
                {
                    // The destination enters the history before its page is checked, so a menu
                    // item without a page is still recorded even though null is returned.
                    environment.AddToHistory(msg.Destination);
                    // Plain, localized and custom pages are used directly; any other page or menu
                    // item is replaced by its connected Page, which may be null.
                    dynamic proxyItem = msg.Destination.EntityTypeID == RSEntityTypes.RSPage
                        || msg.Destination.EntityTypeID == RSEntityTypes.RSLocalizedPage
                        || msg.Destination.EntityTypeID == RSEntityTypes.RSCustomPage
                        ? msg.Destination
                        : msg.Destination.Page;
                    if (proxyItem == null)
                    {
                        return null;
                    }
                    PageMenuItem page = new PageMenuItem();
                    page.URL = proxyItem.URL;
                    page.ViewType = (PageType)proxyItem.PageType;
                    page.ViewContent = proxyItem.ViewContent;
                    page.ID = proxyItem.ID;
                    // MenuID keeps the destination's own ID, so for a page destination it equals
                    // ID; the Thumbnails and ViewModel branches read it.
                    page.MenuID = msg.Destination.ID;
                    page.Parameters = null;
                    // Parameters carried by the message win. Otherwise each stored parameter item
                    // is keyed by its Name with the whole item as value, which is why the grid
                    // branch unwraps proxy items. Two stored parameters with the same name make
                    // Dictionary.Add throw, and nothing in this method catches that.
                    if (msg.Parameters != null)
                    {
                        page.Parameters = msg.Parameters;
                    }
                    else
                    {
                        if (proxyItem.Parameters != null)
                        {
                            page.Parameters = new Dictionary<string, object>();
                            foreach (var s in proxyItem.Parameters)
                            {
                                page.Parameters.Add(s.Name, s);
                            }
                        }
                        else
                        {
                            // An empty dictionary keeps page.Parameters non-null on this path.
                            page.Parameters = new Dictionary<string, object>();
                        }
                    }
                    // The parameters are passed both inside the page and as the last argument;
                    // only the GridReport branch reads the argument.
                    return GetViewModelFromPage(page, null, true, true, page.Parameters);
                }
            }
            else
            {
                // A ready view model is returned unchanged and, unlike proxy destinations, is not
                // added to the history.
                if (msg.Destination is IViewModelBase)
                {
                    return msg.Destination as IViewModelBase;
                }
                // A URLType of 0 or above makes the destination's text the URL for that view type,
                // with a null destination giving an empty URL.
                if (msg.URLType > -1)
                {
                    PageMenuItem page = new PageMenuItem();
                    page.Title = msg.PopupName;
                    page.URL = (msg.Destination == null ? "" : msg.Destination.ToString());
                    page.ViewType = (PageType)msg.URLType;
                    page.Parameters = msg.Parameters;
                    return GetViewModelFromPage(page, null, true, true);
                }
                else if (msg.Destination is Guid)
                {
                    // The message is changed in place, so the caller's message now holds the
                    // looked-up item. If the lookup returns null, the second pass finds neither a
                    // proxy, a view model nor a Guid, and since URLType was already below 0 it
                    // returns null, so the recursion stops after one level.
                    msg.Destination = environment.Model.GetItem(Guid.Empty, (Guid)msg.Destination);
                    return GetViewModelFromNavigateMessage(msg);
                }
            }
            return null;
        }

        /// <summary>
        /// Gets a ViewModel based on a page.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="item">The item.</param>
        /// <param name="useToolBar">if set to <c>true</c> [use tool bar].</param>
        /// <param name="cloneVM">if set to <c>true</c> the connected ViewModel of a custom page is cloned.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>IViewModelBase.</returns>
        /// <exception cref="NotImplementedException">The Page type is not supported or all parameter are not set. If PageType == 10 then URL can not be null or empty.</exception>
        public IViewModelBase GetViewModelFromPage(PageMenuItem page, dynamic item, bool useToolBar, bool cloneVM, dynamic parameters = null)
        {
            // Every exception in the branches below, including the NotImplementedException for
            // unknown view types, is caught and logged, so callers get null and never see the
            // exception.
            try
            {
                // A page with an ID is looked up to detect custom pages, which skip the view type
                // dispatch entirely; other stored pages fall through to it.
                if (page.ID != Guid.Empty)
                {
                    dynamic page_d = container.Resolve<IDataModel>().GetItem(Guid.Empty, page.ID);
                    if (page_d.EntityTypeID == RSEntityTypes.RSCustomPage)
                    {
                        dynamic vm = (IRSViewModelProxyItem)page_d.ViewModel;
                        if (vm == null)
                        {
                            log.Warning("Cannot switch view, the selected page (RSCustomPage) has no connected ViewModel.", "GetViewModelFromPage");
                            return null;
                        }
                        dynamic vm2 = null;
                        // Cloning gives each navigation its own instance. Without it the stored
                        // view model is initialized again and its ChildView and View are replaced,
                        // which affects anyone already holding it.
                        if (cloneVM)
                        {
                            vm2 = vm.Clone();
                        }
                        else
                        {
                            vm2 = vm;
                        }
                        vm2.Initialize(container);
                        // The view is built from the page's stored XAML, labelled with the page
                        // name and ID for the loader.
                        vm2.ChildView = (UserControl)XamlService.Load(page_d.ViewContent.Value, true, "Page = " + page_d.Name + ", ID = " + page_d.ID);
                        vm2.View = container.Resolve<ICustomPageView>();
                        // Parameters are set only when at least one exists, and a failing
                        // assignment is logged while the view model is still returned.
                        try
                        {
                            if (page.Parameters != null && page.Parameters.Count > 0)
                            {
                                vm2.Parameters = page.Parameters;
                            }
                        }
                        catch (Exception e)
                        {
                            log.Error("Malformed parameters...", e, "GetViewModelFromPage");
                        }
                        return vm2;
                    }
                }
                if (page.ViewType == PageType.Grid)
                {
                    // The URL must be the text of the entity type's Guid; anything else throws a
                    // FormatException that ends in the outer catch.
                    Guid entity = new Guid(page.URL);
                    IGridViewModel vm = container.Resolve<IGridViewModel>(
                        new ParameterOverride("dataType", entity));
                    if (page.Parameters != null && page.Parameters.ContainsKey("SelectedViewSetting"))
                    {
                        // A stored page parameter is read through its value; the value, or a
                        // message's own parameter, is a Guid or its text. Anything else ends in the
                        // outer catch.
                        object selectedView = page.Parameters["SelectedViewSetting"];
                        if (selectedView is IRSProxyItem)
                            selectedView = ((dynamic)selectedView).GetValue();
                        vm.SelectedView = Guid.Parse(selectedView.ToString());
                    }
                    return vm;
                }
                else if (page.ViewType == PageType.ExternalPage)
                {
                    // The URL goes to the constructor through the override and is also set on the
                    // property after resolution.
                    IExternalPageViewModel vm = container.Resolve<IExternalPageViewModel>(
                    new ParameterOverride("externalPageURL", page.URL));
                    vm.ExternalPageURL = page.URL;
                    return vm;
                }
                else if (page.ViewType == PageType.Edit)
                {
                    // The URL holds the entity type Guid, and the page content must load as an
                    // RSPage to become the child view.
                    Guid entity = new Guid(page.URL);
                    var vm = container.Resolve<IEditViewModel>(new ParameterOverride("dataType", entity));
                    vm.ChildView = LoadXaml(page.ViewContent.Value, page.ToString() + " PageID = " + page.ID.ToString());
                    return vm;
                }
                else if (page.ViewType == PageType.SimpleXamlReport)
                {
                    ISimpleXamlReportViewModel vm;
                    // Without a URL the report is resolved with no items override; with one, the
                    // items fetched for that Guid are listed and passed to the constructor.
                    if (string.IsNullOrWhiteSpace(page.URL))
                    {
                        vm = container.Resolve<ISimpleXamlReportViewModel>();
                    }
                    else
                    {
                        Guid gulid = new Guid(page.URL);
                        var items = environment.Model.GetItems(gulid, true).ToList();
                        vm = container.Resolve<ISimpleXamlReportViewModel>(
                        new ParameterOverride("items", items));
                    }
                    vm.ChildView = LoadXaml(page.ViewContent.Value, page.ToString() + " PageID = " + page.ID.ToString());
                    return vm;
                }
                else if (page.ViewType == PageType.GridReport)
                {
                    Guid ID;
                    IRSProxyItem viewItem;
                    // The URL may be a report view ID or a report view name. Names match after
                    // trimming and upper-casing, so " Sales " finds a view named "SALES", and the
                    // first match wins. When no view is found the branch ends and the method
                    // returns null without logging.
                    if (Guid.TryParse(page.URL, out ID))
                    {
                        viewItem = environment.Model.GetItem(Guid.Empty, ID);
                    }
                    else
                    {
                        viewItem = environment.Model.GetItems(RSEntityTypes.RSReportView, true).FirstOrDefault(x => (x.Name as String).Trim().ToUpper() == page.URL.Trim().ToUpper());
                    }
                    if (viewItem != null)
                    {
                        // An explicit parameters argument wins, then page.Parameters; when both
                        // are null a plain object is passed so the override never carries null.
                        if (parameters == null && page.Parameters != null)
                        {
                            parameters = page.Parameters;
                        }
                        else
                        {
                            if (parameters == null)
                            {
                                parameters = new object();
                            }
                        }
                        IGridReportViewModel vm = container.Resolve<IGridReportViewModel>(new ParameterOverride("reportViewItem", viewItem),
                        new ParameterOverride("useToolBar", useToolBar),
                        new ParameterOverride("overrideInitialSettingsString", ""),
                        new ParameterOverride("parameters", parameters),
                        new ParameterOverride("page", page));
                        log.Information("GetViewModelFromPage", "ReportRenderService");

                        // The item reaches the report as a single ReportDataItem payload on the
                        // first external-source filter; reports without such a filter ignore it.
                        if (item != null)
                        {
                            var f = vm.GetFilters().FirstOrDefault(x => x is IExternalSourceViewModel);
                            if (f != null)
                            {
                                f.Source = new List<ReportDataItem>() { new ReportDataItem() { Payload = item } };
                            }
                        }
                        log.Information("GetViewModelFromPage Done", "ReportRenderService");
                        return vm;
                    }
                }
                else if (page.ViewType == PageType.Messages)
                {
                    // This and the following fixed view models ignore the page's URL, parameters
                    // and item.
                    return container.Resolve<IMessageViewModel>();
                }
                else if (page.ViewType == PageType.WorkflowEditor)
                {
                    return container.Resolve<IWorkflowEditorViewModel>();
                }
                else if (page.ViewType == PageType.EntityModel)
                {
                    return container.Resolve<IEntityModelViewModel>();
                }
                else if (page.ViewType == PageType.CommunicationDiagnostics)
                {
                    return container.Resolve<ICommunicationDiagnosticsViewModel>();
                }
                else if (page.ViewType == PageType.InteractiveConsole)
                {
                    return container.Resolve<InteractiveConsoleViewModel>();
                }
                else if (page.ViewType == PageType.Thumbnails)
                {
                    // Thumbnail pages need MenuID. Each child menu's page is built recursively without a
                    // toolbar and without cloning.
                    dynamic menuItem = environment.Model.GetItem(RSEntityTypes.RSMenuItem, page.MenuID);
                    // Each child page is built with a toolbar-less, non-cloning recursive call, so
                    // a child custom page hands out its stored view model itself. Children that
                    // return null, or whose view model has no view, are left out.
                    ObservableCollection<IViewModelBase> thumbnails = new ObservableCollection<IViewModelBase>();
                    foreach (var p in menuItem.ChildMenus)
                    {
                        PageMenuItem pm = new PageMenuItem();
                        pm.ViewType = (PageType)p.Page.PageType;
                        pm.URL = p.Page.URL;
                        pm.ID = p.Page.ID;
                        var vm = GetViewModelFromPage(pm, null, false, false);
                        if (vm != null && vm.View != null)
                        {
                            (vm.View as IViewWithThumbnail).ThumbnailTitle = p.Name;
                            thumbnails.Add(vm);
                        }
                    }
                    // The collected child view models are handed to the thumbnail view model's
                    // constructor as its view items.
                    return container.Resolve<IThumbnailViewModel>(new ParameterOverride("viewItems", thumbnails));
                }
                else if (page.ViewType == PageType.XamlDocument)
                {
                    // The URL must be the stored document's Guid text; the item found for it goes
                    // to the constructor.
                    Guid ID = new Guid(page.URL);
                    IRSProxyItem xamlDocItem = environment.Model.GetItem(Guid.Empty, ID);
                    return container.Resolve<IXamlDocumentViewModel>(new ParameterOverride("item", xamlDocItem));
                }
                else if (page.ViewType == PageType.ViewModel && !string.IsNullOrEmpty(page.URL))
                {
                    // The URL names the view model type; an empty URL skips this branch and ends
                    // in the NotImplementedException below.
                    string url = page.URL;
                    // A URL beginning with a dot is taken as relative to the OfficeTools ViewModel
                    // namespace. For example ".Foo" resolves as
                    // "ALNEVIO.JaldaVia.Modules.OfficeTools.UI.ViewModel.Foo".
                    if (url.TrimStart().StartsWith("."))
                    {
                        url = "ALNEVIO.JaldaVia.Modules.OfficeTools.UI.ViewModel" + url.TrimStart();
                    }
                    // The type is found by name through ITypeResolver and then built by the
                    // container, so it must derive from ViewModelBase to receive the parameters
                    // and menu item.
                    var tr = container.Resolve<ITypeResolver>();
                    Type t = tr.Resolve(url);
                    ViewModelBase vmb = container.Resolve(t) as ViewModelBase;
                    vmb.Parameters = page.Parameters;
                    vmb.MenuItem = environment.Model.GetItem(page.MenuID);
                    return vmb;
                }
                else if (page.ViewType == PageType.PartsManager)
                {
                    return container.Resolve<IPartsManagerViewModel>();
                }
                else if (page.ViewType == PageType.Details)
                {
                    // The URL is the ID of a stored entity. A passed item only decides the entity
                    // type key given to the locator, while the view model always receives the
                    // stored entity as an existing item.
                    Guid entity = new Guid(page.URL);
                    IRSProxyItem entityStored = environment.Model.GetItem(Guid.Empty, entity);
                    if (item == null) item = entityStored;
                    var vm = container.Resolve<IViewModelLocator>().Locate<IDetailsViewModel>(item.EntityTypeID.ToString(), new ParameterOverride("item", entityStored), new ParameterOverride("newItem", false));
                    return vm as IViewModelBase;
                }
                else if (page.ViewType == PageType.Pdf)
                {
                    // The URL goes to the PDF view model's constructor as-is.
                    return container.Resolve<PdfViewModel>(new ParameterOverride("url", page.URL));
                }
                else
                {
                    // Reached for unlisted view types and for ViewModel pages without a URL; the
                    // catch below turns it into a logged null result.
                    throw new NotImplementedException("The Page type is not supported or all parameter are not set. If PageType == 10 then URL can not be null or empty.");
                }
            }
            catch (Exception e)
            {
                // The failure is logged under this method's name and the method falls through to
                // return null.
                log.UnhandledException(e, "GetViewModelFromPage");
            }
            return null;

        }
    }
}
