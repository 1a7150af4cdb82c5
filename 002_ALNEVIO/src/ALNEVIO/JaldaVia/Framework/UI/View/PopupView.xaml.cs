/*
 * A Telerik RadWindow popup that hosts a view model and tears it down on close. The constructor
 * turns off animation, loads the XAML and subscribes to Closed. Whether the window is closed by
 * the user or by a call to CloseWindow, the Closed handler is detached; when DisposeOnClose is
 * true and a DataContext is set, the view model is disposed and the context cleared; then the
 * window closes and the optional AfterCloseWindow callback runs last.
 */
using System;
using Telerik.Windows.Controls;
namespace ALNEVIO.JaldaVia.Framework.UI.View
{
    /// <summary>
    /// Interaction logic for PopupView.xaml
    /// </summary>
    public partial class PopupView : RadWindow, IPopupService, IPopupView
    {
        private EventHandler<WindowClosedEventArgs> _windowClosedEventHandler;

        public PopupView()
        {
            Telerik.Windows.Controls.Animation.AnimationManager.SetIsAnimationEnabled(this, false);
            this.InitializeComponent();
            // The delegate is stored in a field so that the same instance can later be removed
            // from Closed.
            _windowClosedEventHandler = new EventHandler<WindowClosedEventArgs>(PopupView_Closed);
            this.Closed += _windowClosedEventHandler;
            this.DisposeOnClose = true;
        }

        void PopupView_Closed(object sender, WindowClosedEventArgs e)
        {
            this.Closed -= _windowClosedEventHandler;
            this.CloseWindow();
        }
        public object Window
        {
            get
            {
                return this;
            }
        }

        System.Action _afterCloseWindow = null;
        public System.Action AfterCloseWindow
        {
            get { return _afterCloseWindow; }
            set { _afterCloseWindow = value; }
        }

        public void CloseWindow()
        {
            this.Closed -= _windowClosedEventHandler;
            if (DisposeOnClose == true) {
                if (this.DataContext != null) {
                    var viewModel = this.DataContext as ViewModel.ViewModelBase;
                    viewModel.Dispose();
                    this.DataContext = null;
                }
            }
            base.Close();

            // The callback runs only after base.Close has returned, and only if one was assigned.
            if (_afterCloseWindow != null) _afterCloseWindow();
        }

        public bool DisposeOnClose { get; set; }

        #region IView Members

        object IView.DataContext
        {
            get { return base.DataContext; }
            set { base.DataContext = value; }
        }

        #endregion
    }
}
