/*
 * Implemented by RSEnergyLicense; LicenseHandler exposes the first valid one through
 * RSEnergyLicense.
 */
namespace ALNEVIO.JaldaVia.Framework.Infrastructure.License
{
    public interface IRSEnergyLicense
    {
        int DataHistoryDays { get; }
    }
}
