using System.Collections.ObjectModel;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;

namespace ALNEVIO.JaldaVia.Framework.UI.Controls
{
    /// <summary>
    /// A menu's child pages side by side, each showing its own view under its thumbnail title.
    /// </summary>
    public class ThumbnailViewModel : ViewModelBase, IThumbnailViewModel
    {
        public ThumbnailViewModel(IUnityContainer container, ObservableCollection<IViewModelBase> viewItems) : base(container)
        {
            ViewItems = viewItems;
        }

        public ObservableCollection<IViewModelBase> ViewItems { get; }

        /// <summary>
        /// The pages wake and sleep with this one.
        /// </summary>
        protected override void WakingUp()
        {
            foreach (var item in ViewItems)
            {
                item.Wakeup();
            }
        }

        protected override void GoingToSleep()
        {
            foreach (var item in ViewItems)
            {
                item.Sleep();
            }
        }

        protected override void Dispose(bool disposing)
        {
            foreach (var item in ViewItems)
            {
                item.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
