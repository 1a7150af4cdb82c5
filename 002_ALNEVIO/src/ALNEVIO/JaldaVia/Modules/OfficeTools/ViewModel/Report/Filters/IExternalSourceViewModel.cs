/*
 * Empty marker contract for the external source filter; it declares no members.
 */
namespace ALNEVIO.JaldaVia.Modules.OfficeTools.ViewModel.Report.Filters
{
    public interface IExternalSourceViewModel
    {
    }
}
