using System.Collections.Generic;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.ViewModel.Report
{
    /// <summary>
    /// A report drawn by the page's own XAML (ChildView), which binds to Items.
    /// </summary>
    public class SimpleXamlReportViewModel : ViewModelBase, ISimpleXamlReportViewModel
    {
        private object childView;

        /// <summary>
        /// Without items given (a page with no entity type) the report starts with none.
        /// </summary>
        public SimpleXamlReportViewModel(IUnityContainer container, [OptionalDependency] IList<dynamic> items) : base(container)
        {
            Items = items ?? new List<dynamic>();
        }

        public IList<dynamic> Items { get; }

        public object ChildView
        {
            get { return childView; }
            set
            {
                childView = value;
                NotifyPropertyChanged(() => ChildView);
            }
        }
    }
}
