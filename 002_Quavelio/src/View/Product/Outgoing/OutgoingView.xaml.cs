using System.Windows.Controls;
using Quavelio.ViewModel.Main;
using Quavelio.ViewModel.Product.Outgoing;

namespace Quavelio.View.Product.Outgoing
{
    /// <summary>
    /// 출고관리 화면: 검색, 목록, 입력 화면을 한 화면에 보입니다.
    /// </summary>
    public partial class OutgoingView : UserControl
    {
        public OutgoingView(ViewModel_MainBase mainbase)
        {
            InitializeComponent();
            DataContext = new ViewModel_OutgoingBase(mainbase);
        }
    }
}
