using System.Collections;
using System.Collections.Generic;

namespace ALNEVIO.JaldaVia.Framework.Infrastructure
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// The element type is taken from the collection alone, so items that come typed as
        /// dynamic from the model can be added to a typed collection.
        /// </summary>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable items)
        {
            foreach (var item in items)
                collection.Add((T)item);
        }
    }
}
