using System.Collections.Generic;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.ViewModel.Report
{
    public interface IGridReportViewModel : IViewModelBase
    {
        /// <summary>
        /// Each filter is returned untyped. GridReportViewModel returns its one external source
        /// filter.
        /// </summary>
        IEnumerable<dynamic> GetFilters();
    }
}
