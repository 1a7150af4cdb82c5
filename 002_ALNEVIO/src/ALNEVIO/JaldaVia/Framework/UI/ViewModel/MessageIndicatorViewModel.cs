using DataRepositoryShared;
using DataRepositoryShared.Syncronization;
using GalaSoft.MvvmLight.Command;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.Infrastructure.Event;
using ALNEVIO.JaldaVia.Framework.Infrastructure.Threading;
using ALNEVIO.JaldaVia.Framework.Model;
using ALNEVIO.JaldaVia.Framework.Services;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using Microsoft.Practices.Unity;
using Module.MessageHubStub;
using System;

namespace ALNEVIO.JaldaVia.Framework.UI.ViewModel
{
    public class MessageIndicatorViewModel : ViewModelBase
    {
        public MessageIndicatorViewModel(IUnityContainer container)
            : base(container)
        {
            _environment = container.Resolve<IEnvironment>();
            _messenger = container.Resolve<IMessenger>();
            _dispatcherHelper = container.Resolve<IDispatcherHelper>();
            _eventDispatcher = container.Resolve<IEventDispatcher>();
            this.NotificationClickedCommand = new RelayCommand(NotificationClicked);
            // Always true in this code, so the polling task is always registered.
            if (IsMessageHubInstalled)
            {
                // Polls CommentHelper.UnreadComments every 10000 ms; the result is boxed and
                // unboxed as int.
                _eventDispatcher.RegisterContinuousGuiTask("Comment checker", (o) =>
                {
                    ContinuousTaskResult result = new ContinuousTaskResult();
                    result.Result = CommentHelper.UnreadComments();
                    return result;
                },
                (r) =>
                {
                    // The cast throws if UnreadComments returns anything other than a boxed int.
                    UnreadComments = (int)r.Result;
                }, null, 10000);
            }
           
        }

        public bool IsMessageHubInstalled => true;
        public RelayCommand NotificationClickedCommand { get; set; }
        public void NotificationClicked()
        {
            // A fixed model item ID; when it is absent, clicking does nothing.
            var hub = _environment.Model.GetItem(new Guid("4a7dbd17-2222-4101-a148-f076f29bcb31"));
            if (hub != null)
            {
                _messenger.Send(hub);
            }
        }
        public int UnreadComments
        {
            get { return _unreadComments; }
            set
            {
                if (value != _unreadComments)
                {
                    // Int changed
                    _unreadComments = value;

                    // Both notifications go through the dispatcher because the setter may be
                    // called off the UI thread.
                    _dispatcherHelper.Invoke(() =>
                    {
                        // HasUnreadComments is computed, so it has to be notified alongside the
                        // counter.
                        NotifyPropertyChanged(() => HasUnreadComments);
                        NotifyPropertyChanged(() => UnreadComments);
                    });

                }
            }
        }

        public bool HasUnreadComments => (UnreadComments > 0);

        // local vraibles
        private IDispatcherHelper _dispatcherHelper;

        private IEventDispatcher _eventDispatcher;

        private IEnvironment _environment = null;

        private IMessenger _messenger = null;

        private int _unreadComments = 0;
    }
}
