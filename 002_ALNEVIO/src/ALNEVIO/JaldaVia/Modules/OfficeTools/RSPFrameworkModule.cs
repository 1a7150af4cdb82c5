using System;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools
{
    public class RSPFrameworkModule
    {
        public RSPFrameworkModule(IUnityContainer container)
        {
        }

        public void Initialize()
        {
            throw new NotImplementedException();
        }

        public void BootFramework(Guid userID)
        {
            throw new NotImplementedException();
        }
    }
}
