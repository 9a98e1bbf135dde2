/*
 * Opens a send-code window bound to a new ViewModel_SendCodeView made from the login data.
 */
using Quavelio.Base;
using Quavelio.Model.Login;
using Quavelio.ViewModel.Setting.Program;

namespace Quavelio.View.Setting.Program
{
    /// <summary>
    /// SendCodeView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SendCodeView : WindowBase
    {
        public SendCodeView(LoginData user_info)
        {
            InitializeComponent();
            // Setting DataContext runs WindowBase's close wiring if this view model is a
            // ViewModelBase.
            DataContext = new ViewModel_SendCodeView(user_info);
        }
    }
}
