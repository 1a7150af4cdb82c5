using System;

namespace Module.WPFUI.Framework.Services
{
    public interface IViewModelService
    {
    }
}
