using System;
using System.Collections.Generic;
using System.Linq;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using DataRepositoryShared;

namespace ALNEVIO.JaldaVia.Framework.Infrastructure.License
{
    /// <summary>
    /// Loads the installation's licences from the licence items of the model. A licence is valid
    /// only under a licence key that validates, and no key scheme exists here: every key is
    /// refused, so the installation has no valid licence and enables no feature through one.
    /// </summary>
    public class LicenseHandler : ILicenseHandler
    {
        public static readonly Guid TrackLicense = new Guid("4d8da7d1-f422-4ab4-9178-b378b9fabb8e");
        public static readonly Guid PulseLicense = new Guid("1fa7583e-0ff2-428e-ae71-57f5fbf79fc5");
        public static readonly Guid TeamLicense = new Guid("b1d4197d-0d96-4f91-8183-8529d2787c8c");
        public static readonly Guid EnergyLicense = new Guid("6b8f0d3a-4c21-4e97-b5a6-d2e17c9f0843");
        public static readonly Guid CustomLicense = new Guid("e41a7c96-0b3d-4f85-a2c7-58d9f6e1b30a");

        private readonly IEnvironment environment;
        private readonly IMessenger messenger;
        private List<LicenseBase> licenses = new List<LicenseBase>();

        public LicenseHandler(IEnvironment environment, IMessenger messenger)
        {
            this.environment = environment;
            this.messenger = messenger;
        }

        public IEnumerable<ILicenseBase> AllLicenses => licenses;

        public IEnumerable<ILicenseBase> CustomLicenses => licenses.OfType<RSCustomLicense>();

        private IEnumerable<LicenseBase> ValidLicenses => licenses.Where(x => x.IsValid);

        public bool HasValidRSOEELicense => ValidLicenses.Any(x => x is IRSOEETeamLicense || x is IRSOEETrackLicense || x is IRSOEEPulseLicense);

        /// <summary>
        /// The valid energy licence, null when there is none.
        /// </summary>
        public IRSEnergyLicense RSEnergyLicense => ValidLicenses.OfType<IRSEnergyLicense>().FirstOrDefault();

        /// <summary>
        /// No key scheme exists, so no key is valid.
        /// </summary>
        public bool ValidateLicenseKey(string key)
        {
            return false;
        }

        /// <summary>
        /// Reads the licences again, valid only if the installation's key validates, and tells the
        /// listeners through LicenseLoadedMessage.
        /// </summary>
        public void Load()
        {
            dynamic installation = environment.Installation;
            bool valid = installation != null && ValidateLicenseKey(installation.LicenseKey?.ToString());

            licenses = environment.Model.GetItems(RSEntityTypes.RSLicense, true)
                .Select(x => CreateLicense(x, valid))
                .Cast<LicenseBase>()
                .ToList();
            messenger.Send(new LicenseLoadedMessage());
        }

        private static LicenseBase CreateLicense(IRSProxyItem item, bool valid)
        {
            Guid type = Guid.Parse(((dynamic)item).LicenseType.ToString());
            if (type == TeamLicense)
                return new RSOEETeamLicense(item, valid);
            if (type == TrackLicense)
                return new RSOEETrackLicense(item, valid);
            if (type == PulseLicense)
                return new RSOEEPulseLicense(item, valid);
            if (type == EnergyLicense)
                return new RSEnergyLicense(item, valid);
            if (type == CustomLicense)
                return new RSCustomLicense(item, valid);
            return new LicenseBase(item, valid);
        }
    }
}
