using System;

namespace ALNEVIO.JaldaVia.Framework.UI.Resources
{
    public static class ResourceHelper
    {
        public static bool ImageExists(string name)
        {
            throw new NotImplementedException();
        }
    }
}
