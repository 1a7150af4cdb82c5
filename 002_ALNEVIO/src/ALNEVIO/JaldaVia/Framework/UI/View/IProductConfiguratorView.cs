/*
 * Declares no members of its own; it only extends IView.
 */
namespace ALNEVIO.JaldaVia.Framework.UI.View
{
    public interface IProductConfiguratorView : IView
    {
    }
}
