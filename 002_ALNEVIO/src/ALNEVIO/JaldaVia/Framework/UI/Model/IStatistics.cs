/*
 * Exposes runtime counts; the view is refreshed only while NotifyEnabled.
 */
namespace ALNEVIO.JaldaVia.Framework.UI.Model
{
    public interface IStatistics
    {
        object CurrentItem { get; }

        bool NotifyEnabled { get; set; }
    }
}
