using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using ALNEVIO.JaldaVia.Framework.Data.Model;

using Microsoft.Practices.Unity;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.ViewModel
{
    /// <summary>
    /// View model used to provide data for EditorWindow, allowing regular XAML editing
    /// </summary>
    public class XamlDocumentViewModel : ViewModelBase, IXamlDocumentViewModel
    {
        #region Constructor

        /// <summary>
        /// Initializes the view model instance
        /// </summary>
        /// <param name="container"></param>
        /// <param name="item"></param>
        public XamlDocumentViewModel(IUnityContainer container, IRSProxyItem item):base(container)
        {
            _backendInstance = item;
            // The item must have a non-null Content, or this throws; the initial value still goes
            // through the setter and raises a change notification.
            Xaml = _backendInstance.Content.Value;
        }

        #endregion

        #region Properties

        private string xaml;

        /// <summary>
        /// Gets/Sets the xaml document
        /// </summary>
        public string Xaml
        {
            get { return xaml; }
            set
            {
                if (xaml != value)
                {
                    xaml = value;
                    NotifyPropertyChanged(() => Xaml);
                }
            }
        }

        #endregion

        #region Internal Data
        /// <summary>
        /// Defines backend instance
        /// </summary>
        private dynamic _backendInstance;

        #endregion
    }
}
