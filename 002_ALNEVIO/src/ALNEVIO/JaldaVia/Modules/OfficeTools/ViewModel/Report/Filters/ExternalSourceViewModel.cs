using System.Collections.Generic;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.Model;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.ViewModel.Report.Filters
{
    /// <summary>
    /// A report filter whose rows come from outside the report: setting Source makes the report
    /// show its payloads.
    /// </summary>
    public class ExternalSourceViewModel : PropertyChangedBase, IExternalSourceViewModel
    {
        private List<ReportDataItem> source;

        public List<ReportDataItem> Source
        {
            get { return source; }
            set
            {
                source = value;
                NotifyPropertyChanged(() => Source);
            }
        }
    }
}
