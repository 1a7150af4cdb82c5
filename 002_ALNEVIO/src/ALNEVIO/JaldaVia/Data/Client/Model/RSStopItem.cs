using System;

namespace ALNEVIO.JaldaVia.Data.Client.Model
{
    public class RSStopItem
    {
    }
}
