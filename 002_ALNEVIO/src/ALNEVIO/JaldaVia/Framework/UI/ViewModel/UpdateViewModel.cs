/*
 * Downloads the client installer, installs it silently and restarts the application, reporting
 * progress through bindable properties. The constructor sets a preparing message and starts
 * StartUpdate on a background task, so construction returns at once. StartUpdate gets the download
 * address from the data store and starts an asynchronous download to the temp folder. The
 * completion handler runs the installer and waits for it; on exit code 0 it starts the client
 * again and closes the application through the dispatcher helper. Every failure path logs, puts a
 * failure message in CurrentStep and sets Failed.
 */
using ALNEVIO.JaldaVia.Framework;
using ALNEVIO.JaldaVia.Framework.Infrastructure.Threading;
using ALNEVIO.JaldaVia.Framework.UI.Model;
using DataRepositoryShared.Syncronization;
using Library.DataRepositoryShared;
using Library.Utils;
using Microsoft.Practices.Unity;
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ALNEVIO.JaldaVia.Framework.UI.ViewModel
{
    public class UpdateViewModel : ViewModelBase
    {
        IEnvironment environment;
        IUnityContainer container;
        int downloadProgress;
        string currentStep;
        bool failed;
        bool downloadFinished;
        Uri clientURI;

        public UpdateViewModel(IUnityContainer container, IEnvironment environment) :
            base(container)
        {
            this.environment = environment;
            this.container = container;
            // Each status call passes one string holding a key together with Swedish and English
            // texts.
            CurrentStep = environment.GetLanguageString("PREPARING_UPDATE:sv-SE|Förebereder uppdatering|en-EN|Preparing update");
            // Not awaited: errors inside StartUpdate are caught there and never reach the
            // constructor.
            Task.Run(() => StartUpdate());
        }

        void StartUpdate()
        {
            var IRSApp = container.Resolve<IJaldaViaApplication>();
            var dh = container.Resolve<IDispatcherHelper>();
            try
            {               
                var store = container.Resolve<IDataStore>();

                // If the temp variable is unset, the null concatenates as empty and the path
                // becomes just \RSInstallationFile.msi.
                var localFilePath = System.Environment.GetEnvironmentVariable("temp") + "\\RSInstallationFile.msi";
                using (WebClient wc = new WebClient())

                {                    
                    ClientURI = Library.DataRepositoryShared.RSUriHelper.GetClientDownloadUri(store);
                    // ProgressPercentage runs from 0 to 100, and the setter notifies only when the
                    // value changes.
                    wc.DownloadProgressChanged += (a, e) => { DownloadProgress = e.ProgressPercentage; };
                    wc.DownloadFileCompleted += (a, e) =>
                    {
                        try
                        {
                            // A failed or cancelled download installs nothing.
                            if (e.Error != null || e.Cancelled)
                                throw e.Error ?? new OperationCanceledException();
                            DownloadFinished = true;
                            CurrentStep = environment.GetLanguageString("INSTALLING_UPDATE:sv-SE|Installerar uppdatering|en-EN|Installing update");

                            // /qn runs the Windows Installer with no user interface; the other
                            // argument is a property handed to the installer.
                            string msiArguments = "/qn SETCURRENTEXEPATH=1";
                            // Opening the .msi path relies on its file association. The loop below
                            // blocks this thread, checking once a second until the installer
                            // exits.
                            var p = System.Diagnostics.Process.Start(localFilePath, msiArguments);
                            while (!p.HasExited) System.Threading.Thread.Sleep(1000);

                            // Only exit code 0 counts as success; any other code goes to the
                            // failure branch below.
                            if (p.ExitCode == 0)
                            {
                                dh = container.Resolve<IDispatcherHelper>();
                                CurrentStep = environment.GetLanguageString("RESTARTING_APPLICATION:sv-SE|Startar om programmet|en-EN|Restarting the application");
                                // A failed relaunch is ignored, and the application still closes.
                                try
                                {
                                    System.Diagnostics.Process.Start(Library.Utils.VersionHelper.GetCurrentRSPath());
                                }
                                catch { }
                                // Closing goes through the dispatcher helper rather than being
                                // called directly on this handler's thread.
                                dh.Invoke(() => IRSApp.CloseApplication(false));
                            }
                            else
                            {
                                environment.Log.Error("Could not install client, failed with ExitCode: " + p.ExitCode, "Update");
                                CurrentStep = environment.GetLanguageString("FAILED_INSTALLING_UPDATE:sv-SE|Misslyckades med installationen av uppdateringen. Kontakta support för att få hjälp.|en-EN|Failed to install the update. Contact support for further assistance.");
                                Failed = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Reached for download errors or cancellation and for any exception
                            // from starting the installer, so an installer that fails to start
                            // also shows the download-failed message.
                            environment.Log.Error("Failed to download and install update.", ex, "Update");
                            CurrentStep = environment.GetLanguageString("FAILED_DOWNLOADING_UPDATE:sv-SE|Misslyckades med nedladdningen av uppdateringen. Kontakta support för att få hjälp.|en-EN|Failed to download the update. Contact support for further assistance.");
                            Failed = true;
                        }
                    };

                    CurrentStep = environment.GetLanguageString("DOWNLOADING_UPDATE:sv-SE|Laddar ner uppdatering|en-EN|Downloading the update");
                    // Returns at once; installation continues in the DownloadFileCompleted
                    // handler.
                    wc.DownloadFileAsync(ClientURI, localFilePath);
                }
            }
            catch (Exception w)
            {
                // Catches failures before the download starts, such as resolving the data store or
                // getting the download address.
                environment.Log.Error("Failed during update", w, "Update");
                CurrentStep = environment.GetLanguageString("FAILED_DOWNLOADING_UPDATE:sv-SE|Misslyckades med nedladdningen av uppdateringen. Kontakta support för att få hjälp.|en-EN|Failed to download the update. Contact support for further assistance.");
                Failed = true;
            }
        }

        /// <summary>
        /// Each property below raises a change notification only when the new value differs, and is
        /// set from the update's background work.
        /// </summary>
        public int DownloadProgress
        {
            get { return downloadProgress; }
            set { if (downloadProgress != value)
                {
                    downloadProgress = value;
                    NotifyPropertyChanged(() => DownloadProgress);
                } }
        }

        public string CurrentStep
        {
            get { return currentStep; }
            set { if (currentStep != value) { currentStep = value; NotifyPropertyChanged(() => CurrentStep); } }
        }

        public bool Failed
        {
            get { return failed; }
            set { if (failed != value) { failed = value; NotifyPropertyChanged(() => Failed); } }
        }

        public bool DownloadFinished
        {
            get { return downloadFinished; }
            set { if (downloadFinished != value) { downloadFinished = value; NotifyPropertyChanged(() => DownloadFinished); } }
        }

        public Uri ClientURI
        {
            get { return clientURI; }
            set { if (clientURI != value) { clientURI = value; NotifyPropertyChanged(() => ClientURI); } }
        }
    }
}
