using System;
using System.Threading;
using ALNEVIO.JaldaVia.Framework.Infrastructure.Threading;

namespace ALNEVIO.JaldaVia.Framework.Infrastructure.Event
{
    /// <summary>
    /// Runs continuous tasks on background threads and hands their results to the UI thread.
    /// </summary>
    public class EventDispatcher : IEventDispatcher
    {
        private readonly IDispatcherHelper _dispatcher;
        private readonly ILog _log;

        public EventDispatcher(IDispatcherHelper dispatcher, ILog log)
        {
            _dispatcher = dispatcher;
            _log = log;
        }

        /// <summary>
        /// The task runs at once and then every intervalMs after the previous run ended, on its
        /// own background thread named after the task. Each result goes to onResult through the
        /// dispatcher; a run that throws is logged and the next run still happens.
        /// </summary>
        public void RegisterContinuousGuiTask(string name, Func<object, ContinuousTaskResult> task, Action<ContinuousTaskResult> onResult, object state, int intervalMs)
        {
            var thread = new Thread(() =>
            {
                while (true)
                {
                    try
                    {
                        var result = task(state);
                        _dispatcher.Invoke(() => onResult(result));
                    }
                    catch (Exception ex)
                    {
                        _log.Error("Continuous task failed", ex, name);
                    }
                    Thread.Sleep(intervalMs);
                }
            });
            thread.Name = name;
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
