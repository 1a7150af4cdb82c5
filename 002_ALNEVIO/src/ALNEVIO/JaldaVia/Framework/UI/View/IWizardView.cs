/*
 * Adds nothing to IView; it only names this kind of view.
 */
namespace ALNEVIO.JaldaVia.Framework.UI.View
{
    public interface IWizardView : IView
    {
    }
}
