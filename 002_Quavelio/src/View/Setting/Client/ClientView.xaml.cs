using System.Windows.Controls;
using Quavelio.ViewModel.Main;
using Quavelio.ViewModel.Setting.Client;

namespace Quavelio.View.Setting.Client
{
    /// <summary>
    /// 거래처 관리 화면: 검색, 목록, 입력 화면을 한 화면에 보입니다.
    /// </summary>
    public partial class ClientView : UserControl
    {
        public ClientView(ViewModel_MainBase mainbase)
        {
            InitializeComponent();
            DataContext = new ViewModel_ClientBase(mainbase);
        }
    }
}
