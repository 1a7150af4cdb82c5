/*
 * Code-behind for an out-of-browser message control that loads its XAML and exposes its
 * DataContext through IView.
 */
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ALNEVIO.JaldaVia.Framework.UI.View
{
    public partial class OutOfBrowserMessageView : UserControl, IOutOfBrowserMessageView
    {
        public OutOfBrowserMessageView()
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
