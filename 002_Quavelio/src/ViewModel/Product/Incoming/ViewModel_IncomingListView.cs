/*
 * Runs the commands of the statement list: new, replace, check, delete, double-click and Excel
 * export. Each dialog path clears the shared MainBase.Parameter dictionary, fills it with a mode,
 * the statement header and a GoodsList where needed, opens InputView modally over the main window,
 * and calls MainBase.RefreshList once the dialog closes. SelectedIncoming drives delete,
 * double-click and export, while SelectedIncomingList, kept by CheckClick and the SelectedIncoming
 * setter, drives ReplaceClick.
 */
using System.Collections.ObjectModel;
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.View.Global;
using System.Windows;
using Quavelio.View.Common;
using Quavelio.Model.Product;
using Quavelio.Model.Bill;
using Quavelio.Common.Utility;
using Quavelio.Model.Excel;
using Quavelio.Model.Client;

namespace Quavelio.ViewModel.Product.Incoming
{
    public class ViewModel_IncomingListView : ViewModelBase
    {
        private ViewModel_IncomingBase incomingBase;
        public ViewModel_IncomingBase IncomingBase
        {
            get { return this.incomingBase; }
            set { this.SetProperty(ref this.incomingBase, value, "IncomingBase"); }
        }

        public ViewModel_IncomingListView(ViewModel_IncomingBase incomingbase)
        {
            this.IncomingBase = incomingbase;

            this.Cmd_ReplaceClick = new DelegateCommand(this.ReplaceClick);
            this.Cmd_DeleteClick = new DelegateCommand(this.DeleteClick);
            this.Cmd_RowDoubleClick = new DelegateCommand(this.RowDoubleClick);
            this.Cmd_ExcelDownClick = new DelegateCommand(this.ExcelDownClick);
            this.Cmd_CheckClick = new DelegateCommand(this.CheckClick);
            this.Cmd_NewClick = new DelegateCommand(this.NewClick);
        }

        public DelegateCommand Cmd_ReplaceClick { get; set; }
        public DelegateCommand Cmd_DeleteClick { get; set; }
        public DelegateCommand Cmd_CheckClick { get; set; }
        public DelegateCommand Cmd_RowDoubleClick { get; set; }
        public DelegateCommand Cmd_ExcelDownClick { get; set; }
        public DelegateCommand Cmd_NewClick { get; set; }

        /// <summary>
        /// Opens the input dialog empty (no mode) for a new intake. Saving it issues a receiving
        /// slip, whose id comes back through MainBase.Bill_id and is selected by the refresh.
        /// </summary>
        private void NewClick(object parameter)
        {
            this.IncomingBase.MainBase.Parameter.Clear();

            InputView inputView = new InputView(this.IncomingBase.MainBase);
            inputView.Owner = Application.Current.MainWindow;
            this.IncomingBase.MainBase.DialogVisibility = Visibility.Visible;
            inputView.ShowDialog();

            // RefreshList runs after ShowDialog returns, whether the dialog saved or was closed
            // without saving.
            this.IncomingBase.MainBase.RefreshList();
        }
        /// <summary>
        /// Expects the row's IncomingData with Is_Checked already toggled by the binding, and keeps
        /// SelectedIncomingList, which ReplaceClick edits, in step with it.
        /// </summary>
        private void CheckClick(object parameter)
        {
            IncomingData incoming = parameter as IncomingData;
            if (incoming.Is_Checked)
            {
                this.IncomingBase.SelectedIncomingList.Add(incoming);
            }
            else
            {
                this.IncomingBase.SelectedIncomingList.Remove(incoming);
            }
        }

        /// <summary>
        /// Opens InputView for the statements in SelectedIncomingList and does nothing when that
        /// list is empty. One statement goes in as mode "incoming" with its header, the same keys
        /// RowDoubleClick sends; two or more go in as mode "replace" with only the goods and no
        /// header keys.
        /// </summary>
        private void ReplaceClick(object parameter)
        {
            this.IncomingBase.MainBase.Parameter.Clear();

            if (this.IncomingBase.SelectedIncomingList.Count > 0)
            {
                // One collection is handed to GoodsHandler for every selected statement, so the
                // dialog receives the goods of all of them under the single "GoodsList" key.
                ObservableCollection<GoodsData> GoodsList = new ObservableCollection<GoodsData>();

                foreach (IncomingData thisIncoming in this.IncomingBase.SelectedIncomingList)
                {
                    new GoodsHandler().getIncomingGoodsList(this.IncomingBase.MainBase.User_Info, thisIncoming.Recv_id, GoodsList);
                }

                if (this.IncomingBase.SelectedIncomingList.Count == 1)
                {
                    this.IncomingBase.MainBase.Parameter.Add("mode", "incoming");
                    this.IncomingBase.MainBase.Parameter.Add("memo", this.IncomingBase.SelectedIncomingList[0].Recv_memo);
                    this.IncomingBase.MainBase.Parameter.Add("selecteddate", this.IncomingBase.SelectedIncomingList[0].Recv_date);
                    this.IncomingBase.MainBase.Parameter.Add("selectedclientname", this.IncomingBase.SelectedIncomingList[0].Vendor_name);
                    this.IncomingBase.MainBase.Parameter.Add("selectedclientid", this.IncomingBase.SelectedIncomingList[0].Vendor_cus_id);
                    this.IncomingBase.MainBase.Parameter.Add("bill_id", this.IncomingBase.SelectedIncomingList[0].Recv_id);
                }
                else
                {
                    this.IncomingBase.MainBase.Parameter.Add("mode", "replace");
                }

                this.IncomingBase.MainBase.Parameter.Add("GoodsList", GoodsList);
                InputView inputView = new InputView(this.IncomingBase.MainBase);
                inputView.Owner = Application.Current.MainWindow;
                this.IncomingBase.MainBase.DialogVisibility = Visibility.Visible;
                inputView.ShowDialog();

                this.IncomingBase.MainBase.RefreshList();
            }
        }
        /// <summary>
        /// Deletes the whole statement in SelectedIncoming once the user confirms in
        /// MessageBoxView, returning early on a DialogResult of false; with no statement or an
        /// empty Recv_id it shows a notice and returns without refreshing.
        /// </summary>
        private void DeleteClick(object parameter)
        {
            bool Result = false;

            if (this.IncomingBase.SelectedIncoming != null && !string.IsNullOrEmpty(this.IncomingBase.SelectedIncoming.Recv_id))
            {
                MessageBoxView messageBoxView = new MessageBoxView("선택하신 매입항목 전체가 삭제됩니다.\n삭제하시겠습니까?", 1);
                messageBoxView.ShowDialog();

                if (messageBoxView.DialogResult == false)
                {
                    return;
                }

                // Success comes back through the out Result; on false no message is shown, but the
                // list is still refreshed below.
                new IncomingHandler().IncomingDeleted(this.IncomingBase.MainBase.User_Info, this.IncomingBase.SelectedIncoming.Recv_id, out Result);
            }
            else
            {
                new MessageBoxView("명세표를 선택하세요.", 2).ShowDialog();
                return;
            }

            if (Result == true)
            {
                // Reads the date and vendor from SelectedIncoming, which still holds the deleted
                // row because the refresh comes afterwards; Recv_date.Value expects a date to be
                // set.
                new MessageBoxView(this.IncomingBase.SelectedIncoming.Recv_date.Value.ToString("yyyy-MM-dd") + "/" + this.IncomingBase.SelectedIncoming.Vendor_name + " 명세표가 삭제되었습니다.", 2).ShowDialog();
            }

            this.IncomingBase.MainBase.RefreshList();
        }
        /// <summary>
        /// Opens the chosen statement in mode "incoming", reloading its goods by Recv_id and
        /// passing memo, date, vendor name, vendor id and bill id; unlike ReplaceClick it uses
        /// SelectedIncoming, not the checked list, and ignores the click when no statement with a
        /// Recv_id is selected.
        /// </summary>
        private void RowDoubleClick(object parameter)
        {
            if (this.IncomingBase.SelectedIncoming != null && !string.IsNullOrEmpty(this.IncomingBase.SelectedIncoming.Recv_id))
            {
                this.IncomingBase.MainBase.Parameter.Clear();

                string billid = this.IncomingBase.SelectedIncoming.Recv_id;
                ObservableCollection<GoodsData> GoodsList = new ObservableCollection<GoodsData>();

                new GoodsHandler().getIncomingGoodsList(this.IncomingBase.MainBase.User_Info, billid, GoodsList);

                this.IncomingBase.MainBase.Parameter.Add("mode", "incoming");
                this.IncomingBase.MainBase.Parameter.Add("memo", this.IncomingBase.SelectedIncoming.Recv_memo);
                this.IncomingBase.MainBase.Parameter.Add("selecteddate", this.IncomingBase.SelectedIncoming.Recv_date);
                this.IncomingBase.MainBase.Parameter.Add("selectedclientname", this.IncomingBase.SelectedIncoming.Vendor_name);
                this.IncomingBase.MainBase.Parameter.Add("selectedclientid", this.IncomingBase.SelectedIncoming.Vendor_cus_id);
                this.IncomingBase.MainBase.Parameter.Add("bill_id", this.IncomingBase.SelectedIncoming.Recv_id);

                this.IncomingBase.MainBase.Parameter.Add("GoodsList", GoodsList);
                InputView inputView = new InputView(this.IncomingBase.MainBase);
                inputView.Owner = Application.Current.MainWindow;
                this.IncomingBase.MainBase.DialogVisibility = Visibility.Visible;
                inputView.ShowDialog();

                this.IncomingBase.MainBase.RefreshList();
            }
        }

        /// <summary>
        /// Exports the goods already in IncomingBase.GoodsList, which SetRightList loaded for
        /// SelectedIncoming, so no new query for goods is made here.
        /// </summary>
        private void ExcelDownClick(object parameter)
        {
            if (this.IncomingBase.SelectedIncoming == null || string.IsNullOrEmpty(this.IncomingBase.SelectedIncoming.Recv_id))
            {
                new MessageBoxView("데이터가 없습니다. 매입전표를 선택하세요", 2).ShowDialog();
                return;
            }

            var excelUtil = new ExportToExcel<IncomingExcelData>();
            ObservableCollection<IncomingExcelData> ExcelList = new ObservableCollection<IncomingExcelData>();
            // No numbers only the rows that are not canceled, with no gaps: goods that are
            // canceled, kept, kept become rows 1 and 2.
            var No = 1;
            foreach (GoodsData goods in this.IncomingBase.GoodsList)
            {
                if (!goods.Is_canceled)
                {
                    var temp = new IncomingExcelData(goods);
                    temp.No = No;
                    ExcelList.Add(temp);
                    No++;
                }
            }
            // Only Cus_ID is set before the object is passed to GetClientDetail; the same object
            // then goes to the report as clientData.
            var clientData = new ClientData { Cus_ID = this.IncomingBase.SelectedIncoming.Vendor_cus_id };
            new ClientHandler().GetClientDetail(this.IncomingBase.MainBase.User_Info, clientData);
            excelUtil.dataToPrint = ExcelList;
            excelUtil.clientData = clientData;
            excelUtil.date = this.IncomingBase.SelectedIncoming.Recv_date.Value.ToString("yyyy-MM-dd HH:mm");
            // Total is the statement's Sum_recv_price_final, not a sum of the exported rows.
            excelUtil.Total = this.IncomingBase.SelectedIncoming.Sum_recv_price_final;
            excelUtil.HeaderString = "입고명세서";
            excelUtil.GenerateReport(1);
        }
    }
}
