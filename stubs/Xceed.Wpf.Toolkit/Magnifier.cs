// Stand-in for the Xceed Extended WPF Toolkit (not served as a package): only the Magnifier control that
// PrinterView.xaml names in the toolkit's XAML namespace. While it is visible it draws a round lens over its
// Target, showing the part of the Target under the mouse pointer enlarged; it takes no mouse input itself.
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public class Magnifier : FrameworkElement
    {
        public static readonly DependencyProperty TargetProperty = DependencyProperty.Register(
            "Target", typeof(UIElement), typeof(Magnifier), new PropertyMetadata(null, OnTargetChanged));

        const double Radius = 100;
        const double ZoomFactor = 2.5;

        /// <summary>The element the lens enlarges; it must share the magnifier's position (same grid cell).</summary>
        public UIElement Target
        {
            get { return (UIElement)GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }

        public Magnifier()
        {
            IsHitTestVisible = false;
            IsVisibleChanged += (s, e) => InvalidateVisual();
        }

        static void OnTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Magnifier magnifier = (Magnifier)d;
            if (e.OldValue is UIElement old) old.MouseMove -= magnifier.Target_MouseMove;
            if (e.NewValue is UIElement target) target.MouseMove += magnifier.Target_MouseMove;
        }

        void Target_MouseMove(object sender, MouseEventArgs e)
        {
            if (IsVisible) InvalidateVisual();
        }

        protected override void OnRender(DrawingContext dc)
        {
            if (Target == null || !IsVisible) return;
            Point onTarget = Mouse.GetPosition(Target);
            Point here = Mouse.GetPosition(this);
            double half = Radius / ZoomFactor;
            VisualBrush lens = new VisualBrush(Target)
            {
                ViewboxUnits = BrushMappingMode.Absolute,
                Viewbox = new Rect(onTarget.X - half, onTarget.Y - half, half * 2, half * 2),
                Stretch = Stretch.Fill
            };
            dc.DrawEllipse(Brushes.White, null, here, Radius, Radius);
            dc.DrawEllipse(lens, new Pen(Brushes.Gray, 2), here, Radius, Radius);
        }
    }
}
