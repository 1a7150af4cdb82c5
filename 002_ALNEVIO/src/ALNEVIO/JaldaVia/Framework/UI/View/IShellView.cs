/*
 * Exposes the shell's region element and, unlike the views here, does not extend IView.
 */
using System.Windows;

namespace ALNEVIO.JaldaVia.Framework.UI.View
{
    public interface IShellView
    {
        FrameworkElement ShellRegion { get; }
    }
}
