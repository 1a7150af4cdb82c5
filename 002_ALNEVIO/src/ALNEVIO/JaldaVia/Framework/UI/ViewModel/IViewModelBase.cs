/*
 * Each view model exposes its view, holds a settable popup service, and is disposable.
 */
using System;
using ALNEVIO.JaldaVia.Framework.UI.View;

namespace ALNEVIO.JaldaVia.Framework.UI.ViewModel
{
    public interface IViewModelBase : IDisposable
    {
        IView View { get; }

        IPopupService PopupService { get; set; }

        void Sleep();

        void Wakeup();
    }
}
