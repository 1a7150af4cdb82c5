/*
 * One reference returned by IRSProxyItem.GetReferences: a caption, a many flag, an item list and a
 * single item.
 */
using System.Collections.Generic;

namespace ALNEVIO.JaldaVia.Framework.Data.Model
{
    public class RSReferenceInfo
    {
        public string Caption { get; set; }

        public bool IsManyReference { get; set; }

        public IList<IRSProxyItem> Items { get; set; }

        public IRSProxyItem Item { get; set; }
    }
}
