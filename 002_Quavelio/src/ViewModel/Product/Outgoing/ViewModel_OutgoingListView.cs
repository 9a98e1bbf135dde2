/*
 * Handles the commands of the outgoing statement list, all acting on the shared
 * ViewModel_OutgoingBase. Check state lives on each row's Is_Checked and is mirrored into
 * SelectedOutgoingList by Is_AllChecked and CheckClick. Editing, from either the checked rows or a
 * double-clicked row, clears MainBase.Parameter and fills it with a mode, statement details and
 * goods. It then opens the global InputView modally and calls MainBase.RefreshList. Deletion and
 * Excel export act on SelectedOutgoing alone, not on the checked rows.
 */
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Common.Utility;
using Quavelio.Model.Bill;
using Quavelio.Model.Excel;
using Quavelio.View.Common;
using Quavelio.View.Global;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace Quavelio.ViewModel.Product.Outgoing
{
    public class ViewModel_OutgoingListView : Quavelio.Base.ViewModelBase
    {
        private ViewModel_OutgoingBase outgoingBase;

        public ViewModel_OutgoingBase OutgoingBase
        {
            get { return outgoingBase; }
            set { SetProperty(ref outgoingBase, value); }
        }
        private bool is_AllChecked;

        /// <summary>
        /// Sets every row's Is_Checked to the new value and rebuilds SelectedOutgoingList from
        /// scratch: true leaves it holding all rows, false leaves it empty. With no rows, the
        /// selection list is left as it was.
        /// </summary>
        public bool Is_AllChecked
        {
            get { return is_AllChecked; }
            set
            {
                SetProperty(ref is_AllChecked, value);
                if (OutgoingBase.OutgoingList.Count > 0)
                {
                    OutgoingBase.SelectedOutgoingList.Clear();
                    foreach (Quavelio.Model.Bill.OutgoingData outgoingData in OutgoingBase.OutgoingList)
                    {
                        outgoingData.Is_Checked = value;

                        if (value)
                        {
                            OutgoingBase.SelectedOutgoingList.Add(outgoingData);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Bound from the list view. Each command wraps one private handler below that receives the
        /// command parameter.
        /// </summary>
        public DelegateCommand Cmd_ReplaceClick { get; set; }
        public DelegateCommand Cmd_DeleteClick { get; set; }
        public DelegateCommand Cmd_CheckClick { get; set; }
        public DelegateCommand Cmd_RowDoubleClick { get; set; }
        public DelegateCommand Cmd_ExcelDownClick { get; set; }

        public ViewModel_OutgoingListView(ViewModel_OutgoingBase outgoingbase)
        {
            OutgoingBase = outgoingbase;
            Cmd_ReplaceClick = new DelegateCommand(ReplaceClick);
            Cmd_DeleteClick = new DelegateCommand(DeleteClick);
            Cmd_CheckClick = new DelegateCommand(CheckClick);
            Cmd_RowDoubleClick = new DelegateCommand(RowDoubleClick);
            Cmd_ExcelDownClick = new DelegateCommand(ExcelDownClick);
        }

        private void ReplaceClick(object parameter)
        {
            // Parameter is cleared even when nothing is checked, and in that case the handler does
            // nothing else.
            this.OutgoingBase.MainBase.Parameter.Clear();
            if (this.OutgoingBase.SelectedOutgoingList.Count > 0)
            {
                Model.Product.GoodsHandler goodsHandler = new Model.Product.GoodsHandler();
                ObservableCollection<Model.Product.GoodsData> goodsList = new ObservableCollection<Model.Product.GoodsData>();
                // The same collection is passed for every checked statement, gathering all their
                // goods into one list.
                foreach (Model.Bill.OutgoingData outgoing in this.OutgoingBase.SelectedOutgoingList)
                {
                    goodsHandler.getOutgoingGoodsList(OutgoingBase.MainBase.User_Info, outgoing.Ship_id, goodsList);
                }
                // A single checked statement opens in outgoing mode with its memo, date, buyer and
                // ID, as a double-click would. Two or more open in replace mode with only the
                // combined goods.
                if (this.OutgoingBase.SelectedOutgoingList.Count == 1)
                {
                    this.OutgoingBase.MainBase.Parameter.Add("mode", "outgoing");
                    this.OutgoingBase.MainBase.Parameter.Add("memo", this.OutgoingBase.SelectedOutgoingList[0].Ship_memo);
                    this.OutgoingBase.MainBase.Parameter.Add("selecteddate", this.OutgoingBase.SelectedOutgoingList[0].Ship_date);
                    this.OutgoingBase.MainBase.Parameter.Add("selectedclientname", this.OutgoingBase.SelectedOutgoingList[0].Buyer_name);
                    this.OutgoingBase.MainBase.Parameter.Add("selectedclientid", this.OutgoingBase.SelectedOutgoingList[0].Buyer_cus_id);
                    this.OutgoingBase.MainBase.Parameter.Add("bill_id", this.OutgoingBase.SelectedOutgoingList[0].Ship_id);
                }
                else
                {
                    this.OutgoingBase.MainBase.Parameter.Add("mode", "replace");
                }
                this.OutgoingBase.MainBase.Parameter.Add("GoodsList", goodsList);

                Quavelio.View.Global.InputView inputView = new Quavelio.View.Global.InputView(this.OutgoingBase.MainBase);
                inputView.Owner = Application.Current.MainWindow;
                this.OutgoingBase.MainBase.DialogVisibility = System.Windows.Visibility.Visible;

                // ShowDialog blocks until InputView closes, so RefreshList sees whatever the
                // dialog saved.
                inputView.ShowDialog();
                this.OutgoingBase.MainBase.RefreshList();
            }
        }

        private void DeleteClick(object parameter)
        {
            bool deleteresult = false;
            // Deletes the current row only, not the checked list, and only after a confirmation
            // dialog.
            if (this.OutgoingBase.SelectedOutgoing != null
                && string.IsNullOrEmpty(this.OutgoingBase.SelectedOutgoing.Ship_id) == false)
            {
                MessageBoxView messageBoxView = new MessageBoxView("선택하신 출고항목 전체가 삭제됩니다.\n삭제하시겠습니까?", 1);
                messageBoxView.ShowDialog();

                // Only a false result returns early; a true or null DialogResult goes on to the
                // delete call.
                if (messageBoxView.DialogResult == false) { return; }

                OutgoingHandler outputHandler = new OutgoingHandler();

                // The handler sets deleteresult through the out parameter, and that value decides
                // whether the success message is shown.
                outputHandler.OutgoingDeleted(OutgoingBase.MainBase.User_Info, this.OutgoingBase.SelectedOutgoing.Ship_id, out deleteresult);
            }
            else
            {
                new MessageBoxView("명세표를 선택하세요.", 2).ShowDialog();
                return;
            }

            if (deleteresult)
            {
                // Date and buyer are read from SelectedOutgoing before RefreshList below reloads
                // the list.
                new MessageBoxView(OutgoingBase.SelectedOutgoing.Ship_date.Value.ToString("yyyy-MM-dd") + "/"
                    + OutgoingBase.SelectedOutgoing.Buyer_name + " 명세표가 삭제되었습니다.", 2).ShowDialog();
            }
            // Runs whether or not the delete succeeded.
            OutgoingBase.MainBase.RefreshList();
        }

        private void CheckClick(object parameter)
        {
            // Expects the row as the command parameter and mirrors its current Is_Checked into
            // SelectedOutgoingList.
            Model.Bill.OutgoingData outgoing = parameter as Model.Bill.OutgoingData;
            if (outgoing.Is_Checked)
            {
                this.OutgoingBase.SelectedOutgoingList.Add(outgoing);
            }
            else
            {
                this.OutgoingBase.SelectedOutgoingList.Remove(outgoing);
            }
        }

        private void RowDoubleClick(object parameter)
        {
            // Builds the same Parameter entries as a single-statement ReplaceClick, but from
            // SelectedOutgoing instead of the checked list.
            if (this.OutgoingBase.SelectedOutgoing != null
                && string.IsNullOrEmpty(this.OutgoingBase.SelectedOutgoing.Ship_id) == false)
            {
                Model.Product.GoodsHandler goodsHandler = new Model.Product.GoodsHandler();
                ObservableCollection<Model.Product.GoodsData> goodsList = new ObservableCollection<Model.Product.GoodsData>();
                this.OutgoingBase.MainBase.Parameter.Clear();
                string shipId = this.OutgoingBase.SelectedOutgoing.Ship_id;

                goodsHandler.getOutgoingGoodsList(OutgoingBase.MainBase.User_Info, shipId, goodsList);
                this.OutgoingBase.MainBase.Parameter.Add("mode", "outgoing");
                this.OutgoingBase.MainBase.Parameter.Add("memo", this.OutgoingBase.SelectedOutgoing.Ship_memo);
                this.OutgoingBase.MainBase.Parameter.Add("selecteddate", this.OutgoingBase.SelectedOutgoing.Ship_date);
                this.OutgoingBase.MainBase.Parameter.Add("selectedclientname", this.OutgoingBase.SelectedOutgoing.Buyer_name);
                this.OutgoingBase.MainBase.Parameter.Add("selectedclientid", this.OutgoingBase.SelectedOutgoing.Buyer_cus_id);
                this.OutgoingBase.MainBase.Parameter.Add("bill_id", this.OutgoingBase.SelectedOutgoing.Ship_id);
                this.OutgoingBase.MainBase.Parameter.Add("GoodsList", goodsList);

                Quavelio.View.Global.InputView inputView = new Quavelio.View.Global.InputView(this.OutgoingBase.MainBase);

                inputView.Owner = Application.Current.MainWindow;
                this.OutgoingBase.MainBase.DialogVisibility = System.Windows.Visibility.Visible;

                inputView.ShowDialog();
                this.OutgoingBase.MainBase.RefreshList();
            }
        }

        private void ExcelDownClick(object parameter)
        {
            if (this.OutgoingBase.SelectedOutgoing == null || string.IsNullOrEmpty(this.OutgoingBase.SelectedOutgoing.Ship_id))
            {
                new MessageBoxView("데이터가 없습니다. 출고전표를 선택하세요", 2).ShowDialog();
                return;
            }
            else
            {
                // Rows are numbered and collected here, then handed to ExportToExcel with client,
                // site, date and total before GenerateReport runs.
                ExportToExcel<OutgoingExcelData> exportToExcel = new ExportToExcel<OutgoingExcelData>();
                ObservableCollection<OutgoingExcelData> dataToPrint = new ObservableCollection<OutgoingExcelData>();
                int count = 1;
                // Exports GoodsList, which SetRightList loaded for the current SelectedOutgoing.
                // Cancelled goods are skipped and No stays gapless, so goods that are cancelled,
                // kept and kept are numbered -, 1, 2.
                foreach (Model.Product.GoodsData item in OutgoingBase.GoodsList)
                {
                    if (item.Is_canceled == false)
                    {
                        var Excel = new OutgoingExcelData(item);
                        Excel.No = count;

                        dataToPrint.Add(Excel);
                        count++;
                    }
                }

                exportToExcel.dataToPrint = dataToPrint;
                // Only the buyer's ID is set, and GetClientDetail then receives this same object
                // before the report is built.
                exportToExcel.clientData = new Model.Client.ClientData()
                {
                    Cus_ID = OutgoingBase.SelectedOutgoing.Buyer_cus_id
                };
                new Model.Client.ClientHandler().GetClientDetail(this.OutgoingBase.MainBase.User_Info, exportToExcel.clientData);
                exportToExcel.MyInfo = OutgoingBase.MainBase.Site_Data;
                // Ship_date must have a value, since .Value is read, and the header date keeps
                // hours and minutes.
                exportToExcel.date = this.OutgoingBase.SelectedOutgoing.Ship_date.Value.ToString("yyyy-MM-dd HH:mm");
                // The total comes from the statement itself, not from summing the exported rows.
                exportToExcel.Total = this.OutgoingBase.SelectedOutgoing.Sum_ship_price_final;
                exportToExcel.HeaderString = "출고명세서";
                exportToExcel.GenerateReport(1);
            }
        }
    }
}
