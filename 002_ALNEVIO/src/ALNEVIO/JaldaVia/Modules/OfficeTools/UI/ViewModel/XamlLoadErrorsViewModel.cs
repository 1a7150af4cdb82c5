/*
 * View model for the XAML load errors view that exposes XamlService's LoadErrors collection as
 * Errors. The collection is taken once in the constructor. The view therefore follows changes made
 * inside that same collection, but not a later replacement of it.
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
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Command;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using ALNEVIO.JaldaVia.Framework.UI.Services.Xaml;
using System.Windows;
using DataRepositoryShared;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.UI.ViewModel
{
    public class XamlLoadErrorsViewModel : Framework.UI.ViewModel.ViewModelBase
    {
        IUnityContainer _container;

        public XamlLoadErrorsViewModel(IUnityContainer container, ILocalDataStore settings) : base(container)
        {
            _container = container;
            Errors = XamlService.LoadErrors;
        }

        public ObservableCollection<XamlLoadError> Errors { get; set; }
    }
}
