/*
 * Builds the user creation window and gives it a new view model, created without arguments, as its
 * binding context.
 */
using System.Windows;
using System.Windows.Controls;
using Quavelio.Model.Login;
using Quavelio.Base;
using Quavelio.ViewModel.Login;

namespace Quavelio.View.Login
{
    /// <summary>
    /// UserCreateView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UserCreateView : WindowBase
    {
        public UserCreateView()
        {
            this.InitializeComponent();
            this.DataContext = new ViewModel_UserCreateView();
        }
    }
}
