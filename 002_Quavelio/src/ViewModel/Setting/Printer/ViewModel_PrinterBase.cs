/*
 * Backs the printer settings screen for label and A4 printing. Each of the three areas, A, B and
 * C, holds 13 checkable fields whose Opt_ID is the field index. CheckClick turns the checked
 * fields into preview text using sample values from setPrintString, and the label preview and test
 * print use the texts of areas A and B. SaveClick writes the checked IDs, memos, printer choices
 * and use flag to app config through ConfigHandler. setOptions reads them back and rebuilds the
 * previews. The constructor fills the printer list and the 13 fields per area before setOptions
 * indexes into them.
 */
using System;
using System.Collections.ObjectModel;
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Model.Product;
using Quavelio.View.Common;
using Quavelio.ViewModel.Main;
using System.Configuration;
using Quavelio.Common.Utility;
using System.Windows;
using System.Windows.Media;

using Quavelio.Common.Component;
using System.Windows.Media.Imaging;
using Quavelio.View.Setting.Printer;

namespace Quavelio.ViewModel.Setting.Printer
{
    public class ViewModel_PrinterBase : ViewModelBase
    {
        /// <summary>
        /// Preview texts for areas A, B and C, rebuilt by CheckClick. Each is empty when nothing in
        /// its area is checked.
        /// </summary>
        string area1 = string.Empty;
        string area2 = string.Empty;
        string area3 = string.Empty;
        string a_Memo = string.Empty;
        string b_Memo = string.Empty;
        string c_Memo = string.Empty;
        /// <summary>
        /// Memo1 to Memo3 are the three lines of the A4 preview and the A4 print.
        /// </summary>
        string memo1 = string.Empty;
        string memo2 = string.Empty;
        string memo3 = string.Empty;
        /// <summary>
        /// The area last passed to CheckClick. setPrintString reads it to pick the memo for field
        /// 11.
        /// </summary>
        string currentArea = string.Empty;

        ViewModel_MainBase mainBase;

        /// <summary>
        /// BarcordImg is the label preview built from the area texts, and BarcordImg2 is the
        /// preview built from the three A4 memos.
        /// </summary>
        BitmapImage barcordImg;
        BitmapImage barcordImg2;
        BitmapImage a4BarcordImg;
        /// <summary>
        /// 메인 ViewModel을 연결해주는 속성입니다.
        /// </summary>
        public ViewModel_MainBase MainBase
        {
            get { return mainBase; }
            set
            {
                SetProperty(ref mainBase, value);
            }
        }
        public BitmapImage BarcordImg
        {
            get { return barcordImg; }
            set
            {
                SetProperty(ref barcordImg, value);
            }
        }
        public BitmapImage BarcordImg2
        {
            get { return barcordImg2; }
            set
            {
                SetProperty(ref barcordImg2, value);
            }
        }
        public BitmapImage A4BarcordImg
        {
            get { return a4BarcordImg; }
            set
            {
                SetProperty(ref a4BarcordImg, value);
            }
        }

        /// <summary>
        /// Each area holds exactly 13 OptionData entries created in the constructor and indexed by
        /// field number 0 to 12. CheckClick and setOptions both depend on that size.
        /// </summary>
        ObservableCollection<OptionData> a_Area;
        public ObservableCollection<OptionData> A_Area
        {
            get { return a_Area; }
            set
            {
                SetProperty(ref a_Area, value);
            }
        }
        ObservableCollection<OptionData> b_Area;
        public ObservableCollection<OptionData> B_Area
        {
            get { return b_Area; }
            set
            {
                SetProperty(ref b_Area, value);
            }
        }
        ObservableCollection<OptionData> c_Area;
        public ObservableCollection<OptionData> C_Area
        {
            get { return c_Area; }
            set
            {
                SetProperty(ref c_Area, value);
            }
        }

        /// <summary>
        /// Each area memo appears as field 11 in its own area's preview text.
        /// </summary>
        public string A_Memo
        {
            get { return a_Memo; }
            set
            {
                SetProperty(ref a_Memo, value);
            }
        }
        public string B_Memo
        {
            get { return b_Memo; }
            set
            {
                SetProperty(ref b_Memo, value);
            }
        }
        public string C_Memo
        {
            get { return c_Memo; }
            set
            {
                SetProperty(ref c_Memo, value);
            }
        }
        public string Memo1
        {
            get { return memo1; }
            set
            {
                SetProperty(ref memo1, value);
            }
        }
        public string Memo2
        {
            get { return memo2; }
            set
            {
                SetProperty(ref memo2, value);
            }
        }
        public string Memo3
        {
            get { return memo3; }
            set
            {
                SetProperty(ref memo3, value);
            }
        }

        ObservableCollection<string> printerList;
        public ObservableCollection<string> PrinterList
        {
            get { return printerList; }
            set
            {
                SetProperty(ref printerList, value);
            }
        }
        /// <summary>
        /// Name of the label printer used by PrintClick and saved under the Printer key.
        /// </summary>
        string selectedPrinter;
        public string SelectedPrinter
        {
            get { return selectedPrinter; }
            set
            {
                SetProperty(ref selectedPrinter, value);
            }
        }
        /// <summary>
        /// Name of the A4 printer used by A4PrintClick and saved under the A4Printer key.
        /// </summary>
        string selectedA4Printer;
        public string SelectedA4Printer
        {
            get { return selectedA4Printer; }
            set
            {
                SetProperty(ref selectedA4Printer, value);
            }
        }
        bool printerUseFlag;
        public bool PrinterUseFlag
        {
            get { return printerUseFlag; }
            set
            {
                SetProperty(ref printerUseFlag, value);
            }
        }
        int selectedTapIndex;
        public int SelectedTapIndex
        {
            get { return selectedTapIndex; }
            set
            {
                SetProperty(ref selectedTapIndex, value);
            }
        }

        /// <summary>
        /// Each command wraps the private handler of the same name and is created in the
        /// constructor.
        /// </summary>
        public DelegateCommand Cmd_CheckClick { get; set; }
        public DelegateCommand Cmd_PrintClick { get; set; }
        public DelegateCommand Cmd_A4PrintClick { get; set; }
        public DelegateCommand Cmd_ResetClick { get; set; }
        public DelegateCommand Cmd_SaveClick { get; set; }
        public DelegateCommand Cmd_MemoTextChange { get; set; }
        public DelegateCommand Cmd_A4MemoTextChange { get; set; }
        /// <summary>
        /// Rebuilds the preview text for the area named by the parameter ("A", "B" or "C"). It
        /// joins the sample value of each checked field with " / ". It also stores the parameter in
        /// currentArea, which setPrintString reads for field 11, so it must be set before the loop.
        /// </summary>
        private void CheckClick(object parameter)
        {
            currentArea = parameter.ToString();

            // A parameter other than A, B or C changes no text but still regenerates the image
            // below.
            if (currentArea.Equals("A"))
            {
                area1 = string.Empty;
                for(int i=0;i<13;i++)
                {
                    // Example: with only fields 3 and 4 checked, area1 ends up as
                    // setPrintString(3) + " / " + setPrintString(4).
                    if (A_Area[i].Is_Checked) area1 = string.IsNullOrEmpty(area1) ? setPrintString(i) : area1 + " / " + setPrintString(i);
                }
            }
            else if (currentArea.Equals("B"))
            {
                 area2 = string.Empty;
                for (int i = 0; i < 13; i++)
                {
                    if (B_Area[i].Is_Checked) area2 = string.IsNullOrEmpty(area2) ? setPrintString(i) : area2 + " / " + setPrintString(i);
                }
            }
            else if (currentArea.Equals("C"))
            {
                 area3 = string.Empty;
                for (int i = 0; i < 13; i++)
                {
                    if (C_Area[i].Is_Checked) area3 = string.IsNullOrEmpty(area3) ? setPrintString(i) : area3 + " / " + setPrintString(i);
                }
            }
            // Only area1 and area2 feed the label image, together with a fixed sample IMEI line.
            // The image is rebuilt on every call.
            BarcordImg = new USBPrinterHandler().GetBarcordImg(area1, area2, "IMEI : 123456789012345");
        }
        /// <summary>
        /// Stores each area as a comma list of the checked Opt_IDs in list order. For example,
        /// fields 3 and 4 give "3,4", and no checked field gives an empty string. setOptions splits
        /// this same format.
        /// </summary>
        private void SaveClick(object parameter)
        {
            string A = string.Empty;
            string B = string.Empty;
            string C = string.Empty;

            foreach (OptionData option in A_Area)
            {
                if (option.Is_Checked) A = string.IsNullOrEmpty(A) ? option.Opt_ID : A + "," + option.Opt_ID;
            }
            foreach (OptionData option in B_Area)
            {
                if (option.Is_Checked) B = string.IsNullOrEmpty(B) ? option.Opt_ID : B + "," + option.Opt_ID;
            }
            foreach (OptionData option in C_Area)
            {
                if (option.Is_Checked) C = string.IsNullOrEmpty(C) ? option.Opt_ID : C + "," + option.Opt_ID;
            }

            // All twelve settings are written on every save, whether or not they changed.
            ConfigHandler.SetAppConfig("A_Area", A);
            ConfigHandler.SetAppConfig("B_Area", B);
            ConfigHandler.SetAppConfig("C_Area", C);
            ConfigHandler.SetAppConfig("A_Memo", A_Memo);
            ConfigHandler.SetAppConfig("B_Memo", B_Memo);
            ConfigHandler.SetAppConfig("C_Memo", C_Memo);
            ConfigHandler.SetAppConfig("Printer", SelectedPrinter);
            ConfigHandler.SetAppConfig("PrinterUseFlag", PrinterUseFlag? "1" : "0");
            ConfigHandler.SetAppConfig("Memo1", Memo1);
            ConfigHandler.SetAppConfig("Memo2", Memo2);
            ConfigHandler.SetAppConfig("Memo3", Memo3);

            ConfigHandler.SetAppConfig("A4Printer", SelectedA4Printer);

            new MessageBoxView("프린터설정이 저장되었습니다.", 2).ShowDialog();
        }

        private void PrintClick(object parameter)
        {
            // Test-prints on the selected label printer with the texts of areas A and B and a
            // fixed sample number.
            new USBPrinterHandler().TestPrint(SelectedPrinter, area1, area2, "123456789012345");
        }

        private void A4PrintClick(object parameter)
        {
            // Prints the three A4 memo lines on the selected A4 printer.
            new USBPrinterHandler().A4Print(SelectedA4Printer, Memo1, Memo2, Memo3);
        }
        private void ResetClick(object parameter)
        {
            // After confirmation, stores the defaults: fields 3 and 4 in area A, fields 5, 6 and 7
            // in area B, and empty A4 memos. Every other key, including C_Area and the area memos,
            // keeps its saved value. setOptions then reloads everything, so the screen shows the
            // stored config rather than any unsaved edits.
            MessageBoxView MBV = new MessageBoxView("초기값으로 변경하여 저장하시겠습니까?", 1);
            MBV.ShowDialog();
            if (MBV.DialogResult == true)
            {
                ConfigHandler.SetAppConfig("A_Area", "3,4");
                ConfigHandler.SetAppConfig("B_Area", "5,6,7");
                ConfigHandler.SetAppConfig("Memo1", "");
                ConfigHandler.SetAppConfig("Memo2", "");
                ConfigHandler.SetAppConfig("Memo3", "");

                setOptions();
            }
        }
        private void MemoTextChange(object parameter)
        {
            // The text box's Tag must hold the area letter, because CheckClick uses the Tag's
            // ToString as the area name.
            MyTextBox MT = parameter as MyTextBox;
            CheckClick(MT.Tag);
        }
        private void A4MemoTextChange(object parameter)
        {
            // Rebuilds the A4 preview from the three memos.
            BarcordImg2 = new USBPrinterHandler().GetBarcordImg(Memo1, Memo2, Memo3);
        }
        public ViewModel_PrinterBase(ViewModel_MainBase mainbase)
        {
            //ViewModel_MainBase를 연결합니다.
            MainBase = mainbase;
            // The collections are created before getPrinter and setOptions, which fill and index
            // them.
            PrinterList = new ObservableCollection<string>();
            A_Area = new ObservableCollection<OptionData>();
            B_Area = new ObservableCollection<OptionData>();
            C_Area = new ObservableCollection<OptionData>();


            // Thirteen fields per area with IDs "0" to "12", matching the indexes setPrintString
            // handles and the loop bound in CheckClick.
            for (int i = 0; i < 13; i++)
            {
                A_Area.Add(new OptionData
                {
                    Opt_ID = i.ToString(),
                });
                B_Area.Add(new OptionData
                {
                    Opt_ID = i.ToString(),
                });
                C_Area.Add(new OptionData
                {
                    Opt_ID = i.ToString(),
                });
            }

            Cmd_CheckClick = new DelegateCommand(CheckClick);
            Cmd_PrintClick = new DelegateCommand(PrintClick);
            Cmd_A4PrintClick = new DelegateCommand(A4PrintClick);
            Cmd_ResetClick = new DelegateCommand(ResetClick);
            Cmd_SaveClick = new DelegateCommand(SaveClick);
            Cmd_MemoTextChange = new DelegateCommand(MemoTextChange);
            Cmd_A4MemoTextChange = new DelegateCommand(A4MemoTextChange);

            // getPrinter runs first, so PrinterList is filled before setOptions applies the saved
            // SelectedPrinter.
            getPrinter();
            setOptions();

            // The previews are built after setOptions, so they reflect the loaded areas and memos.
            BarcordImg = new USBPrinterHandler().GetBarcordImg(area1, area2, "IMEI : 123456789012345");
            BarcordImg2 = new USBPrinterHandler().GetBarcordImg(Memo1, Memo2, Memo3);
            
            A4BarcordImg = new USBPrinterHandler().GetA4BarcordImg(Memo1, Memo2, Memo3);
        }
        /// <summary>
        /// Returns a fixed sample value for field index 0 to 12, used only for previews. Field 2 is
        /// today's date, for example "24-03-05". Field 11 is the memo of the area in currentArea.
        /// Any other index gives an empty string.
        /// </summary>
        private string setPrintString(int num)
        {
            string value = string.Empty;
            switch(num) 
            {
                case 0:
                    value = "재고";
                    break;
                case 1:
                    value = "액파,LCD,잔기스";
                    break;
                case 2:
                    value = DateTime.Now.ToString("yy-MM-dd");
                    break;
                case 3:
                    value = "갤럭시 노트5";
                    break;
                case 4:
                    value = "LGM-G600KR";
                    break;
                case 5:
                    value = "중고";
                    break;
                case 6:
                    value = "256";
                    break;
                case 7:
                    value = "블랙";
                    break;
                case 8:
                    value = "500,000";
                    break;
                case 9:
                    value = "700,000";
                    break;
                case 10:
                    value = "상품메모";
                    break;
                case 11:
                    // If currentArea is none of A, B or C, the value stays empty.
                    if (currentArea.Equals("A")) value = A_Memo;
                    else if (currentArea.Equals("B")) value = B_Memo;
                    else if (currentArea.Equals("C")) value = C_Memo;
                    break;
                case 12:
                    value = "SerialNo123456";
                    break;
            }

            return value;
        }
        /// <summary>
        /// Loads every printer setting from config into the bound properties. Each area is cleared
        /// first, so only the saved IDs end up checked. The area texts are rebuilt at the end.
        /// </summary>
        public void setOptions()
        {
            Memo1 = ConfigHandler.GetAppConfig("Memo1");
            Memo2 = ConfigHandler.GetAppConfig("Memo2");
            Memo3 = ConfigHandler.GetAppConfig("Memo3");

            SelectedA4Printer = ConfigHandler.GetAppConfig("A4Printer");

            A_Memo = ConfigHandler.GetAppConfig("A_Memo");
            B_Memo = ConfigHandler.GetAppConfig("B_Memo");
            C_Memo = ConfigHandler.GetAppConfig("C_Memo");

            SelectedPrinter = ConfigHandler.GetAppConfig("Printer");
            // Only the exact stored text "1" turns the flag on, and any other value loads as
            // false.
            PrinterUseFlag = ConfigHandler.GetAppConfig("PrinterUseFlag").Equals("1");

            // Each area value is a comma list of field indexes, for example "3,4". Splitting an
            // empty value gives a single empty entry.
            string[] areaA = ConfigHandler.GetAppConfig("A_Area").Split(',');
            string[] areaB = ConfigHandler.GetAppConfig("B_Area").Split(',');
            string[] areaC = ConfigHandler.GetAppConfig("C_Area").Split(',');
            foreach (OptionData option in A_Area) option.Is_Checked = false;
            foreach (OptionData option in B_Area) option.Is_Checked = false;
            foreach (OptionData option in C_Area) option.Is_Checked = false;
            
            foreach (string num in areaA)
            {
                // An empty entry ends the loop, so an empty saved value leaves every field of the
                // area unchecked. For "3,4", fields 3 and 4 become checked.
                if (string.IsNullOrEmpty(num)) break;
                // Each entry is used directly as an index, so it must be a number from 0 to 12.
                A_Area[Convert.ToInt16(num)].Is_Checked = true;
            }
            foreach (string num in areaB)
            {
                if (string.IsNullOrEmpty(num)) break;
                B_Area[Convert.ToInt16(num)].Is_Checked = true;
            }
            foreach (string num in areaC)
            {
                if (string.IsNullOrEmpty(num)) break;
                C_Area[Convert.ToInt16(num)].Is_Checked = true;
            }
            // Rebuilds all three preview texts. After these calls, currentArea is "C".
            CheckClick("A");
            CheckClick("B");
            CheckClick("C");
        }
        /// <summary>
        /// 프린터 조회
        /// </summary>
        public void getPrinter()
        {

            // Appends the name of every installed printer. The list is not cleared first, so a
            // second call would add the names again.
            foreach (string printer in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
            {
                PrinterList.Add(printer);
            }
        }
    }
}
