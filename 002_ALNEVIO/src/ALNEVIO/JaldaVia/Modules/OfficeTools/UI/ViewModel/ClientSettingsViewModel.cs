/*
 * View model that exposes the injected local data store as Settings, so the client settings view
 * can bind to it. The container is kept in a field and also passed to the base class.
 */
using ALNEVIO.JaldaVia.Framework.Infrastructure.Threading;
using ALNEVIO.JaldaVia.Framework.UI.Data;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Framework.UI.Services;
using ALNEVIO.JaldaVia.Framework.UI.View;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using Microsoft.Practices.Unity;
using System.Linq.Expressions;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.UI.ViewModel
{
    public class ClientSettingsViewModel : ViewModelBase
    {
        IUnityContainer _container;

        public ClientSettingsViewModel(IUnityContainer container, ILocalDataStore settings) : base(container)
        {
            _container = container;
            Settings = settings;
        }

        public ILocalDataStore Settings { get; set; }
    }
}
