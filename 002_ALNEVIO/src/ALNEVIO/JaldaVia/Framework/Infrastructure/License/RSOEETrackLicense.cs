/*
 * Built by CreateLicense for the TrackLicense type; when valid it makes HasValidRSOEELicense true.
 */
using ALNEVIO.JaldaVia.Framework.Data.Model;

namespace ALNEVIO.JaldaVia.Framework.Infrastructure.License
{
    public class RSOEETrackLicense : LicenseBase, IRSOEETrackLicense
    {
        public RSOEETrackLicense(IRSProxyItem item, bool isValid) : base(item, isValid)
        {
        }
    }
}
