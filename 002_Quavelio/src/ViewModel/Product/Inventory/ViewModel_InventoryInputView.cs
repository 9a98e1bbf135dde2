/*
 * Runs three actions of the inventory input panel on the selected goods: open its detail dialog,
 * open the input dialog to replace it, or open the bill it came in on or went out on. Each action
 * first checks that SelectedGoods has a Stock_uuid. It then sets MainBase.DialogVisibility, shows
 * a modal window owned by the main window, and calls MainBase.RefreshList once the window closes.
 * Data reaches InputView through the shared MainBase.Parameter dictionary, which is cleared and
 * refilled before each opening. The detail and replace actions then find the item again by
 * Stock_uuid, so SelectedGoods points to an entry of the refreshed GoodsList.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Model.Bill;
using Quavelio.Model.Product;
using Quavelio.View.Global;
using Quavelio.View.Product.Inventory;
using Visibility = System.Windows.Visibility;

namespace Quavelio.ViewModel.Product.Inventory
{
    /// <summary>
    /// InventoryInputView.xaml에 대한 상호 작용 논리
    /// </summary>
    public class ViewModel_InventoryInputView : ViewModelBase
    {
        /// <summary>
        /// Shared state of the inventory screen. Every command reads and writes SelectedGoods,
        /// GoodsList and MainBase through it.
        /// </summary>
        private ViewModel_InventoryBase inventoryBase;
        public ViewModel_InventoryBase InventoryBase
        {
            get => inventoryBase;
            set => SetProperty(ref inventoryBase, value);
        }
       

        public DelegateCommand Cmd_ReplaceClick { get; set; }
        public DelegateCommand Cmd_DetailClick { get; set; }
        public DelegateCommand Cmd_MoveClick { get; set; }

        private void DetailClick(object parameter)
        {
            // An item without a Stock_uuid opens nothing.
            if (InventoryBase.SelectedGoods != null && !string.IsNullOrEmpty(InventoryBase.SelectedGoods.Stock_uuid))
            {
                // The uuid is taken before the dialog opens, so the lookup afterwards uses the
                // value the item had at that moment.
                var uuid = InventoryBase.SelectedGoods.Stock_uuid;
                var view = new GoodsDetailView(InventoryBase.MainBase, InventoryBase.SelectedGoods);
                view.Owner = Application.Current.MainWindow;
                // This is set before ShowDialog, which blocks until the window closes. RefreshList
                // therefore runs only after whatever was done in the dialog.
                InventoryBase.MainBase.DialogVisibility = Visibility.Visible;
                view.ShowDialog();
                InventoryBase.MainBase.RefreshList();

                // If no entry in the refreshed list has this uuid, the loop ends and SelectedGoods
                // keeps the object that was shown in the dialog.
                foreach (var data in InventoryBase.GoodsList)
                {
                    if (data.Stock_uuid.Equals(uuid))
                    {
                        InventoryBase.SelectedGoods = data;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Opens InputView in replace mode with a one-item list. Parameters are passed through
        /// MainBase.Parameter, cleared first because Dictionary.Add throws if a key is already
        /// there.
        /// </summary>
        private void ReplaceClick(object parameter)
        {
            if (InventoryBase.SelectedGoods == null || string.IsNullOrEmpty(InventoryBase.SelectedGoods.Stock_uuid))
                return;

            // A one-item list that holds the selected goods object itself.
            var goodslist = new ObservableCollection<GoodsData>();

            goodslist.Add(InventoryBase.SelectedGoods);

            InventoryBase.MainBase.Parameter.Clear();
            InventoryBase.MainBase.Parameter.Add("mode", "replace");
            InventoryBase.MainBase.Parameter.Add("GoodsList", goodslist);

            var view = new InputView(InventoryBase.MainBase);
            view.Owner = Application.Current.MainWindow;
            InventoryBase.MainBase.DialogVisibility = Visibility.Visible;
            view.ShowDialog();
            InventoryBase.MainBase.RefreshList();

            foreach (var data in InventoryBase.GoodsList)
            {
                // Unlike DetailClick, the uuid is read from the passed item after the dialog has
                // closed.
                if (data.Stock_uuid.Equals(goodslist[0].Stock_uuid))
                {
                    InventoryBase.SelectedGoods = data;
                    return;
                }
            }
        }

        /// <summary>
        /// Opens the bill the selected item belongs to. Status "1", "2" or "5" opens its incoming bill,
        /// and any other status opens its outgoing bill.
        /// </summary>
        private void MoveClick(object parameter)
        {
            if (InventoryBase.SelectedGoods != null && !string.IsNullOrEmpty(InventoryBase.SelectedGoods.Stock_uuid))
            {
                // Cleared once before either branch. Both branches then add the same eight keys,
                // so InputView gets one key set and tells the cases apart by mode.
                InventoryBase.MainBase.Parameter.Clear();

                // String Equals is an exact ordinal match on the status text. For example, status
                // 5 takes the incoming branch keyed by Recv_id, while status 3 takes the outgoing
                // branch keyed by Ship_id.
                if (InventoryBase.SelectedGoods.Stock_status.Equals("1") || InventoryBase.SelectedGoods.Stock_status.Equals("2") || InventoryBase.SelectedGoods.Stock_status.Equals("5"))
                {


                    var recv_id = InventoryBase.SelectedGoods.Recv_id;
                    var goodslist = new ObservableCollection<GoodsData>();

                    var goodshandler = new GoodsHandler();
                    // The handler fills goodslist with the bill's items and returns the bill memo,
                    // and both are passed on to InputView.
                    var memo = goodshandler.getIncomingGoodsList(InventoryBase.MainBase.User_Info, recv_id, goodslist);

                    InventoryBase.MainBase.Parameter.Add("mode", "incoming");
                    InventoryBase.MainBase.Parameter.Add("memo", memo);
                    InventoryBase.MainBase.Parameter.Add("selecteddate", InventoryBase.SelectedGoods.Stocked_at);
                    InventoryBase.MainBase.Parameter.Add("selectedclientname", InventoryBase.SelectedGoods.Vendor_name);
                    InventoryBase.MainBase.Parameter.Add("selectedclientid", InventoryBase.SelectedGoods.Vendor_cus_id);
                    InventoryBase.MainBase.Parameter.Add("bill_id", InventoryBase.SelectedGoods.Recv_id);
                    InventoryBase.MainBase.Parameter.Add("GoodsList", goodslist);
                    // SelectedGoods carries the uuid string, not the GoodsData object.
                    InventoryBase.MainBase.Parameter.Add("SelectedGoods", InventoryBase.SelectedGoods.Stock_uuid);
                }
                else
                {
                    var ship_id = InventoryBase.SelectedGoods.Ship_id;
                    var goodslist = new ObservableCollection<GoodsData>();

                    var goodshandler = new GoodsHandler();
                    var memo = goodshandler.getOutgoingGoodsList(InventoryBase.MainBase.User_Info, ship_id, goodslist);

                    InventoryBase.MainBase.Parameter.Add("mode", "outgoing");
                    InventoryBase.MainBase.Parameter.Add("memo", memo);
                    InventoryBase.MainBase.Parameter.Add("selecteddate", InventoryBase.SelectedGoods.Shipped_at);
                    InventoryBase.MainBase.Parameter.Add("selectedclientname", InventoryBase.SelectedGoods.Buyer_name);
                    InventoryBase.MainBase.Parameter.Add("selectedclientid", InventoryBase.SelectedGoods.Buyer_cus_id);
                    InventoryBase.MainBase.Parameter.Add("bill_id", InventoryBase.SelectedGoods.Ship_id);
                    InventoryBase.MainBase.Parameter.Add("GoodsList", goodslist);
                    InventoryBase.MainBase.Parameter.Add("SelectedGoods", InventoryBase.SelectedGoods.Stock_uuid);
                }


                var view = new InputView(InventoryBase.MainBase);
                view.Owner = Application.Current.MainWindow;
                InventoryBase.MainBase.DialogVisibility = Visibility.Visible;
                view.ShowDialog();
                // Unlike the other two commands, no reselection follows the refresh.
                InventoryBase.MainBase.RefreshList();
            }
        }


        public ViewModel_InventoryInputView(ViewModel_InventoryBase inventorybase)
        {
            InventoryBase = inventorybase;

            Cmd_ReplaceClick = new DelegateCommand(ReplaceClick);
            Cmd_DetailClick = new DelegateCommand(DetailClick);
            Cmd_MoveClick = new DelegateCommand(MoveClick);
        }
    }
}
