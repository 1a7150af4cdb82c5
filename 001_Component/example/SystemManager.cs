using ALNEVIO.JaldaVia.Framework.Workflow.ComponentModel;
using Unity;

namespace ServerClientHost
{
    /// <summary>
    /// The host's system manager: it hands the component the host's container.
    /// </summary>
    public class SystemManager : ISystemManager
    {
        public SystemManager(IUnityContainer container)
        {
            Container = container;
        }

        public IUnityContainer Container { get; }
    }
}
