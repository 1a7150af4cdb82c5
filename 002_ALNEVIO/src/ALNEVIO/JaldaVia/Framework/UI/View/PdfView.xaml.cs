/*
 * Code-behind for a PDF user control that loads its XAML and routes IView.DataContext to the
 * control's DataContext.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;

namespace ALNEVIO.JaldaVia.Framework.UI.View
{
    public partial class PdfView : UserControl, IPdfView
    {
        public PdfView()
        {
            // Failures while loading the XAML are caught and ignored, so the control is still
            // created even if part of its tree is missing.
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
