using System;

namespace ALNEVIO.JaldaVia.Framework
{
    public interface IApplicationState
    {
    }
}
