using System;
using System.IO;
using System.Windows;

namespace ALNEVIO.JaldaVia.Framework.UI.Resources
{
    public static class ResourceHelper
    {
        /// <summary>
        /// Whether a resource exists at the pack path, e.g. "/RSPResource;component/Images/x.png".
        /// </summary>
        public static bool ImageExists(string name)
        {
            try
            {
                return Application.GetResourceStream(new Uri(name, UriKind.RelativeOrAbsolute)) != null;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
