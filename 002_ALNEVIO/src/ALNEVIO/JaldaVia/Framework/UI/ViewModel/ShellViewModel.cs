using Microsoft.Practices.Unity;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.Infrastructure.Threading;
using ALNEVIO.JaldaVia.Framework.UI.Messages;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Framework.UI.View;
using GalaSoft.MvvmLight.Command;
using Module.WPFUI.Framework.Services;

namespace ALNEVIO.JaldaVia.Framework.UI.ViewModel
{
    /// <summary>
    /// Holds the shell's banner, status, message indicator and the start module's menu, and shows
    /// the page that a navigation message asks for in the shell's region.
    /// </summary>
    public class ShellViewModel : Window
    {
        private IUnityContainer _container;

        // The view model whose view the shell region shows
        private IViewModelBase _current;

        #region Constructor

        public ShellViewModel(IUnityContainer container)
        {
            _container = container;
            Initialize();
        }

        private void Initialize()
        {
            Banner = _container.Resolve<BannerViewModel>();
            ClientStatus = _container.Resolve<ClientStatusViewModel>();
            MessageIndicator = _container.Resolve<MessageIndicatorViewModel>();

            var messenger = _container.Resolve<IMessenger>();
            messenger.Register<NavigateMessage>(this, Navigate);
            // Pages and menu items sent as they are (ApplicationState.SwitchView, the message
            // indicator) are navigated to as well; other items give no view model.
            messenger.Register<IRSProxyItem>(this, item => Navigate(new NavigateMessage() { Destination = item, URLType = -1 }));

            // The shell is made after the framework has booted, so the model holds the menu.
            var environment = _container.Resolve<IEnvironment>();
            // If the start module is not found in the model, Menus stays null and no menu is
            // shown.
            Menus = environment.Model.GetItem(environment.StartupModuleID)?.ChildMenus;
            // Menu clicks go through the messenger rather than calling Navigate directly, so they
            // take the same path as any other navigation request.
            OpenMenu = new RelayCommand<IRSProxyItem>(menu => messenger.Send(new NavigateMessage() { Destination = menu }));
        }

        #endregion

        public BannerViewModel Banner { get; private set; }

        public ClientStatusViewModel ClientStatus { get; private set; }

        public MessageIndicatorViewModel MessageIndicator { get; private set; }

        /// <summary>
        /// The start module's child menu items, each opening its page.
        /// </summary>
        public IEnumerable<dynamic> Menus { get; private set; }

        /// <summary>
        /// Navigates to the menu item, as the message indicator does with the message hub.
        /// </summary>
        public RelayCommand<IRSProxyItem> OpenMenu { get; private set; }

        /// <summary>
        /// The previous page sleeps and the new one wakes; a message that gives no view model, or
        /// the one already shown, changes nothing.
        /// </summary>
        private void Navigate(NavigateMessage message)
        {
            // The region's content is a WPF control, so the swap runs through the dispatcher
            // helper whatever thread sent the message.
            _container.Resolve<IDispatcherHelper>().Invoke(() =>
            {
                var viewModel = _container.Resolve<IViewModelService>().GetViewModelFromNavigateMessage(message);
                // This is a reference check, so sending the page already shown does not sleep and
                // wake it again.
                if (viewModel == null || viewModel == _current)
                    return;

                // On the first navigation no page is shown yet, so nothing sleeps.
                _current?.Sleep();
                ((ContentControl)_container.Resolve<IShellView>().ShellRegion).Content = viewModel.View;
                // The order is to sleep the old page, show the new view, then wake it, so the old
                // page is never awake while the new one is.
                _current = viewModel;
                _current.Wakeup();
            });
        }
    }
}
