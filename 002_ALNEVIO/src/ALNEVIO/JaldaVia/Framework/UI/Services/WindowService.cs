/*
 * Shows a view model's view inside a Telerik RadWindow that is owned by a popup view model
 * resolved from the Unity container. The popup is given a title, a context title, an icon and a
 * size, and whether it can be closed. A close handler attached to the popup service puts the view
 * model to sleep, can dispose it, and runs the caller's callback. The window then either blocks as
 * a dialog, or opens non-modally and hidden while its hosting WPF window is adjusted.
 */
using System;
using ALNEVIO.JaldaVia.Framework.UI;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using Microsoft.Practices.Unity;
using System.Windows;
using Telerik.Windows.Controls.Animation;
using ALNEVIO.JaldaVia.Utils;
using ALNEVIO.JaldaVia.Framework.UI.Resources;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Framework.Data.Model;


namespace ALNEVIO.JaldaVia.Framework.UI.Services
{
    public class WindowService : IWindowService
    {
        #region Fields (1) 

        /// <summary>
        /// Used on each call to resolve the popup view model, and inside the close handler to
        /// resolve the logger.
        /// </summary>
        private readonly IUnityContainer container;

        #endregion Fields 

        #region Constructors (1) 

        public WindowService(IUnityContainer container)
        {
            this.container = container;
        }

        #endregion Constructors 

        #region Methods (2) 

        /// <summary>
        /// Returns empty for null. For a proxy item it looks up the item stored under its
        /// EntityTypeID. If that item is an entity definition, the uppercased caption builds a
        /// language key, so caption "Order" gives "ENTITY_ORDER". Any other match returns the
        /// caption itself. Otherwise it falls back to item.ToString().
        /// </summary>
        private string GetContextTitle(dynamic item)
        {
            if (item == null)
                return string.Empty;

            IEnvironment environment = Model.Environment.Current;

            if (item is IRSProxyItem)
            {
                dynamic entityItem = environment.Model.GetItem(item.EntityTypeID);

                if (entityItem != null && entityItem.EntityTypeID == DataRepositoryShared.RSEntityTypes.RSEntityDefinition)
                {
                    return environment.GetLanguageString("ENTITY_" + entityItem.Caption.ToUpper());
                }

                if (entityItem != null)
                {
                    return entityItem.Caption;
                }
            }

            return item.ToString();
        }

        ///<inheritdoc/>
        public void ShowViewPopup(IViewModelBase viewModel, bool isModal = false, string title = "", Action afterCloseWindowCallback = null, bool maximized = false, ContentControl owner = null, bool disposeOnClose = true, bool canClose = true, object icon = null, int width = 800, int height = 600, IRSProxyItem documentationItem = null, bool openInNewTab = false)
        {
            // Its Window property supplies the RadWindow configured and shown below.
            PopupViewModel popUpModel = container.Resolve<PopupViewModel>();
            // Display the popup window within this viewmodel
            popUpModel.ContentView = (UserControl)viewModel.View;
            popUpModel.Title = title;
            popUpModel.DocumentationItem = documentationItem;

            popUpModel.ContextTitle = GetContextTitle(documentationItem);

            // The icon is kept only when its string form is non-empty and ResourceHelper finds an
            // image by that name; anything else clears it to null.
            if ((icon != null && !string.IsNullOrEmpty(icon.ToString())) && ResourceHelper.ImageExists(icon.ToString()))
            {
                popUpModel.Icon = icon.ToString();
            }
            else
            {
                popUpModel.Icon = null;
            }

            RadWindow window = popUpModel.Window;
            AnimationManager.SetIsAnimationEnabled(window, false);
            if (owner != null)
                window.Owner = owner;
            // Gives the view model the same popup service that the close handler below is attached
            // to.
            viewModel.PopupService = popUpModel.PopupService;
            popUpModel.PopupService.AfterCloseWindow = delegate()
            {
                // Sleep runs only when reflection finds a public method named Sleep on the runtime
                // type. Its exceptions are logged, not rethrown, so disposal and the callback
                // still run.
                if (viewModel.GetType().GetMethod("Sleep") != null)
                {
                    try
                    {
                        viewModel.Sleep();
                    }
                    catch (Exception ex)
                    {
                        container.Resolve<ILog>().UnhandledException(ex, "ShowViewPopup");
                    }
                }
                if (disposeOnClose)
                {
                    viewModel.PopupService = null;
                    viewModel.Dispose();
                }
                if (afterCloseWindowCallback != null)
                {
                    afterCloseWindowCallback();
                    // Clearing the captured callback makes it run at most once, even if the
                    // handler fires again.
                    afterCloseWindowCallback = null;
                }
            };

            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            window.Width = width;
            window.Height = height;

            window.CanClose = canClose;

            // A dialog is shown only for a modal, non-maximized request whose view model
            // EntityTypeID matches neither listed ID. Every other case, including a maximized
            // modal request, is shown non-modally.
            if (isModal && !maximized && (viewModel.GetProperty<System.Guid>("EntityTypeID") != new System.Guid("3cd07c1f-f1e6-4b20-af14-6ebbc608ceed")) && (viewModel.GetProperty<System.Guid>("EntityTypeID") != new System.Guid("a5e5b871-b674-4911-b1f4-137db0468f75")))
            {
                window.ShowDialog();
            }
            else
            {
                // The window stays hidden until its host window is configured and positioned, and
                // becomes visible at the end.
                window.Visibility = Visibility.Hidden;
                window.Show();
                System.Windows.Window win32Window = null;
                try
                {
                    // NOTE: Might crash for Telerik WindowBase because it's not part of the visual tree
                    if (window.Parent != null)
                        win32Window = window.ParentOfType<System.Windows.Window>();
                }
                catch (Exception)
                {
                    // The message includes the title and view model, or [NULL] when the title is
                    // null.
                    container.Resolve<ILog>().Warning("Couldn't find win32window for a popup with the title " + (popUpModel.Title != null ? (popUpModel.Title + " and ViewModel " + viewModel.ToString()) : "[NULL]"), "ShowViewPopup");
                }

                if (win32Window != null)
                {
                    win32Window.ShowInTaskbar = true;
                    win32Window.Title = title;
                    if (window.Icon is Image)
                        win32Window.Icon = ((Image)window.Icon).Source;
                }

                window.BringToFront();
                if (maximized)
                {
                    // The host window takes the main window's actual size. PointToScreen converts
                    // the main window's (0,0) into screen coordinates, placing the host over the
                    // main window's top-left corner.
                    window.IsTopmost = true;
                    if (win32Window != null)
                    {
                        win32Window.Width = Application.Current.MainWindow.ActualWidth;
                        win32Window.Height = Application.Current.MainWindow.ActualHeight;
                        Point pointOnScreen = Application.Current.MainWindow.PointToScreen(new Point(0, 0));
                        win32Window.Left = pointOnScreen.X;
                        win32Window.Top = pointOnScreen.Y;
                        win32Window.Margin = new Thickness(0);
                    }
                }


                window.Visibility = Visibility.Visible;
            }
        }

        #endregion Methods 
    }
}
