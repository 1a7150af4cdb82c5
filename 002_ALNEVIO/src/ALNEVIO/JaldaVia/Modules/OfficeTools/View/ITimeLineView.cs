/*
 * Empty view contract for the timeline view, adding nothing to IView.
 */
using ALNEVIO.JaldaVia.Framework.UI.View;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.View
{
    public interface ITimeLineView : IView
    {
    }
}
