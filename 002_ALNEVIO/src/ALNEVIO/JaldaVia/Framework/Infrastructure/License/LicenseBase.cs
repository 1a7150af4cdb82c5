using System;
using System.Collections.Generic;
using System.Linq;
using ALNEVIO.JaldaVia.Framework.Data.Model;

namespace ALNEVIO.JaldaVia.Framework.Infrastructure.License
{
    /// <summary>
    /// A licence of the installation, read from a licence item of the model. It enables its
    /// product features only when it is valid.
    /// </summary>
    public class LicenseBase : ILicenseBase
    {
        public LicenseBase(IRSProxyItem item, bool isValid)
        {
            Name = item.Caption;
            LicenseType = Guid.Parse(((dynamic)item).LicenseType.ToString());
            EnablesProductFeatures = ((IEnumerable<object>)((dynamic)item).EnablesProductFeatures).Cast<IRSProxyItem>().Select(x => x.ID).ToList();
            IsValid = isValid;
        }

        public string Name { get; }

        public Guid LicenseType { get; }

        public IEnumerable<Guid> EnablesProductFeatures { get; }

        public bool IsValid { get; }
    }
}
