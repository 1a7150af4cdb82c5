/*
 * The kinds of application; Operator is 0 and IntegrationServer is 1.
 */
namespace ALNEVIO.JaldaVia.Framework
{
    public enum ApplicationType
    {
        Operator,
        IntegrationServer
    }
}
