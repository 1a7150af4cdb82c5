/*
 * Code-behind for a Python editor user control that loads its XAML and maps IView.DataContext onto
 * the control's own DataContext.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace ALNEVIO.JaldaVia.Framework.UI.View
{
    public partial class PythonEditorView : UserControl, IPythonEditorView
    {
        public PythonEditorView()
        {
            // Exceptions from loading the XAML are swallowed, so the constructor completes even if
            // the tree is incomplete.
            try {
                this.InitializeComponent();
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
