/*
 * Adds no members; PageRegistrations maps it to MessageViewModel and MessageView.
 */
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.UI.Messages
{
    public interface IMessageViewModel : IViewModelBase
    {
    }
}
