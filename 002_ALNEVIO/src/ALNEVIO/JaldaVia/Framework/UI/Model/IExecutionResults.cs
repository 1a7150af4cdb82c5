/*
 * Counts script runs and their time, one entry per script text.
 */
using System;
using System.Collections.Generic;

namespace ALNEVIO.JaldaVia.Framework.UI.Model
{
    public interface IExecutionResults
    {
        IEnumerable<object> GetItems();

        void Add(string script, TimeSpan time);
    }
}
