using ALNEVIO.JaldaVia.Modules.OfficeTools.Helpers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using ActiproSoftware.Text;
using ActiproSoftware.Text.Implementation;
using ActiproSoftware.Text.Languages.Python;
using ActiproSoftware.Text.Languages.Python.Implementation;
using ActiproSoftware.Text.Languages.Python.Reflection;
using ActiproSoftware.Text.Languages.Python.Reflection.Implementation;
using ActiproSoftware.Text.Parsing;
using Telerik.Windows.Controls;

namespace ALNEVIO.JaldaVia.Framework.UI.View
{
    public partial class InteractiveConsoleView : UserControl, IInteractiveConsoleView
    {
        public InteractiveConsoleView()
        {
            this.InitializeComponent();
        }

        #region IView Members

        /// <summary>
        /// The console's view model reaches its XAML through this explicit member, which reads and
        /// writes the control's own DataContext. Setting it through IView therefore rebinds
        /// everything declared in the markup.
        /// </summary>
        object IView.DataContext
        {
            get { return base.DataContext; }
            set { base.DataContext = value; }
        }

        #endregion
    }
}
