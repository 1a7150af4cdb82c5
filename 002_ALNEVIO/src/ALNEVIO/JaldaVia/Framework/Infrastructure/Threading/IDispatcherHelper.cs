/*
 * Runs an action on the UI thread, at once or queued.
 */
using System;

namespace ALNEVIO.JaldaVia.Framework.Infrastructure.Threading
{
    public interface IDispatcherHelper
    {
        void Invoke(Action action);
    }
}
