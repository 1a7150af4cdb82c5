using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using ALNEVIO.JaldaVia.Framework.UI.Services.Xaml;

namespace ALNEVIO.JaldaVia.Framework.UI.Services
{
    public static class XamlService
    {
        public static object Load(string xaml, bool b = false, string source = "")
        {
            throw new NotImplementedException();
        }

        public static UserControl CreateUserControl(string xaml, bool b = false, string source = "")
        {
            throw new NotImplementedException();
        }

        public static ObservableCollection<XamlLoadError> LoadErrors { get; set; }
    }
}
