namespace ALNEVIO.JaldaVia.Framework.UI.Model
{
    /// <summary>
    /// The kinds of page a page item opens (its PageType field); each value names the screen that
    /// ViewModelService opens for it.
    /// </summary>
    public enum PageType
    {
        Grid = 1,
        Edit = 3,
        SimpleXamlReport = 4,
        Messages = 5,
        WorkflowEditor = 6,
        CommunicationDiagnostics = 7,
        Thumbnails = 8,
        EntityModel = 9,
        ViewModel = 10,
        GridReport = 11,
        XamlDocument = 12,
        InteractiveConsole = 13,
        ExternalPage = 14,
        PartsManager = 15,
        Details = 16,
        Pdf = 17
    }
}
