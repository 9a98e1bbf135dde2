/*
 * User control whose view model is built from the shared input view model; its code-behind handles
 * only view concerns, redirecting wheel scrolling to a scroll viewer and recoloring a memo box's
 * border while it has focus.
 */
using Quavelio.Base;
using Quavelio.ViewModel.Global.Input;
using System.Windows.Controls;
using System.Windows.Input;

namespace Quavelio.View.Global.Input
{
    /// <summary>
    /// DetailInputView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DetailInputView : UserControlBase
    {
        public DetailInputView(ViewModel.Global.ViewModel_InputView inputbase)
        {
            InitializeComponent();
            DataContext = new ViewModel_DetailInputView(inputbase);
        }

        /// <summary>
        /// Wheel delta is positive when rolling away from the user, so subtracting it scrolls
        /// content up; e.g. delta 120 at offset 300 moves to 180.
        /// </summary>
        private void ListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViwer.ScrollToVerticalOffset(ScrollViwer.VerticalOffset - e.Delta);
        }

        private void Memotext_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            TextBox memotext = sender as TextBox;
            // Focused border brush is looked up by key in application resources.
            memotext.BorderBrush = System.Windows.Application.Current.Resources["MainColor"] as System.Windows.Media.SolidColorBrush;
        }

        private void Memotext_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            TextBox memotext = sender as TextBox;
            // Restores the unfocused border from a separate resource key.
            memotext.BorderBrush = System.Windows.Application.Current.Resources["GeneralOpacityGrayColor"] as System.Windows.Media.SolidColorBrush;
        }
    }
}
