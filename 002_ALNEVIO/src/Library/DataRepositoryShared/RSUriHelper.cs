using System;
using DataRepositoryShared.Syncronization;

namespace Library.DataRepositoryShared
{
    public static class RSUriHelper
    {
        /// <summary>
        /// Where the client installer of the store's server version is downloaded from.
        /// </summary>
        public static Uri GetClientDownloadUri(IDataStore store)
        {
            return new Uri(store.ClientDownloadAddress);
        }
    }
}
