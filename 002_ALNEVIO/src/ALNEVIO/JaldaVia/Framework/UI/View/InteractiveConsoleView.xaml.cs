/*
 * Code-behind for an interactive console view that loads its XAML and forwards IView.DataContext
 * to the control's DataContext. Its result-grid handler runs whenever a grid's data context
 * changes, passing that grid and the new GridDataContainer's columns to GridPageView.ShowColumns
 * so the visible columns track the bound results.
 */
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using ALNEVIO.JaldaVia.Modules.OfficeTools.Helpers;
using ALNEVIO.JaldaVia.Modules.OfficeTools.UI.View;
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

        /// <summary>
        /// A result grid shows the fields of its items' entity type, as a grid page does.
        /// </summary>
        private void ResultGrid_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The direct cast throws if the sender is not a DataGrid; when the new value is null
            // or not a GridDataContainer, the null-conditional passes null as the columns.
            GridPageView.ShowColumns((DataGrid)sender, (e.NewValue as GridDataContainer)?.Columns);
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
