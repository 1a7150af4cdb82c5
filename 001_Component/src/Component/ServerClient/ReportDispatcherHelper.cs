/*
 * Runs one WPF dispatcher on a dedicated STA thread shared by every instance, and sends actions to
 * it either queued or waited for with a timeout. The first constructor starts that thread. Every
 * constructor then blocks on _dispReady until the thread has stored its dispatcher in the static
 * _disp, so the Invoke methods never see it unset. The thread runs Dispatcher.Run in an endless
 * loop, logging anything that escapes and restarting after a 100 ms pause. InvokeLocked serializes
 * callers through a named Mutex kept per lock string in a static dictionary.
 */
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.Infrastructure.Threading;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Component.ServerClient
{
    public class ReportDispatcherHelper : IDispatcherHelper
    {
        /// <summary>
        /// Static, so all instances post to the same dispatcher thread; written once, by
        /// ThreadStart.
        /// </summary>
        private static Dispatcher _disp;
        private ILog _log;

        /// <summary>
        /// Cleared by the first constructor, so only that call starts the dispatcher thread.
        /// </summary>
        private static bool _first = true;

        /// <summary>
        /// Set once the UI thread has assigned _disp; every constructor waits for it, so no call
        /// can reach a null dispatcher.
        /// </summary>
        private static readonly ManualResetEvent _dispReady = new ManualResetEvent(false);

        public ReportDispatcherHelper(ILog iLog)
        {
            _log = iLog;

            //Create the dispatcher in it's thread
            if (_first)
            {
                _first = false;
                // ThreadStart is an instance method, so errors from the loop are logged through
                // the ILog of the instance that started the thread.
                var thread = new Thread(new ThreadStart(ThreadStart));
                thread.Name = "STA-UI-Thread";
                // WPF dispatchers and UI objects need a single-threaded apartment, and this must
                // be set before Start.
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
            }
            // A ManualResetEvent stays set once signalled, so every constructor after the first
            // returns at once.
            _dispReady.WaitOne();
        }

        [HandleProcessCorruptedStateExceptions]
        private void ThreadStart()
        {
            // Dispatcher.CurrentDispatcher creates the dispatcher for the calling thread, which
            // binds _disp to this thread.
            _disp = Dispatcher.CurrentDispatcher;
            _dispReady.Set();
            // Dispatcher.Run blocks while it processes the queue. When it returns or throws, the
            // loop waits 100 ms and runs it again, so the thread keeps serving _disp.
            while (true)
            {
                Thread.Sleep(100);
                try { Dispatcher.Run(); }
                catch (Exception e) { _log.Error("Error in ReportDispatcherHelper", e, "ThreadStart"); }
            }
        }

        /// <summary>
        /// Runs func on a new STA thread and returns a task that completes with null on success, or
        /// faults with the thrown exception.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        private static Task StartSTATask(Action func)
        {
            var tcs = new TaskCompletionSource<object>();
            var thread = new Thread(() =>
            {
                try
                {
                    func.Invoke();
                    tcs.SetResult(null);
                }
                catch (Exception e)
                {
                    tcs.SetException(e);
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return tcs.Task;
        }

        public void Invoke(Action action)
        {
            // Runs inline when already on the dispatcher thread. Otherwise it queues the action
            // and returns without waiting.
            if (_disp.CheckAccess())
                action.Invoke();
            else
                _disp.BeginInvoke(action);
        }

        /// <summary>
        /// Always queues, even from the dispatcher thread, so the action never runs before this
        /// call returns.
        /// </summary>
        public void Invoke(Action action, DispatcherPriority priority)
        {
            _disp.BeginInvoke(action, priority);
        }

        /// <summary>
        /// Blocks the caller while the dispatcher thread handles the action, bounded by timeout
        /// milliseconds (the default 60000 is one minute). Both log calls go through the global
        /// environment log, not _log.
        /// </summary>
        public void InvokeSynchronized(Action action, int timeout = 60000)
        {
            ALNEVIO.JaldaVia.Framework.UI.Model.Environment.Current.Log.Information("InvokeSynchronized ServerClient", "ReportRenderService");
            _disp.Invoke(action, TimeSpan.FromMilliseconds(timeout));
            ALNEVIO.JaldaVia.Framework.UI.Model.Environment.Current.Log.Information("InvokeSynchronized ServerClient Done", "ReportRenderService");
        }

        public void InvokeSynchronized(Action action, DispatcherPriority priority, int timeout = 60000)
        {
            _disp.Invoke(action, TimeSpan.FromMilliseconds(timeout), priority);
        }

        /// <summary>
        /// Maps each lock string to the Mutex made on its first use; entries are never removed.
        /// Access is guarded by locking the dictionary itself.
        /// </summary>
        private static Dictionary<string, System.Threading.Mutex> _lockDict = new Dictionary<string, Mutex>();
        public bool RunningInGuiThread()
        {
            // Checks the dispatcher of Application.Current, not _disp.
            return System.Windows.Application.Current.Dispatcher.CheckAccess();
        }

        public void InvokeLocked(Action action, string lockString, int timeout = 0, Action timedOut = null)
        {
            Mutex mutex = null;
            lock (_lockDict)
            {
                if (_lockDict.ContainsKey(lockString))
                {
                    mutex = _lockDict[lockString];
                }
                else
                {
                    // Not initially owned. Because it is named, the same lock string in another
                    // process opens the same OS mutex.
                    mutex = new Mutex(false, lockString);
                    _lockDict.Add(lockString, mutex);
                }
            }
            var success = false;
            // A timeout of 0 means wait without limit; any other value is a limit in milliseconds.
            if (timeout == 0)
                success = mutex.WaitOne();
            else
                success = mutex.WaitOne(timeout);

            // The mutex is always released after a successful wait; an exception from the action
            // goes on to the caller.
            if (success)
            {
                try
                {
                    action.Invoke();
                }
                finally
                {
                    mutex.ReleaseMutex();
                }
            }
            else
            {
                // On timeout the action is not run; the optional callback runs instead.
                if (timedOut != null) timedOut.Invoke();
                Console.WriteLine("Fail");
            }
        }
    }
}
