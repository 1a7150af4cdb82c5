using System;
using ALNEVIO.JaldaVia.Framework.Data.Model;

namespace ALNEVIO.JaldaVia.Framework.Infrastructure.License
{
    public class RSEnergyLicense : LicenseBase, IRSEnergyLicense
    {
        public RSEnergyLicense(IRSProxyItem item, bool isValid) : base(item, isValid)
        {
            DataHistoryDays = Convert.ToInt32(((dynamic)item).DataHistoryDays);
        }

        /// <summary>
        /// How many days back the energy screens may show.
        /// </summary>
        public int DataHistoryDays { get; }
    }
}
