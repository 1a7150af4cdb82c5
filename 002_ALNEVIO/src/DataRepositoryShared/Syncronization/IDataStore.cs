using System;

namespace DataRepositoryShared.Syncronization
{
    public interface IDataStore
    {
        event EventHandler<ServerVersionChangedEventArgs> ServerVersionChangedEvent;
    }
}
