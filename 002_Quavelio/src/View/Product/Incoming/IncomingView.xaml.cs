using System.Windows.Controls;
using Quavelio.ViewModel.Main;
using Quavelio.ViewModel.Product.Incoming;

namespace Quavelio.View.Product.Incoming
{
    /// <summary>
    /// 매입관리 화면: 검색, 목록, 입력 화면을 한 화면에 보입니다.
    /// </summary>
    public partial class IncomingView : UserControl
    {
        public IncomingView(ViewModel_MainBase mainbase)
        {
            InitializeComponent();
            DataContext = new ViewModel_IncomingBase(mainbase);
        }
    }
}
