using System.Windows.Controls;
using Quavelio.ViewModel.Main;
using Quavelio.ViewModel.Product.Inventory;

namespace Quavelio.View.Product.Inventory
{
    /// <summary>
    /// 재고관리 화면: 검색, 목록, 입력 화면을 한 화면에 보입니다.
    /// </summary>
    public partial class InventoryView : UserControl
    {
        public InventoryView(ViewModel_MainBase mainbase)
        {
            InitializeComponent();
            DataContext = new ViewModel_InventoryBase(mainbase);
        }
    }
}
