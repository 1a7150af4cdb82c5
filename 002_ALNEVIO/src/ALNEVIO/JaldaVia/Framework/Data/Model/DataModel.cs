using System;
using System.Collections.Generic;
using System.Linq;

namespace ALNEVIO.JaldaVia.Framework.Data.Model
{
    /// <summary>
    /// The model the environment hands out: its public GetItems yields the items as dynamic, so
    /// callers reach their fields by name; through IDataModel the same items are IRSProxyItem.
    /// </summary>
    public class DataModel : IDataModel
    {
        public dynamic GetItem(Guid id)
        {
            throw new NotImplementedException();
        }

        public dynamic GetItem(Guid entityTypeID, Guid id, bool b = true)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<dynamic> GetItems(Guid entityTypeID, bool b)
        {
            throw new NotImplementedException();
        }

        IEnumerable<IRSProxyItem> IDataModel.GetItems(Guid entityTypeID, bool b)
        {
            return GetItems(entityTypeID, b).Cast<IRSProxyItem>();
        }

        public dynamic CreateNew(Guid entityTypeID, object viewModel = null)
        {
            throw new NotImplementedException();
        }

        public void Save(IRSProxyItem item)
        {
            throw new NotImplementedException();
        }

        public void ImportEntitiesFromXML(string xml, List<IRSProxyItem> parts)
        {
            throw new NotImplementedException();
        }
    }
}
