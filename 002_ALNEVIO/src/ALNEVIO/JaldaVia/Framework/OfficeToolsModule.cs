/*
 * Registers itself as IOfficeToolsModule in the given container and exposes a child container that
 * also resolves the parent's registrations; ExportDataViewModel gets its window controller from
 * that container.
 */
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;
using ALNEVIO.JaldaVia.Modules.OfficeTools;
using Microsoft.Practices.Unity;

namespace ALNEVIO.JaldaVia.Framework
{
    public class OfficeToolsModule : IOfficeToolsModule, IRSModule
    {
        public IViewModelBase MainViewModel { get; }

        public IUnityContainer Container { get; }

        public OfficeToolsModule(IUnityContainer container)
        {
            container.RegisterInstance<IOfficeToolsModule>(this);
            Container = container.CreateChildContainer();
        }

        public void Shutdown()
        {
        }

        public void SwitchToClassicUI()
        {
        }

        public void SwitchToModernUI()
        {
        }
    }
}
