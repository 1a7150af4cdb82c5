/*
 * Code-behind for the grid report view. Whenever a GridReportViewModel becomes the data context,
 * it builds the grid's columns from that view model. It rebuilds them again each time the view
 * model reports a changed Columns property.
 */
using System.Windows.Controls;
using ALNEVIO.JaldaVia.Framework.UI.View;
using ALNEVIO.JaldaVia.Modules.OfficeTools.UI.View;
using ALNEVIO.JaldaVia.Modules.OfficeTools.ViewModel.Report;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.View
{
    public partial class GridReportView : UserControl, IGridReportView, IViewWithThumbnail
    {
        public GridReportView()
        {
            this.InitializeComponent();
            // The report's columns change with its rows (a new external source).
            DataContextChanged += (s, e) =>
            {
                var viewModel = DataContext as GridReportViewModel;
                // Any other data context, including null, leaves the existing columns as they
                // were.
                if (viewModel == null) return;
                GridPageView.ShowColumns(grid, viewModel.Columns);
                viewModel.PropertyChanged += (sender, args) =>
                {
                    // Only a Columns notification rebuilds the columns; other property changes
                    // leave them alone.
                    if (args.PropertyName == "Columns") GridPageView.ShowColumns(grid, viewModel.Columns);
                };
            };
        }

        /// <summary>
        /// The title a thumbnail page shows above this view.
        /// </summary>
        public string ThumbnailTitle { get; set; }

        #region IView Members

        object IView.DataContext
        {
            get { return base.DataContext; }
            set { base.DataContext = value; }
        }

        #endregion
    }
}
