/*
 * Built by LicenseHandler.CreateLicense when an item's LicenseType equals CustomLicense;
 * CustomLicenses returns these.
 */
using ALNEVIO.JaldaVia.Framework.Data.Model;

namespace ALNEVIO.JaldaVia.Framework.Infrastructure.License
{
    public class RSCustomLicense : LicenseBase, IRSCustomLicense
    {
        public RSCustomLicense(IRSProxyItem item, bool isValid) : base(item, isValid)
        {
        }
    }
}
