/*
 * EventDispatcher implements it with a background thread that repeats the task and dispatches each
 * result.
 */
using System;

namespace ALNEVIO.JaldaVia.Framework.Infrastructure.Event
{
    public interface IEventDispatcher
    {
        void RegisterContinuousGuiTask(string name, Func<object, ContinuousTaskResult> task, Action<ContinuousTaskResult> onResult, object state, int intervalMs);
    }
}
