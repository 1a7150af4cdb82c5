using System;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.Infrastructure.Threading;

namespace ALNEVIO.JaldaVia.Framework.Services
{
    public class RemoteTimeDataSeriesService
    {
        public RemoteTimeDataSeriesService(IUnityContainer container, IMessenger messenger, IDispatcherHelper dispatcher)
        {
        }
    }
}
