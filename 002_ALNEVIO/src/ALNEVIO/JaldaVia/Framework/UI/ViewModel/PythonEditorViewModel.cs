/*
 * Edits the Python text for one named property of an object, through an editor child view model
 * resolved from the container. Save writes the editor's text into that property as an
 * RSPythonString and, for IRSProxyItem objects, persists the item through the current
 * environment's model. SaveAndClose does the same and then closes the popup. Any exception in
 * either command is logged rather than thrown.
 */
using GalaSoft.MvvmLight.Command;
using DataRepositoryShared;
using Library.DataRepositoryShared;
using Microsoft.Practices.Unity;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Utils;
using System;

namespace ALNEVIO.JaldaVia.Framework.UI.ViewModel
{
    public class PythonEditorViewModel : ViewModelBase
    {
        #region Private

        IUnityContainer _container = null;

        #endregion

        #region Properties

        public PythonCodeEditorViewModel CodeEditor { get; set; }
        public RelayCommand Save { get; set; }
        public RelayCommand SaveAndClose { get; set; }
        public RelayCommand Close { get; set; }
        public string PropertyName { get; set; }
        public object Item { get; set; }

        #endregion

        #region Constructor

        public PythonEditorViewModel(string propertyName, string python, object item, IUnityContainer container, IDataModel dataModel) : base(container)
        {
            _container = container;
            // Unity passes the python string to the editor's constructor parameter named python.
            CodeEditor = container.Resolve<PythonCodeEditorViewModel>(new ParameterOverride("python", python));
            Item = item;
            PropertyName = propertyName;
            Close = new RelayCommand(() => CloseWindow());
            SaveAndClose = new RelayCommand(() => { 
                try
                {
                    // The whole editor text replaces the property's value; only IRSProxyItem items
                    // are saved further, and other objects keep the change in memory only.
                    ALNEVIO.JaldaVia.Utils.TypeHelper.SetProperty(Item, PropertyName, new RSPythonString { Value = CodeEditor.Python });
                    if (Item is IRSProxyItem)
                        ALNEVIO.JaldaVia.Framework.UI.Model.Environment.Current.Model.Save(Item as IRSProxyItem);
                    // Closes only when saved, so a failed save keeps the edits open.
                    CloseWindow();
                }
                catch (Exception ex)
                {
                    // The logger is resolved from the container only when an error occurs.
                    _container.Resolve<ILog>().UnhandledException(ex);
                }
            });

            Save = new RelayCommand(() => {

                try
                {
                    ALNEVIO.JaldaVia.Utils.TypeHelper.SetProperty(Item, PropertyName, new RSPythonString { Value = CodeEditor.Python });
                    if (Item is IRSProxyItem)
                        ALNEVIO.JaldaVia.Framework.UI.Model.Environment.Current.Model.Save(Item as IRSProxyItem);
                }
                catch (Exception ex)
                {
                    // Save never closes the window, whether it succeeds or fails.
                    _container.Resolve<ILog>().UnhandledException(ex);
                }
            });
        }

        #endregion

        #region PrivateMethods

        /// <summary>
        /// Without a popup service nothing happens: the window stays open and the view model is not
        /// disposed.
        /// </summary>
        private void CloseWindow()
        {
            if (PopupService != null)
            {
                PopupService.CloseWindow();
                Dispose();
            }
        }

        #endregion
    }
}
