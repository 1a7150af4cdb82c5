/*
 * Keeps an observable list of the enabled parts from the environment's model, plus two commands
 * that act on the chosen part. The constructor fills the list before it builds the commands. Edit
 * and Delete both go through the office tools module's window controller. Delete also passes a
 * callback that reloads the list. Setting SelectedPart re-evaluates both commands, so they can run
 * only while a part is selected.
 */
using System.Collections.ObjectModel;
using System.Linq;
using ALNEVIO.JaldaVia.Framework;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using ALNEVIO.JaldaVia.Modules.OfficeTools.Controllers;
using DataRepositoryShared;
using GalaSoft.MvvmLight.Command;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.UI.Model.Configurator
{
    /// <summary>
    /// Lists the parts; the selected one is edited or deleted through the window controller's
    /// popups.
    /// </summary>
    public class PartsManagerViewModel : ViewModelBase, IPartsManagerViewModel
    {
        private readonly IEnvironment environment;
        private IRSProxyItem selectedPart;

        public PartsManagerViewModel(IUnityContainer container, IEnvironment environment) : base(container)
        {
            this.environment = environment;
            Parts = new ObservableCollection<IRSProxyItem>();
            LoadParts();
            // The window controller is resolved from the office tools module's own container, not
            // from the container passed in.
            var windowController = container.Resolve<IOfficeToolsModule>().Container.Resolve<IWindowController>();
            Edit = new RelayCommand(() => windowController.ShowEditViewPopup(SelectedPart), () => SelectedPart != null);
            Delete = new RelayCommand(() => windowController.ShowDeleteEntityPopup(SelectedPart, (s, e) => LoadParts()), () => SelectedPart != null);
        }

        public ObservableCollection<IRSProxyItem> Parts { get; }

        public IRSProxyItem SelectedPart
        {
            get { return selectedPart; }
            set
            {
                selectedPart = value;
                NotifyPropertyChanged(() => SelectedPart);
                // Without these calls the commands would keep the enabled state they had for the
                // previous selection.
                Edit.RaiseCanExecuteChanged();
                Delete.RaiseCanExecuteChanged();
            }
        }

        public RelayCommand Edit { get; }

        public RelayCommand Delete { get; }

        /// <summary>
        /// Deleted (disabled) parts are left out.
        /// </summary>
        private void LoadParts()
        {
            // Clearing and refilling the same collection keeps the view's binding to Parts intact
            // across reloads.
            Parts.Clear();
            foreach (IRSProxyItem part in environment.Model.GetItems(RSEntityTypes.RSPart, true).Where(x => !x.Disabled))
            {
                Parts.Add(part);
            }
        }
    }
}
