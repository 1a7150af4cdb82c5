/*
 * Presents the data model's part items as a checklist sorted by caption, with every item starting
 * unselected. It also exposes an editable string value and Save and Close commands. Both commands
 * close the popup window and then dispose this view model.
 */
using ALNEVIO.JaldaVia.Framework.Data.Model;
using Microsoft.Practices.Unity;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace ALNEVIO.JaldaVia.Framework.UI.ViewModel
{
    /// <summary>
    /// XML import ViewModel
    /// </summary>
    public class XMLImportViewModel : ViewModelBase
    {
        public ObservableCollection<CheckBoxItem> Parts
        {
            get
            {
                return _parts;
            }
            // Assigning a new collection raises no property-changed notification. Additions to and
            // removals from the existing collection are still announced by the
            // ObservableCollection itself.
            set
            {
                _parts = value;
            }
        }

        public string StringValue
        {
            get
            {
                return _stringValue;
            }
            set
            {
                // Notification is raised only on a real change, through the expression-based
                // overload.
                if (_stringValue != value)
                {
                    _stringValue = value;
                    NotifyPropertyChanged(() => StringValue);
                }
            }
        }

        public GalaSoft.MvvmLight.Command.RelayCommand Save { get; set; }
        public GalaSoft.MvvmLight.Command.RelayCommand Close { get; set; }

        private ObservableCollection<CheckBoxItem> _parts = new ObservableCollection<CheckBoxItem>();
        private string _stringValue = "";
        private IUnityContainer _container = null;
        private IDataModel _model = null;

        /// <summary>
        /// XMLImportViewModel ctor
        /// </summary>
        /// <param name="container"></param>
        /// <param name="model"></param>
        public XMLImportViewModel(IUnityContainer container, IDataModel model) : base(container)
        {
            _container = container;
            _model = model;

            // Setup list of parts
            foreach(var p in _model.GetItems(DataRepositoryShared.RSEntityTypes.RSPart, true).OrderBy(p => p.Caption).ToList())
            {
                // Each item from GetItems for RSPart, ordered by Caption, is wrapped in an
                // unselected checkbox item.
                _parts.Add(new CheckBoxItem() { IsSelected = false,  Part = p });
            }

            Close = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
            {
                CloseWindow();
            });

            Save = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
            {
                CloseWindow();
            }, () =>
            {
                return true;
            });

        }

        private void CloseWindow()
        {
            // Without a PopupService, nothing happens, and the view model is not disposed either.
            if (PopupService != null)
            {
                PopupService.CloseWindow();
                Dispose();
            }
        }

        /// <summary>
        /// A plain holder with no change notification, so setting IsSelected or Part in code does
        /// not update a bound view.
        /// </summary>
        public class CheckBoxItem
        {
            private bool _isSelected = false;
            private IRSProxyItem _part = null;

            public bool IsSelected { get { return _isSelected; } set { _isSelected = value; } }

            public IRSProxyItem Part { get { return _part; } set { _part = value; } }
        }
    }
}
