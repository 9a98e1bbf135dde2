using Quavelio.Common.Utility;
using Quavelio.Model.Product;
using Xunit;

namespace Quavelio.Tests
{
    [Collection("AppConfig")]
    public class PrintTests
    {
        [Fact]
        public void Label_area_joins_the_chosen_fields_and_an_empty_area_prints_no_text()
        {
            GoodsData goods = new GoodsData { Model_name_kor = "갤럭시 S21", Phone_color = "블랙", Serial_no = "R3CR40ABCDE" };
            ConfigHandler.SetAppConfig("A_Memo", "A메모");
            ConfigHandler.SetAppConfig("B_Memo", "B메모");
            USBPrinterHandler printer = new USBPrinterHandler();

            Assert.Equal("갤럭시 S21 / 블랙", printer.setPrintArea("A", "3,7", goods));
            Assert.Equal("A메모 / R3CR40ABCDE", printer.setPrintArea("A", "11,12", goods));
            Assert.Equal("B메모", printer.setPrintArea("B", "11", goods));
            Assert.Equal("", printer.setPrintArea("A", "", goods));
        }
    }
}
