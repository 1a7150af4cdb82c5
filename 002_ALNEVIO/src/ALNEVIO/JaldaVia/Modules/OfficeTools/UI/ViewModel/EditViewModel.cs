using System;
using System.Collections.Generic;
using System.Linq;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using GalaSoft.MvvmLight.Command;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.UI.ViewModel
{
    /// <summary>
    /// Edits an item of one entity type through the page's own XAML (ChildView), which binds to
    /// Item; an existing item is picked from Items, or a new one is made.
    /// </summary>
    public class EditViewModel : ViewModelBase, IEditViewModel
    {
        private readonly IEnvironment environment;
        private readonly Guid dataType;
        private object childView;
        private dynamic item;

        public EditViewModel(IUnityContainer container, IEnvironment environment, Guid dataType) : base(container)
        {
            this.environment = environment;
            this.dataType = dataType;
            Items = environment.Model.GetItems(dataType, true).ToList();
            Item = Items.FirstOrDefault() ?? environment.Model.CreateNew(dataType);
            New = new RelayCommand(() => Item = this.environment.Model.CreateNew(this.dataType));
            Save = new RelayCommand(() =>
            {
                this.environment.Model.Save(Item);
                // A new item joins the list once it is saved.
                if (!Items.Contains(Item))
                {
                    Items.Add(Item);
                    NotifyPropertyChanged(() => Items);
                }
            });
        }

        public List<dynamic> Items { get; }

        /// <summary>
        /// The item being edited.
        /// </summary>
        public dynamic Item
        {
            get { return item; }
            set
            {
                item = value;
                NotifyPropertyChanged(() => Item);
            }
        }

        /// <summary>
        /// The page's XAML, shown with this view model as its data context.
        /// </summary>
        public object ChildView
        {
            get { return childView; }
            set
            {
                childView = value;
                NotifyPropertyChanged(() => ChildView);
            }
        }

        public RelayCommand New { get; }

        public RelayCommand Save { get; }
    }
}
