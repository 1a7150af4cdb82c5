using System;
using System.Windows.Controls;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.UI.View;

namespace ALNEVIO.JaldaVia.Framework.UI.ViewModel
{
    /// <summary>
    /// The view model of one popup window: the window is made with it and shows ContentView under
    /// Title. The window is also the popup service, so closing it disposes this view model.
    /// </summary>
    public class PopupViewModel : ViewModelBase
    {
        private UserControl contentView;
        private string title;
        private string icon;
        private IRSProxyItem documentationItem;
        private string contextTitle;

        public PopupViewModel(IUnityContainer container) : base(container)
        {
            Window = new PopupView();
            View = Window;
            PopupService = Window;
        }

        public PopupView Window { get; }

        public UserControl ContentView
        {
            get { return contentView; }
            set
            {
                contentView = value;
                NotifyPropertyChanged(() => ContentView);
            }
        }

        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                NotifyPropertyChanged(() => Title);
            }
        }

        /// <summary>
        /// Pack path of the window's icon image, or null for none.
        /// </summary>
        public string Icon
        {
            get { return icon; }
            set
            {
                icon = value;
                Window.Icon = value == null ? null : new Image { Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(value, UriKind.RelativeOrAbsolute)) };
                NotifyPropertyChanged(() => Icon);
            }
        }

        /// <summary>
        /// The item the popup's content documents, if any.
        /// </summary>
        public IRSProxyItem DocumentationItem
        {
            get { return documentationItem; }
            set
            {
                documentationItem = value;
                NotifyPropertyChanged(() => DocumentationItem);
            }
        }

        /// <summary>
        /// The name of the documentation item's entity type, shown beside the title.
        /// </summary>
        public string ContextTitle
        {
            get { return contextTitle; }
            set
            {
                contextTitle = value;
                NotifyPropertyChanged(() => ContextTitle);
            }
        }
    }
}
