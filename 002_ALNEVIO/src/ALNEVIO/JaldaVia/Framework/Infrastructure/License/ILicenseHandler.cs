/*
 * LicenseHandler implements it: Load rebuilds AllLicenses from the model, while the OEE check and
 * the energy licence consider only valid licences.
 */
using System.Collections.Generic;

namespace ALNEVIO.JaldaVia.Framework.Infrastructure.License
{
    public interface ILicenseHandler
    {
        IEnumerable<ILicenseBase> AllLicenses { get; }

        IEnumerable<ILicenseBase> CustomLicenses { get; }

        bool ValidateLicenseKey(string key);

        void Load();

        bool HasValidRSOEELicense { get; }

        IRSEnergyLicense RSEnergyLicense { get; }
    }
}
