using System.Collections.Generic;
using System.Linq;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using DataRepositoryShared;
using Library.DataProxy.Model;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.ViewModel.EntityModel
{
    /// <summary>
    /// Lists the entity definitions by caption and the fields of the selected one, its base
    /// types' included.
    /// </summary>
    public class EntityModelViewModel : ViewModelBase, IEntityModelViewModel
    {
        private readonly IEnvironment environment;
        private IRSProxyItem selectedDefinition;

        public EntityModelViewModel(IUnityContainer container, IEnvironment environment) : base(container)
        {
            this.environment = environment;
            Definitions = environment.Model.GetItems(RSEntityTypes.RSEntityDefinition, true).Cast<IRSProxyItem>().OrderBy(x => x.Caption).ToList();
        }

        public List<IRSProxyItem> Definitions { get; }

        public IRSProxyItem SelectedDefinition
        {
            get { return selectedDefinition; }
            set
            {
                selectedDefinition = value;
                NotifyPropertyChanged(() => SelectedDefinition);
                NotifyPropertyChanged(() => Fields);
            }
        }

        /// <summary>
        /// The selected definition's fields, then those of its base types.
        /// </summary>
        public List<RSProxyItem> Fields
        {
            get { return selectedDefinition == null ? new List<RSProxyItem>() : environment.Model.GetFieldDefinitions(selectedDefinition.ID); }
        }
    }
}
