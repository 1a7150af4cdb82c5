/*
 * Code-behind for a timeline user control that loads its XAML and meets ITimeLineView by passing
 * the IView DataContext straight through to the control's own DataContext.
 */
namespace ALNEVIO.JaldaVia.Modules.OfficeTools.View
{
    using System.Windows;
    using System.Windows.Controls;
    using ALNEVIO.JaldaVia.Framework.UI.ViewModel;

    public partial class TimeLineView : UserControl, ITimeLineView
    {
        public TimeLineView()
        {
            // Loads the XAML markup, so the child elements it declares exist once construction
            // ends.
            this.InitializeComponent();
        }
        object ALNEVIO.JaldaVia.Framework.UI.View.IView.DataContext
        {
            get
            {
                return base.DataContext;
            }
            set
            {
                base.DataContext = value;
            }
        }
    }
}
