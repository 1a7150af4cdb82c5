using DataRepositoryShared;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using Microsoft.Practices.Unity;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ALNEVIO.JaldaVia.Framework.UI.ViewModel
{
    /// <summary>
    /// Lists installations from the environment model once at construction; later changes to the
    /// model are not reflected.
    /// </summary>
    public class ManageInstallationsViewModel : ViewModelBase
    {
        public ManageInstallationsViewModel(IUnityContainer container, IEnvironment environment, ILog log)
            : base(container)
        {
            this.environment = environment;
            this.log = log;
            // The true argument is passed through to GetItems as given.
            this.Installations.AddRange(this.environment.Model.GetItems(RSEntityTypes.RSInstallation, true));
      }

        public ObservableCollection<object> Installations { get; private set; } = new ObservableCollection<object>();
        private readonly IEnvironment environment;
        private readonly ILog log;
      

    }
}
