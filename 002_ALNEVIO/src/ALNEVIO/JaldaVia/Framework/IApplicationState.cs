/*
 * Declares shared application state: app type, environment, preferred UI type and a view switch.
 */
using ALNEVIO.JaldaVia.Framework.UI.Model;

namespace ALNEVIO.JaldaVia.Framework
{
    public interface IApplicationState
    {
        ApplicationType AppType { get; set; }

        IEnvironment Environment { get; set; }

        object PreferedUIType { get; set; }

        void SwitchView(object obj);
    }
}
