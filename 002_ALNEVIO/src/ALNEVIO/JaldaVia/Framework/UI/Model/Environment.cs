using System;

namespace ALNEVIO.JaldaVia.Framework.UI.Model
{
    public class Environment
    {
        public static IEnvironment Current { get; set; }
    }
}
