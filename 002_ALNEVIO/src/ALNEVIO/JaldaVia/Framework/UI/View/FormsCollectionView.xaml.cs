/*
 * Code-behind for a forms collection user control: the constructor loads the XAML tree, and
 * IView.DataContext reads and writes the underlying control's DataContext, so any binding follows
 * it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;

namespace ALNEVIO.JaldaVia.Framework.UI.View
{
    public partial class FormsCollectionView : UserControl, IFormsCollectionView
    {
        public FormsCollectionView()
        {
            InitializeComponent();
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
