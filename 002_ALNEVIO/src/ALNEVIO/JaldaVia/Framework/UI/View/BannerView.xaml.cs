/*
 * Code-behind for a banner user control: it builds its XAML-defined tree on construction and
 * passes the IView data context straight through to the control's own DataContext.
 */
using ALNEVIO.JaldaVia.Framework.UI.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;

namespace ALNEVIO.JaldaVia.Framework.UI.View
{
    public partial class BannerView : UserControl, IBannerView
    {
        public BannerView()
        {
            this.InitializeComponent();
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
