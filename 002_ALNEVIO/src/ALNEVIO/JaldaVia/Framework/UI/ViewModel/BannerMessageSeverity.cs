/*
 * Three levels; Medium is the default severity in IBannerService.AddBannerMessage.
 */
namespace ALNEVIO.JaldaVia.Framework.UI.ViewModel
{
    public enum BannerMessageSeverity
    {
        Mild,
        Medium,
        Severe
    }
}
