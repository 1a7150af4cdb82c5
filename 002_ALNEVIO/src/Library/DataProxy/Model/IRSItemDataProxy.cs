using System;
using System.Collections.Generic;

namespace Library.DataProxy.Model
{
    /// <summary>
    /// An item as plain data, the form in which the data store keeps it: plain field values, and
    /// references as the IDs of the items they name.
    /// </summary>
    public interface IRSItemDataProxy
    {
        Guid ID { get; set; }

        Guid EntityTypeID { get; set; }

        Dictionary<string, object> Values { get; set; }

        Dictionary<string, Guid> References { get; set; }

        Dictionary<string, List<Guid>> ManyReferences { get; set; }
    }
}
