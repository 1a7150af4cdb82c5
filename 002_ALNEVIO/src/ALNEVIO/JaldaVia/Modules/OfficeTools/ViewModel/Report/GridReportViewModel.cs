/*
 * Builds a report grid's rows and columns, either from the external source filter or from the
 * model's items of the report view's entity type. The constructor wires both the filter's change
 * event and the Refresh command to LoadRows, then calls LoadRows once, so Rows and Columns are
 * filled as soon as the object exists. LoadRows sets Columns before Rows, so a listener that
 * rebuilds columns on that notification has them ready when the new rows arrive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using ALNEVIO.JaldaVia.Modules.OfficeTools.UI.ViewModel;
using ALNEVIO.JaldaVia.Modules.OfficeTools.ViewModel.Report.Filters;
using GalaSoft.MvvmLight.Command;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.ViewModel.Report
{
    /// <summary>
    /// A report view shown as a grid: its rows are the items of the report view's entity type,
    /// or, once the external source filter has a source, that source's payloads.
    /// </summary>
    public class GridReportViewModel : ViewModelBase, IGridReportViewModel
    {
        private readonly IEnvironment environment;
        /// <summary>
        /// This is the report's only filter, created here and handed out through GetFilters; any
        /// property change on it reloads the rows.
        /// </summary>
        private readonly ExternalSourceViewModel externalSource = new ExternalSourceViewModel();
        private List<object> rows;
        private List<string> columns;

        public GridReportViewModel(IUnityContainer container, IEnvironment environment, IRSProxyItem reportViewItem, bool useToolBar, object parameters, PageMenuItem page) : base(container)
        {
            this.environment = environment;
            ReportViewItem = reportViewItem;
            UseToolBar = useToolBar;
            // A null or empty page title falls back to the report view item's own caption.
            Caption = string.IsNullOrEmpty(page.Title) ? reportViewItem.Caption : page.Title;
            // Parameters of any other type are ignored, and Parameters is left unset.
            if (parameters is Dictionary<string, object>)
            {
                Parameters = (Dictionary<string, object>)parameters;
            }
            externalSource.PropertyChanged += (s, e) => LoadRows();
            Refresh = new RelayCommand(LoadRows);
            LoadRows();
        }

        public IRSProxyItem ReportViewItem { get; }

        /// <summary>
        /// Whether the report's tool bar (refresh) is shown.
        /// </summary>
        public bool UseToolBar { get; }

        public List<object> Rows
        {
            get { return rows; }
            private set
            {
                rows = value;
                NotifyPropertyChanged(() => Rows);
            }
        }

        /// <summary>
        /// The field (or property) names of the rows, shown as columns.
        /// </summary>
        public List<string> Columns
        {
            get { return columns; }
            private set
            {
                columns = value;
                NotifyPropertyChanged(() => Columns);
            }
        }

        public RelayCommand Refresh { get; }

        public IEnumerable<dynamic> GetFilters()
        {
            return new List<dynamic>() { externalSource };
        }

        private void LoadRows()
        {
            // The report view item is read dynamically. A null EntityType with no external source
            // yields an empty grid.
            dynamic entityType = ((dynamic)ReportViewItem).EntityType;
            List<object> newRows;
            // A set external source takes precedence over the entity type, even when its list is
            // empty.
            if (externalSource.Source != null)
            {
                newRows = externalSource.Source.Select(x => x.Payload).ToList();
            }
            else if (entityType != null)
            {
                newRows = ((IEnumerable<object>)environment.Model.GetItems((Guid)entityType.ID, true)).ToList();
            }
            else
            {
                newRows = new List<object>();
            }

            // Columns are derived from the first row only. A model item gives its entity type's
            // field captions with Caption first, any other object gives its public property names,
            // and no rows gives no columns.
            var first = newRows.FirstOrDefault();
            if (first is IRSProxyItem)
            {
                Columns = GridViewModel.ColumnsOf(environment.Model, (first as IRSProxyItem).EntityTypeID);
            }
            else
            {
                Columns = first == null ? new List<string>() : first.GetType().GetProperties().Select(x => x.Name).ToList();
            }
            Rows = newRows;
        }
    }
}
