/*
 * Picks the WPF data template for each license and product feature item by looking up keyed
 * resources in the container element's resource scope. LicenseTemplateSelector matches the item
 * against a fixed sequence of license interfaces and falls back to a default template.
 * ProductFeatureTemplateSelector chooses by the feature's IsActive and IsToggable flags. Both
 * return null when the container is not a FrameworkElement or the item is not of the expected
 * type.
 */
using System.Windows;
using System.Windows.Controls;
using ALNEVIO.JaldaVia.Framework.Infrastructure.License;

namespace ALNEVIO.JaldaVia.Framework.UI.ViewModel
{
    public class LicenseTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (container is FrameworkElement element && item is ILicenseBase license)
            {
                // The checks run in this order, so a license implementing several of these
                // interfaces gets the template of the first one that matches. FindResource
                // searches upward from the element and throws if the key is not found. The as cast
                // yields null for a resource that is not a DataTemplate.
                if (license is IRSOEETeamLicense)
                    return element.FindResource("RSOEETeamLicenseTemplate") as DataTemplate;
                if (license is IRSOEETrackLicense)
                    return element.FindResource("RSOEETrackLicenseTemplate") as DataTemplate;
                if (license is IRSOEEPulseLicense)
                    return element.FindResource("RSOEEPulseLicenseTemplate") as DataTemplate;
                if (license is IRSActLicense)
                    return element.FindResource("RSACTLicenseTemplate") as DataTemplate;
                if (license is IRSWebLicense)
                    return element.FindResource("RSWebLicenseTemplate") as DataTemplate;
                if (license is IRSEnergyLicense)
                    return element.FindResource("RSEnergyLicenseTemplate") as DataTemplate;
                if (license is IRSAndonLicense)
                    return element.FindResource("RSAndonLicenseTemplate") as DataTemplate;
                if (license is IRSWoodEditionLicense)
                    return element.FindResource("RSWoodEditionLicenseTemplate") as DataTemplate;
                if (license is IRSCMMSLicense)
                    return element.FindResource("RSCMMSLicenseTemplate") as DataTemplate;
                if (license is IRSMonitorIntegrationLicense)
                    return element.FindResource("RSMonitorIntegrationLicenseTemplate") as DataTemplate;
                if (license is IRSStandardSupportLicense)
                    return element.FindResource("RSStandardSupportLicenseTemplate") as DataTemplate;
                if (license is IRSCustomLicense)
                    return element.FindResource("RSCustomLicenseTemplate") as DataTemplate;
                // Any other ILicenseBase implementation lands here, so every license that passes
                // the type check gets a template lookup.
                return element.FindResource("DefaultLicenseTemplate") as DataTemplate;
                }
            return null;
        }
    }
    public class ProductFeatureTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (container is FrameworkElement element && item != null && item is IProductFeature)
            {
                var feature = item as IProductFeature;
                // Three of the four flag combinations map to a template. For example, IsActive
                // false with IsToggable false matches none of these checks and falls through to
                // return null.
                if (feature.IsActive && feature.IsToggable)
                    return element.FindResource("ActiveLicensedFeatureTemplate") as DataTemplate;
                if (!feature.IsActive && feature.IsToggable)
                    return element.FindResource("LicensedFeatureTemplate") as DataTemplate;
                if (feature.IsActive && !feature.IsToggable)
                    return element.FindResource("UnlicensedFeatureTemplate") as DataTemplate;
            }
            return null;
        }
    }
}
