/*
 * Code-behind for a restart message user control: the constructor loads the XAML tree, and
 * IView.DataContext reads and writes the control's own DataContext, so bindings see the same
 * object.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;

using System.Windows.Threading;

namespace ALNEVIO.JaldaVia.Framework.UI.View
{
    public partial class RestartMessageView : UserControl, IRestartMessageView
    {
        public RestartMessageView()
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
