using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Collections.Generic;

using Microsoft.Practices.Unity;

using GalaSoft.MvvmLight.Command;

using ALNEVIO.JaldaVia.Framework.UI.View;
using ALNEVIO.JaldaVia.Framework.Model;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.Infrastructure.Threading;

using ALNEVIO.JaldaVia.Framework.Workflow;
using ALNEVIO.JaldaVia.Framework.Workflow.ComponentModel;

using ALNEVIO.JaldaVia.Framework.Data.Model;
using System.Collections;
using ALNEVIO.JaldaVia.Framework.UI.Converters;
using ALNEVIO.JaldaVia.Framework.UI;
using System.Windows;

using System.Dynamic;
using DataRepositoryShared;
using System.Runtime.CompilerServices;

namespace ALNEVIO.JaldaVia.Framework.UI.ViewModel
{
    public abstract class ViewModelBase : PropertyChangedBase,
                          IDisposable,
                          IViewModelBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        protected ViewModelBase(IUnityContainer container)
        {
            DispatcherHelper = container.Resolve<IDispatcherHelper>();
            _container = container;
            ExecuteWorkflow = new RelayCommand<string>(ExecuteWorkflowAction);
            _log = container.Resolve<ILog>();
        }


        // The container resolver for this viewmodel
        private IUnityContainer _container = null;

        // The current view bound to this ViewModel
        private IView _view = null;

        public RelayCommand<string> ExecuteWorkflow;

        public object MenuItem { get; set; }

        // Allows this object to track if Dispose has been called
        private bool _disposed = false;

        // Stores the busy state of this ViewModel
        private bool _isBusy = false;

        private IPopupService _popupService = null;

        private bool _isAwake = false;

        private ILog _log = null;

        // Stores a collection of parameters loaded into this ViewModel
        private Dictionary<String, Object> _parameters = new Dictionary<string, object>();
        public IDispatcherHelper DispatcherHelper;

        // This function is called to execute a workflow
        private void ExecuteWorkflowAction(string guid)
        {
            // The workflow only runs when both the executor and the component factory are
            // registered; otherwise the command does nothing and reports nothing.
            if (_container.IsRegistered<IExecutor>() == true &&
                _container.IsRegistered<IComponentFactory>() == true)
            {
                // Make sure the id in the action can be converted into a valid Guid
                Guid id;
                // A null or malformed id is ignored rather than raising an error.
                if (Guid.TryParse(guid, out id) == true)
                {
                    // Get the Rule Cube from data layer; a missing item runs nothing
                    var item = _container.Resolve<IDataModel>().GetItem(Guid.Empty, id, false)?.Activity;
                    if (item == null)
                        return;
                    // The stored activity becomes the root component under the fixed name "root"
                    // before it is handed to the executor.
                    var cube = _container.Resolve<IComponentFactory>().CreateComponent("root", item);
                    _container.Resolve<IExecutor>().Execute(cube);
                }
            }
        }


        /// <summary>
        /// Notify of property changes from a thread other than the application one.
        /// (Propogated via DispatcherHelper_Invoke)
        /// </summary>
        /// <param name="propertyExpression">
        /// Lambdas expression that represents a direct member-access on the current
        /// object (e.g. () => this.MyProperty)
        /// </param>
        public virtual void NotifyPropertyChangedGUI(Expression<Func<Object>> propertyExpression)
        {
            // Marshals the notification onto the UI thread so bindings are updated from that
            // thread.
            DispatcherHelper.Invoke(() => this.NotifyPropertyChanged(propertyExpression));
        }

        /// <summary>
        /// Notify of property changes from a thread other than the application one.
        /// (Propogated via DispatcherHelper_Invoke)
        /// </summary>
        /// <param name="propertyName">Name of the property that has changed</param>
        public virtual void NotifyPropertyChangedGUI([CallerMemberName] string propertyName = null)
        {
            DispatcherHelper.Invoke(() => this.NotifyPropertyChanged(propertyName));
        }

        /// <summary>
        /// Return the busy status of this ViewModel
        /// </summary>
        [Browsable(false)]
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                // The event is only raised on a real change, so setting the same value again does
                // not refresh bindings.
                if (_isBusy != value)
                {
                    _isBusy = value;
                    NotifyPropertyChanged(() => IsBusy);
                }
            }
        }

        protected virtual void PopupServiceAttached()
        {

        }

        [Browsable(false)]
        public virtual string Caption { get; set; }


        [Browsable(false)]
        public IPopupService PopupService
        {
            get { return _popupService; }
            set
            {
                _popupService = value;
                // The hook runs only when a service is attached, not when the service is cleared.
                if (value != null)
                {
                    PopupServiceAttached();
                }
            }
        }

        /// <summary>
        /// The current view bound to this ViewModel
        /// </summary>
        [Browsable(false)]
        public IView View
        {
            get { return _view; }
            set
            {
                _view = value;
                if (_view != null)
                {
                    _view.DataContext = this;
                    // The Loaded handler is only attached for WPF elements; other IView
                    // implementations never raise ViewLoaded. Setting View again attaches another
                    // handler without removing the old one, so ViewLoaded can fire more than once.
                    if (this.View is FrameworkElement)
                        (this.View as FrameworkElement).Loaded += ViewModelBase_Loaded;
                }
            }
        }

        public event EventHandler ViewLoaded;

        private void ViewModelBase_Loaded(object sender, RoutedEventArgs e)
        {
            if (ViewLoaded != null)
            {
                ViewLoaded(this, new EventArgs());
            }
        }

        /// <summary>
        /// Deterministic implementation of dispose for ViewModel
        /// </summary>
        public void Dispose()
        {
            // The Loaded handler is detached before Dispose(true) clears _view, since afterwards
            // the element can no longer be reached.
            if (View is FrameworkElement)
                (this.View as FrameworkElement).Loaded -= ViewModelBase_Loaded;
            Dispose(true);
        }

        [Browsable(false)]
        public bool IsAwake
        {
            get { return _isAwake; }
        }

        /// <summary>
        /// Sleeps this instance.
        /// </summary>
        public void Sleep()
        {
            // The hook runs before the flag changes, so an override still sees IsAwake as true.
            GoingToSleep();
            _isAwake = false;
        }

        /// <summary>
        /// Wakes up this instance.
        /// </summary>
        public void Wakeup()
        {
            // The hook runs before the flag changes, so an override still sees IsAwake as false.
            WakingUp();
            _isAwake = true;
        }

        /// <summary>
        /// Handle dispose logic
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed == false)
            {
                if (disposing == true)
                {
                    try
                    {
                        // unregister messager
                        _container.Resolve<IMessenger>().Unregister(this);

                        this.RemoveAllEventHandlers();


                        if (_view != null)
                        {
                            // Call View dispose if one is present
                            var method = _view.GetType().GetMethod("Dispose");
                            if (method != null)
                            {
                                try
                                {
                                    method.Invoke(_view, null);
                                }
                                catch (Exception ex)
                                {
                                    TryLogException(ex);
                                }
                            }

                            // Cleanup the View.
                            _container.Resolve<IDispatcherHelper>().Invoke(() => _view = null);
                        }
                    }
                    catch (Exception ex)
                    {
                        TryLogException(ex);
                    }

                    _popupService = null;
                }

                // Set even when disposing is false, so a later Dispose(true) skips the managed
                // cleanup.
                _disposed = true;
            }
        }

        private void TryLogException(Exception ex)
        {
            // Logging goes through a fresh resolve that is only made when ILog is registered, so a
            // logging failure during disposal does not throw again.
            if (_container.IsRegistered<ILog>())
            {
                _container.Resolve<ILog>().UnhandledException(ex, "TryLogException");
            }
        }


        /// <summary>
        /// Called while the ViewModel and its View are going to sleep
        /// </summary>
        protected virtual void GoingToSleep()
        {
        }

        /// <summary>
        /// Returns the dictionary of parameters for this ViewModel
        /// </summary>
        [Browsable(false)]
        public Dictionary<string, Object> Parameters
        {
            // lazily create the dictionary
            get
            {
                // A null assigned through the setter is replaced by an empty dictionary on the
                // next read.
                if (_parameters == null)
                {
                    _parameters = new Dictionary<string, Object>();
                }
                return _parameters;
            }
            set
            {
                _parameters = value;
            }
        }

        public void TrySetParameters(Object fromObj)
        {

            // Only page proxies contribute their page parameters; each is keyed by its Caption.
            // The dynamic access means BaseTypeID and PageParameters are resolved at run time, so
            // a proxy lacking them throws here.
            if (fromObj is IRSProxyItem && ((dynamic)fromObj).BaseTypeID == RSEntityTypes.RSPage)
            {
                var pageParams = ((dynamic)fromObj).PageParameters;
                if (pageParams != null && pageParams.Count() > 0)
                {
                    foreach (var param in pageParams)
                    {
                        // Dictionary.Add throws on a duplicate key, so two parameters with the
                        // same caption, or a second call with the same input, raise an
                        // ArgumentException and stop the loop part way.
                        Parameters.Add(param.Caption, param);
                    }
                }

            }


            // These checks are not exclusive: an object matching more than one shape is added once
            // per matching branch, which then throws on the repeated keys.
            if (fromObj is IEnumerable<IRSProxyItem>)
            {
                foreach (var item in fromObj as IEnumerable<IRSProxyItem>)
                {
                    Parameters.Add(item.Caption, item);
                }
            }

            if (fromObj is List<object>)
            {
                foreach (var item in fromObj as List<object>)
                {
                    // Plain objects are keyed by their ToString text, so two items with equal text
                    // collide, and a null item throws a NullReferenceException.
                    Parameters.Add(item.ToString(), item);
                }
            }

            if(fromObj is IDictionary)
            {
                var dic = fromObj as IDictionary;
                foreach( var key in dic.Keys)
                {
                    Parameters.Add(key.ToString(), dic[key]);
                }
            }
        }

        public Object GetParameterValue(string name)
        {
            if (Parameters.ContainsKey(name))
            {
                var param = Parameters[name];
                // Page parameter proxies are unwrapped to their current value; any other stored
                // object is returned as it was added.
                if(param is IRSProxyItem && (param as IRSProxyItem).BaseTypeID == RSEntityTypes.RSPageParameter)
                {
                    return ((dynamic)param).GetValue();
                }
                return param;
            }
            // A missing name yields null, which cannot be told apart from a parameter stored with
            // a null value.
            return null;
        }

        /// <summary>
        /// Called when the ViewModel and its View are waking up
        /// </summary>
        protected virtual void WakingUp()
        {
        }

    }
}
