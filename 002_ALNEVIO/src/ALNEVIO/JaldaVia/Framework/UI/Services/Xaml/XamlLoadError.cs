namespace ALNEVIO.JaldaVia.Framework.UI.Services.Xaml
{
    /// <summary>
    /// A XAML text that failed to load: the parser's message and where the text came from.
    /// </summary>
    public class XamlLoadError
    {
        public string Message { get; set; }

        public string Source { get; set; }
    }
}
