/*
 * Backs a window that edits the XAML text of one property of an item. XamlPreview renders the text
 * on demand while AutoRefresh is on. It uses a data context produced by running DCScript as a
 * Python expression. Saving wraps the text, sets it on the named property and saves proxy items
 * through the model. SaveAndClose closes the window only after a successful save.
 */
using ALNEVIO.JaldaVia.Framework.Data;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.Infrastructure.Threading;
using ALNEVIO.JaldaVia.Framework.UI;
using ALNEVIO.JaldaVia.Framework.UI.Data;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using ALNEVIO.JaldaVia.Framework.UI.Services;
using ALNEVIO.JaldaVia.Framework.UI.View;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using ALNEVIO.JaldaVia.Utils;
using Microsoft.Practices.Unity;
using System;
using GalaSoft.MvvmLight.Command;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using ALNEVIO.JaldaVia.Framework.UI.Services.Xaml;
using System.Windows;
using DataRepositoryShared;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using ALNEVIO.JaldaVia.Framework.Data.Model;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.UI.ViewModel
{
    public class XamlEditorViewModel : Framework.UI.ViewModel.ViewModelBase
    {
        IUnityContainer _container;
        IEnvironment _environment;
        public string PropertyName { get; set; }

        public object Item { get; set; }

        private string _xaml = "";
        public string Xaml
        {
            get
            {
                return _xaml;
            }
            set
            {
                if (_xaml != value)
                {
                    _xaml = value;
                    NotifyPropertyChanged(() => Xaml);

                    // The preview is announced as changed only while AutoRefresh is on, so editing
                    // does not rebuild the control otherwise.
                    if (AutoRefresh) NotifyPropertyChanged(() => XamlPreview);
                }
            }
        }

        public object XamlPreview
        {
            get
            {
                // Returns no control while auto refresh is off or while Shift is held at the
                // moment the binding reads this, which clears the preview.
                if (!AutoRefresh || Keyboard.Modifiers==ModifierKeys.Shift)
                {
                    return null;
                }
                else
                {
                    try
                    {

                        // Each read builds a new control from the current text; the data context
                        // is applied only when one has been set.
                        var userControl = XamlService.CreateUserControl(Xaml, true, "");
                        if (XamlDataContext != null) userControl.DataContext = XamlDataContext;
                        return userControl;
                    }
                    catch (System.Windows.Markup.XamlParseException e)
                    {
                        // A parse error is shown in place of the preview as text in a small user
                        // control. The message is escaped so characters such as < or & do not
                        // break that markup.
                        return XamlService.Load("<UserControl xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"><Grid><TextBlock>" + System.Security.SecurityElement.Escape(e.Message.ToString()) + "</TextBlock></Grid></UserControl>");
                    }
                    catch (Exception e)
                    {
                        // Any other failure leaves the preview empty.
                        return null;
                    }
                }

            }

        }

        bool _autoRefresh = false;
        public bool AutoRefresh
        {
            get
            {
                return _autoRefresh;
            }
            set
            {
                if (_autoRefresh != value)
                {
                    _autoRefresh = value;
                    if (_autoRefresh)
                    {
                        // Turning auto refresh on rebuilds the preview at once. Turning it off
                        // sends no preview update, so the last control stays until the next
                        // refresh.
                        NotifyPropertyChangedGUI(() => XamlPreview);
                    }
                    NotifyPropertyChangedGUI(() => AutoRefresh);
                }
            }
        }

        object _xamlDataContext = null;
        public object XamlDataContext
        {
            get
            {
                return _xamlDataContext;
            }
            set
            {
                if (_xamlDataContext != value)
                {
                    _xamlDataContext = value;
                    NotifyPropertyChangedGUI(() => XamlDataContext);
                    // The context is applied only when a preview control is created, so a new
                    // context needs a rebuild.
                    NotifyPropertyChangedGUI(() => XamlPreview);
                }
            }
        }

        RSPythonString _dcScript = new RSPythonString();
        public RSPythonString DCScript
        {
            get
            {
                return _dcScript;
            }
            set
            {
                if (_dcScript != value)
                {
                    _dcScript = value;
                    NotifyPropertyChangedGUI(() => DCScript);

                    // A new script is evaluated at once and may replace XamlDataContext, which in
                    // turn rebuilds the preview.
                    updateDC();
                }
            }
        }

        private void updateDC()
        {
            if (_dcScript!=null)
            {
                try
                {
                    // Each run uses a fresh scope. If the script throws, the exception is dropped
                    // and the previous data context stays.
                    XamlDataContext = _environment.PythonHost.ExecuteExpression(_dcScript.Value, _environment.PythonHost.CreateEmptyScopeWithEnvironment());
                }
                catch
                {
                }
            }
        }

        public XamlEditorViewModel(string propertyName, string xaml, object item, IUnityContainer container) : base(container)
        {
            _environment = container.Resolve<IEnvironment>();

            Item = item;

            PropertyName = propertyName;
            Xaml = xaml;

            _container = container;


            Close = new RelayCommand(() => CloseWindow());
            SaveAndClose = new RelayCommand(() =>
            {
                if (SaveXaml())
                    CloseWindow();
            });
            Save = new RelayCommand(() =>
            {
                SaveXaml();
            });
            Refresh = new RelayCommand(() =>
            {
                // Rebuilds the preview from the current text; with AutoRefresh off, the getter
                // still returns null and the preview is cleared.
                NotifyPropertyChanged(() => Xaml);
                NotifyPropertyChangedGUI(() => XamlPreview);
            });
        }

        public RelayCommand Refresh { get; set; }

        public RelayCommand Save { get; set; }
        public RelayCommand SaveAndClose { get; set; }
        public RelayCommand Close { get; set; }

        private bool SaveXaml()
        {
            try
            {
                RSXAMLString xaml = new RSXAMLString()
                {
                    Value = Xaml
                };
                // The target property receives an RSXAMLString wrapping the text, not a plain
                // string.
                TypeHelper.SetProperty(Item, PropertyName, xaml);

                // Only proxy items are persisted through the model; other items just have the
                // property set in memory.
                if (Item is IRSProxyItem) _environment.Model.Save(Item as IRSProxyItem);
                return true;
            }
            catch (Exception e)
            {
                // Save failures are logged, not thrown; SaveAndClose then keeps the window open.
                _container.Resolve<ILog>().UnhandledException(e, "SaveXaml");
                return false;
            }
        }

        private void CloseWindow()
        {
            // Without a popup service nothing happens and the view model is not disposed.
            if (PopupService != null)
            {
                PopupService.CloseWindow();
                Dispose();
            }
        }
    }
}
