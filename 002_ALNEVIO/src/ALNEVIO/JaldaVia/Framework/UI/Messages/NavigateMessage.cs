using System;
using System.Collections.Generic;

namespace ALNEVIO.JaldaVia.Framework.UI.Messages
{
    public class NavigateMessage
    {
        public dynamic Destination { get; set; }

        public Dictionary<string, object> Parameters { get; set; }

        public int URLType { get; set; }

        public string PopupName { get; set; }
    }
}
