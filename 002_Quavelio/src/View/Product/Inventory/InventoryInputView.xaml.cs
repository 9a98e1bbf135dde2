/*
 * Builds the inventory input screen: it loads the XAML layout, then binds it to a new input view
 * model that wraps the given inventory base.
 */
using Quavelio.ViewModel.Common;
using Quavelio.ViewModel.Main;
using Quavelio.ViewModel.Product.Incoming;
using Quavelio.ViewModel.Product.Inventory;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;

namespace Quavelio.View.Product.Inventory
{
    /// <summary>
    /// InventoryInputView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class InventoryInputView : UserControl
    {
        public InventoryInputView(ViewModel_InventoryBase inventorybase)
        {
            InitializeComponent();
            // Each view gets its own new view model, and the caller's base instance is passed
            // straight through to it.
            this.DataContext = new ViewModel_InventoryInputView(inventorybase);
        }
    }
}
