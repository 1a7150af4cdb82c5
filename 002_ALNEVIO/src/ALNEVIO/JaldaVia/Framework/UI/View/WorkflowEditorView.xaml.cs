/*
 * WPF user control that PageRegistrations pairs with WorkflowEditorViewModel and maps to
 * IWorkflowEditorView; IView.DataContext forwards to the control's DataContext, and ThumbnailTitle
 * is a stored string with no change notice.
 */
using System.Windows.Controls;

namespace ALNEVIO.JaldaVia.Framework.UI.View
{
    public partial class WorkflowEditorView : UserControl, IWorkflowEditorView, IViewWithThumbnail
    {
        public WorkflowEditorView()
        {
            this.InitializeComponent();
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
