/*
 * Declares no members; a licence object can only be type-tested against it.
 */
namespace ALNEVIO.JaldaVia.Framework.Infrastructure.License
{
    public interface IRSStandardSupportLicense
    {
    }
}
