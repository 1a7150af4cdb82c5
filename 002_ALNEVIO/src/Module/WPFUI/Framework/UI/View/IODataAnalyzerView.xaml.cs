/*
 * Code-behind for a WPF user control typed as IIODataAnalyzerView, whose constructor only builds
 * the control from its XAML markup.
 */
using System.Windows.Controls;
using ALNEVIO.JaldaVia.Framework.UI.View;

namespace Module.WPFUI.Framework.UI.View
{
    /// <summary>
    /// Interaction logic for IODataAnalyzerView.xaml
    /// </summary>
    public partial class IODataAnalyzerView : UserControl, IIODataAnalyzerView
    {
        #region .Ctor

        public IODataAnalyzerView()
        {
            // Loads the compiled XAML and sets up named elements; without this call the control
            // stays empty.
            InitializeComponent();
        }

        #endregion .Ctor
    }
}
