namespace Library.Reports
{
    /// <summary>
    /// The report model the report module registers in its own container.
    /// </summary>
    public class ReportModel : IReportModel
    {
    }
}
