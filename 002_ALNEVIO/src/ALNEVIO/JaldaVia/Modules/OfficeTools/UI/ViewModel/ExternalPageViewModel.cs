/*
 * Holds one page address given at construction. Later assignments to ExternalPageURL raise a
 * change notification, so a bound view follows the new value.
 */
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.UI.ViewModel
{
    /// <summary>
    /// Shows a web page inside the client.
    /// </summary>
    public class ExternalPageViewModel : ViewModelBase, IExternalPageViewModel
    {
        /// <summary>
        /// Set directly by the constructor, so the first value raises no change notification.
        /// </summary>
        private string externalPageURL;

        public ExternalPageViewModel(IUnityContainer container, string externalPageURL) : base(container)
        {
            this.externalPageURL = externalPageURL;
        }

        public string ExternalPageURL
        {
            get { return externalPageURL; }
            set
            {
                externalPageURL = value;
                NotifyPropertyChanged(() => ExternalPageURL);
            }
        }
    }
}
