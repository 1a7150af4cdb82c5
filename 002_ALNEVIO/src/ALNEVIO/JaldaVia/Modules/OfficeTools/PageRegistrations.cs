/*
 * RSPFrameworkModule calls this at the end of RegisterViewModels, with the container and the
 * locator it made. It first adds each page to the locator, then maps each view interface to its
 * view class in the container. Last, it places OfficeToolsWindowController under
 * IWindowController. That step needs IOfficeToolsModule to resolve, and Initialize registers that
 * module before the locator exists.
 */
using ALNEVIO.JaldaVia.Framework;
using ALNEVIO.JaldaVia.Framework.UI.Controls;
using ALNEVIO.JaldaVia.Framework.UI.View;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using ALNEVIO.JaldaVia.Framework.Workflow.ComponentModel;
using ALNEVIO.JaldaVia.Modules.OfficeTools.Controllers;
using ALNEVIO.JaldaVia.Modules.OfficeTools.UI.Messages;
using ALNEVIO.JaldaVia.Modules.OfficeTools.UI.Model.Configurator;
using ALNEVIO.JaldaVia.Modules.OfficeTools.UI.View;
using ALNEVIO.JaldaVia.Modules.OfficeTools.UI.ViewModel;
using ALNEVIO.JaldaVia.Modules.OfficeTools.View;
using ALNEVIO.JaldaVia.Modules.OfficeTools.ViewModel.EntityModel;
using ALNEVIO.JaldaVia.Modules.OfficeTools.ViewModel.Report;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools
{
    /// <summary>
    /// Registers the pages that ViewModelService opens, with their views, and the client's window
    /// controller.
    /// </summary>
    public static class PageRegistrations
    {
        /// <summary>
        /// Both arguments are used directly, and IOfficeToolsModule must already resolve from the
        /// container or the module-container step fails.
        /// </summary>
        public static void Register(IUnityContainer container, ViewModelLocator locator)
        {
            // Each call names the view model interface, its class and its view, in that order; all
            // twelve pages here use this three-type form.
            locator.Register<IGridViewModel, GridViewModel, GridPageView>();
            locator.Register<IEditViewModel, EditViewModel, EditView>();
            locator.Register<ISimpleXamlReportViewModel, SimpleXamlReportViewModel, SimpleXamlReportView>();
            locator.Register<IMessageViewModel, MessageViewModel, MessageView>();
            locator.Register<IWorkflowEditorViewModel, WorkflowEditorViewModel, WorkflowEditorView>();
            locator.Register<ICommunicationDiagnosticsViewModel, CommunicationDiagnosticsViewModel, CommunicationDiagnosticsView>();
            locator.Register<IThumbnailViewModel, ThumbnailViewModel, ThumbnailView>();
            locator.Register<IEntityModelViewModel, EntityModelViewModel, EntityModelView>();
            locator.Register<IGridReportViewModel, GridReportViewModel, GridReportView>();
            locator.Register<IExternalPageViewModel, ExternalPageViewModel, ExternalPageView>();
            locator.Register<IPartsManagerViewModel, PartsManagerViewModel, PartsManagerView>();
            // The default details page; an entity type may have its own, registered under its ID.
            locator.Register<IDetailsViewModel, DetailsViewModel, DetailsView>();

            // The same views again, this time directly in the container, so a view resolves by its
            // interface alone; with no lifetime manager, each Resolve makes a new view.
            // CustomPageView is the only view here without a locator entry above.
            container.RegisterType<IGridPageView, GridPageView>();
            container.RegisterType<IEditView, EditView>();
            container.RegisterType<ISimpleXamlReportView, SimpleXamlReportView>();
            container.RegisterType<IMessageView, MessageView>();
            container.RegisterType<IWorkflowEditorView, WorkflowEditorView>();
            container.RegisterType<ICommunicationDiagnosticsView, CommunicationDiagnosticsView>();
            container.RegisterType<IThumbnailView, ThumbnailView>();
            container.RegisterType<IEntityModelView, EntityModelView>();
            container.RegisterType<IGridReportView, GridReportView>();
            container.RegisterType<IExternalPageView, ExternalPageView>();
            container.RegisterType<IPartsManagerView, PartsManagerView>();
            container.RegisterType<IDetailsView, DetailsView>();
            container.RegisterType<ICustomPageView, CustomPageView>();

            // The client's window controller sits in the office tools module's container, where
            // the screens look for it.
            container.Resolve<IOfficeToolsModule>().Container.RegisterType<IWindowController, OfficeToolsWindowController>();
            // Screens resolved from this container (the Python code editor) find it here.
            if (!container.IsRegistered<IWindowController>())
            {
                // Skipped when a controller is already mapped in this container, so a host's
                // choice stands; the module container's entry above is set on every call
                // regardless.
                container.RegisterType<IWindowController, OfficeToolsWindowController>();
            }
        }
    }
}
