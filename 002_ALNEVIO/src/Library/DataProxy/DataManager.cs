using System;
using System.Collections.Generic;
using ALNEVIO.JaldaVia.Framework.Data.Model;
using Library.SLLocalStorage;

namespace Library.DataProxy
{
    public class DataManager
    {
        public Dictionary<Guid, RSMetaEntity> EntityDefinitions { get; set; }

        public void ExportModelToFile(string fileName, LocalDbMetaData metaData)
        {
            throw new NotImplementedException();
        }
    }
}
