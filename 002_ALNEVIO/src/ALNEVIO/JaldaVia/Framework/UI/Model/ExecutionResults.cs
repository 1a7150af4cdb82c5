using System;
using System.Collections.Generic;
using System.Linq;
using Library.DataProxy.Helpers;

namespace ALNEVIO.JaldaVia.Framework.UI.Model
{
    /// <summary>
    /// The runs of every script, one entry per script text, for the execution timings screen.
    /// </summary>
    public class ExecutionResults : IExecutionResults
    {
        private readonly Dictionary<Guid, ExecutionResult> _results = new Dictionary<Guid, ExecutionResult>();

        /// <summary>
        /// A snapshot of the entries; the entries themselves go on counting.
        /// </summary>
        public IEnumerable<object> GetItems()
        {
            lock (_results)
            {
                return _results.Values.ToList();
            }
        }

        /// <summary>
        /// Counts one run of the script; the same text always lands in the same entry.
        /// </summary>
        public void Add(string script, TimeSpan time)
        {
            var id = DataTypeConverter.ConvertStringToGuid(script, this);
            lock (_results)
            {
                ExecutionResult result;
                if (!_results.TryGetValue(id, out result))
                {
                    result = new ExecutionResult(id, script);
                    _results.Add(id, result);
                }
                result.Add(time);
            }
        }
    }
}
