/*
 * Inventory list panel whose markup binds to a list view model created from the inventory base
 * handed to the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using Quavelio.ViewModel.Product.Inventory;
namespace Quavelio.View.Product.Inventory
{
    /// <summary>
    /// InventoryListView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class InventoryListView : UserControl
    {
        public InventoryListView(ViewModel_InventoryBase inventorybase)
        {
            InitializeComponent();
            DataContext = new ViewModel_InventoryListView(inventorybase);
        }
    }
}
