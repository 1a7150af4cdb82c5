/*
 * Closes a popup window and holds an action for after closing.
 */
using System;

namespace ALNEVIO.JaldaVia.Framework.UI
{
    public interface IPopupService
    {
        void CloseWindow();

        Action AfterCloseWindow { get; set; }
    }
}
