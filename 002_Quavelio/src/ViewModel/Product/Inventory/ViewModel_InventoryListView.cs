/*
 * Runs the commands of the inventory list grid against state it shares with the search panel
 * through ViewModel_InventoryBase: the current row (SelectedGoods), the checked rows
 * (SelectedGoodsList) and the displayed rows (GoodsList). Checking rows updates SelectedGoodsList,
 * and SetOutputButton then recomputes OutputOpacity and DeleteOpacity, which the outgoing and
 * delete commands read as their enabled flags. Commands that open a window set
 * MainBase.DialogVisibility, show the window modally over the main window and usually call
 * MainBase.RefreshList afterwards. The replace and incoming commands pass their inputs to
 * InputView through the shared MainBase.Parameter dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Model;
using Quavelio.Model.Client;
using Quavelio.Model.Product;
using Quavelio.View.Common;
using Quavelio.View.Global;
using Quavelio.View.Product.Inventory;

namespace Quavelio.ViewModel.Product.Inventory
{
    public class ViewModel_InventoryListView : ViewModelBase
    {
        #region Property
        /// <summary>
        /// Shared holder of the list, selection and MainBase; every command below reads or writes
        /// through it.
        /// </summary>
        private ViewModel_InventoryBase inventoryBase;
        public ViewModel_InventoryBase InventoryBase { get => inventoryBase; set => SetProperty(ref inventoryBase, value); }

        /// <summary>
        /// Doubles as an enabled flag: 1 means usable, 0.3 means disabled, and OutgoingClick
        /// returns early on 0.3.
        /// </summary>
        private double outputOpacity;
        public double OutputOpacity { get => outputOpacity; set => SetProperty(ref outputOpacity, value); }
        /// <summary>
        /// Same convention as OutputOpacity; DeleteClick returns early when it is 0.3.
        /// </summary>
        private double deleteOpacity;
        public double DeleteOpacity { get => deleteOpacity; set => SetProperty(ref deleteOpacity, value); }
        #endregion
        #region Command
        public DelegateCommand Cmd_PrintClick { get; set; }
        public DelegateCommand Cmd_CheckClick { get; set; }
        public DelegateCommand Cmd_CopyStockuuidClick { get; set; }
        public DelegateCommand Cmd_RowDoubleClick { get; set; }
        public DelegateCommand Cmd_OutgoingClick { get; set; }
        public DelegateCommand Cmd_CheckImeiClick { get; set; }
        public DelegateCommand Cmd_ReplaceClick { get; set; }
        public DelegateCommand Cmd_DeleteClick { get; set; }
        public DelegateCommand Cmd_ExcelDownClick { get; set; }
        public DelegateCommand Cmd_AllCheckClick { get; set; }
        public DelegateCommand Cmd_IncomingClick { get; set; }
        #endregion
        #region CommandMethod
        /// <summary>
        /// Reloads the clicked row from the server by its Stock_uuid, shows it in the detail
        /// window, refreshes the list, then selects the row again by comparing Stock_uuid values
        /// rather than object references.
        /// </summary>
        private void RowDoubleClick(Object parameter)
        {
            if(InventoryBase.SelectedGoods!=null && !String.IsNullOrEmpty(InventoryBase.SelectedGoods.Stock_uuid))
            {
                GoodsData selectedgoods = new GoodsData();
                String selectedstockuuid = InventoryBase.SelectedGoods.Stock_uuid;
                ObservableCollection<GoodsData> goodslist = new ObservableCollection<GoodsData>();
                Hashtable para = new Hashtable();
                para.Add("search_no",selectedstockuuid);
                GoodsHandler goodshandler = new GoodsHandler();
                goodshandler.getGoodsList(InventoryBase.MainBase.User_Info, goodslist, para);
                // Only an exact single match is copied; with zero or several matches the detail
                // window gets the empty GoodsData made above.
                if(goodslist.Count==1)
                {
                    selectedgoods = new GoodsData(goodslist[0]);
                }
                GoodsDetailView gd = new GoodsDetailView(InventoryBase.MainBase, selectedgoods);
                gd.Owner = Application.Current.MainWindow;
                InventoryBase.MainBase.DialogVisibility = Visibility.Visible;
                gd.ShowDialog();
                InventoryBase.MainBase.RefreshList();
                
                foreach(GoodsData goods in InventoryBase.GoodsList)
                {
                    if (goods.Stock_uuid.Equals(selectedstockuuid))
                    {
                        InventoryBase.SelectedGoods = goods;
                        break;
                    }
                      
                }
                
            }    
        }
        private void CheckClick(Object parameter)
        {
            // The parameter is the row's GoodsData; its Is_Checked value decides whether it joins
            // or leaves SelectedGoodsList, and the button flags are recomputed afterwards.
            GoodsData g = (GoodsData)parameter;
            if (g.Is_Checked==true)
                InventoryBase.SelectedGoodsList.Add(g);
            else 
            {
                InventoryBase.SelectedGoodsList.Remove(g);
            }
            SetOutputButton();
        }
        private void OutgoingClick(Object parameter)
        {
            // 0.3 is set by SetOutputButton when any checked row has a Stock_status other than
            // "2", so such a selection cannot be sent out.
            if (OutputOpacity == 0.3)
                return;
            if (InventoryBase.SelectedGoodsList.Count > 0)
            {
                InventoryBase.MainBase.DialogVisibility = Visibility.Visible;
                OutputView ou = new OutputView(InventoryBase.MainBase, InventoryBase.SelectedGoodsList);
                ou.Owner = Application.Current.MainWindow;
                ou.ShowDialog();
                InventoryBase.MainBase.DialogVisibility = Visibility.Hidden;
                // On an accepted dialog the returned Ship_id becomes MainBase.Bill_id and the main
                // view switches to SubMenuList[2].
                if(ou.DialogResult.GetValueOrDefault()==true)
                {
                    InventoryBase.MainBase.Bill_id = ou.Ship_id;
                    InventoryBase.MainBase.SelectedSubMenu = InventoryBase.MainBase.SubMenuList[2];

                }
            }
        }
        private void CheckImeiClick(Object parameter)
        {
            if(InventoryBase.SelectedGoodsList.Count()>0)
            {
                // A selection larger than Imei_credit shows a message and checks nothing; for
                // example 5 rows with 3 credits is refused, while 3 rows with 3 credits goes
                // ahead.
                if(InventoryBase.SelectedGoodsList.Count()>InventoryBase.MainBase.Site_Data.Imei_credit)
                {
                    MessageBoxView msgbox = new MessageBoxView("IMEI 조회 횟수를 충전해주세요", 2);
                    msgbox.ShowDialog();
                }
                else
                {
                    ImeiCheckView im = new ImeiCheckView(InventoryBase.MainBase.User_Info, InventoryBase.MainBase.Site_Data, InventoryBase.SelectedGoodsList);
                    im.ShowDialog();
                }
               
            }  
        }
        private void ReplaceClick(Object parameter)
        {
            if (InventoryBase.SelectedGoodsList.Count > 0)
            {
                // Parameter is a shared dictionary read by InputView; it is cleared first so no key
                // from an earlier dialog is left over.
                InventoryBase.MainBase.Parameter.Clear();
                InventoryBase.MainBase.Parameter.Add("mode", "replace");
                InventoryBase.MainBase.Parameter.Add("GoodsList", InventoryBase.SelectedGoodsList);
                InputView iv = new InputView(InventoryBase.MainBase);
                iv.Owner = Application.Current.MainWindow;
                InventoryBase.MainBase.DialogVisibility = Visibility.Visible;
                iv.ShowDialog();
                // After the dialog the list is reloaded and the select-all flag is cleared.
                InventoryBase.MainBase.RefreshList();
                InventoryBase.Is_AllChecked = false;
            }
        }
        private void DeleteClick(Object parameter)
        {
            // Blocked when any checked row has Stock_status "3" or "4" (see SetOutputButton) or
            // when nothing is checked.
            if (DeleteOpacity == 0.3 || InventoryBase.SelectedGoodsList.Count == 0)
                return;
            MessageBoxView msgbox = new MessageBoxView("선택한 제품 모두 삭제하시겠습니까?",1);
            msgbox.ShowDialog();
            // DialogResult is a bool?, so only an explicit false stops here; a null result
            // continues to the deletion.
            if (msgbox.DialogResult == false)
                return;
            Boolean is_success = false;
            List<StockuuidAPI> stockuuidlist = new List<StockuuidAPI>();
            // Sends one StockuuidAPI per checked row; the handler reports the outcome through
            // is_success.
            foreach (GoodsData goods in InventoryBase.SelectedGoodsList)
            {
                stockuuidlist.Add(new StockuuidAPI { stock_uuid = goods.Stock_uuid });
            }
            GoodsHandler goodshandler = new GoodsHandler();
            goodshandler.Recv_Canceled(InventoryBase.MainBase.User_Info, stockuuidlist, out is_success);
            if(is_success)
            {
                // The count is read before SelectedGoodsList is cleared below, so this order is
                // needed for the message to show the right number.
                MessageBoxView newmsgbox = new MessageBoxView($"총 {InventoryBase.SelectedGoodsList.Count}의 제품이 삭제되었습니다.", 2);
                newmsgbox.ShowDialog();
                InventoryBase.SelectedGoodsList.Clear();
                InventoryBase.MainBase.RefreshList();
            }

        }
        /// <summary>
        /// Exports the checked rows, numbered from 1, with a total of their Recv_price_final; for
        /// example rows priced 100 and 250 become No 1 and 2 with Total 350.
        /// </summary>
        private void ExcelDownClick(Object parameter)
        {
            if (InventoryBase.SelectedGoodsList.Count == 0)
            {
                MessageBoxView msgbox = new MessageBoxView("선택된 데이터가 없습니다.", 2);
                msgbox.ShowDialog();
                return;
            }
            Quavelio.Common.Utility.ExportToExcel<Model.Excel.InventoryExcelData> exporter = new Quavelio.Common.Utility.ExportToExcel<Model.Excel.InventoryExcelData>();
            ObservableCollection<Model.Excel.InventoryExcelData> exceldata = new ObservableCollection<Model.Excel.InventoryExcelData>();
            int c = 1;
            int total = 0;
            foreach (GoodsData goods in InventoryBase.SelectedGoodsList)
            {
                Model.Excel.InventoryExcelData excelgoods = new Model.Excel.InventoryExcelData(goods);
                excelgoods.No = c;
                exceldata.Add(excelgoods);
                c++;
                total = total + goods.Recv_price_final;
            }
            // The report's client block is filled from the site's company name and the user's site
            // name, not from a customer.
            ClientData client = new ClientData { Cus_Name = InventoryBase.MainBase.Site_Data.Co_name, Cus_Manager = InventoryBase.MainBase.User_Info.Site_name };
            exporter.dataToPrint = exceldata;
            exporter.clientData = client;
            // The timestamp is taken when the export runs, to the minute.
            exporter.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            exporter.Total = total;
            exporter.HeaderString = "재고리스트";
            exporter.GenerateReport(3);
        }
        private void AllCheckClick(Object parameter)
        {
            SetOutputButton();
        }
        private void CopyStockuuidClick(Object parameter)
        {
            // Copies the current row's stock uuid to the clipboard.
            Clipboard.SetText(InventoryBase.SelectedGoods.Stock_uuid);
        }
        /// <summary>
        /// Prints the current row on the USB printer only when printing is enabled and a printer
        /// name is set; otherwise a message box is shown and nothing is printed.
        /// </summary>
        private void PrintClick(Object parameter)
        {
            Quavelio.Common.Utility.USBPrinterHandler usbprinter = new Quavelio.Common.Utility.USBPrinterHandler();
            if(!usbprinter.getPrintUseFlag())
            {
                MessageBoxView msgbox = new MessageBoxView("프린터설정을 확인하세요",2);
                msgbox.ShowDialog();
                return;
            }
            if(String.IsNullOrEmpty(usbprinter.getPrinterName()))
            {
                MessageBoxView msgbox = new MessageBoxView("프린터이름을 확인하세요", 2);
                msgbox.ShowDialog();
                return;
            }
            usbprinter.Print(InventoryBase.SelectedGoods);

        }
        private void IncomingClick(Object parameter)
        {
            // Needs a real row: after a search SelectedGoods is an empty placeholder.
            if (InventoryBase.SelectedGoods == null || String.IsNullOrEmpty(InventoryBase.SelectedGoods.Stock_uuid))
                return;
            // The row's Recv_id identifies the incoming bill; getIncomingGoodsList fills goodslist
            // with that bill's goods and returns its memo.
            String bill_id = InventoryBase.SelectedGoods.Recv_id;
            ObservableCollection<GoodsData> goodslist = new ObservableCollection<GoodsData>();


            GoodsHandler goodshandler = new GoodsHandler();
            string memo = goodshandler.getIncomingGoodsList(InventoryBase.MainBase.User_Info, bill_id, goodslist);
            // As in ReplaceClick, Parameter is cleared before these keys are added.
            InventoryBase.MainBase.Parameter.Clear();
            InventoryBase.MainBase.Parameter.Add("mode", "incoming");
            InventoryBase.MainBase.Parameter.Add("memo", memo);
            InventoryBase.MainBase.Parameter.Add("selecteddate", InventoryBase.SelectedGoods.Stocked_at);
            InventoryBase.MainBase.Parameter.Add("selectedclientname", InventoryBase.SelectedGoods.Vendor_name);
            InventoryBase.MainBase.Parameter.Add("selectedclientid", InventoryBase.SelectedGoods.Vendor_cus_id);
            InventoryBase.MainBase.Parameter.Add("bill_id", InventoryBase.SelectedGoods.Recv_id);

            InventoryBase.MainBase.Parameter.Add("GoodsList", goodslist);
            // This key holds the row's uuid string, not the GoodsData object.
            InventoryBase.MainBase.Parameter.Add("SelectedGoods", InventoryBase.SelectedGoods.Stock_uuid);
            InputView iv = new InputView(InventoryBase.MainBase);
            iv.Owner = Application.Current.MainWindow;
            InventoryBase.MainBase.DialogVisibility = Visibility.Visible;
            iv.ShowDialog();
            InventoryBase.MainBase.RefreshList();
        }
        #endregion

        /// <summary>
        /// Both flags start at 1, so outgoing and delete are enabled until a check recomputes them.
        /// </summary>
        public ViewModel_InventoryListView(ViewModel_InventoryBase inventorybase)
        {
            InventoryBase = inventorybase;

            Cmd_PrintClick = new DelegateCommand(PrintClick);
            Cmd_CheckClick = new DelegateCommand(CheckClick);
            Cmd_CopyStockuuidClick = new DelegateCommand(CopyStockuuidClick);
            Cmd_RowDoubleClick = new DelegateCommand(RowDoubleClick);
            Cmd_OutgoingClick = new DelegateCommand(OutgoingClick);
            Cmd_CheckImeiClick = new DelegateCommand(CheckImeiClick);
            Cmd_ReplaceClick = new DelegateCommand(ReplaceClick);
            Cmd_DeleteClick = new DelegateCommand(DeleteClick);
            Cmd_ExcelDownClick = new DelegateCommand(ExcelDownClick);
            Cmd_AllCheckClick = new DelegateCommand(AllCheckClick);
            Cmd_IncomingClick = new DelegateCommand(IncomingClick);
            OutputOpacity = 1;
            DeleteOpacity = 1;
        }
        /// <summary>
        /// Recomputes both flags from the checked rows; for example statuses {"2","2"} give output
        /// 1 and delete 1, {"2","3"} give output 0.3 and delete 0.3, and an empty selection gives 1
        /// for both.
        /// </summary>
        public void SetOutputButton()
        {
            if (InventoryBase.SelectedGoodsList.Where(goods => !goods.Stock_status.Equals("2")).Count() > 0)
            {
                OutputOpacity = 0.3;
            }
            else
            {
                OutputOpacity = 1;
            }
            if (InventoryBase.SelectedGoodsList.Where(goods => goods.Stock_status.Equals("3") || goods.Stock_status.Equals("4")).Count() > 0)
            {
                DeleteOpacity = 0.3;
            }
            else
            {
                DeleteOpacity = 1;
            }
        }
    }
}
