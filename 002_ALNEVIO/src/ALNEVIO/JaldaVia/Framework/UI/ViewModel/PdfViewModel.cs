/*
 * Holds the address of a PDF for a view to bind to; the constructor sets it without notification,
 * and later changes through URL raise a GUI property-changed notification.
 */
using Microsoft.Practices.Unity;
using ALNEVIO.JaldaVia.Framework.UI.Model;

namespace ALNEVIO.JaldaVia.Framework.UI.ViewModel
{
    public class PdfViewModel : ViewModelBase
    {
        #region Private

        string _URL = "";

        #endregion

        #region Constructor

        public PdfViewModel(IUnityContainer container, string url)
        : base(container)
        {
            _URL = url;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The URL (PDF)
        /// </summary>
        public string URL
        {
            get
            {
                return _URL;
            }
            set
            {
                // Equal values are skipped, so assigning the same address raises no notification.
                if (_URL != value)
                {
                    _URL = value;
                    NotifyPropertyChangedGUI(() => URL);
                }
            }
        }

        #endregion
    }
}
