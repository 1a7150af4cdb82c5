using System.Collections.Generic;

namespace ALNEVIO.JaldaVia.Framework.UI.Messages
{
    public class NavigateMessage
    {
        public dynamic Destination { get; set; }

        public Dictionary<string, object> Parameters { get; set; }

        /// <summary>
        /// The page type to open for a destination that is not a model item; -1 (the default)
        /// when the destination itself is navigated to.
        /// </summary>
        public int URLType { get; set; } = -1;

        public string PopupName { get; set; }
    }
}
