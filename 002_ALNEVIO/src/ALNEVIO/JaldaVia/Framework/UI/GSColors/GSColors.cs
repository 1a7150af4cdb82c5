using System.Windows.Media;

namespace ALNEVIO.JaldaVia.Framework.UI.GSColors
{
    /// <summary>
    /// The status colours, from a warning (amber) to bad (red), and frozen brushes of them.
    /// </summary>
    public static class GSColors
    {
        public static Color Warning { get; } = Color.FromRgb(0xFF, 0xC0, 0x00);

        public static Color Worse { get; } = Color.FromRgb(0xF0, 0x80, 0x00);

        public static Color Bad { get; } = Color.FromRgb(0xD9, 0x30, 0x25);

        public static Brush WarningBrush { get; } = Frozen(Warning);

        public static Brush WorseBrush { get; } = Frozen(Worse);

        public static Brush BadBrush { get; } = Frozen(Bad);

        private static Brush Frozen(Color color)
        {
            var brush = new SolidColorBrush(color);
            brush.Freeze();
            return brush;
        }
    }
}
