/*
 * ProductFeature implements it by reading its model item at each call; IsLicensed asks
 * ProductFeatureHandler.
 */
using System;

namespace ALNEVIO.JaldaVia.Framework.Infrastructure.License
{
    public interface IProductFeature
    {
        Guid ID { get; }

        string Name { get; }

        bool IsActive { get; }

        bool IsToggable { get; }

        bool IsLicensed { get; }
    }
}
