/*
 * A licence's name and the IDs of the product features it enables.
 */
using System;
using System.Collections.Generic;

namespace ALNEVIO.JaldaVia.Framework.Infrastructure.License
{
    public interface ILicenseBase
    {
        string Name { get; }

        IEnumerable<Guid> EnablesProductFeatures { get; }
    }
}
