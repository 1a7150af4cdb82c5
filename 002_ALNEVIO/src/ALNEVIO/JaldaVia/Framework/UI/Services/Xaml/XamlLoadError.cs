using System;

namespace ALNEVIO.JaldaVia.Framework.UI.Services.Xaml
{
    public class XamlLoadError
    {
    }
}
