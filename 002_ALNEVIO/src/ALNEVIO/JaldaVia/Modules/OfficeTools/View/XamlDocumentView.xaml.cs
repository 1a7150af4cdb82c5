/*
 * Code-behind for a document user control that loads its XAML and meets IXamlDocumentView. Reads
 * and writes of the IView DataContext pass straight through to the control's own DataContext.
 */
namespace ALNEVIO.JaldaVia.Modules.OfficeTools.View
{
    using Telerik.Windows.Controls;
    using System.Windows;
    using System.Windows.Controls;
    using ALNEVIO.JaldaVia.Framework.UI.ViewModel;

    public partial class XamlDocumentView : UserControl, IXamlDocumentView
    {
        public XamlDocumentView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// This explicit member is reached only through an IView reference.
        /// </summary>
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
