/*
 * Built by CreateLicense for the TeamLicense type; when valid it satisfies HasValidRSOEELicense.
 */
using ALNEVIO.JaldaVia.Framework.Data.Model;

namespace ALNEVIO.JaldaVia.Framework.Infrastructure.License
{
    public class RSOEETeamLicense : LicenseBase, IRSOEETeamLicense
    {
        public RSOEETeamLicense(IRSProxyItem item, bool isValid) : base(item, isValid)
        {
        }
    }
}
