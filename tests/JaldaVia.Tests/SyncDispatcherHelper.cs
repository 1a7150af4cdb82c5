using System;
using ALNEVIO.JaldaVia.Framework.Infrastructure.Threading;

namespace JaldaVia.Tests
{
    /// <summary>
    /// The tests' own UI thread: every action runs at once on the calling thread, one at a time
    /// as on a UI thread.
    /// </summary>
    public class SyncDispatcherHelper : IDispatcherHelper
    {
        public void Invoke(Action action)
        {
            lock (this)
            {
                action();
            }
        }
    }
}
