/*
 * Builds the user login window with its own view model and drives a hint element over the password
 * box, shown while the password is empty and collapsed once any character is typed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Quavelio.Model.Login;
using Quavelio.Base;
using Quavelio.ViewModel.Login;
namespace Quavelio.View.Login
{
    /// <summary>
    /// UserLoginView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UserLoginView : WindowBase
    {
        public String Token = String.Empty;
        public UserLoginView()
        {
            this.InitializeComponent();
            this.DataContext = new ViewModel_UserLoginView();
        }
        private void PW_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // The cast requires that this handler is attached only to a PasswordBox.
            if (((PasswordBox)sender).Password.Length > 0)
            {
                PasswordView.Visibility = Visibility.Collapsed;
            }
            else
            {
                PasswordView.Visibility = Visibility.Visible;
            }
        }
    }
}
