using System;
using System.Windows;

namespace Module.WPFUI.Framework.UI.Helpers
{
    public static class WindowPlacementHelper
    {
        public static void SetPlacement(Window window, string placement)
        {
            throw new NotImplementedException();
        }

        public static string GetPlacement(Window window)
        {
            throw new NotImplementedException();
        }
    }
}
