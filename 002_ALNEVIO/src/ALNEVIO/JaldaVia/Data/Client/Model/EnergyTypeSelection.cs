/*
 * An energy type, kept as a plain object, and whether it is selected.
 */
namespace ALNEVIO.JaldaVia.Data.Client.Model
{
    public class EnergyTypeSelection
    {
        public object EnergyType { get; set; }

        public bool IsSelected { get; set; }
    }
}
