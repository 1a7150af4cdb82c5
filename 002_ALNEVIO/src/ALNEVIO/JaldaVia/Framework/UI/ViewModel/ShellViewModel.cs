using Microsoft.Practices.Unity;
using System.Windows;

namespace ALNEVIO.JaldaVia.Framework.UI.ViewModel
{
    public class ShellViewModel : Window
    {
        #region Constructor

        public ShellViewModel(IUnityContainer container)
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        #endregion
    }
}
