using System.Collections.Generic;
using System.Linq;
using ALNEVIO.JaldaVia.Framework;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using ALNEVIO.JaldaVia.Modules.OfficeTools.Controllers;
using ALNEVIO.JaldaVia.Utils;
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
                .Select(x => new DetailsField(item, x.Caption, ((dynamic)x).IsReference == true) { Edit = Editor(container, item, x) }).ToList();
            Save = new RelayCommand(() => this.environment.Model.Save(Item));
        }

        /// <summary>
        /// A Python or XAML field opens in its editor, in a popup, for this item; the editor's Save
        /// writes the field into the item. Other fields have no editor.
        /// </summary>
        private static RelayCommand Editor(IUnityContainer container, IRSProxyItem item, dynamic field)
        {
            string name = field.Caption;
            string dataType = field.DataType?.Caption;
            if (dataType != "PythonString" && dataType != "XAMLString")
                return null;
            return new RelayCommand(() =>
            {
                string text = TypeHelper.GetProperty<object>(item, name)?.ToString() ?? "";
                var locator = container.Resolve<ViewModelLocator>();
                IViewModelBase editor = dataType == "PythonString"
                    ? (IViewModelBase)locator.Locate<PythonEditorViewModel>(new ParameterOverride("propertyName", name), new ParameterOverride("python", text), new ParameterOverride("item", item))
                    : locator.Locate<XamlEditorViewModel>(new ParameterOverride("propertyName", name), new ParameterOverride("xaml", text), new ParameterOverride("item", item));
                container.Resolve<IOfficeToolsModule>().Container.Resolve<IWindowController>().ShowViewPopup(editor, false, name, null, null, null, 800, 600, true, item);
            });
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
