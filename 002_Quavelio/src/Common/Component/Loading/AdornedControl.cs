/*
 * Overlays a FrameworkElement on the control's content through the adorner layer, switched by the
 * IsAdornerVisible dependency property. Both the property-changed callback and the Loaded handler
 * go through UpdateAdorner, which adds or removes one ContentAdorner. The adorner field records
 * whether an overlay is currently in the layer, which keeps adds and removes paired.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Quavelio.Common.Component.Loading
{
    /// <summary>
    /// 내용 위에 AdornerContent(로딩 표시)를 덮어 보이는 ContentControl
    /// </summary>
    /// <remarks>
    /// IsAdornerVisible 이 true 인 동안 AdornerContent 를 보입니다. 화면에 올라가기 전에 켜면 Loaded 때 보입니다.
    /// </remarks>
    public class AdornedControl : ContentControl
    {
        public static readonly DependencyProperty IsAdornerVisibleProperty =
               DependencyProperty.Register("IsAdornerVisible", typeof(bool), typeof(AdornedControl),
                     new FrameworkPropertyMetadata(false, new PropertyChangedCallback(IsAdornerVisibleChanged)));

        public static readonly DependencyProperty AdornerContentProperty =
               DependencyProperty.Register("AdornerContent", typeof(FrameworkElement), typeof(AdornedControl));

        private ContentAdorner adorner;

        public AdornedControl()
        {
            // Covers the case where IsAdornerVisible was set before the control had an adorner
            // layer, when the earlier call returned without adding anything.
            Loaded += (sender, e) => UpdateAdorner();
        }

        public bool IsAdornerVisible
        {
            get { return (bool)GetValue(IsAdornerVisibleProperty); }
            set { SetValue(IsAdornerVisibleProperty, value); }
        }

        public FrameworkElement AdornerContent
        {
            get { return (FrameworkElement)GetValue(AdornerContentProperty); }
            set { SetValue(AdornerContentProperty, value); }
        }

        private static void IsAdornerVisibleChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            ((AdornedControl)target).UpdateAdorner();
        }

        private void UpdateAdorner()
        {
            // 화면에 올라가기 전에는 AdornerLayer 가 없으므로 Loaded 때 다시 부릅니다.
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
            if (layer == null)
                return;
            // The adorner == null check stops a second overlay from being added when Loaded and
            // the property callback both run while the overlay is visible; with no AdornerContent
            // nothing is shown.
            if (IsAdornerVisible && adorner == null && AdornerContent != null)
            {
                adorner = new ContentAdorner(this, AdornerContent);
                layer.Add(adorner);
            }
            else if (!IsAdornerVisible && adorner != null)
            {
                // Clearing the field lets the next true value build a fresh adorner around
                // whatever AdornerContent holds at that time.
                layer.Remove(adorner);
                adorner = null;
            }
        }

        /// <summary>
        /// 꾸밀 요소와 같은 크기로 내용 하나를 그립니다.
        /// </summary>
        private class ContentAdorner : Adorner
        {
            private readonly FrameworkElement child;

            public ContentAdorner(UIElement adornedElement, FrameworkElement child) : base(adornedElement)
            {
                this.child = child;
                // Registering the child as a visual child is what makes it render and take part in
                // layout; VisualChildrenCount and GetVisualChild report this single child.
                AddVisualChild(child);
            }

            protected override int VisualChildrenCount
            {
                get { return 1; }
            }

            protected override Visual GetVisualChild(int index)
            {
                return child;
            }

            protected override Size MeasureOverride(Size constraint)
            {
                // Sizing to the adorned element's RenderSize instead of the constraint makes the
                // overlay cover exactly the control's area.
                child.Measure(AdornedElement.RenderSize);
                return AdornedElement.RenderSize;
            }

            protected override Size ArrangeOverride(Size finalSize)
            {
                child.Arrange(new Rect(finalSize));
                return finalSize;
            }
        }
    }
}
