/*
 * Code-behind for a WPF user control typed as IPowerAnalyzerView, whose constructor only builds
 * the control from its XAML markup.
 */
using ALNEVIO.JaldaVia.Framework.UI.View;
using System.Windows.Controls;

namespace Module.WPFUI.Framework.UI.View
{
    /// <summary>
    /// Interaction logic for PowerAnalyzerView.xaml
    /// </summary>
    public partial class PowerAnalyzerView : UserControl, IPowerAnalyzerView
    {
        #region .Ctor

        public PowerAnalyzerView()
        {
            // Builds the visual tree from the XAML, so nothing in it exists before this call
            // returns.
            InitializeComponent();
        }

        #endregion .Ctor
    }
}
