/*
 * A message with no data; handlers registered for it match by type.
 */
namespace ALNEVIO.JaldaVia.Framework.Messages
{
    public class FrameworkInitialized
    {
    }
}
