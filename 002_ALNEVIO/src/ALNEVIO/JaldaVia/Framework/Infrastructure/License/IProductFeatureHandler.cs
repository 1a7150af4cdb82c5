/*
 * ProductFeatureHandler implements it: GetAllFeatures returns the list RefreshCaches rebuilds,
 * elements are items whose type has a Features field, and adding, removing or toggling saves the
 * item.
 */
using System.Collections.Generic;
using ALNEVIO.JaldaVia.Framework.Data.Model;

namespace ALNEVIO.JaldaVia.Framework.Infrastructure.License
{
    public interface IProductFeatureHandler
    {
        IEnumerable<IProductFeature> GetAllFeatures();

        IEnumerable<IRSProxyItem> GetAllElements();

        IEnumerable<IRSProxyItem> GetAllElements(IProductFeature feature);

        void SetFeatureState(IProductFeature feature);

        void AddElementToFeature(IProductFeature feature, IRSProxyItem element);

        void RemoveElementFromFeature(IProductFeature feature, IRSProxyItem element);

        void RefreshCaches();
    }
}
