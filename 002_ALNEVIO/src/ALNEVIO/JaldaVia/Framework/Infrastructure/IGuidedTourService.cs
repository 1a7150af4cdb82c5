namespace ALNEVIO.JaldaVia.Framework.Infrastructure
{
    public interface IGuidedTourService
    {
    }
}
