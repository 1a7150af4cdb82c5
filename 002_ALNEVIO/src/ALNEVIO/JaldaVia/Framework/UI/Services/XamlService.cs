using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Markup;
using ALNEVIO.JaldaVia.Framework.UI.Services.Xaml;

namespace ALNEVIO.JaldaVia.Framework.UI.Services
{
    /// <summary>
    /// Builds objects from XAML text at run time. The WPF and x namespaces are the defaults, so a
    /// fragment such as "&lt;TextBlock Text='...'/&gt;" needs no declarations.
    /// </summary>
    public static class XamlService
    {
        /// <summary>
        /// A failure is added to LoadErrors with its source and thrown again; with logError it is
        /// also written to the environment's log.
        /// </summary>
        public static object Load(string xaml, bool logError = false, string source = "")
        {
            try
            {
                var context = new ParserContext();
                context.XmlnsDictionary.Add("", "http://schemas.microsoft.com/winfx/2006/xaml/presentation");
                context.XmlnsDictionary.Add("x", "http://schemas.microsoft.com/winfx/2006/xaml");
                return XamlReader.Parse(xaml, context);
            }
            catch (Exception ex)
            {
                LoadErrors.Add(new XamlLoadError { Message = ex.Message, Source = source });
                if (logError)
                    Model.Environment.Current?.Log.Error("XAML could not be loaded: " + source, ex, "XamlService");
                throw;
            }
        }

        /// <summary>
        /// Loads the XAML as Load does; a root that is not a UserControl becomes the content of a
        /// new one.
        /// </summary>
        public static UserControl CreateUserControl(string xaml, bool logError = false, string source = "")
        {
            var content = Load(xaml, logError, source);
            return content as UserControl ?? new UserControl { Content = content };
        }

        public static ObservableCollection<XamlLoadError> LoadErrors { get; } = new ObservableCollection<XamlLoadError>();
    }
}
