using System;
using System.Collections.Generic;
using ALNEVIO.JaldaVia.Framework.Collections;
using Library.DataProxy.Model;

namespace DataRepositoryShared.Syncronization
{
    /// <summary>
    /// The data server as the client sees it: the stored items as plain data, time-series values,
    /// the server's version and the remote script hub.
    /// </summary>
    public interface IDataStore
    {
        event EventHandler<ServerVersionChangedEventArgs> ServerVersionChangedEvent;

        /// <summary>
        /// Where the client installer of the server's version is downloaded from.
        /// </summary>
        string ClientDownloadAddress { get; }

        /// <summary>
        /// Every stored item, definitions included.
        /// </summary>
        IEnumerable<IRSItemDataProxy> GetItems();

        /// <summary>
        /// Stores the item, replacing the one with the same ID; throws when the server refuses it.
        /// </summary>
        void SaveItem(IRSItemDataProxy item);

        /// <summary>
        /// The values in [from, to) that carry every one of the tags, in time order.
        /// </summary>
        IEnumerable<DataLogValue> GetValues(DateTime from, DateTime to, string[] tags);

        /// <summary>
        /// Runs the script on the hub for that installation and returns its output and result as
        /// text.
        /// </summary>
        string RunScriptOnHub(string url, string user, string password, long installation, string script, bool allowUnsecure);
    }
}
