using System;

namespace ALNEVIO.JaldaVia.Data.Client.Model
{
    /// <summary>
    /// A span that values can be grouped by, with the name it is offered under.
    /// </summary>
    public class TimePeriod
    {
        public string Name { get; set; }

        public TimeSpan Span { get; set; }
    }
}
