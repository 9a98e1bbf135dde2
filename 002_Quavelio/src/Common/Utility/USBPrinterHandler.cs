/*
 * Prints and previews barcode stock labels. Print, TestPrint and A4Print fill the instance fields
 * Stock_uuid and area1 to area3, then start a PrintDocument whose PrintPage handler draws from
 * those fields. The fields must therefore be set before Print() is called, and a second job on the
 * same instance overwrites them. Print reads its printer name, enable flag and area layouts from
 * the app config, building each area line through setPrintArea and setPrintString. The image
 * methods draw the same label layout into bitmaps and return them to WPF as frozen BitmapImage
 * objects.
 */
using BarcodeLib;
using Quavelio.Common.Utility;
using Quavelio.Model.Product;
using Quavelio.View.Common;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;

namespace Quavelio.Common.Utility
{
    public class USBPrinterHandler
    {
        /// <summary>
        /// ID encoded in the barcode and printed above it; the 40-label methods overwrite it with a
        /// fresh ID for each label.
        /// </summary>
        private string Stock_uuid = string.Empty;
        private string area1 = string.Empty;
        private string area2 = string.Empty;
        private string area3 = string.Empty;
        /// <summary>
        /// Fixed footer line drawn at the bottom of every label in every layout.
        /// </summary>
        private string area4 = "예시폰 설치문의(카톡ID:examplephone)";

        /// <summary>
        /// OpenPrinter is used here only to test whether a printer name can be opened; callers
        /// close the handle right away.
        /// </summary>
        [DllImport("winspool.Drv", EntryPoint = "OpenPrinterA", CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern bool OpenPrinter([MarshalAs(UnmanagedType.LPStr)] string szPrinter, out IntPtr hPrinter, IntPtr pd);

        [DllImport("winspool.Drv", EntryPoint = "ClosePrinter", CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern bool ClosePrinter(IntPtr hPrinter);

        #region 출력시 호출되는 이벤트 핸들러

        /// <summary>
        /// Draws one small label per page, in pixel units: the ID text at the top, the CODE128
        /// barcode squeezed into 135 by 18, the two area lines, an "IMEI : " line and the smaller
        /// footer. HasMorePages is left false, so each job prints a single label.
        /// </summary>
        private void PrintHandler(object sender, PrintPageEventArgs ppeArgs)
        {
            try
            {
                Image _image;
                _image = new Barcode().Encode(TYPE.CODE128, Stock_uuid, Color.Black, Color.White);

                Graphics g = ppeArgs.Graphics;
                Font font = new Font("/Quavelio;component/Resource/#NanumSquareRound Bold", 9, GraphicsUnit.Pixel);
                Font footFont = new Font("/Quavelio;component/Resource/#NanumSquareRound Bold", 7, GraphicsUnit.Pixel);

                g.DrawString(Stock_uuid, font, Brushes.Black, 40, 5);
                g.DrawImage(_image, 3, 19, 135, 18);
                g.DrawString(area1, font, Brushes.Black, 4, 41);
                g.DrawString(area2, font, Brushes.Black, 4, 53);
                g.DrawString("IMEI : " + area3, font, Brushes.Black, 4, 65);
                g.DrawString(area4, footFont, Brushes.Black, 10, 80);
                font.Dispose();
                footFont.Dispose();
                _image.Dispose();
            }
            catch (Exception ex)
            {
                // Drawing errors are shown to the user in a dialog instead of being thrown back
                // into the print job.
                new MessageBoxView(ex.Message, 2).ShowDialog();
            }
        }

        /// <summary>
        /// Fills one page with 40 labels, each with its own newly generated ID; area1 to area3 are
        /// the same on every label.
        /// </summary>
        private void A4PrintHandler(object sender, PrintPageEventArgs ppeArgs)
        {
            try
            {

                Graphics g = ppeArgs.Graphics;
                Font font = new Font("/Quavelio;component/Resource/#NanumSquareRound Bold", 35, GraphicsUnit.Pixel);
                Font footFont = new Font("/Quavelio;component/Resource/#NanumSquareRound Bold", 24, GraphicsUnit.Pixel);

                for (int iCnt = 0; iCnt < 40; iCnt++)
                {
                    Stock_uuid = StockuuidHandler.getStockuuid();
                    // Each label is first drawn at the large 600 by 345 layout, the same one
                    // GetBarcordImg previews, and then scaled down onto the page.
                    Bitmap bmp = new Bitmap(600, 345);
                    Image _image = new Barcode().Encode(TYPE.CODE128, Stock_uuid, Color.Black, Color.White);

                    Graphics g1 = Graphics.FromImage(bmp);
                    g1.Clear(Color.White);
                    g1.DrawString(Stock_uuid, font, Brushes.Black, 160, 12);
                    g1.DrawImage(_image, 12, 68, 540, 72);
                    g1.DrawString(area1, font, Brushes.Black, 24, 156);
                    g1.DrawString(area2, font, Brushes.Black, 24, 204);
                    g1.DrawString(area3, font, Brushes.Black, 24, 252);
                    g1.DrawString(area4, footFont, Brushes.Black, 60, 300);
                    g1.Dispose();
                    _image.Dispose();

                    // Four columns and ten rows, filled row by row: label 13 has x = 1 and y = 3,
                    // so it lands at (233, 373) and is drawn at 150 by 86, about a quarter of its
                    // bitmap size.
                    int x = iCnt % 4;
                    int y = iCnt / 4;
                    g.DrawImage(bmp, 193 * x + 40, 106 * y + 55, 150, 86);
                    bmp.Dispose();
                }
                font.Dispose();
                footFont.Dispose();
            }
            catch (Exception ex)
            {
                new MessageBoxView(ex.Message, 2).ShowDialog();
            }
        }
        #endregion

        #region 이미지 반환기능

        public BitmapImage GetBarcordImg(string area1, string area2, string area3)
        {
            // The preview always uses this sample ID, which has the same form as a real one and
            // passes checkStockuuid.
            Stock_uuid = "AB1234567890";
            this.area1 = area1;
            this.area2 = area2;
            this.area3 = area3;

            Bitmap bmp = new Bitmap(600, 345);
            Image _image = new Barcode().Encode(TYPE.CODE128, Stock_uuid, Color.Black, Color.White);

            Graphics g = Graphics.FromImage(bmp);
            Font font = new Font("/Quavelio;component/Resource/#NanumSquareRound Bold", 35, GraphicsUnit.Pixel);
            Font footFont = new Font("/Quavelio;component/Resource/#NanumSquareRound Bold", 24, GraphicsUnit.Pixel);
            g.Clear(Color.White);
            g.DrawString(Stock_uuid, font, Brushes.Black, 160, 12);
            g.DrawImage(_image, 12, 68, 540, 72);
            g.DrawString(this.area1, font, Brushes.Black, 24, 156);
            g.DrawString(this.area2, font, Brushes.Black, 24, 204);
            g.DrawString(this.area3, font, Brushes.Black, 24, 252);
            g.DrawString(area4, footFont, Brushes.Black, 60, 300);
            font.Dispose();
            footFont.Dispose();
            _image.Dispose();
            g.Dispose();


            BitmapImage img = new BitmapImage();
            using (var stream = new MemoryStream())
            {
                // The bitmap is saved as BMP, then the stream is rewound to position 0 so the
                // decoder reads from the start.
                bmp.Save(stream, ImageFormat.Bmp);
                bmp.Dispose();
                stream.Position = 0;
                img.BeginInit();
                // OnLoad decodes the whole image during EndInit, so the stream can be disposed
                // when the using block ends; Freeze makes the image read-only and usable from
                // other threads.
                img.CacheOption = BitmapCacheOption.OnLoad;
                img.StreamSource = stream;
                img.EndInit();
                img.Freeze();
            }

            return img;
        }

        /// <summary>
        /// Renders the same 40-label sheet as A4PrintHandler, but at four times its scale into a
        /// 3150 by 4455 bitmap, so each label keeps its full 600 by 345 size.
        /// </summary>
        public BitmapImage GetA4BarcordImg(string area1, string area2, string area3)
        {
            this.area1 = area1;
            this.area2 = area2;
            this.area3 = area3;

            Bitmap bmp1 = new Bitmap(3150, 4455);
            Graphics g = Graphics.FromImage(bmp1);
            Font font = new Font("/Quavelio;component/Resource/#NanumSquareRound Bold", 35, GraphicsUnit.Pixel);
            Font footFont = new Font("/Quavelio;component/Resource/#NanumSquareRound Bold", 24, GraphicsUnit.Pixel);
            g.Clear(Color.White);

            for (int iCnt = 0; iCnt < 40; iCnt++)
            {
                Stock_uuid = StockuuidHandler.getStockuuid();
                Bitmap bmp = new Bitmap(600, 345);
                Image _image = new Barcode().Encode(TYPE.CODE128, Stock_uuid, Color.Black, Color.White);

                Graphics g1 = Graphics.FromImage(bmp);
                g1.Clear(Color.White);
                g1.DrawString(Stock_uuid, font, Brushes.Black, 160, 12);
                g1.DrawImage(_image, 12, 68, 540, 72);
                g1.DrawString(this.area1, font, Brushes.Black, 24, 156);
                g1.DrawString(this.area2, font, Brushes.Black, 24, 204);
                g1.DrawString(this.area3, font, Brushes.Black, 24, 252);
                g1.DrawString(area4, footFont, Brushes.Black, 60, 300);
                g1.Dispose();
                _image.Dispose();

                int x = iCnt % 4;
                int y = iCnt / 4;
                // Columns step by 750 and rows by 436: the last label, 39, has x = 3 and y = 9, so
                // it spans 2400 to 3000 across and 4015 to 4360 down, inside the 3150 by 4455
                // sheet.
                g.DrawImage(bmp, 750 * x + 150, 436 * y + 91, 600, 345);
                bmp.Dispose();
            }
            font.Dispose();
            footFont.Dispose();
            g.Dispose();
            BitmapImage img = new BitmapImage();
            using (var stream = new MemoryStream())
            {
                bmp1.Save(stream, ImageFormat.Bmp);
                bmp1.Dispose();
                stream.Position = 0;
                img.BeginInit();
                img.CacheOption = BitmapCacheOption.OnLoad;
                img.StreamSource = stream;
                img.EndInit();
                img.Freeze();
            }

            return img;
        }
        #endregion 



        /// <summary>
        /// 프린트 출력 (지정된 area가 없는 경우 출력 하지 않음)
        /// </summary>
        /// <param name="goodsData"></param>
        public void Print(GoodsData goodsData)
        {
            IntPtr hPrinter;
            string PrinterName = getPrinterName();

            // Only the success of opening is kept; the handle is released at once, and the job
            // later reaches the printer by name through PrintDocument.
            bool isPrinter = OpenPrinter(PrinterName, out hPrinter, IntPtr.Zero);
            ClosePrinter(hPrinter);

            //출력사용안함인경우
            if (!getPrintUseFlag()) return;
            //프린트 에러시 
            if (!isPrinter)
            {
                new MessageBoxView("프린터이름을 확인하세요", 2).ShowDialog();
                return;
            }
            //프린터 미지정
            if (string.IsNullOrEmpty(PrinterName))
            {
                new MessageBoxView("프린터를 설정해주세요", 2).ShowDialog();
                return;
            }
            //지정된 area가 없는 경우
            if (string.IsNullOrEmpty(ConfigHandler.GetAppConfig("A_Area")) && string.IsNullOrEmpty(ConfigHandler.GetAppConfig("B_Area"))) return;
            //프린트 설정

            Stock_uuid = goodsData.Stock_uuid;
            // Each area setting is a comma-separated list of field codes; the job goes on when at
            // least one of A and B is set, and an empty one gives an empty line.
            area1 = setPrintArea("A", ConfigHandler.GetAppConfig("A_Area"), goodsData);
            area2 = setPrintArea("B", ConfigHandler.GetAppConfig("B_Area"), goodsData);
            // The third line always carries the IMEI, which PrintHandler draws after the "IMEI : "
            // prefix.
            area3 = goodsData.Imei_no;
            PrintDocument pd = new PrintDocument();
            // StandardPrintController sends the job without the progress dialog shown by the
            // default controller.
            pd.PrintController = new StandardPrintController();
            pd.PrinterSettings.PrinterName = PrinterName;
            // The handler reads the fields set above when the page is rendered inside pd.Print().
            pd.PrintPage += new PrintPageEventHandler(this.PrintHandler);
            pd.Print();
        }

        /// <summary>
        /// 프린트 테스트 처리
        /// </summary>
        /// <param name="PrinterName"></param>
        /// <param name="area1"></param>
        /// <param name="area2"></param>
        /// <param name="area3"></param>
        public void TestPrint(string PrinterName, string area1, string area2, string area3)
        {
            IntPtr hPrinter;

            bool isPrinter = OpenPrinter(PrinterName, out hPrinter, IntPtr.Zero);
            ClosePrinter(hPrinter);


            if (!isPrinter)
            {
                new MessageBoxView("프린터이름을 확인하세요", 2).ShowDialog();
                return;
            }
            //프린트 설정

            Stock_uuid = "AB1234567890";
            // A test print uses the caller's text for each line as given, without going through
            // the field codes.
            this.area1 = area1;
            this.area2 = area2;
            this.area3 = area3;
            PrintDocument pd = new PrintDocument();
            pd.PrintController = new StandardPrintController();
            pd.PrinterSettings.PrinterName = PrinterName;
            pd.PrintPage += new PrintPageEventHandler(this.PrintHandler);
            pd.Print();
        }

        /// <summary>
        /// A4 프린트 처리
        /// </summary>
        /// <param name="PrinterName"></param>
        /// <param name="area1"></param>
        /// <param name="area2"></param>
        /// <param name="area3"></param>
        public void A4Print(string PrinterName, string area1, string area2, string area3)
        {
            IntPtr hPrinter;

            bool isPrinter = OpenPrinter(PrinterName, out hPrinter, IntPtr.Zero);
            ClosePrinter(hPrinter);


            if (!isPrinter)
            {
                new MessageBoxView("프린터이름을 확인하세요", 2).ShowDialog();
                return;
            }

            //프린트 설정
            this.area1 = area1;
            this.area2 = area2;
            this.area3 = area3;
            PrintDocument pd = new PrintDocument();
            pd.PrintController = new StandardPrintController();
            pd.PrinterSettings.PrinterName = PrinterName;
            // A4 jobs use the 40-label handler, which makes its own IDs, so Stock_uuid is not set
            // here.
            pd.PrintPage += new PrintPageEventHandler(this.A4PrintHandler);
            pd.Print();
        }

        public string getPrinterName()
        {
            return ConfigHandler.GetAppConfig("Printer");
        }

        public bool getPrintUseFlag()
        {
            // Printing is on only when the setting is exactly "1"; any other text, including "Y"
            // or "true", turns it off.
            if (!ConfigHandler.GetAppConfig("PrinterUseFlag").Equals("1"))
                return false;

            return true;
        }

        /// <summary>
        /// Joins the fields named by the comma-separated area, e.g. "3,7" gives model name and
        /// colour separated by " / ". An empty area gives an empty text; a non-numeric entry makes
        /// Convert.ToInt16 throw.
        /// </summary>
        public string setPrintArea(string name, string area, GoodsData data)
        {
            string resultString = string.Empty;

            // Doubled or trailing commas are dropped, so "3,,7," still yields two fields.
            string[] areaArr = area.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string item in areaArr)
            {
                resultString = string.IsNullOrEmpty(resultString) ? setPrintString(name, Convert.ToInt16(item), data) : resultString + " / " + setPrintString(name, Convert.ToInt16(item), data);
            }

            return resultString;
        }

        private string setPrintString(string name, int num, GoodsData data)
        {
            string resultString = string.Empty;
            switch (num)
            {
                // Codes 0 to 12 map to goods fields, and any other code gives an empty string; an
                // empty string that is not first still adds a " / " separator in setPrintArea.
                case 0: resultString = data.Stock_status_text; break;//입고
                case 1: resultString = data.Phone_cond; break;//상태
                // Dates are written as a two-digit year, month and day joined by dashes; a missing
                // date gives null, which joins as empty text.
                case 2: resultString = data.Stocked_at?.ToString("yy-MM-dd"); break;//입고일
                case 3: resultString = data.Model_name_kor; break;//기종명
                case 4: resultString = data.Model_no; break;//식별코드
                case 5: resultString = data.Gr_text; break;//용량
                case 6: resultString = data.Phone_cap; break;//자급제여부
                case 7: resultString = data.Phone_color; break;//색상
                // Prices get group separators and no decimals under the current culture; with
                // comma grouping, 1234567 gives "1,234,567".
                case 8: resultString = string.Format("{0:n0}", data.Recv_price_final); break;//매입가
                case 9: resultString = string.Format("{0:n0}", data.Ship_price_final); break;//출고가
                case 10: resultString = data.Phone_memo; break;//메모
                case 11:
                    // Code 11 prints a fixed memo from config chosen by area name: "A" reads
                    // A_Memo, and any other name reads B_Memo.
                    if (name.Equals("A"))
                        resultString = ConfigHandler.GetAppConfig("A_Memo"); else
                        resultString = ConfigHandler.GetAppConfig("B_Memo");
                    break;//메모2
                case 12: resultString = data.Serial_no; break;//시리얼넘버
                default: break;
            }

            return resultString;
        }

    }
}
