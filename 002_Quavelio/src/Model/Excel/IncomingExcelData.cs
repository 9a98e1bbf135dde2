/*
 * Builds one row of the receiving statement sheet from a single GoodsData. It copies the stock
 * number, model name, capacity, color, grade text, IMEI and final purchase price, and each
 * DisplayName attribute supplies the Korean column header. The constructor leaves No at 0, so rows
 * are not numbered here.
 */
using System.ComponentModel;
using Quavelio.Model.Product;

namespace Quavelio.Model.Excel
{
    /// <summary>
    /// 입고명세서 엑셀 한 줄 (매입가가 마지막 열: 합계가 그 아래에 들어갑니다)
    /// </summary>
    public class IncomingExcelData
    {
        [DisplayName("No")] public int No { get; set; }
        [DisplayName("재고번호")] public string Stock_uuid { get; set; }
        [DisplayName("모델명")] public string Model_name_kor { get; set; }
        [DisplayName("용량")] public string Phone_cap { get; set; }
        [DisplayName("색상")] public string Phone_color { get; set; }
        [DisplayName("등급")] public string Gr_text { get; set; }
        [DisplayName("IMEI")] public string Imei_no { get; set; }
        [DisplayName("매입가")] public int Recv_price_final { get; set; }

        public IncomingExcelData(GoodsData goods)
        {
            Stock_uuid = goods.Stock_uuid;
            Model_name_kor = goods.Model_name_kor;
            Phone_cap = goods.Phone_cap;
            Phone_color = goods.Phone_color;
            Gr_text = goods.Gr_text;
            Imei_no = goods.Imei_no;
            // Takes the final purchase price, which is base plus adjustment as SetCost last
            // computed it, not the base price.
            Recv_price_final = goods.Recv_price_final;
        }
    }
}
