using System;
using System.Collections.Generic;
using System.Linq;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using Library.DataProxy.Model;

namespace Library.DataProxy.Helpers
{
    /// <summary>
    /// Turns model items into the plain data that is serialized and imported again. The items
    /// carry their own data, so neither the definitions nor the serialize helper is needed for
    /// that.
    /// </summary>
    public class DataConverter
    {
        public DataConverter(Dictionary<Guid, RSMetaEntity> entityDefinitions, ISerializeHelper serializeHelper)
        {
        }

        /// <summary>
        /// The items' data, a list of RSItemDataProxy with each item once.
        /// </summary>
        public object UnBoxItems(IEnumerable<IRSProxyItem> items)
        {
            return items.OfType<RSProxyItem>().GroupBy(x => x.ID).Select(x => x.First().ToDataProxy()).ToList();
        }
    }
}
