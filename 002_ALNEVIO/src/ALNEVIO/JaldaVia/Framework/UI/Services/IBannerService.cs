/*
 * Adds banner messages with an optional key, button, severity (default Medium), URL and force
 * flag, removes them by key, and registers a BannerViewModel.
 */
using System;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;

namespace ALNEVIO.JaldaVia.Framework.UI.Services
{
    public interface IBannerService
    {
        void AddBannerMessage(string message, string key = "", string buttonContent = "", Action buttonAction = null, BannerMessageSeverity severity = BannerMessageSeverity.Medium, string url = "", bool forceBanner = false);

        void RemoveBannerMessage(string key);

        void RegisterBanner(BannerViewModel banner);
    }
}
