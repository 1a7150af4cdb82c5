using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ALNEVIO.JaldaVia.Framework.Collections
{
    public class RangeObservableCollection<T> : ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> items)
        {
            throw new NotImplementedException();
        }
    }
}
