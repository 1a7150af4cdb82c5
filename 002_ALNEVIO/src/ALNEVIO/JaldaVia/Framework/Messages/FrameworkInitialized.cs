using System;

namespace ALNEVIO.JaldaVia.Framework.Messages
{
    public class FrameworkInitialized
    {
    }
}
