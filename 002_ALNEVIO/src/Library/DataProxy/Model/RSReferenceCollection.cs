using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ALNEVIO.JaldaVia.Framework.Data.Model;

namespace Library.DataProxy.Model
{
    /// <summary>
    /// The collection a many reference field holds. It is also enumerable as IRSProxyItem, which
    /// the screens cast it to; the base class stays enumerable as dynamic only, so that LINQ on
    /// RSReferenceCollectionBase is not ambiguous.
    /// </summary>
    public class RSReferenceCollection : RSReferenceCollectionBase, IEnumerable<IRSProxyItem>
    {
        public RSReferenceCollection()
        {
        }

        public RSReferenceCollection(IEnumerable<IRSProxyItem> items)
        {
            foreach (var item in items)
                Add(item);
        }

        // Count read as a property, through dynamic too; a call of Count() still finds the base's.
        public new int Count => Items.Count;

        IEnumerator<IRSProxyItem> IEnumerable<IRSProxyItem>.GetEnumerator()
        {
            return Items.Cast<IRSProxyItem>().GetEnumerator();
        }
    }
}
