/*
 * Built by CreateLicense for the PulseLicense type; when valid it makes HasValidRSOEELicense true.
 */
using ALNEVIO.JaldaVia.Framework.Data.Model;

namespace ALNEVIO.JaldaVia.Framework.Infrastructure.License
{
    public class RSOEEPulseLicense : LicenseBase, IRSOEEPulseLicense
    {
        public RSOEEPulseLicense(IRSProxyItem item, bool isValid) : base(item, isValid)
        {
        }
    }
}
