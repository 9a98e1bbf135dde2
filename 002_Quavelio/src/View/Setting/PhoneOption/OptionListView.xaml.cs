/*
 * Builds the option list screen by binding its XAML layout to a new option list view model that
 * wraps the phone option base.
 */
using Quavelio.ViewModel.Setting.PhoneOption;
using System.Windows;
using System.Windows.Controls;

namespace Quavelio.View.Setting.PhoneOption
{
    /// <summary>
    /// OptionListView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class OptionListView : UserControl
    {
        public OptionListView(ViewModel_PhoneOptionBase phoneoptionbase)
        {
            InitializeComponent();
            this.DataContext = new ViewModel_OptionListView(phoneoptionbase);
        }
    }
}
