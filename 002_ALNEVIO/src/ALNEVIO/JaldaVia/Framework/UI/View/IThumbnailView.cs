/*
 * Adds no members; PageRegistrations maps it to ThumbnailView in the container.
 */
namespace ALNEVIO.JaldaVia.Framework.UI.View
{
    public interface IThumbnailView : IView
    {
    }
}
