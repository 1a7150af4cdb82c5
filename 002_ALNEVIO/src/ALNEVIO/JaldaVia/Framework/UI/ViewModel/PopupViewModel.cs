using System;
using System.Windows;
using System.Windows.Controls;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using ALNEVIO.JaldaVia.Framework.UI;
using Telerik.Windows.Controls;

namespace ALNEVIO.JaldaVia.Framework.UI.ViewModel
{
    public class PopupViewModel
    {
        public UserControl ContentView { get; set; }

        public string Title { get; set; }

        public IRSProxyItem DocumentationItem { get; set; }

        public string ContextTitle { get; set; }

        public string Icon { get; set; }

        public RadWindow Window { get; set; }

        public IPopupService PopupService { get; set; }
    }
}
