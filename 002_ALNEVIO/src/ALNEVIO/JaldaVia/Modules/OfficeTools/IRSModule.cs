/*
 * Empty interface that RSPFrameworkModule implements as a module.
 */
namespace ALNEVIO.JaldaVia.Modules.OfficeTools
{
    public interface IRSModule
    {
    }
}
