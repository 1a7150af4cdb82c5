using System;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace Module.WPFUI.Framework.UI.Helpers
{
    /// <summary>
    /// A window's position, size and state as text: "left;top;width;height;state", the bounds
    /// being those of the restored window.
    /// </summary>
    public static class WindowPlacementHelper
    {
        /// <summary>
        /// An empty or unreadable placement leaves the window as it is; a minimised window comes
        /// back in its normal state.
        /// </summary>
        public static void SetPlacement(Window window, string placement)
        {
            var parts = (placement ?? "").Split(';');
            if (parts.Length != 5)
                return;
            var bounds = new double[4];
            for (int i = 0; i < 4; i++)
            {
                if (!double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out bounds[i]))
                    return;
            }
            WindowState state;
            if (!Enum.TryParse(parts[4], out state))
                return;

            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Left = bounds[0];
            window.Top = bounds[1];
            window.Width = bounds[2];
            window.Height = bounds[3];
            window.WindowState = state == WindowState.Minimized ? WindowState.Normal : state;
        }

        public static string GetPlacement(Window window)
        {
            var bounds = window.RestoreBounds;
            return string.Join(";", new[] { bounds.Left, bounds.Top, bounds.Width, bounds.Height }.Select(v => v.ToString(CultureInfo.InvariantCulture))) + ";" + window.WindowState;
        }
    }
}
