/*
 * Builds view models for custom pages at runtime through dynamic access, reflection and XAML
 * loading, so no compile-time reference to the concrete types is needed. CloneRSViewModel creates
 * a fresh entity from the environment's model, copies the source object's non-null, non-command
 * state into it, then initializes it with the Unity container and attaches the loaded child view
 * and a resolved page view. Failures are logged and turned into a null result.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using Microsoft.Practices.Unity;

namespace ALNEVIO.JaldaVia.Framework.UI.Services
{
    public class CustomViewModelService : ICustomViewModelService
    {
        /// <summary>
        /// The container is passed to each cloned view model's Initialize and is also used to
        /// resolve its page view.
        /// </summary>
        public CustomViewModelService(Framework.Data.Model.IDataModel model, Infrastructure.ILog log,
            Model.IEnvironment environment, Unity.IUnityContainer container)
        {
            _model = model;
            _log = log;
            _environment = environment;
            _container = container;
        }
        
        Framework.Data.Model.IDataModel _model;
        Infrastructure.ILog _log;

        Model.IEnvironment _environment;

        Unity.IUnityContainer _container;

        
        public object CreateViewModel(Framework.Data.Model.IRSProxyItem customPageItem)
        {
            // Member access through dynamic is bound at runtime, so a proxy item lacking
            // ViewContent, EntityTypeID or ViewModel throws here with no catch.
            dynamic item = customPageItem;

            //Load the view content at runtime so that we can remove compile time depencency
            UserControl view = (UserControl)XamlService.Load(item.ViewContent);

            //Instantiate the view model
            object ro = _model.CreateNew(item.EntityTypeID, item.ViewModel);
            return null;
        }

        public object CloneRSViewModel(object obj, object customPage)
        {
            try
            {
                dynamic clientViewModel = obj;
                dynamic page = customPage;

                // GetType is resolved on the runtime object, so reflection sees the members of the
                // concrete view model, not a declared interface.
                Type viewModelType = clientViewModel.GetType();

                //Initialize the viewmodel dyanmic object to avoid compile time dependency issues
                dynamic viewModel = _environment.Model.CreateNew(clientViewModel.EntityTypeID);

                //Get all the properties

                var properties = viewModelType.GetProperties(System.Reflection.BindingFlags.Instance
                                                             | System.Reflection.BindingFlags.Public
                                                             | System.Reflection.BindingFlags.NonPublic);

                // Members of RelayCommand or RelayCommand<T> type are left out, so the new object
                // keeps the commands it already has.
                var logicProperties = properties.Where(x =>
                    !(x.PropertyType.IsGenericType &&
                      x.PropertyType.GetGenericTypeDefinition() == typeof(GalaSoft.MvvmLight.Command.RelayCommand<>)) &&
                    x.PropertyType != typeof(GalaSoft.MvvmLight.Command.RelayCommand));

                var fields = viewModelType.GetFields(System.Reflection.BindingFlags.Instance
                                                     | System.Reflection.BindingFlags.Public
                                                     | System.Reflection.BindingFlags.NonPublic);

                var logicFields = fields.Where(x =>
                    !(x.FieldType.IsGenericType &&
                      x.FieldType.GetGenericTypeDefinition() == typeof(GalaSoft.MvvmLight.Command.RelayCommand<>)) &&
                    x.FieldType != typeof(GalaSoft.MvvmLight.Command.RelayCommand));

                //Copy all fields from this model
                foreach (var logicField in logicFields)
                {
                    var val = logicField.GetValue(clientViewModel);
                    // Null source values are skipped, so the target keeps whatever value its own
                    // construction gave that field.
                    if (val == null)
                        continue;
                    logicField.SetValue(viewModel, val);
                }

                //Copy all properties from this model
                foreach (var logicProperty in logicProperties)
                {
                    var val = logicProperty.GetValue(clientViewModel, null);
                    if (val == null)
                        continue;
                    // Read-only properties are skipped; writable setters run after the fields are
                    // copied and may act on that copied state.
                    if (logicProperty.CanWrite)
                        logicProperty.SetValue(viewModel, val, null);
                }

                // Initialize runs only after all state has been copied.
                viewModel.Initialize(_container);

                // The page's ViewContent is read through Value here, unlike the proxy item in
                // CreateViewModel.
                viewModel.ChildView = (UserControl)XamlService.Load(page.ViewContent.Value);

                viewModel.View = _container.Resolve<View.ICustomPageView>();

                return viewModel;
            }
            catch (Exception ex)
            {
                // If the created entity lacks a copied member or any step throws, the error is
                // logged and null is returned.
                _log.UnhandledException(ex, "CloneRSViewModel");
            }
            return null;
        }
    }
}
