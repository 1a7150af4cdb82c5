/*
 * LoadData fills Data for the span, grouped by period, then hands the calculator to onDone.
 */
using System;

namespace ALNEVIO.JaldaVia.Data.Client.Model
{
    public interface IPowerCalculator
    {
        PowerResults Data { get; }

        void LoadData(DateTime start, DateTime end, TimeSpan period, bool detailsEnabled, Action<IPowerCalculator> onDone);
    }
}
