using System;
using System.Windows.Media;

namespace ALNEVIO.JaldaVia.Framework.UI.GSColors
{
    public static class GSColors
    {
        public static Color Warning { get; set; }

        public static Color Worse { get; set; }

        public static Color Bad { get; set; }

        public static Brush WarningBrush { get; set; }

        public static Brush WorseBrush { get; set; }

        public static Brush BadBrush { get; set; }
    }
}
