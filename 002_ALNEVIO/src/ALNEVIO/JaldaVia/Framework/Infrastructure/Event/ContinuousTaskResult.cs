/*
 * Carries one run's result from a continuous task to its onResult callback.
 */
namespace ALNEVIO.JaldaVia.Framework.Infrastructure.Event
{
    public class ContinuousTaskResult
    {
        public object Result { get; set; }
    }
}
