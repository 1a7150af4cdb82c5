/*
 * Hands the dependency container to components during IComponent.InitializeComponent.
 */
namespace ALNEVIO.JaldaVia.Framework.Workflow.ComponentModel
{
    public interface ISystemManager
    {
        IUnityContainer Container { get; }
    }
}
