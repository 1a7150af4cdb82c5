using ALNEVIO.JaldaVia.Framework.UI.ViewModel;

namespace ALNEVIO.JaldaVia.Framework.UI.Services
{
    public interface IBannerService
    {
        void RegisterBanner(BannerViewModel banner);
    }
}
