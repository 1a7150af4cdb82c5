/*
 * Code-behind for an installation user control: construction loads the XAML tree, and the explicit
 * IView.DataContext property reads and writes the control's own DataContext.
 */
using ALNEVIO.JaldaVia.Framework.UI.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;

namespace ALNEVIO.JaldaVia.Framework.UI.View
{
    public partial class MyInstallationView : UserControl, IMyInstallationView
    {
        public MyInstallationView()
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
