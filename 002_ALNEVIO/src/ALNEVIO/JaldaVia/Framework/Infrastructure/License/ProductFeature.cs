using System;

namespace ALNEVIO.JaldaVia.Framework.Infrastructure.License
{
    /// <summary>
    /// A ProductFeature item of the model; its fields are read from the item at each call, so a
    /// switched feature shows its new state at once.
    /// </summary>
    public class ProductFeature : IProductFeature
    {
        private readonly dynamic item;
        private readonly ProductFeatureHandler handler;

        public ProductFeature(object item, ProductFeatureHandler handler)
        {
            this.item = item;
            this.handler = handler;
        }

        public Guid ID => item.ID;

        public string Name => item.Name;

        public bool IsActive => item.IsActive;

        public bool IsToggable => item.IsToggable;

        public bool IsLicensed => handler.IsLicensed(ID);
    }
}
