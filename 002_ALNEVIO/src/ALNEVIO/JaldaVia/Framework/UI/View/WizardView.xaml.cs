/*
 * Code-behind for a wizard user control that builds its XAML-defined tree on construction and
 * exposes the control's DataContext through the explicit IView property.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;

namespace ALNEVIO.JaldaVia.Framework.UI.View
{
    /// <summary>
    /// Interaction logic for WizardView.xaml
    /// </summary>
    public partial class WizardView : UserControl, IWizardView
    {
        public WizardView()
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
