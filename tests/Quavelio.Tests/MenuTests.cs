/*
 * Pins the order of the product sub-menu, because the stock screen opens the shipping slip by
 * index 2, not by state.
 */
using Quavelio.Model.Enum;
using Quavelio.Model.Menu;
using Xunit;

namespace Quavelio.Tests
{
    public class MenuTests
    {
        [Fact]
        public void Shipping_screen_is_the_third_product_sub_menu_the_stock_screen_switches_to()
        {
            // ViewModel_InventoryListView opens the new shipping slip with SubMenuList[2].
            SubMenuList product = new SubMenuList().getProductMenuList();

            Assert.Equal(SubMenuState.Output_Management, product[2].State);
        }
    }
}
