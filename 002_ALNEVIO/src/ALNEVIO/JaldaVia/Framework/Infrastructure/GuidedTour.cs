/*
 * The guided tours that IGuidedTourService can start, check as seen by the user, or reset.
 */
namespace ALNEVIO.JaldaVia.Framework.Infrastructure
{
    public enum GuidedTour
    {
        SelectTerminal,
        FirstTimeLogin,
        StartPage,
        ManualStopPage,
        MainMenu,
        ReportInterface,
        MeasurePointWizardTour,
        ReportDashboard,
        SettingsTour
    }
}
