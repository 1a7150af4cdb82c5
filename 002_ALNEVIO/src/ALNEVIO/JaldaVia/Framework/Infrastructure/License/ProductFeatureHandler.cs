using System;
using System.Collections.Generic;
using System.Linq;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using DataRepositoryShared;

namespace ALNEVIO.JaldaVia.Framework.Infrastructure.License
{
    /// <summary>
    /// The product features of the model and the elements that belong to them: items whose type
    /// has a Features field, which lists the features the item belongs to.
    /// </summary>
    public class ProductFeatureHandler : IProductFeatureHandler
    {
        private readonly IEnvironment environment;
        private List<IProductFeature> features = new List<IProductFeature>();

        public ProductFeatureHandler(IEnvironment environment)
        {
            this.environment = environment;
        }

        /// <summary>
        /// The licence type whose features to preview; Guid.Empty for none. A preview only narrows
        /// the licensed features to those that type enables; it licenses nothing by itself.
        /// </summary>
        public Guid FeaturePreviewTest { get; set; }

        /// <summary>
        /// The features as of the last RefreshCaches.
        /// </summary>
        public IEnumerable<IProductFeature> GetAllFeatures()
        {
            return features;
        }

        public void RefreshCaches()
        {
            features = environment.Model.GetItems(RSEntityTypes.ProductFeature, true)
                .Select(x => (IProductFeature)new ProductFeature(x, this))
                .ToList();
        }

        /// <summary>
        /// Enabled by a valid licence, of the previewed type when one is set.
        /// </summary>
        public bool IsLicensed(Guid featureID)
        {
            return environment.LicenseHandler.AllLicenses.OfType<LicenseBase>()
                .Any(x => x.IsValid
                    && (FeaturePreviewTest == Guid.Empty || x.LicenseType == FeaturePreviewTest)
                    && x.EnablesProductFeatures.Contains(featureID));
        }

        public IEnumerable<IRSProxyItem> GetAllElements()
        {
            var model = environment.Model;
            return model.GetItems(RSEntityTypes.RSEntityDefinition, true)
                .Cast<IRSProxyItem>()
                .Where(definition => definition.FieldDefinitions.Any(field => field.Caption == "Features"))
                .SelectMany(definition => model.GetItems(definition.ID, true))
                .Cast<IRSProxyItem>()
                .Distinct()
                .ToList();
        }

        public IEnumerable<IRSProxyItem> GetAllElements(IProductFeature feature)
        {
            return GetAllElements().Where(x => Features(x).Any(f => f.ID == feature.ID)).ToList();
        }

        public void AddElementToFeature(IProductFeature feature, IRSProxyItem element)
        {
            if (Features(element).Any(f => f.ID == feature.ID))
                return;
            ((dynamic)element).Features.Add(environment.Model.GetItem(feature.ID));
            environment.Model.Save(element);
        }

        public void RemoveElementFromFeature(IProductFeature feature, IRSProxyItem element)
        {
            var references = ((dynamic)element).Features;
            foreach (var f in Features(element).Where(f => f.ID == feature.ID).ToList())
                references.Remove(f);
            environment.Model.Save(element);
        }

        /// <summary>
        /// Switches the feature on or off and saves it.
        /// </summary>
        public void SetFeatureState(IProductFeature feature)
        {
            dynamic item = environment.Model.GetItem(feature.ID);
            item.IsActive = !item.IsActive;
            environment.Model.Save(item);
        }

        private static IEnumerable<IRSProxyItem> Features(IRSProxyItem element)
        {
            return ((IEnumerable<object>)((dynamic)element).Features).Cast<IRSProxyItem>();
        }
    }
}
