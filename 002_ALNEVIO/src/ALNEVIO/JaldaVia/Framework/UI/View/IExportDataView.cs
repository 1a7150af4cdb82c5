/*
 * Adds no members; ExportDataView implements it along with IView's data context.
 */
namespace ALNEVIO.JaldaVia.Framework.UI.View
{
    public interface IExportDataView : IView
    {
    }
}
