/*
 * Adds no members; PageRegistrations maps it to CustomPageView in the container.
 */
namespace ALNEVIO.JaldaVia.Framework.UI.View
{
    public interface ICustomPageView : IView
    {
    }
}
