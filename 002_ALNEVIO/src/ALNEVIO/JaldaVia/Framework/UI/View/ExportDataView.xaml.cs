/*
 * WPF user control whose explicit IView.DataContext reads and writes the control's own
 * DataContext, so both names give one value.
 */
using System.Windows.Controls;

namespace ALNEVIO.JaldaVia.Framework.UI.View
{
    public partial class ExportDataView : UserControl, IExportDataView
    {
        public ExportDataView()
        {
            this.InitializeComponent();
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
