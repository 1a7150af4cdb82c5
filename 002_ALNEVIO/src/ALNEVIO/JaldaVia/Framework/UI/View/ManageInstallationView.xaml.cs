/*
 * Code-behind for a user control that loads its markup and routes IView.DataContext to the
 * control's own DataContext.
 */
using System.Windows.Controls;

namespace ALNEVIO.JaldaVia.Framework.UI.View
{
    public partial class ManageInstallationView : UserControl, IManageInstallationsView
    {
        public ManageInstallationView()
        {
            InitializeComponent();
        }

        #region Implementation of IView

       object IView.DataContext
        {
            get { return DataContext; }
            set { DataContext = value; }
        }

        #endregion
    }
}
