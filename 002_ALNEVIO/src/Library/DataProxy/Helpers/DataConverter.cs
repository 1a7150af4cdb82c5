using System;
using System.Collections.Generic;
using ALNEVIO.JaldaVia.Framework.Data.Model;

namespace Library.DataProxy.Helpers
{
    public class DataConverter
    {
        public DataConverter(Dictionary<Guid, RSMetaEntity> entityDefinitions, ISerializeHelper serializeHelper)
        {
        }

        public object UnBoxItems(IEnumerable<IRSProxyItem> items)
        {
            throw new NotImplementedException();
        }
    }
}
