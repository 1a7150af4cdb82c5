// Stand-in for the data server behind IDataStore, which cannot be had here.
using System;
using DataRepositoryShared.Syncronization;

namespace Servers
{
    public class DataServer : IDataStore
    {
        public event EventHandler<ServerVersionChangedEventArgs> ServerVersionChangedEvent;
    }
}
