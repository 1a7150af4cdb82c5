using System;
using System.Collections.Generic;
using System.Linq;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.UI.ViewModel
{
    /// <summary>
    /// Lists the items of one entity type (and its derived types) in a grid, one column per field.
    /// </summary>
    public class GridViewModel : ViewModelBase, IGridViewModel
    {
        private Guid selectedView;
        private object selectedItem;

        public GridViewModel(IUnityContainer container, IEnvironment environment, Guid dataType) : base(container)
        {
            IRSProxyItem definition = environment.Model.GetItem(dataType);
            Caption = definition?.Caption;
            Columns = ColumnsOf(environment.Model, dataType);
            Items = environment.Model.GetItems(dataType, true).ToList();
        }

        /// <summary>
        /// The field names a grid of the type's items shows as columns, the caption first.
        /// </summary>
        public static List<string> ColumnsOf(DataModel model, Guid dataType)
        {
            return new[] { "Caption" }.Concat(model.GetFieldDefinitions(dataType).Select(x => x.Caption)).Distinct().ToList();
        }

        public List<dynamic> Items { get; }

        /// <summary>
        /// The field names the grid shows as columns, the caption first.
        /// </summary>
        public List<string> Columns { get; }

        public object SelectedItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
                NotifyPropertyChanged(() => SelectedItem);
            }
        }

        /// <summary>
        /// The stored grid view setting the page was opened with.
        /// </summary>
        public Guid SelectedView
        {
            get { return selectedView; }
            set
            {
                selectedView = value;
                NotifyPropertyChanged(() => SelectedView);
            }
        }
    }
}
