/*
 * Empty view contract for the parts manager view, adding nothing to IView.
 */
using ALNEVIO.JaldaVia.Framework.UI.View;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.UI.View
{
    public interface IPartsManagerView : IView
    {
    }
}
