/*
 * User control built on a view model made from the shared input view model; its code-behind only
 * moves keyboard focus when labels are clicked and swaps a memo box's border brush as focus
 * changes.
 */
using Quavelio.Base;
using Quavelio.ViewModel.Global.Input;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Quavelio.View.Global.Input
{
    /// <summary>
    /// DetailShowView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DetailShowView : UserControlBase
    {
        public DetailShowView(ViewModel.Global.ViewModel_InputView inputbase)
        {
            InitializeComponent();
            DataContext = new ViewModel_DetailShowView(inputbase);
        }

        /// <summary>
        /// Clicking this text block focuses the PriceSold input, so the label works as a shortcut
        /// into that field.
        /// </summary>
        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PriceSold.Focus();
        }

        /// <summary>
        /// Same pattern, targeting the PriceAdd input.
        /// </summary>
        private void TextBlock_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            PriceAdd.Focus();
        }

        private void Memotext_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            TextBox memotext = sender as TextBox;
            // Focused border uses the MainColor resource; LostFocus restores
            // GeneralOpacityGrayColor, so both handlers must stay wired or the highlight sticks.
            memotext.BorderBrush = System.Windows.Application.Current.Resources["MainColor"] as SolidColorBrush;
        }

        private void Memotext_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            TextBox memotext = sender as TextBox;
            memotext.BorderBrush = System.Windows.Application.Current.Resources["GeneralOpacityGrayColor"] as SolidColorBrush;
        }
    }
}
