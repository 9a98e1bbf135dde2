/*
 * Inventory search panel on UserControlBase; its DataContext is a search view model built from the
 * same inventory base type the list view takes.
 */
using System.Windows;
using System.Windows.Controls;
using Quavelio.Base;
using Quavelio.ViewModel.Product.Inventory;
namespace Quavelio.View.Product.Inventory
{
    /// <summary>
    /// InventorySearchView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class InventorySearchView : UserControlBase
    {
        public InventorySearchView(ViewModel_InventoryBase inventorybase)
        {
            InitializeComponent();
            DataContext = new ViewModel_InventorySearchView(inventorybase);
        }

    }
}
