/*
 * A memberless interface, which ReportModule registers ReportModel under as a singleton.
 */
namespace Library.Reports
{
    public interface IReportModel
    {
    }
}
