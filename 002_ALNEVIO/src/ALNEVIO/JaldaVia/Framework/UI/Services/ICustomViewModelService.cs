using System;

namespace ALNEVIO.JaldaVia.Framework.UI.Services
{
    public interface ICustomViewModelService
    {
    }
}
