/*
 * Lets the user pick an .xlsx file and loads its first worksheet into a DataTable of string
 * columns named Column1, Column2 and so on. Failure is reported through Is_Stop instead of
 * exceptions: ReadExcel logs the error and sets the flag, and ImportFromExcel then shows the
 * message. Is_Stop is only ever set to true in this class.
 */
using System;
using System.Data;
using ClosedXML.Excel;
using Microsoft.Win32;
using Quavelio.View.Common;

namespace Quavelio.Common.Utility
{
    /// <summary>
    /// 엑셀 불러오기
    /// </summary>
    public class ExcelHandler
    {
        /// <summary>
        /// 사용자가 취소했거나 파일을 읽지 못하면 true
        /// </summary>
        public bool Is_Stop { get; set; }

        /// <summary>
        /// 파일을 골라 첫 시트를 읽습니다. 취소나 오류면 빈 표를 돌려줍니다.
        /// </summary>
        public DataTable ImportFromExcel()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Excel Files|*.xlsx";
            if (dialog.ShowDialog() != true)
            {
                Is_Stop = true;
                return new DataTable();
            }

            DataTable table = ReadExcel(dialog.FileName);
            // A cancelled dialog never reaches this line, so a true Is_Stop here reports a read
            // failure; an empty sheet is not treated as one.
            if (Is_Stop)
                new MessageBoxView("엑셀 파일을 읽을 수 없습니다.\n파일이 열려 있는지 확인해주세요", 2).ShowDialog();
            return table;
        }

        /// <summary>
        /// path 의 첫 시트를 A1 부터 마지막 사용 칸까지, 칸마다 화면에 보이는 글자로 읽습니다.
        /// </summary>
        public DataTable ReadExcel(string path)
        {
            DataTable table = new DataTable();
            try
            {
                using (XLWorkbook workbook = new XLWorkbook(path))
                {
                    IXLWorksheet sheet = workbook.Worksheet(1);
                    IXLRow lastRow = sheet.LastRowUsed();
                    if (lastRow == null)
                        return table;
                    // The width comes from the sheet's last used column, so every row gets the
                    // same number of cells, with empty cells as empty strings; for example, data
                    // up to D5 gives 4 columns and 5 rows, starting at row 1 even if A1 is blank.
                    int cols = sheet.LastColumnUsed().ColumnNumber();
                    for (int c = 1; c <= cols; c++)
                        table.Columns.Add("Column" + c, typeof(string));

                    for (int r = 1; r <= lastRow.RowNumber(); r++)
                    {
                        DataRow row = table.NewRow();
                        for (int c = 1; c <= cols; c++)
                            row[c - 1] = sheet.Cell(r, c).GetFormattedString();
                        table.Rows.Add(row);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHandler.log(ex.ToString(), "엑셀오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
                Is_Stop = true;
                return new DataTable();
            }
            return table;
        }
    }
}
