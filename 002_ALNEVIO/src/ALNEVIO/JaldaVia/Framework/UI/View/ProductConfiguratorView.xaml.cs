/*
 * Code-behind for a product configurator user control that loads its XAML on construction and
 * passes IView.DataContext through to the control's DataContext.
 */
using ALNEVIO.JaldaVia.Framework.UI.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;

namespace ALNEVIO.JaldaVia.Framework.UI.View
{
    public partial class ProductConfiguratorView : UserControl, IProductConfiguratorView
    {
        public ProductConfiguratorView()
        {
            this.InitializeComponent();
        }

        #region IView Members
    
        object IView.DataContext {
            get { return base.DataContext; }
            set { base.DataContext = value; }
        }

        #endregion
    }
}
