using System;

namespace ALNEVIO.JaldaVia.Modules.OperatorTools
{
    public interface IOperatorToolsApplicationState
    {
    }
}
