/*
 * Keeps a list of banner messages for the top of the application window and exposes the first one
 * as the message on show. The constructor hands this view model to the resolved banner service,
 * which can then call AddBannerMessage and RemoveBannerMessage. Messages are keyed, so adding a
 * message with an existing key updates that entry in place. Every change raises a notification for
 * CurrentMessage, because the plain list raises none of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Unity;
using System.Windows.Input;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using ALNEVIO.JaldaVia.Framework.UI.View;
using ALNEVIO.JaldaVia.Framework.UI.Services;
using ALNEVIO.JaldaVia.Framework.UI.Data;


namespace ALNEVIO.JaldaVia.Framework.UI.ViewModel
{
    /// <summary>
    /// View model for displaying information in the top of the application window
    /// </summary>
    public class BannerViewModel : ViewModelBase
    {

        private IUnityContainer container;
        private Model.IEnvironment environment;
        private ILocalDataStore localDataStore;

        /// <summary>
        /// The first entry is the one CurrentMessage shows, and new messages are added at the end,
        /// so they wait behind older ones.
        /// </summary>
        public List<BannerMessage> Messages { get; set; } = new List<BannerMessage>();

        public BannerViewModel(IUnityContainer container, Model.IEnvironment environment, ILocalDataStore localDataStore) : base(container)
        {
            this.container = container;
            this.environment = environment;
            this.localDataStore = localDataStore;

            IBannerService bs = container.Resolve<IBannerService>();
            bs.RegisterBanner(this);

            RemoveCommand = new RelayCommand<BannerMessage>(Remove);
            
        }

        /// <summary>
        /// Runs the message's button action, if it has one, before removing the message, so the
        /// button both acts and dismisses. The removal then moves CurrentMessage on to the next
        /// entry.
        /// </summary>
        private void Remove(BannerMessage message)
        {
            if (message.ButtonAction != null)
                message.ButtonAction();
            Messages.Remove(message);
            NotifyPropertyChanged(() => CurrentMessage);
        }

        public RelayCommand<BannerMessage> RemoveCommand { get; set; }

        public void AddBannerMessage(string message, string key="", string buttonContent="",Action buttonAction=null, BannerMessageSeverity severity=BannerMessageSeverity.Medium, string url="", bool forceBanner=false)
        {
            // Nothing is added while the local store reports banners as disabled, unless
            // forceBanner is set.
            if (!localDataStore.BannerDisabled || forceBanner)
            {
                // Text that the environment recognises is replaced by its looked-up language
                // string; any other text is shown as passed.
                if (environment.GetLanguageStringInstance(message) != null)
                    message = environment.GetLanguageString(message);

                if (environment.GetLanguageStringInstance(buttonContent) != null)
                    buttonContent = environment.GetLanguageString(buttonContent);

                // Keys are unique in the list, so a message with an existing key overwrites that
                // entry. The default key is an empty string, so two calls that both omit the key
                // end up as one entry holding the second call's values.
                BannerMessage bm = Messages.FirstOrDefault(x => x.Key == key);
                if (bm != null)
                {
                    bm.Message = message;
                    bm.ButtonContent = buttonContent;
                    bm.BannerMessageSeverity = severity;
                    bm.ButtonAction = buttonAction;
                    // The button is shown only when it has text.
                    bm.ButtonVisible = !string.IsNullOrEmpty(buttonContent);
                    bm.URL = url;
                }
                else
                {
                    BannerMessage newBm = new BannerMessage()
                    {
                        Key = key,
                        BannerMessageSeverity = severity,
                        Message = message,
                        ButtonAction = buttonAction,
                        ButtonContent = buttonContent,
                        ButtonVisible = !string.IsNullOrEmpty(buttonContent),
                        URL = url,
                    };
                    Messages.Add(newBm);
                }                
                NotifyPropertyChanged(()=>CurrentMessage);                
            }
        }

        /// <summary>
        /// A missing key is ignored, but the notification fires either way.
        /// </summary>
        public void RemoveBannerMessage(string key)
        {
            BannerMessage bm = Messages.FirstOrDefault(x => x.Key == key);
            if (bm != null)
                Messages.Remove(bm);
            NotifyPropertyChanged(() => CurrentMessage);
        }

        public BannerMessage CurrentMessage
        {
            get
            {
                // Returns null when the list is empty.
                return Messages.FirstOrDefault();
            }
        }

    }
}
