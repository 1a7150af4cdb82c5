/*
 * Holds the application's shared state: the current environment, a static service container, the
 * producing unit and page used for configuration lookups, and the preferred UI type. Configuration
 * values are looked up through the environment using the current page and producing unit. View
 * switches are sent as messages on the UI thread. The preferred UI type is worked out from the
 * environment and terminal settings until a caller assigns one explicitly.
 */
using System;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Modules.OperatorTools;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using Microsoft.Practices.Unity;

namespace ALNEVIO.JaldaVia.Framework
{
    public class ApplicationState : IApplicationState, IOperatorToolsApplicationState
    {
        private ApplicationType _appType;

        private object _preferedUIType;
        /// <summary>
        /// True once the setter has run; from then on the getter returns the assigned value and
        /// skips all lookups.
        /// </summary>
        private bool _preferedUITypeSet;

        private static readonly ApplicationState _instance = new ApplicationState();

        public static ApplicationState Instance
        {
            // Every read returns the same instance, so what one caller sets the next one reads.
            get { return _instance; }
        }

        public ApplicationState() { }

        public Guid ProducingUnitID
        {
            get
            {
                // Reading ID through dynamic needs an ID member on the runtime object; without one
                // the binder throws.
                dynamic d = ProducingUnit;
                return ProducingUnit != null ? d.ID : Guid.Empty;
            }
        }

        public IEnvironment Environment { get; set; }

        public static IUnityContainer Container { get; set; }

        public dynamic ProducingUnit { get; set; }

        public dynamic Page { get; set; }

        public string GetConfigValue(string key)
        {
            // With no environment this returns an empty string, not null.
            return Environment != null ? Environment.GetConfigValue(Page, key, ProducingUnit) : "";
        }
        
        public void SwitchView(object obj)
        {
            // BeginInvoke queues the send and returns at once, so Container must be set by the
            // time the dispatcher runs it.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                Container.Resolve<IMessenger>().Send(obj);
            }));
        }

        public ApplicationType AppType
        {
            get { return _appType; }
            set { _appType = value; }
        }

        public object PreferedUIType
        {
            get
            {
                // The computed value is not marked as set, so every read repeats these lookups and
                // reassigns Environment.
                if(!_preferedUITypeSet)
                {
                    Environment = UI.Model.Environment.Current;

                    if (Environment != null)
                    {
                        // Operator applications read a different model item from all other
                        // application types.
                        if (AppType != ApplicationType.Operator)
                            _preferedUIType = Environment.Model.GetItem(new Guid("6acb5a90-9df1-4cc3-9e1e-3cd508c986e5"));
                        else
                            _preferedUIType = Environment.Model.GetItem(new Guid("afd97eed-1ea0-4048-bad2-a3e0cc6557dc"));

                        if (Environment.Terminal != null)
                        {
                            // A non-null terminal setting overrides the model value; an exception
                            // here leaves the model value in place.
                            try
                            {
                                var terminalType = Environment.Terminal?.Settings?.PreferedUIType;
                                if (terminalType != null)
                                    _preferedUIType = terminalType;
                            }
                            catch {}
                        }
                    }
                }
                

                // With no environment and no assignment, this is the last stored value, initially
                // null.
                return _preferedUIType;
            }
            set
            {
                _preferedUITypeSet = true;
                _preferedUIType = value;
            }
        }
    }
}
