using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;
using ALNEVIO.JaldaVia.Framework.UI.View;
using ALNEVIO.JaldaVia.Modules.OfficeTools.UI.ViewModel;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.UI.View
{
    public partial class GridPageView : UserControl, IGridPageView, IViewWithThumbnail
    {
        public GridPageView()
        {
            this.InitializeComponent();
            DataContextChanged += (s, e) => ShowColumns(grid, (DataContext as GridViewModel)?.Columns);
        }

        /// <summary>
        /// Gives the grid one text column per field name; items are read by field name, so model
        /// items show their fields.
        /// </summary>
        public static void ShowColumns(DataGrid grid, IEnumerable<string> columns)
        {
            grid.Columns.Clear();
            if (columns == null) return;
            foreach (var column in columns)
            {
                grid.Columns.Add(new DataGridTextColumn() { Header = column, Binding = new Binding(column) });
            }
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
