using System;
using ALNEVIO.JaldaVia.Framework;

namespace DataRepositoryShared
{
    public static class RSClientInformation
    {
        /// <summary>
        /// RSIntegrationServerClient when the application state registered in the framework's
        /// container is the integration server's, otherwise RSClient.
        /// </summary>
        public static Guid GetClientType()
        {
            var container = ApplicationState.Container;
            if (container != null && container.IsRegistered<IApplicationState>()
                && (container.Resolve<IApplicationState>() as ApplicationState)?.AppType == ApplicationType.IntegrationServer)
                return RSEntityTypes.RSIntegrationServerClient;
            return RSEntityTypes.RSClient;
        }
    }
}
