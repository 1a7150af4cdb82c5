/*
 * Code-behind for a client status user control that loads its XAML and routes IView.DataContext to
 * the control's own DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace ALNEVIO.JaldaVia.Framework.UI.View
{
    public partial class ClientStatusView : UserControl, IClientStatusView
    {
        public ClientStatusView()
        {
            // Any exception from loading the XAML is swallowed, so construction does not fail here
            // even if the tree is incomplete.
            try {
                this.InitializeComponent();
            }
            catch {
            }
        }

        #region IView Members

        object IView.DataContext
        {
            get { return base.DataContext; }
            set { base.DataContext = value; }
        }

        #endregion
    }
}
