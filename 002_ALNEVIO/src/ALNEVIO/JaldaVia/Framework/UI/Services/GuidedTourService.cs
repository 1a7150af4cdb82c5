/*
 * Keeps a fixed set of guided feature tours keyed by the GuidedTour enum and remembers, per user,
 * which tours have been seen. The constructor sets the tour library's button captions, loads the
 * seen-status map from the environment's local settings, then builds each tour once. Start,
 * HasCurrentUserSeenTour and ResetTourStatus read or change that map for the current user id, and
 * each change is written back to the local settings as JSON. A lock object guards the map; the
 * tour dictionary is only written during construction.
 */
namespace ALNEVIO.JaldaVia.Framework.UI.Services
{
    using ALNEVIO.JaldaVia.Framework.Infrastructure;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ThinkSharp.FeatureTouring;
    using ThinkSharp.FeatureTouring.Models;

    public class GuidedTourService : IGuidedTourService
    {
        /// <summary>
        /// Filled only by the Create methods during construction; Dictionary.Add throws on a
        /// repeated key, so each GuidedTour value can map to one tour.
        /// </summary>
        private readonly Dictionary<GuidedTour, Tour> tours = new Dictionary<GuidedTour, Tour>();
        /// <summary>
        /// Guards userTourStatus and its per-user lists during load, save, read and write.
        /// </summary>
        private readonly object locker = new object();
        /// <summary>
        /// Key under which the JSON status map is stored in the environment's local settings.
        /// </summary>
        private const string settingsName = "GuidedToursUserStatusSettingsNode";
        /// <summary>
        /// Maps a user key (see GetUsername) to the tours that user has been shown; never null once
        /// LoadSettings has run.
        /// </summary>
        private Dictionary<string, List<GuidedTour>> userTourStatus;

        private readonly Model.IEnvironment environment;
        private readonly Framework.Infrastructure.ILog log;

        public GuidedTourService(Model.IEnvironment environment, Framework.Infrastructure.ILog log)
        {
            this.environment = environment;
            this.log = log;

            // TextLocalization is set through its type, so these captions apply to every tour the
            // library shows, not only this service's.
            TextLocalization.Next = "Next";
            TextLocalization.Close = "Finish";

            // Loading comes first so the status map exists before any public method reads it;
            // InitializeTours relies on environment being assigned above, because several tours
            // read localized strings while being built.
            LoadSettings();
            InitializeTours();
        }

        /// <summary>
        /// Returns the tours' display names, not their GuidedTour keys.
        /// </summary>
        public List<string> GetAllTours()
        {
            return tours.Values.Select(x => x.Name).ToList();
        }

        /// <summary>
        /// Returns true for any registered tour, whether or not it was shown, and false only for an
        /// unregistered one. The tour is marked as seen either way: a first Start(StartPage) shows
        /// and stores it, a second call without alwaysShow shows nothing but still returns true.
        /// </summary>
        public bool Start(GuidedTour tour, bool alwaysShow = false)
        {
            if (tours.ContainsKey(tour))
            {
                if (alwaysShow || !GetUserStatus(tour))
                {
                    tours[tour].Start();
                }

                SetUserStatus(tour);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same lookup Start uses; unlike Start it does not mark the tour as seen.
        /// </summary>
        public bool HasCurrentUserSeenTour(GuidedTour tour)
        {
            return GetUserStatus(tour);
        }

        /// <summary>
        /// Makes the current user's list lack the tour so the next Start shows it again. When the
        /// user has no entry, one is created holding the tour and the following check removes it,
        /// leaving an empty list that is then saved.
        /// </summary>
        public void ResetTourStatus(GuidedTour tour)
        {
            lock (locker)
            {
                string user = GetUsername();

                if (!userTourStatus.ContainsKey(user))
                    userTourStatus.Add(user, new List<GuidedTour>() { tour });

                if (userTourStatus[user].Contains(tour))
                    userTourStatus[user].Remove(tour);
            }

            // Called after the lock is released; SaveSettings takes the same lock itself.
            SaveSettings();
        }

        /// <summary>
        /// Called once from the constructor; a second call would throw, since each Create method
        /// adds its key to tours.
        /// </summary>
        private void InitializeTours()
        {
            CreateSelectTerminalTour();
            CreateStartPageTour();
            CreateLoginTour();
            CreateManualStopPageTour();
            CreateMainMenuTour();
            CreateReportInterfaceTour();
            CreateMeasurePointWizardTour();
            CreateReportDashboardTour();
            CreateSettingsTour();
        }

        private void CreateSelectTerminalTour()
        {
            var enumtype = GuidedTour.SelectTerminal;

            // Titles and texts here are fixed English strings, unlike the later tours that read
            // language strings from environment.
            var tour = new Tour()
            {
                Name = "Select terminal tour",
                ShowNextButtonDefault = true,
                Steps = new Step[] {
                    new Step("Logo_Welcome",         "Select view", "Which type of view are you configuring?", "Steg1"),
                    new Step("Button_OfficeTools",   "Office tools",         "Analyze facts and configure insightful reports.", "Steg2"),
                    new Step("Button_OperatorTools", "Operator tools",       "Collect and share facts from machines and operators.", "Steg3"),
                    new Step("Button_Infoscreen",    "Info screen",          "Show real-time insights across the shop floor with TV-screen reports.", "Steg4"),
                }
            };

            tours.Add(enumtype, tour);
        }

        private void CreateLoginTour()
        {
            var enumtype = GuidedTour.FirstTimeLogin;

            var tour = new Tour()
            {
                Name = "Login tour",
                ShowNextButtonDefault = true,
                Steps = new Step[] {
                    new Step("Logo_Welcome",     "Welcome to RS Production", "Great to have you here! We sent you an email with the details for login when you registered.", "Steg1"),
                    new Step("Settings_Welcome", "Settings",           "Here you'll find the settings.", "Steg2"),
                }
            };

            tours.Add(enumtype, tour);
        }
        private void CreateStartPageTour()
        {
            var enumtype = GuidedTour.StartPage;

            var tour = new Tour()
            {
                Name = "Start page tour",
                ShowNextButtonDefault = true,
                EnableNextButtonAlways = true,
                Steps = new Step[] {
                    new Step("StartPage_HotCards",     "Current information",     "Get a current view of RS Production events and status.", "Steg1"),
                    new Step("StartPage_HistoryCards", "Older stuff",             "Still relevant but a bit less fresh information.", "Steg2"),
                    new Step("StartPage_Tabs",         "Tabs",                    "RS Production now uses tabs to open new windows. Just like in your favourite web browser.", "Steg3"),
                    new Step("StartPage_Shortcuts",    "Shortcuts",               "You can use keyboard shortcuts to open links in new windows or tabs."+ "\n" +
                                                                                  "To open a link in a new window, press SHIFT while clicking on the link. To open a link in a new tab, press CTRL while clicking on the link.", "Steg4"),
                    new Step("StartPage_Links",        "Previous UI",             "Go back to the previous UI.", "Steg5"),
                    new Step("Testing_Tabs",           "Configuration",           "Here, you can configure the homepage.", "Steg6"),
                }
            };

            tours.Add(enumtype, tour);
        }

        private void CreateManualStopPageTour()
        {
            var enumtype = GuidedTour.ManualStopPage;

            var tour = new Tour()
            {
                Name = "Manual stop tour",
                ShowNextButtonDefault = true,
                Steps = new Step[] {
                    new Step("ManualStopPage_Create", "Create stop",    "Click the (+) to create a new stop.",                      "Steg1"),
                    new Step("ManualStopPage_Create", "Adjust stop",    "Use the arrows to adjust the stop.",                       "Steg2"),
                    new Step("ManualStopPage_Create", "Categorize",     "Click on a stop to categorize it.",                        "Steg3"),
                    new Step("ManualStopPage_Create", "Comment",        "Click the \"message-balloon\" icon to the right of the stop to add a comment.", "Steg4")

                }
            };

            tours.Add(enumtype, tour);
        }

        private void CreateMainMenuTour()
        {
            var enumtype = GuidedTour.MainMenu;

            var tour = new Tour()
            {
                Name = "Main menu tour",
                ShowNextButtonDefault = true,
                Steps = new Step[] {
                    new Step("ShowAll_NewTab", "Show all", "Expand all menus", "Steg4")
                }
            };

            tours.Add(enumtype, tour);
        }

        private void CreateReportInterfaceTour()
        {
            var enumtype = GuidedTour.ReportInterface;

            var tour = new Tour()
            {
                Name = "Report interface tour",
                ShowNextButtonDefault = true,
                Steps = new Step[] {
                    new Step("Reports_Timefilter",    "Time filter","Select the time period you would like to view", "Steg1")

                }
            };

            tours.Add(enumtype, tour);
        }

        private void CreateMeasurePointWizardTour()
        {
            var enumtype = GuidedTour.MeasurePointWizardTour;

            var tour = new Tour()
            {
                Name = "MeasurePoint Tour",
                ShowNextButtonDefault = true,
                EnableNextButtonAlways = true,
                Steps = new Step[] {
                    new Step("MeasurePointWizard_Start",     "Measure Points", environment.GetLanguageString("MEASUREPOINTWIZARD_STEP_ONE", true), "Step1"),
                    new Step("MeasurePointWizard_Add",       "Add Measure points", environment.GetLanguageString("MEASUREPOINTWIZARD_STEP_TWO", true), "Step2"),
                    new Step("MeasurePointWizard_Delete",    "Delete Section", environment.GetLanguageString("MEASUREPOINTWIZARD_STEP_THREE", true), "Step3")

                }
            };

            tours.Add(enumtype, tour);
        }

        private void CreateReportDashboardTour()
        {
            var enumtype = GuidedTour.ReportDashboard;

            var tour = new Tour()
            {
                Name = "ReportDashboard Tour",
                ShowNextButtonDefault = true,
                EnableNextButtonAlways = true,
                Steps = new Step[] {
                    new Step("ReportDashboard_Start",     "View Reports", environment.GetLanguageString("REPORTDASHBOARD_STEP_START", true), "Step1"),
                    new Step("ReportDashboard_Screens",       "View Screens", environment.GetLanguageString("REPORTDASHBOARD_STEP_SCREENS", true), "Step2"),
                    new Step("ReportDashboard_TableReports",    "Can't find old reports?", environment.GetLanguageString("REPORTDASHBOARD_STEP_TABLEREPORTS", true), "Step3"),
                    new Step("ReportDashboard_Cards",     "Report Cards", environment.GetLanguageString("REPORTDASHBOARD_STEP_CARDS", true), "Step4"),
                    new Step("ReportDashboard_Tags",       "Report tags", environment.GetLanguageString("REPORTDASHBOARD_STEP_TAGS", true), "Step5"),
                    new Step("ReportDashboard_List",    "Report List", environment.GetLanguageString("REPORTDASHBOARD_STEP_LIST", true), "Step6"),
                }
            };

            tours.Add(enumtype, tour);
        }

        private void CreateSettingsTour()
        {
            var enumtype = GuidedTour.SettingsTour;

            var tour = new Tour()
            {
                Name = "Settings Tour",
                ShowNextButtonDefault = false,
                Steps = new Step[] {
                    new Step("SettingsTour_Start",     "Search for settings", environment.GetLanguageString("SETTINGS_STEP_START", true), "Step1")
                }
            };

            tours.Add(enumtype, tour);
        }


        /// <summary>
        /// Runs under the lock; failures while reading or parsing are logged rather than thrown, so
        /// construction continues.
        /// </summary>
        private void LoadSettings()
        {
            lock (locker)
            {
                try
                {
                    // A missing key is only logged as a warning; the finally block then supplies
                    // an empty map, so every tour counts as unseen.
                    if (environment.LocalSettings.Variables.ContainsKey(settingsName))
                    {
                        // Expects user key strings mapped to lists of GuidedTour values, the same
                        // shape SaveSettings writes.
                        userTourStatus = JsonConvert.DeserializeObject<Dictionary<string, List<GuidedTour>>>(environment.LocalSettings[settingsName]);
                    }
                    else
                    {
                        log.Warning("Could not load guided tour user status.", "LoadSettings");
                    }
                }
                catch (Exception ex)
                {
                    log.UnhandledException("Could not load guided tour user status", ex, "LoadSettings");
                }
                finally
                {
                    // Runs on success, on a missing key, on a parse failure and when the stored
                    // JSON is the literal null, so later code can use the map without null checks.
                    if (userTourStatus == null)
                        userTourStatus = new Dictionary<string, List<GuidedTour>>();
                }
            }
        }

        private void SaveSettings()
        {
            lock (locker)
            {
                try
                {
                    // The whole map is rewritten each time; failures are logged and swallowed, so
                    // the in-memory status can be ahead of what was stored.
                    environment.LocalSettings.Variables[settingsName] = JsonConvert.SerializeObject(userTourStatus);
                }
                catch (Exception ex)
                {
                    log.UnhandledException("Could not save guided tour user status", ex, "SaveSettings");
                }
            }
        }

        private bool GetUserStatus(GuidedTour tour)
        {
            lock (locker)
            {
                string user = GetUsername();

                // A user with no entry has seen nothing, so the method falls through to false.
                if (userTourStatus.ContainsKey(user))
                    return userTourStatus[user].Contains(tour);
            }

            return false;
        }

        private void SetUserStatus(GuidedTour tour)
        {
            lock (locker)
            {
                string user = GetUsername();

                // A new user's list is created already holding the tour; the next check then finds
                // it and skips the add, so the list gets no duplicates.
                if (!userTourStatus.ContainsKey(user))
                    userTourStatus.Add(user, new List<GuidedTour>() { tour });

                if (!userTourStatus[user].Contains(tour))
                    userTourStatus[user].Add(tour);
            }

            SaveSettings();
        }

        /// <summary>
        /// Keys statuses by the user id string; while CurrentUserID is Guid.Empty, every such
        /// session shares the empty-string key.
        /// </summary>
        private string GetUsername()
        {
            string user = "";

            if (environment.CurrentUserID != Guid.Empty)
                user = environment.CurrentUserID.ToString();

            return user;
        }
    }
}
