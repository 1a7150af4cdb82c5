/*
 * Carries no data; LicenseHandler.Load sends it after re-reading the licences.
 */
namespace ALNEVIO.JaldaVia.Framework.Infrastructure.License
{
    public class LicenseLoadedMessage
    {
    }
}
