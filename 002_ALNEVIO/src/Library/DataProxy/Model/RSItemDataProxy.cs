using System;
using System.Collections.Generic;
using System.Linq;

namespace Library.DataProxy.Model
{
    public class RSItemDataProxy : IRSItemDataProxy
    {
        public Guid ID { get; set; }

        public Guid EntityTypeID { get; set; }

        /// <summary>
        /// Each dictionary starts empty, so a proxy made here never holds null unless one is set.
        /// </summary>
        public Dictionary<string, object> Values { get; set; } = new Dictionary<string, object>();

        public Dictionary<string, Guid> References { get; set; } = new Dictionary<string, Guid>();

        public Dictionary<string, List<Guid>> ManyReferences { get; set; } = new Dictionary<string, List<Guid>>();

        /// <summary>
        /// A copy that shares no dictionary or list with the given data.
        /// </summary>
        public static RSItemDataProxy CopyOf(IRSItemDataProxy data)
        {
            return new RSItemDataProxy
            {
                ID = data.ID,
                EntityTypeID = data.EntityTypeID,
                Values = new Dictionary<string, object>(data.Values ?? new Dictionary<string, object>()),
                References = new Dictionary<string, Guid>(data.References ?? new Dictionary<string, Guid>()),
                ManyReferences = (data.ManyReferences ?? new Dictionary<string, List<Guid>>()).ToDictionary(x => x.Key, x => x.Value.ToList())
            };
        }
    }
}
