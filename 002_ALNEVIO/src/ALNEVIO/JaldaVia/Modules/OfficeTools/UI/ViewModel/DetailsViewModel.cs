using System.Collections.Generic;
using System.Linq;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using GalaSoft.MvvmLight.Command;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.UI.ViewModel
{
    /// <summary>
    /// Shows one item's fields, those of its entity type and then its base types', for editing and
    /// saving.
    /// </summary>
    public class DetailsViewModel : ViewModelBase, IDetailsViewModel
    {
        private readonly IEnvironment environment;

        public DetailsViewModel(IUnityContainer container, IEnvironment environment, IRSProxyItem item, bool newItem) : base(container)
        {
            this.environment = environment;
            Item = item;
            NewItem = newItem;
            Fields = environment.Model.GetFieldDefinitions(item.EntityTypeID)
                .Select(x => new DetailsField(item, x.Caption, ((dynamic)x).IsReference == true)).ToList();
            Save = new RelayCommand(() => this.environment.Model.Save(Item));
        }

        public IRSProxyItem Item { get; }

        /// <summary>
        /// True when the item was just created and has not been saved yet.
        /// </summary>
        public bool NewItem { get; }

        public List<DetailsField> Fields { get; }

        public RelayCommand Save { get; }
    }
}
