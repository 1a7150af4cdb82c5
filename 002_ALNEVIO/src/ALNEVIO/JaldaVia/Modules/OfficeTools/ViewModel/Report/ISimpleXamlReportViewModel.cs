using ALNEVIO.JaldaVia.Framework.UI.ViewModel;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.ViewModel.Report
{
    public interface ISimpleXamlReportViewModel : IViewModelBase
    {
        /// <summary>
        /// Set-only, so a caller can hand a view in but cannot read it back here.
        /// </summary>
        object ChildView { set; }
    }
}
