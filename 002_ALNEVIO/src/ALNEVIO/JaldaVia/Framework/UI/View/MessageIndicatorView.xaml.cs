/*
 * Code-behind for a message indicator user control that builds its XAML tree and exposes the
 * control's DataContext through the IView interface.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media.Animation;

namespace ALNEVIO.JaldaVia.Framework.UI.View
{
    public partial class MessageIndicatorView : UserControl, IMessageIndicatorView
    {
        public MessageIndicatorView()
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
