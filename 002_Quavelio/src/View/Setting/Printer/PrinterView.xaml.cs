/*
 * Shows the printer settings screen, showing a magnifier while the right button is held on the A4
 * image and rebuilding the A4 barcode image when a text box loses focus.
 */
using Quavelio.Base;
using Quavelio.Common.Utility;
using Quavelio.ViewModel.Main;
using Quavelio.ViewModel.Setting.Printer;
using System.Windows.Input;

namespace Quavelio.View.Setting.Printer
{
    /// <summary>
    /// PrinterView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PrinterView : UserControlBase
    {
        private ViewModel_PrinterBase viewmodel;

        public PrinterView(ViewModel_MainBase mainbase)
        {
            InitializeComponent();
            viewmodel = new ViewModel_PrinterBase(mainbase); 
            DataContext = viewmodel;
        }

        private void A4img_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            magnifier.Visibility = System.Windows.Visibility.Visible;
        }

        private void A4img_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            magnifier.Visibility = System.Windows.Visibility.Hidden;
        }

        private void A4img_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving hides it too, so it does not stay visible when the button is released
            // outside the image.
            magnifier.Visibility = System.Windows.Visibility.Hidden;
        }

        private void MyTextBox_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            // All three memo values go into one new image each time.
            viewmodel.A4BarcordImg = new USBPrinterHandler().GetA4BarcordImg(viewmodel.Memo1, viewmodel.Memo2, viewmodel.Memo3);
        }

    }
}
