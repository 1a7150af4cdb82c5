using System;
using System.Windows;

namespace ALNEVIO.JaldaVia.Framework.Infrastructure.Threading
{
    /// <summary>
    /// The client's UI thread: the dispatcher of the WPF application.
    /// </summary>
    public class DispatcherHelper : IDispatcherHelper
    {
        /// <summary>
        /// On the UI thread the action runs inline. From any other thread it is only queued, so the
        /// caller does not wait for it.
        /// </summary>
        public void Invoke(Action action)
        {
            var dispatcher = Application.Current.Dispatcher;
            if (dispatcher.CheckAccess())
                action.Invoke();
            else
                dispatcher.BeginInvoke(action);
        }
    }
}
