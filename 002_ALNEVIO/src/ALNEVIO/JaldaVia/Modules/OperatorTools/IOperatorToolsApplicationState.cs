using System;

namespace ALNEVIO.JaldaVia.Modules.OperatorTools
{
    /// <summary>
    /// RSPFrameworkModule also registers the application state under this interface when the state
    /// implements it.
    /// </summary>
    public interface IOperatorToolsApplicationState
    {
        Guid ProducingUnitID { get; }

        dynamic ProducingUnit { get; set; }

        dynamic Page { get; set; }

        string GetConfigValue(string key);
    }
}
