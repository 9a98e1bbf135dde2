/*
 * Code-behind for a WindowBase dialog whose only logic closes the window when its button is
 * clicked.
 */
using System.Windows;
using System.Windows.Controls;

using Quavelio.Base;
using Quavelio.Common.Utility;

namespace Quavelio.View.Common
{
    /// <summary>
    /// PriceDoubleClickView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PriceDoubleClickView : WindowBase
    {
        public PriceDoubleClickView()
        {
            InitializeComponent();

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
