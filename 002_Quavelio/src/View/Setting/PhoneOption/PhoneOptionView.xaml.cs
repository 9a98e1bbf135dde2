/*
 * Builds the phone option screen from the main base, using a new ViewModel_PhoneOptionBase as its
 * DataContext, the same type the color and option list views take.
 */
using System.Windows;
using System.Windows.Controls;

using Quavelio.ViewModel.Main;
using Quavelio.Common.Component;
using Quavelio.ViewModel.Setting.PhoneOption;

namespace Quavelio.View.Setting.PhoneOption
{
    /// <summary>
    /// PhoneOptionView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PhoneOptionView : UserControl
    {
        public PhoneOptionView(ViewModel_MainBase mainbase)
        {
            InitializeComponent();
            this.DataContext = new ViewModel_PhoneOptionBase(mainbase);
        }
    }
}
