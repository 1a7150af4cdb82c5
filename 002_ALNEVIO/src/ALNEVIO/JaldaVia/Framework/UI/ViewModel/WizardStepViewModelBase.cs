/*
 * Base class for view models shown as wizard steps. It holds flags for an optional advanced UI and
 * an optional advanced view model, which is woken or put to sleep whenever the advanced UI is
 * toggled. Subclasses override IsConfigured to report whether the step is complete, and call
 * ValidateConfiguration to raise ConfigurationValid or ConfigurationInvalid. The wizard subscribes
 * to these events while the step is selected, so it can refresh its navigation state.
 */
using System;
using Microsoft.Practices.Unity;


namespace ALNEVIO.JaldaVia.Framework.UI.ViewModel
{
    /// <summary>
    /// Must be used when a ViewModel is inside the WizardView
    /// </summary>
    public abstract class WizardStepViewModelBase : ViewModelBase
    {
        private bool advancedUIEnabled;
        private bool advancedUIAvailable;
        private bool advancedUIForced;
        private IViewModelBase advancedViewModel;
        public event EventHandler ConfigurationValid;
        public event EventHandler ConfigurationInvalid;

        protected WizardStepViewModelBase(IUnityContainer container) : base(container)
        {
        }

        public bool AdvancedUIEnabled
        {
            get { return advancedUIEnabled; }
            set
            {
                // The setter acts only on a real change. IsBusy is true while the change is
                // announced, the toggle hook runs and the advanced view model is woken or put to
                // sleep.
                if (advancedUIEnabled != value)
                {
                    advancedUIEnabled = value;
                    IsBusy = true;
                    NotifyPropertyChanged("AdvancedUIEnabled");

                    // The hook runs after the new value has been stored and announced, so
                    // overrides see the new state. It also runs before the advanced view model
                    // reacts.
                    OnAdvancedUIToggled();

                    // Without an advanced view model, only the flag changes and the hook runs.
                    if (advancedViewModel != null)
                    {
                        if (advancedUIEnabled)
                            advancedViewModel.Wakeup();
                        else
                            advancedViewModel.Sleep();
                    }

                    IsBusy = false;
                }
            }
        }

        public bool AdvancedUIAvailable
        {
            get { return advancedUIAvailable; }
            set
            {
                // Unlike AdvancedUIEnabled, this setter and the AdvancedUIForced setter notify on
                // every assignment, even when the value is unchanged.
                advancedUIAvailable = value;
                NotifyPropertyChanged("AdvancedUIAvailable");
            }
        }

        public bool AdvancedUIForced
        {
            get { return advancedUIForced; }
            set
            {
                advancedUIForced = value;
                NotifyPropertyChanged("AdvancedUIForced");
            }
        }

        public IViewModelBase AdvancedViewModel
        {
            get { return advancedViewModel; }
            set
            {
                if (advancedViewModel != value)
                {
                    advancedViewModel = value;
                    NotifyPropertyChanged("AdvancedViewModel");
                }
            }
        }

        /// <summary>
        /// Default text that subclasses may override with their own.
        /// </summary>
        public virtual string BasicUIUnavailableInformation
        {
            get { return "WIZARD_BASESTEP_ONLY_ADVANCED_AVAILABLE"; }
        }

        protected virtual void OnAdvancedUIToggled() { }

        /// <summary>
        /// By default a step reports itself as configured, so a step that does not override this
        /// never blocks Next in the wizard.
        /// </summary>
        public virtual bool IsConfigured()
        {
            return true;
        }

        protected void ValidateConfiguration()
        {
            // An enabled advanced UI makes the step count as valid even when IsConfigured returns
            // false.
            if (IsConfigured() || AdvancedUIEnabled)
            {
                OnConfigurationValid();
            }
            else
            {
                OnConfigurationInvalid();
            }
        }

        protected void OnConfigurationValid()
        {
            // Handlers receive this step as the sender and empty event args.
            ConfigurationValid?.Invoke(this, new EventArgs());
        }

        protected void OnConfigurationInvalid()
        {
            ConfigurationInvalid?.Invoke(this, new EventArgs());
        }
    }
}
