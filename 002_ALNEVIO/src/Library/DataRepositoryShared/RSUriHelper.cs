using System;
using DataRepositoryShared.Syncronization;

namespace Library.DataRepositoryShared
{
    public static class RSUriHelper
    {
        public static Uri GetClientDownloadUri(IDataStore store)
        {
            throw new NotImplementedException();
        }
    }
}
