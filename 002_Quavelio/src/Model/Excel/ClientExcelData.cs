/*
 * One row of the client list spreadsheet, with every field as a string so ExportToExcel can write
 * it by reflection. The order of the properties is the order of the columns, because the exporter
 * sorts properties by metadata token, and each DisplayName becomes a column header.
 */
using System.ComponentModel;
using Quavelio.Model.Client;

namespace Quavelio.Model.Excel
{
    /// <summary>
    /// 거래처리스트 엑셀 한 줄
    /// </summary>
    /// <remarks>
    /// 열 순서는 엑셀 업로드(ViewModel_ClientListView.ExcelUpClick)가 읽는 순서와 같습니다.
    /// </remarks>
    public class ClientExcelData
    {
        /// <summary>
        /// The ClientData constructor does not fill No, so the first column stays empty unless the
        /// caller sets it.
        /// </summary>
        [DisplayName("No")] public string No { get; set; }
        [DisplayName("거래처명")] public string Cus_Name { get; set; }
        [DisplayName("지역")] public string Cus_Area { get; set; }
        [DisplayName("담당자")] public string Cus_Manager { get; set; }
        [DisplayName("이메일")] public string Cus_Email { get; set; }
        [DisplayName("연락처1")] public string Cus_Contact1 { get; set; }
        [DisplayName("연락처2")] public string Cus_Contact2 { get; set; }
        [DisplayName("주소")] public string Cus_Addr { get; set; }
        [DisplayName("계좌번호")] public string Bank_Acc_no { get; set; }
        [DisplayName("예금주")] public string Bank_Acc_holder { get; set; }
        [DisplayName("은행")] public string Bank_Name { get; set; }
        [DisplayName("상호")] public string Tax_Co_Name { get; set; }
        [DisplayName("사업자등록번호")] public string Tax_No { get; set; }
        [DisplayName("대표자명")] public string Tax_Co_Repr { get; set; }
        /// <summary>
        /// The closure date and end-of-trading date headers come from Tax_Co_Info1 and
        /// Tax_Co_Info2, so those ClientData fields carry these meanings in the sheet.
        /// </summary>
        [DisplayName("폐업일자")] public string Tax_Co_Info1 { get; set; }
        [DisplayName("거래종료일자")] public string Tax_Co_Info2 { get; set; }
        [DisplayName("메모")] public string Cus_Memo { get; set; }

        /// <summary>
        /// Leaves every field null, and the exporter writes null fields as empty cells.
        /// </summary>
        public ClientExcelData() { }

        /// <summary>
        /// Copies ClientData field by field; a null argument throws NullReferenceException on the
        /// first access.
        /// </summary>
        public ClientExcelData(ClientData data)
        {
            Cus_Name = data.Cus_Name;
            Cus_Area = data.Cus_Area;
            Cus_Manager = data.Cus_Manager;
            Cus_Email = data.Cus_Email;
            Cus_Contact1 = data.Cus_Contact1;
            Cus_Contact2 = data.Cus_Contact2;
            Cus_Addr = data.Cus_Addr;
            Bank_Acc_no = data.Bank_Acc_no;
            Bank_Acc_holder = data.Bank_Acc_holder;
            Bank_Name = data.Bank_Name;
            Tax_Co_Name = data.Tax_Co_Name;
            Tax_No = data.Tax_No;
            Tax_Co_Repr = data.Tax_Co_Repr;
            Tax_Co_Info1 = data.Tax_Co_Info1;
            Tax_Co_Info2 = data.Tax_Co_Info2;
            Cus_Memo = data.Cus_Memo;
        }
    }
}
