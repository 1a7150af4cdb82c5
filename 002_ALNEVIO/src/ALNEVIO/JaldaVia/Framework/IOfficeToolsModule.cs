/*
 * Declares a module that exposes its Unity dependency-injection container.
 */
namespace ALNEVIO.JaldaVia.Framework
{
    public interface IOfficeToolsModule
    {
        IUnityContainer Container { get; }
    }
}
