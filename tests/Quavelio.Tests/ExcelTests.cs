/*
 * Checks Excel export and import against each other: each test builds an ExportToExcel report or a
 * ClosedXML workbook, saves it to a temporary .xlsx file, and reads it back with
 * ExcelHandler.ReadExcel into a DataTable whose cells are compared. Rows are located by their
 * first cell rather than by index, so the header rows above them can shift without breaking the
 * assertions. Each test deletes its file as its last step.
 */
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using Quavelio.Common.Utility;
using Quavelio.Model.Client;
using Quavelio.Model.Excel;
using Quavelio.Model.Login;
using Xunit;

namespace Quavelio.Tests
{
    public class ExcelTests
    {
        /// <summary>
        /// A random name under the temp folder gives each test its own file, so tests running in
        /// parallel never share a workbook.
        /// </summary>
        private static string TempFile()
        {
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx");
        }

        /// <summary>
        /// First throws when no row matches, so a missing label fails the test. ReadExcel returns
        /// every cell as text, so the label is compared as a string.
        /// </summary>
        private static DataRow RowStartingWith(DataTable table, string first)
        {
            return table.Rows.Cast<DataRow>().First(r => r[0].Equals(first));
        }

        [Fact]
        public void Statement_holds_both_parties_the_date_one_row_per_item_and_the_total_under_the_last_column()
        {
            string path = TempFile();
            ExportToExcel<PhonePriceExcelData> excel = new ExportToExcel<PhonePriceExcelData>();
            excel.dataToPrint = new ObservableCollection<PhonePriceExcelData>
            {
                new PhonePriceExcelData { No = "1", Model_no = "SM-G991N", Model_name_kor = "갤럭시 S21", Phone_cap = "256", Gr5_price = 120000 },
                new PhonePriceExcelData { No = "2", Model_no = "A2633", Model_name_kor = "아이폰 13", Phone_cap = "128", Gr5_price = 350000 },
            };
            excel.clientData = new ClientData { Cus_Name = "한빛통신", Cus_Contact1 = "010-1234-5678" };
            excel.MyInfo = new SiteData { Co_name = "강남점" };
            excel.date = "2024-03-05 14:30";
            excel.Total = 470000;
            excel.HeaderString = "출고명세서";

            // The statement test passes layout 1 and the client-list test passes 2; each test
            // checks only the layout it writes.
            excel.SaveReport(path, 1);
            DataTable table = new ExcelHandler().ReadExcel(path);

            Assert.Equal("출고명세서", table.Rows[0][0]);
            Assert.Equal("2024-03-05 14:30", RowStartingWith(table, "일자")[1]);
            DataRow party = RowStartingWith(table, "거래처");
            Assert.Equal("한빛통신", party[1]);
            Assert.Equal("상호", party[4]);
            Assert.Equal("강남점", party[5]);
            Assert.Equal("010-1234-5678", RowStartingWith(table, "연락처")[1]);
            // The whole header row is compared, which fixes the item table at nine columns, with
            // "B+" as the last one at index 8.
            Assert.Equal(new object[] { "No", "모델번호", "모델명", "용량", "중고", "폐폰", "박스", "A급", "B+" },
                RowStartingWith(table, "No").ItemArray);
            Assert.Equal("A2633", RowStartingWith(table, "2")[1]);
            // Amounts may come back with thousands separators, so commas are stripped before
            // parsing; this row's index 8 holds Gr5_price 350000.
            Assert.Equal(350000, int.Parse(RowStartingWith(table, "2")[8].ToString().Replace(",", "")));
            // The total appears under the last column and equals excel.Total as it was set, here
            // 120000 + 350000 = 470000.
            Assert.Equal(470000, int.Parse(RowStartingWith(table, "합계")[8].ToString().Replace(",", "")));
            File.Delete(path);
        }

        [Fact]
        public void Client_list_export_reads_back_from_the_no_1_row_in_the_columns_the_import_reads()
        {
            string path = TempFile();
            ClientData client = new ClientData { Cus_Name = "한빛통신", Cus_Area = "서울", Cus_Contact1 = "01012345678", Tax_No = "0123456789", Cus_Memo = "월말 정산" };
            ClientExcelData data = new ClientExcelData(client);
            data.No = "1";
            ExportToExcel<ClientExcelData> excel = new ExportToExcel<ClientExcelData>();
            excel.dataToPrint = new ObservableCollection<ClientExcelData> { data };
            excel.clientData = new ClientData { Cus_Name = "강남점" };
            excel.date = "2024-03-05";
            excel.HeaderString = "거래처리스트";

            excel.SaveReport(path, 2);
            DataTable table = new ExcelHandler().ReadExcel(path);

            // Rows before the first "1" row are headers; ViewModel_ClientListView reads 17 columns from it.
            int first = table.Rows.IndexOf(RowStartingWith(table, "1"));
            // The "1" row being the last row means the export writes nothing after its data rows.
            Assert.Equal(first + 1, table.Rows.Count);
            DataRow row = table.Rows[first];
            Assert.Equal(17, table.Columns.Count);
            Assert.Equal("한빛통신", row[1]);
            Assert.Equal("서울", row[2]);
            Assert.Equal("01012345678", row[5]);
            Assert.Equal("0123456789", row[12]);
            Assert.Equal("월말 정산", row[16]);
            Assert.Equal("강남점", RowStartingWith(table, "상호")[1]);
            File.Delete(path);
        }

        [Fact]
        public void Import_reads_every_cell_from_A1_as_text_and_stops_on_a_file_it_cannot_read()
        {
            string path = TempFile();
            using (XLWorkbook workbook = new XLWorkbook())
            {
                IXLWorksheet sheet = workbook.Worksheets.Add("폰 단가");
                sheet.Cell(1, 2).SetValue("폰 단가");
                sheet.Cell(3, 1).SetValue(1);
                sheet.Cell(3, 2).SetValue("SM-G991N");
                sheet.Cell(3, 4).SetValue(120000);
                workbook.SaveAs(path);
            }
            ExcelHandler handler = new ExcelHandler();

            DataTable table = handler.ReadExcel(path);

            // Is_Stop is the handler's failure flag and stays false after a good read.
            Assert.False(handler.Is_Stop);
            // The table spans A1 to the last used cell, row 3 and column 4, so empty row 2 and
            // column C are still included.
            Assert.Equal(3, table.Rows.Count);
            Assert.Equal(4, table.Columns.Count);
            Assert.Equal(new object[] { "", "폰 단가", "", "" }, table.Rows[0].ItemArray);
            // Numbers come back as text ("1", "120000") and empty cells come back as "".
            Assert.Equal(new object[] { "1", "SM-G991N", "", "120000" }, table.Rows[2].ItemArray);

            // The same handler is reused, so this checks that a failed read sets Is_Stop and
            // returns an empty table instead of throwing.
            File.WriteAllText(path, "not a workbook");
            DataTable broken = handler.ReadExcel(path);

            Assert.True(handler.Is_Stop);
            Assert.Equal(0, broken.Rows.Count);
            File.Delete(path);
        }
    }
}
