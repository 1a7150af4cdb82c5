/*
 * Code-behind for the edit view; it loads the XAML content and carries a title for thumbnail
 * pages.
 */
using System.Windows.Controls;
using ALNEVIO.JaldaVia.Framework.UI.View;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.UI.View
{
    public partial class EditView : UserControl, IEditView, IViewWithThumbnail
    {
        public EditView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The title a thumbnail page shows above this view.
        /// </summary>
        public string ThumbnailTitle { get; set; }

        #region IView Members

        /// <summary>
        /// Explicit IView implementation, so framework code that sets the data context reaches the
        /// control's own DataContext.
        /// </summary>
        object IView.DataContext
        {
            get { return base.DataContext; }
            set { base.DataContext = value; }
        }

        #endregion
    }
}
