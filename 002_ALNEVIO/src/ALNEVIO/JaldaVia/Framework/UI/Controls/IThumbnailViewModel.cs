/*
 * Adds no members to IViewModelBase; ThumbnailViewModel implements it.
 */
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;

namespace ALNEVIO.JaldaVia.Framework.UI.Controls
{
    public interface IThumbnailViewModel : IViewModelBase
    {
    }
}
