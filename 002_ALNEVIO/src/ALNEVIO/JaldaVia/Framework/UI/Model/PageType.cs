using System;

namespace ALNEVIO.JaldaVia.Framework.UI.Model
{
    public enum PageType
    {
    }
}
