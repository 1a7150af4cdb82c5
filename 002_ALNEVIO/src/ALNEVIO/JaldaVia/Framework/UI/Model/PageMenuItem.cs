/*
 * Describes one page entry of a menu: where it leads, which PageType screen it opens, its content,
 * parameters, title and IDs.
 */
using System;
using System.Collections.Generic;

namespace ALNEVIO.JaldaVia.Framework.UI.Model
{
    public class PageMenuItem
    {
        public string URL { get; set; }

        public PageType ViewType { get; set; }

        public dynamic ViewContent { get; set; }

        public Guid ID { get; set; }

        public Guid MenuID { get; set; }

        public Dictionary<string, object> Parameters { get; set; }

        public string Title { get; set; }
    }
}
