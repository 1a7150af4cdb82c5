using System;

namespace ALNEVIO.JaldaVia.Framework.Data.Model
{
    public interface IRSViewModelProxyItem
    {
    }
}
