/*
 * Thin view model over the environment's shared statistics object, holding no state of its own.
 * Item reads the object's current item, and NotifyEnabled reads and writes its notification flag
 * directly. The statistics view sets that flag when it loads and unloads.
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
using GalaSoft.MvvmLight.Command;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using ALNEVIO.JaldaVia.Framework.UI.Services.Xaml;
using System.Windows;
using DataRepositoryShared;
using System.Windows.Threading;
using System.Net.NetworkInformation;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.UI.ViewModel
{
    public class StatisticsViewModel : Framework.UI.ViewModel.ViewModelBase
    {
        IEnvironment _environment;

        public StatisticsViewModel(IUnityContainer container, IEnvironment environment, IDispatcherHelper dispatcher) : base(container)
        {
            _environment = environment;
        }

        /// <summary>
        /// Read fresh on each get; this class raises no change notification for it, so bindings see
        /// a new item only when they reread.
        /// </summary>
        public object Item
        {
            get
            {
                return _environment.Statistics.CurrentItem;
            }
        }

        /// <summary>
        /// The flag lives on the shared statistics object, so a change made here is seen by every
        /// other reader of that object.
        /// </summary>
        public bool NotifyEnabled
        {
            get
            {
                return _environment.Statistics.NotifyEnabled;
            }
            set
            {
                _environment.Statistics.NotifyEnabled=value;
            }
        }
    }
}
