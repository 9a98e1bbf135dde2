/*
 * Handles the commands of the price list on the shared ViewModel_PriceBase, where SelectedTapIndex
 * 0 means capacity prices and any other value means state prices. Loading a past date, saving and
 * resetting each branch on that index. Excel export and import work only on CapacityPriceList.
 * Import, reset and header edits change the in-memory lists only; nothing reaches the server until
 * save runs SendCapacityPriceToAPI or SendStatePriceToAPI.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Common.Utility;
using Quavelio.Model.Client;
using Quavelio.Model.Excel;
using Quavelio.Model.Product;
using Quavelio.View.Common;

namespace Quavelio.ViewModel.Setting.Price
{
    public class ViewModel_PriceListView: ViewModelBase
    {
        #region Properties
        private ViewModel_PriceBase priceBase;
        
        public ViewModel_PriceBase PriceBase
        {
            get => priceBase;
            set { SetProperty(ref priceBase, value); }
        }

        public DelegateCommand Cmd_RecentLoadClick { get; set; }
        public DelegateCommand Cmd_ExcelDownClick { get; set; }
        public DelegateCommand Cmd_ExcelUpClick { get; set; }
        public DelegateCommand Cmd_SaveClick { get; set; }
        public DelegateCommand Cmd_ResetClick { get; set; }

        #endregion

        #region Initialize
        public ViewModel_PriceListView(ViewModel_PriceBase pricebase)
        {
            PriceBase = pricebase;

            Cmd_RecentLoadClick = new DelegateCommand(RecentLoadClick);
            Cmd_ExcelDownClick = new DelegateCommand(ExcelDownClick);
            Cmd_ExcelUpClick = new DelegateCommand(ExcelUpClick);
            Cmd_SaveClick = new DelegateCommand(SaveClick);
            Cmd_ResetClick = new DelegateCommand(ResetClick);

            // Starts on the capacity tab, so commands act on CapacityPriceList until the index
            // changes.
            PriceBase.SelectedTapIndex = 0;
        }
        #endregion

        #region Commands
        private void RecentLoadClick(Object parameter)
        {
            // The calendar gets the current tab index; on a true result the prices for its
            // StandardDate are loaded into PriceBase for the matching tab.
            PriceInputCalendarView calendarView = new PriceInputCalendarView(PriceBase.MainBase.User_Info,PriceBase.SelectedTapIndex);
            calendarView.Owner = Application.Current.MainWindow;
            calendarView.ShowDialog();

            if (calendarView.DialogResult == true)
            {
                OptionHandler handler = new OptionHandler();

                if (PriceBase.SelectedTapIndex == 0)
                {
                    handler.getCapacityPriceDataList(PriceBase, calendarView.StandardDate);
                }
                else
                {
                    handler.getStatePriceDataList(PriceBase, calendarView.StandardDate);
                }
            }
        }

        private void ExcelDownClick(Object parameter)
        {
            // The export always builds capacity rows from CapacityPriceList, whichever tab is
            // selected, and uses the list as currently filtered by search.
            ExportToExcel<PhonePriceExcelData> excelUtil = new ExportToExcel<PhonePriceExcelData>();

            PhonePriceExcelData excelData = null;
            ObservableCollection<PhonePriceExcelData> PriceExcelList = new ObservableCollection<PhonePriceExcelData>();
            // Numbering runs across all models, one row per capacity; for example, models with 3
            // and 2 capacities give rows 1 to 5.
            int rowNo = 1;
            foreach (DeviceGradeData item in PriceBase.CapacityPriceList)
            {
                foreach (CapacityData capItem in item.caps)
                {
                    excelData = new PhonePriceExcelData();
                    excelData.No = rowNo.ToString();
                    excelData.Model_name_kor = item.model_name_kor;
                    excelData.Model_no = item.model_no;
                    excelData.Phone_cap = capItem.Cap;
                    // Grades are matched by Gr_ID "1" to "5", not by position; other ids are
                    // ignored, and a missing grade leaves that column at its default.
                    foreach (GradeData gradeItem in capItem.grades)
                    {
                        if (gradeItem.Gr_ID.Equals("1"))
                        {
                            excelData.Gr1_price = gradeItem.Gr_price;
                        }
                        else if (gradeItem.Gr_ID.Equals("2"))
                        {
                            excelData.Gr2_price = gradeItem.Gr_price;
                        }
                        else if (gradeItem.Gr_ID.Equals("3"))
                        {
                            excelData.Gr3_price = gradeItem.Gr_price;
                        }
                        else if (gradeItem.Gr_ID.Equals("4"))
                        {
                            excelData.Gr4_price = gradeItem.Gr_price;
                        }
                        else if (gradeItem.Gr_ID.Equals("5"))
                        {
                            excelData.Gr5_price = gradeItem.Gr_price;
                        }
                    }

                    PriceExcelList.Add(excelData);
                    rowNo++;
                }

            }

            // The report header is filled from the site data in MainBase, reusing ClientData as
            // the carrier.
            ClientData client = new ClientData();
            client.Cus_Name = PriceBase.MainBase.Site_Data.Co_name;
            client.Cus_Area = PriceBase.MainBase.Site_Data.Co_area;
            client.Cus_Contact1 = PriceBase.MainBase.Site_Data.Co_contact1;
            client.Cus_Email = PriceBase.MainBase.Site_Data.Co_email;

            excelUtil.dataToPrint = PriceExcelList;
            excelUtil.clientData = client;
            // The report is labelled with PriceBase.StandardDate as yyyy-MM-dd.
            excelUtil.date = PriceBase.StandardDate.ToString("yyyy-MM-dd");
            excelUtil.HeaderString = "폰 단가";
            excelUtil.GenerateReport(2);
            
        }

        private void ExcelUpClick(Object oparameter)
        {
            List<PhonePriceExcelData> excellist = new List<PhonePriceExcelData>();
            DataTable table = null;

            // Is_Stop is reset before each import.
            PriceBase.handler.Is_Stop = false;
            table = PriceBase.handler.ImportFromExcel();

            // Column layout expected: 0 row number, 1 model number, 2 Korean name, 3 capacity, 4
            // to 8 grade 1 to 5 prices.
            if(table.Rows.Count > 0)
            {
                PhonePriceExcelData data = null;
                bool IsStart = false;
                foreach(DataRow item in table.Rows)
                {
                    // Reading starts at the first row whose first cell equals the string "1", so
                    // title and header rows above it are skipped; every later row is considered.
                    if (item[0].Equals("1"))
                        IsStart = true;
                    if (IsStart)
                    {
                        // Thousands separators are stripped before parsing, so "120,000" becomes
                        // 120000; a row with an empty or non-numeric price, such as a blank or
                        // summary row after the data, is skipped.
                        int gr1, gr2, gr3, gr4, gr5;
                        if (!int.TryParse(item[4].ToString().Replace(",", ""), out gr1) || !int.TryParse(item[5].ToString().Replace(",", ""), out gr2)
                            || !int.TryParse(item[6].ToString().Replace(",", ""), out gr3) || !int.TryParse(item[7].ToString().Replace(",", ""), out gr4)
                            || !int.TryParse(item[8].ToString().Replace(",", ""), out gr5))
                            continue;
                        data = new PhonePriceExcelData();
                        data.No = item[0].ToString();
                        data.Model_no = item[1].ToString();
                        data.Model_name_kor = item[2].ToString();
                        data.Phone_cap = item[3].ToString();
                        data.Gr1_price = gr1;
                        data.Gr2_price = gr2;
                        data.Gr3_price = gr3;
                        data.Gr4_price = gr4;
                        data.Gr5_price = gr5;
                        excellist.Add(data);
                    }
                }

                // Matches on exact model_no, then exact capacity string, within CapacityPriceList
                // only; rows for models hidden by the current search, or with no match, are
                // ignored.
                foreach(PhonePriceExcelData exceldata in excellist)
                {
                    foreach(DeviceGradeData phone in PriceBase.CapacityPriceList)
                    {
                        if (exceldata.Model_no.Equals(phone.model_no))
                        {
                            foreach(CapacityData cap in phone.caps)
                            {
                                if (exceldata.Phone_cap.Equals(cap.Cap))
                                {
                                    // Writes by position, so each capacity's grades must hold at
                                    // least five entries ordered grade 1 to 5, unlike the export,
                                    // which matches by Gr_ID.
                                    cap.grades[0].Gr_price = exceldata.Gr1_price;
                                    cap.grades[1].Gr_price = exceldata.Gr2_price;
                                    cap.grades[2].Gr_price = exceldata.Gr3_price;
                                    cap.grades[3].Gr_price = exceldata.Gr4_price;
                                    cap.grades[4].Gr_price = exceldata.Gr5_price;
                                    break;
                                }
                            }
                            // Stops at the first model with this model_no, so a duplicate model
                            // number in the list is never updated.
                            break;
                        }
                    }
                }
            }
        }

        private void SaveClick(Object parameter)
        {
            bool issuccess = false;
            // Index 0 sends capacity prices and index 1 sends state prices under "O"; any other
            // index sends nothing and shows no message.
            if (PriceBase.SelectedTapIndex == 0)
            {
                OptionHandler handler = new OptionHandler();
                handler.SendCapacityPriceToAPI(PriceBase, out issuccess);
            }
            else if(PriceBase.SelectedTapIndex == 1)
            {
                OptionHandler handler = new OptionHandler();
                handler.SendStatePriceToAPI(PriceBase, "O", out issuccess);
            }

            // A failed save shows nothing and keeps the edited prices on screen.
            if (issuccess)
            {
                MessageBoxView box1 = new MessageBoxView("저장이 완료되었습니다.", 2);
                box1.ShowDialog();
            }
        }

        private void ResetClick(Object parameter)
        {
            MessageBoxView box = new MessageBoxView("단가금액이 0원으로 초기화 됩니다.\n진행하시겠습니까?", 1);
            box.ShowDialog();
            if (box.DialogResult == true)
            {
                // After confirmation only the currently shown list is zeroed, and only in memory
                // until saved; on the capacity tab the first five grades of each capacity are set
                // to 0.
                if(PriceBase.SelectedTapIndex == 0)
                {
                    foreach(DeviceGradeData item in PriceBase.CapacityPriceList)
                    {
                        foreach(CapacityData capitem in item.caps)
                        {
                            capitem.grades[0].Gr_price = 0;
                            capitem.grades[1].Gr_price = 0;
                            capitem.grades[2].Gr_price = 0;
                            capitem.grades[3].Gr_price = 0;
                            capitem.grades[4].Gr_price = 0;
                        }
                    }
                }
                else
                {
                    // Every option price of every model in StatePriceList is set to 0.
                    foreach(DeviceOptionData item in PriceBase.StatePriceList)
                    {
                        foreach(OptionData optItem in item.opts)
                        {
                            optItem.Opt_price = 0;
                        }
                    }
                }
            }
        }
        #endregion


    }
}
