/*
 * Writes an ObservableCollection<T> to an .xlsx file with ClosedXML. The layout is a merged title
 * row, a date row, optional party blocks, a bold header row and one row per item, plus a totals
 * row for kinds 1 and 3. Columns are T's public properties ordered by metadata token, with
 * DisplayName as the header when present. GenerateReport owns the dialog and the user messages,
 * and SaveReport writes the file and lets its exceptions propagate to GenerateReport.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using ClosedXML.Excel;
using Microsoft.Win32;
using Quavelio.Model.Client;
using Quavelio.Model.Login;
using Quavelio.View.Common;

namespace Quavelio.Common.Utility
{
    /// <summary>
    /// 엑셀 저장 (명세서, 리스트)
    /// </summary>
    /// <remarks>
    /// 열은 T 의 public 속성 순서대로, 제목은 DisplayName 입니다.
    /// GenerateReport 종류: 1 명세서(거래처와 자사, 합계), 2 리스트, 3 재고리스트(합계)
    /// </remarks>
    public class ExportToExcel<T>
    {
        public ObservableCollection<T> dataToPrint { get; set; }
        /// <summary>
        /// 명세서에서는 거래처, 리스트에서는 자사 정보
        /// </summary>
        public ClientData clientData { get; set; }
        /// <summary>
        /// 명세서의 자사 정보 (없으면 거래처만 씁니다)
        /// </summary>
        public SiteData MyInfo { get; set; }
        public string date { get; set; }
        public int Total { get; set; }
        public string HeaderString { get; set; }

        /// <summary>
        /// 저장 위치를 묻고 엑셀 파일을 만듭니다.
        /// </summary>
        public void GenerateReport(int kind)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Excel Files|*.xlsx";
            dialog.FileName = HeaderString + "_" + DateTime.Now.ToString("yyyyMMdd") + ".xlsx";
            if (dialog.ShowDialog() != true)
                return;

            try
            {
                SaveReport(dialog.FileName, kind);
                new MessageBoxView("저장이 완료되었습니다.", 2).ShowDialog();
            }
            catch (Exception ex)
            {
                LogHandler.log(ex.ToString(), "엑셀오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
                new MessageBoxView("엑셀 저장에 실패하였습니다.\n파일이 열려 있는지 확인해주세요", 2).ShowDialog();
            }
        }

        /// <summary>
        /// path 에 보고서를 씁니다.
        /// </summary>
        public void SaveReport(string path, int kind)
        {
            // GetProperties alone does not promise any order; sorting by MetadataToken follows
            // declaration order, and classes such as ClientExcelData rely on that for their column
            // layout.
            List<PropertyInfo> props = typeof(T).GetProperties().OrderBy(p => p.MetadataToken).ToList();
            int cols = props.Count;

            using (XLWorkbook workbook = new XLWorkbook())
            {
                // HeaderString names both the sheet and the title; a sheet name ClosedXML rejects
                // throws here, and GenerateReport reports it as a failed save.
                IXLWorksheet sheet = workbook.Worksheets.Add(HeaderString);

                sheet.Cell(1, 1).SetValue(HeaderString);
                sheet.Range(1, 1, 1, cols).Merge().Style.Font.SetBold().Font.SetFontSize(16)
                    .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                sheet.Cell(2, 1).SetValue("일자");
                sheet.Cell(2, 2).SetValue(date);

                // 거래처(리스트에서는 자사) 왼쪽, 명세서의 자사 정보 오른쪽
                int lines = 0;
                if (clientData != null)
                {
                    lines = WriteParty(sheet, 3, 1, new string[,] {
                        { kind == 1 ? "거래처" : "상호", clientData.Cus_Name }, { "담당자", clientData.Cus_Manager },
                        { "연락처", clientData.Cus_Contact1 }, { "이메일", clientData.Cus_Email },
                        { "지역", clientData.Cus_Area }, { "주소", clientData.Cus_Addr } });
                }
                if (kind == 1 && MyInfo != null)
                {
                    // The own-company block starts at the middle column; for example, 7 columns
                    // puts the labels in column 4 and the values in column 5. lines keeps the
                    // taller of the two blocks so the table starts below both.
                    lines = Math.Max(lines, WriteParty(sheet, 3, cols / 2 + 1, new string[,] {
                        { "상호", MyInfo.Co_name }, { "담당자", MyInfo.Co_manager },
                        { "연락처", MyInfo.Co_contact1 }, { "이메일", MyInfo.Co_email },
                        { "주소", MyInfo.Co_addr } }));
                }

                // The party lines start at row 3 and are followed by one blank row; for example, 4
                // written lines puts the header at row 8, and no party data puts it at row 4.
                int row = 3 + lines + 1;
                int top = row;
                for (int c = 0; c < cols; c++)
                {
                    DisplayNameAttribute name = props[c].GetCustomAttribute<DisplayNameAttribute>();
                    sheet.Cell(row, c + 1).SetValue(name != null ? name.DisplayName : props[c].Name);
                }
                sheet.Range(row, 1, row, cols).Style.Font.SetBold().Fill.SetBackgroundColor(XLColor.LightGray);

                foreach (T item in dataToPrint)
                {
                    row++;
                    for (int c = 0; c < cols; c++)
                    {
                        object value = props[c].GetValue(item);
                        IXLCell cell = sheet.Cell(row, c + 1);
                        // Only int values become numeric cells with thousands separators; long,
                        // decimal and other types are written as text through Convert.ToString,
                        // and null becomes an empty string.
                        if (value is int)
                            cell.SetValue((int)value).Style.NumberFormat.SetFormat("#,##0");
                        else
                            cell.SetValue(Convert.ToString(value));
                    }
                }

                // 명세서, 재고리스트는 마지막 열(금액) 아래에 합계
                if (kind == 1 || kind == 3)
                {
                    row++;
                    sheet.Cell(row, 1).SetValue("합계");
                    // Total is supplied by the caller rather than summed here, and it goes under
                    // the last column.
                    sheet.Cell(row, cols).SetValue(Total).Style.NumberFormat.SetFormat("#,##0");
                    sheet.Range(row, 1, row, cols).Style.Font.SetBold();
                }

                // The borders run from the header row to the last data or totals row, so the
                // title, date and party rows have none.
                IXLRange table = sheet.Range(top, 1, row, cols);
                table.Style.Border.SetOutsideBorder(XLBorderStyleValues.Thin).Border.SetInsideBorder(XLBorderStyleValues.Thin);
                sheet.Columns(1, cols).AdjustToContents();
                workbook.SaveAs(path);
            }
        }

        /// <summary>
        /// 값이 있는 {제목, 값} 줄만 (row, col) 부터 아래로 쓰고 쓴 줄 수를 돌려줍니다.
        /// </summary>
        private int WriteParty(IXLWorksheet sheet, int row, int col, string[,] lines)
        {
            int count = 0;
            // Entries with a null or empty value are skipped without leaving a gap, so the
            // returned count equals the rows actually written.
            for (int i = 0; i < lines.GetLength(0); i++)
            {
                if (string.IsNullOrEmpty(lines[i, 1]))
                    continue;
                sheet.Cell(row + count, col).SetValue(lines[i, 0]);
                sheet.Cell(row + count, col + 1).SetValue(lines[i, 1]);
                count++;
            }
            return count;
        }
    }
}
