/*
 * Broadcasts banner messages to registered banner view models: each add or remove call is
 * forwarded, with its arguments unchanged, to every banner in the list, so a banner registered
 * later misses earlier messages.
 */
namespace ALNEVIO.JaldaVia.Framework.UI.Services
{
    using System;
    using System.Collections.Generic;
    using ViewModel;

    public class BannerService : IBannerService
    {
        /// <summary>
        /// Static, so all service instances share one registry and a message sent through any
        /// instance reaches every banner.
        /// </summary>
        private static List<BannerViewModel> bannerViewModels = new List<BannerViewModel>(); 

        public void AddBannerMessage(string message, string key = "", string buttonContent = "", Action buttonAction = null, BannerMessageSeverity severity = BannerMessageSeverity.Medium, string url = "", bool forceBanner = false)
        {
            foreach (var banner in bannerViewModels)
                banner.AddBannerMessage(message, key, buttonContent, buttonAction, severity, url, forceBanner);
        }

        public void RemoveBannerMessage(string key)
        {
            foreach (var banner in bannerViewModels)
                banner.RemoveBannerMessage(key);
        }

        public void RegisterBanner(BannerViewModel banner)
        {
            if (!bannerViewModels.Contains(banner))
                bannerViewModels.Add(banner);
        }
    }
}
