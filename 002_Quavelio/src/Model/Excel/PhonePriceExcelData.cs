using System.ComponentModel;

namespace Quavelio.Model.Excel
{
    /// <summary>
    /// 폰 단가 엑셀 한 줄 (모델, 용량별 등급 매입가)
    /// </summary>
    /// <remarks>
    /// 열 순서는 엑셀 업로드(ViewModel_PriceListView.ExcelUpClick)가 읽는 순서와 같습니다.
    /// </remarks>
    public class PhonePriceExcelData
    {
        [DisplayName("No")] public string No { get; set; }
        [DisplayName("모델번호")] public string Model_no { get; set; }
        [DisplayName("모델명")] public string Model_name_kor { get; set; }
        [DisplayName("용량")] public string Phone_cap { get; set; }
        [DisplayName("중고")] public int Gr1_price { get; set; }
        [DisplayName("폐폰")] public int Gr2_price { get; set; }
        [DisplayName("박스")] public int Gr3_price { get; set; }
        [DisplayName("A급")] public int Gr4_price { get; set; }
        [DisplayName("B+")] public int Gr5_price { get; set; }
    }
}
