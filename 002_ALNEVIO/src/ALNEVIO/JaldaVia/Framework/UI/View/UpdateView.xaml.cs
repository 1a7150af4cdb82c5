/*
 * Code-behind for an update view that loads its XAML, hands clicked hyperlink targets to the
 * operating system, and forwards IView.DataContext to the control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Diagnostics;

namespace ALNEVIO.JaldaVia.Framework.UI.View
{
    public partial class UpdateView : UserControl, IUpdateView
    {
        public UpdateView()
        {
            this.InitializeComponent();
        }

        void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // The sender must be a Hyperlink with a NavigateUri, because the as-cast result is
            // dereferenced without a null check.
            Hyperlink hyperlink = sender as Hyperlink;
            //NavigateUri defined in XAML is passed as the file name 
            Process.Start(hyperlink.NavigateUri.ToString());
        }
    
        #region IView Members
    
        object IView.DataContext {
            get { return base.DataContext; }
            set { base.DataContext = value; }
        }

        #endregion
    }
}
