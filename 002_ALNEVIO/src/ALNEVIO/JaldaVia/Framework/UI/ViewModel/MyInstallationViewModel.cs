/*
 * Backs the installation and licensing view by mirroring licenses, toggleable licensed product
 * features and installation details from the injected environment into bindable collections and
 * properties. InitUI rebuilds all of them at construction and after a feature toggle. It also
 * runs, through the dispatcher helper, whenever a LicenseLoadedMessage arrives from the messenger.
 * Edit state is a chain of setters: entering or leaving settings mode clears manual mode and the
 * suggested key, and manual mode in turn switches remote license fetching off. A manual key is
 * validated, saved to the installation model and reloaded before the view adopts it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Microsoft.Practices.Unity;
using DataRepositoryShared;
using ALNEVIO.JaldaVia.Framework.Data;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.Infrastructure.License;
using ALNEVIO.JaldaVia.Framework.Infrastructure.Threading;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Framework.UI.Services;
using ALNEVIO.JaldaVia.Framework.UI.View;
using GalaSoft.MvvmLight.Command;

namespace ALNEVIO.JaldaVia.Framework.UI.ViewModel
{
    public class MyInstallationViewModel : ViewModelBase
    {
        private readonly IEnvironment environment;
        private readonly ILog log;
        private readonly IMessenger messenger;
        private readonly IDispatcherHelper dispatcher;
        private bool inSettingsMode;
        private bool getLicenseRemoteEnabled;
        private bool inManualMode;
        private string currentLicense;
        private string suggestedLicense;

        public ObservableCollection<ILicenseBase> Licenses { get; } = new ObservableCollection<ILicenseBase>();

        public ObservableCollection<ILicenseBase> CustomLicenses { get; } = new ObservableCollection<ILicenseBase>();

        public ObservableCollection<IRSProxyItem> SuperUsers { get; } = new ObservableCollection<IRSProxyItem>();

        public ObservableCollection<IProductFeature> ProductFeatures { get; } = new ObservableCollection<IProductFeature>();

        public MyInstallationViewModel(IUnityContainer container, IEnvironment environment, ILog log, IMessenger messenger, 
            IDispatcherHelper dispatcher) : base(container)
        {
            this.environment = environment;
            this.log = log;
            this.messenger = messenger;
            this.dispatcher = dispatcher;
            // Captured once; the property has no setter, so every InitUI reads this same
            // reference.
            Installation = this.environment.Installation;
            UpdateManualLicenseCommand = new RelayCommand(UpdateManualLicense);
            GetLicenseRemoteCommand = new RelayCommand(GetLicenseRemote);
            ActivateFeatureToggled = new RelayCommand<IProductFeature>(FeatureToggleChanged);
            // Registered before the first InitUI and removed in Dispose, so license reloads keep
            // refreshing this view model until it is disposed.
            this.messenger.Register<LicenseLoadedMessage>(this, LicenseUpdated);
            InitUI();
        }

        private void LicenseUpdated(LicenseLoadedMessage msg)
        {
            // Messages may be delivered off the UI thread, so InitUI is routed through the
            // dispatcher helper before it touches the bound ObservableCollections.
            dispatcher.Invoke(()=>InitUI());
        }

        private void InitUI()
        {
            // IsBusy stays true for the whole rebuild, and the finally block clears it even when a
            // step throws.
            IsBusy = true;
            try
            {
                CustomLicenses.Clear();
                Licenses.Clear();
                foreach (var c in environment.LicenseHandler.CustomLicenses.OrderBy(x => x.Name))
                    CustomLicenses.Add(c);
                // CustomLicenses must be filled first because Except compares against its current
                // contents. Licenses already listed as custom are therefore left out here, so each
                // license shows in only one list. Except also drops duplicates from AllLicenses.
                foreach (var i in environment.LicenseHandler.AllLicenses.Except(CustomLicenses).OrderBy(x=>x.Name))
                    Licenses.Add(i);
                ProductFeatures.Clear();
                // Only features that are both licensed and toggleable are listed, sorted by name.
                foreach (var f in environment.ProductFeatureHandler.GetAllFeatures().Where(x => x.IsLicensed && x.IsToggable).OrderBy(x=>x.Name))
                    ProductFeatures.Add(f);
                SupportMenuItem = RSInstances.RSSupportMenuItem;
                CustomerName = "Not implemented";
                CustomerNumber = "Not implemented";
                InstallationNumber = Installation?.InstallationID.ToString() ?? "";
                CurrentVersionName = Installation?.CurrentVersion?.ToString() ?? "N/A";
                CurrentVersionStatus = "Not implemented";
                CurrentVersionDate = "Not implemented";
                CurrentLicenseKey = Installation.LicenseKey.ToString();
                IsolatedInstallation = Installation.Isolated;
            }
            catch (Exception e)
            {
                // A failure is logged and swallowed, leaving the collections filled only up to the
                // step that threw, since they were already cleared.
                log.UnhandledException(e, nameof(InitUI));
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            messenger.Unregister(this);
            base.Dispose(disposing);
        }

        public dynamic Installation { get; }
        /// <summary>
        /// These plain auto-properties raise no change notification themselves.
        /// </summary>
        public string CustomerName { get; set; }

        public string CustomerNumber { get; set; }

        public string InstallationNumber { get; set; }
        public string CurrentVersionName { get; set; }

        public string CurrentVersionStatus { get; set; }

        public string CurrentVersionDate { get; set; }

        public object SupportMenuItem { get; set; }

        public string CurrentLicenseKey
        {
            get => currentLicense;
            set
            {
                currentLicense = value;
                NotifyPropertyChanged(nameof(CurrentLicenseKey));
            }
        }

        public string SuggestedLicenseKey
        {
            get => suggestedLicense;
            set
            {
                suggestedLicense = value;
                NotifyPropertyChanged(nameof(SuggestedLicenseKey));
            }
        }

        public bool InManualMode
        {
            get => inManualMode;
            set
            {
                inManualMode = value;
                // Manual entry and remote fetching exclude each other. Leaving manual mode asks to
                // re-enable remote fetching, subject to the isolation check in
                // GetLicenseRemoteEnabled.
                GetLicenseRemoteEnabled = !inManualMode;
                NotifyPropertyChanged(nameof(InManualMode));
            }
        }

        public bool InSettingsMode
        {
            get => inSettingsMode;
            set
            {
                inSettingsMode = value;
                // Any switch into or out of settings mode discards a half-typed key and drops
                // manual mode, which cascades into GetLicenseRemoteEnabled.
                ResetEditState();
                NotifyPropertyChanged(nameof(InSettingsMode));
            }
        }

        private void ResetEditState()
        {
            InManualMode = false;
            SuggestedLicenseKey = "";
        }

        public bool IsolatedInstallation { get; set; }

        public RelayCommand<IProductFeature> ActivateFeatureToggled { get; private set; }
        public RelayCommand GetLicenseRemoteCommand { get; set; }

        public bool GetLicenseRemoteEnabled
        {
            get => getLicenseRemoteEnabled;
            set
            {
                // The isolation flag is read at assignment time. With IsolatedInstallation true,
                // assigning true still stores false, and the stored value is not recomputed if
                // IsolatedInstallation changes later.
                getLicenseRemoteEnabled = value && !IsolatedInstallation;
                NotifyPropertyChanged(nameof(GetLicenseRemoteEnabled));
            }
        }

        public RelayCommand UpdateManualLicenseCommand { get; set; }

        private void FeatureToggleChanged(IProductFeature obj)
        {
            // After the handler applies the new state, a full InitUI rebuild re-filters the list,
            // so a feature that is no longer licensed or toggleable drops out.
            environment.ProductFeatureHandler.SetFeatureState(obj);
            InitUI();
        }

        private void UpdateManualLicense()
        {
            IsBusy = true;
            try
            {
                // An invalid key changes nothing and leaves SuggestedLicenseKey in place for
                // correction. A valid key is stored, persisted and reloaded by the license handler
                // before the view shows it as current and clears the edit state.
                if (environment.LicenseHandler.ValidateLicenseKey(SuggestedLicenseKey))
                {
                    environment.Installation.LicenseKey = SuggestedLicenseKey;
                    environment.Model.Save(environment.Installation);
                    environment.LicenseHandler.Load();
                    CurrentLicenseKey = SuggestedLicenseKey;
                    ResetEditState();
                }
            }
            catch (Exception e)
            {
                // Failures from validation, saving or reloading are logged here, and IsBusy is
                // still cleared by the finally block.
                log.UnhandledException(e, nameof(UpdateManualLicense));
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void FetchLicenseUsingWebservice()
        {
        }

        private void GetLicenseRemote()
        {
            IsBusy = true;
            try
            {
            }
            catch (Exception e)
            {
                log.UnhandledException(e, nameof(GetLicenseRemote));
            }
            finally
            {
                IsBusy = false;
            }
        }

    }
}
