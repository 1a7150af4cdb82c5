using System;

namespace DataRepositoryShared.Syncronization
{
    /// <summary>
    /// Carries no data; raising the event is the whole message.
    /// </summary>
    public class ServerVersionChangedEventArgs : EventArgs
    {
    }
}
