// Stand-in for Telerik UI for WPF (general controls), which NuGet does not serve here.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public static class ParentOfTypeExtensions
    {
        /// <summary>Walks up the visual (else logical) parents and returns the first of type T, or null.</summary>
        public static T ParentOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            DependencyObject current = element == null ? null : GetParent(element);
            while (current != null)
            {
                if (current is T found) return found;
                current = GetParent(current);
            }
            return null;
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            DependencyObject parent = null;
            if (element is Visual || element is System.Windows.Media.Media3D.Visual3D)
                parent = VisualTreeHelper.GetParent(element);
            return parent ?? LogicalTreeHelper.GetParent(element);
        }
    }

    /// <summary>
    /// This chart draws nothing and only stores VerticalAxis, unlike Telerik's chart, which renders
    /// its axes and series.
    /// </summary>
    public class RadCartesianChart : Control
    {
        public static readonly DependencyProperty VerticalAxisProperty = DependencyProperty.Register(
            nameof(VerticalAxis), typeof(object), typeof(RadCartesianChart));

        public object VerticalAxis
        {
            get => GetValue(VerticalAxisProperty);
            set => SetValue(VerticalAxisProperty, value);
        }
    }

    /// <summary>
    /// This is a plain WPF DataGrid with none of Telerik's own grid features.
    /// </summary>
    public class RadGridView : DataGrid
    {
    }

    public class RadRichTextBox : RichTextBox
    {
    }
}

namespace Telerik.Windows.Controls.Animation
{
    public static class AnimationManager
    {
        public static readonly DependencyProperty IsAnimationEnabledProperty = DependencyProperty.RegisterAttached(
            "IsAnimationEnabled", typeof(bool), typeof(AnimationManager), new PropertyMetadata(true));

        public static void SetIsAnimationEnabled(DependencyObject obj, bool value) => obj.SetValue(IsAnimationEnabledProperty, value);
    }
}

namespace Telerik.Windows.Controls.ChartView
{
    public class LinearAxis : FrameworkElement
    {
    }
}
