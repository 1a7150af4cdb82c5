/*
 * Declares closing the application, with a flag asking for a restart.
 */
namespace ALNEVIO.JaldaVia.Framework
{
    public interface IJaldaViaApplication
    {
        void CloseApplication(bool restart);
    }
}
