/*
 * Reads logged data values for the given keys within a time range.
 */
using System;
using System.Collections.Generic;
using ALNEVIO.JaldaVia.Framework.Collections;

namespace ALNEVIO.JaldaVia.Framework.Services
{
    public interface ITimeSeriesService
    {
        IEnumerable<DataLogValue> GetValues(DateTime from, DateTime to, string[] keys);
    }
}
