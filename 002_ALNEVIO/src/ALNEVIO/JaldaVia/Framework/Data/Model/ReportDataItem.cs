/*
 * Wraps one untyped payload object in a settable property.
 */
namespace ALNEVIO.JaldaVia.Framework.Data.Model
{
    public class ReportDataItem
    {
        public object Payload { get; set; }
    }
}
