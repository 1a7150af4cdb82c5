/*
 * Code-behind for a custom page user control that loads its XAML and maps IView.DataContext onto
 * the control's DataContext.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ALNEVIO.JaldaVia.Framework.UI.View
{
    public partial class CustomPageView : UserControl, ICustomPageView
    {
        public CustomPageView()
        {
            // Any exception thrown while loading the XAML is caught and dropped, so the
            // constructor always returns even if the visual tree is incomplete.
            try {
                this.InitializeComponent ();
            }
            catch (Exception) {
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
