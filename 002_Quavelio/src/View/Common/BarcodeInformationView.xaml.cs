/*
 * Partial class whose constructor loads its XAML-defined content and whose click handler calls the
 * inherited Close.
 */
using System.Windows;
using System.Windows.Controls;


namespace Quavelio.View.Common
{
    public partial class BarcodeInformationView : Base.WindowBase
    {
        public BarcodeInformationView()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
