using System;
using System.Collections.Generic;
using System.Linq;
using ALNEVIO.JaldaVia.Framework.Collections;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.Infrastructure.Threading;
using DataRepositoryShared.Syncronization;

namespace ALNEVIO.JaldaVia.Framework.Services
{
    /// <summary>
    /// Time-series values read from the data store registered in the container.
    /// </summary>
    public class RemoteTimeDataSeriesService : ITimeSeriesService
    {
        private readonly IUnityContainer container;

        public RemoteTimeDataSeriesService(IUnityContainer container, IMessenger messenger, IDispatcherHelper dispatcher)
        {
            this.container = container;
        }

        /// <summary>
        /// The values in [from, to) that carry every one of the keys, in time order.
        /// </summary>
        public IEnumerable<DataLogValue> GetValues(DateTime from, DateTime to, string[] keys)
        {
            return container.Resolve<IDataStore>().GetValues(from, to, keys).ToList();
        }
    }
}
