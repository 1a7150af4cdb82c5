/*
 * Keeps a UI-bound list of execution results for the timings view. The constructor starts a
 * background load. Refresh loads again and then asks each item already listed to update its
 * display on the UI thread. A load only appends results whose Id is not yet listed, so it never
 * removes items.
 */
using ALNEVIO.JaldaVia.Framework.Data;
using ALNEVIO.JaldaVia.Framework.Infrastructure.Threading;
using ALNEVIO.JaldaVia.Framework.UI;
using ALNEVIO.JaldaVia.Framework.UI.Data;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Framework.UI.Services;
using ALNEVIO.JaldaVia.Framework.UI.View;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using ALNEVIO.JaldaVia.Utils;
using Microsoft.Practices.Unity;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Command;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using ALNEVIO.JaldaVia.Framework.UI.Services.Xaml;
using System.Windows;
using DataRepositoryShared;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.UI.ViewModel
{
    public class ExecutionTimingsViewModel : Framework.UI.ViewModel.ViewModelBase
    {
        private IEnvironment _environment;
        private IDispatcherHelper _dispatcher;

        /// <summary>
        /// Holds results as dynamic objects, so each item is expected to expose Id for the
        /// duplicate check and NotifyGUI for refresh.
        /// </summary>
        private ObservableCollection<object> _items = new ObservableCollection<object>();

        public ExecutionTimingsViewModel(IUnityContainer container, IEnvironment environment, IDispatcherHelper dispatcher) : base(container)
        {
            _environment = environment;
            _dispatcher = dispatcher;

            Refresh = new RelayCommand(() =>
            {
                LoadData();
                // LoadData returns once its background task starts, so this may run before new
                // results arrive and then updates only the items already present.
                RefreshData();
            });

            LoadData();
        }

        private void RefreshData()
        {
            _dispatcher.Invoke(() =>
            {
                foreach (dynamic item in _items)
                {                    
                    item.NotifyGUI();
                }
            });
        }

        public RelayCommand Refresh { get; set; }

        private void LoadData()
        {
            // Reading the results happens off the UI thread. The collection is read and changed
            // only inside the dispatcher call, because it is bound to the view.
            Task.Factory.StartNew(() =>
            {
                var items = _environment.ExecutionResults.GetItems().Cast<dynamic>();

                _dispatcher.Invoke(()=>
                {
                    // The snapshot is taken on the UI thread, so a load that overlaps another sees
                    // what the other added.
                    var existing = _items.ToDictionary<dynamic, object>(i => i.Id);
                    foreach (var i in items)
                    {
                        // Only Ids from the snapshot taken before this loop are checked. For
                        // example, with Ids 1 and 2 listed and results 1, 2 and 3, only 3 is
                        // appended.
                        if (!existing.ContainsKey(i.Id))
                        {
                            _items.Add(i);
                        }
                    }                
                    // Raised even when nothing was added, so bindings reread Items after every
                    // load.
                    NotifyPropertyChanged(() => Items);
                });
            });
        }

        public IEnumerable<object> Items
        {
            get
            {
                return _items;
            }
        }
    }
}
