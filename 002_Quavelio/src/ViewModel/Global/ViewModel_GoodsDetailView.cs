/*
 * Backs a goods detail dialog: the constructor builds its own GoodsData from the passed one,
 * counts the whole days since stocking, derives the button state from the stock status code, and
 * loads the item's event history and maker id. Stock_status drives the screen: setVisibility turns
 * it into Status and the three button visibilities, and each action that changes the status on the
 * server either rewrites the local status and calls setVisibility again, or re-queries the item.
 * Server actions go through GoodsHandler calls that report success through an out flag, and
 * MainBase's list is refreshed after changes that affect it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Common.Utility;
using Quavelio.Model.Product;
using Quavelio.View.Common;
using Quavelio.View.Global;
using Quavelio.ViewModel.Main;

namespace Quavelio.ViewModel.Global
{
    public class ViewModel_GoodsDetailView : ViewModelBase
    {
		private GoodsData selectedGoods;
		public GoodsData SelectedGoods
		{
			get { return selectedGoods; }
			set { SetProperty(ref selectedGoods, value); }
		}

		private ViewModel_MainBase mainBase;
		public ViewModel_MainBase MainBase
		{
			get { return mainBase; }
			set { SetProperty(ref mainBase, value); }
		}


		/// <summary>
		/// Whole days between the stocking day and today, both cut to midnight, so times of day
		/// never add or remove a day.
		/// </summary>
		private int periodDate;
		public int PeriodDate
		{
			get { return periodDate; }
			set { SetProperty(ref periodDate, value); }
		}


		/// <summary>
		/// Written only by setVisibility: 1 for codes "1", "2" and "5", and 0 for "3" and every
		/// other code.
		/// </summary>
		private int status;
		public int Status
		{
			get { return status; }
			set { SetProperty(ref status, value); }
		}


		private ObservableCollection<EventData> eventList;
		public ObservableCollection<EventData> EventList
		{
			get { return eventList; }
			set { SetProperty(ref eventList, value); }
		}

		private Visibility outputVisibility;
		public Visibility OutputVisibility
		{
			get { return outputVisibility; }
			set { SetProperty(ref outputVisibility, value); }
		}

		private Visibility returnVisibility;
		public Visibility ReturnVisibility
		{
			get { return returnVisibility; }
			set { SetProperty(ref returnVisibility, value); }
		}

		private Visibility holdVisibility;
		public Visibility HoldVisibility
		{
			get { return holdVisibility; }
			set { SetProperty(ref holdVisibility, value); }
		}

		/// <summary>
		/// Stays "0" unless setMaker_id finds the goods' model in the device list.
		/// </summary>
		private string maker_id = "0";
		public string Maker_id
		{
			get { return maker_id; }
			set { SetProperty(ref maker_id, value); }
		}

		public ViewModel_GoodsDetailView(ViewModel_MainBase mainbase, GoodsData goodsData)
		{
			MainBase = mainbase;
			// Commands are wired next, before the date, event and device lookups that can throw.
			SelectedGoods = new GoodsData(goodsData);
			EventList = new ObservableCollection<EventData>();

			Cmd_CloseClick = new DelegateCommand(CloseClick);
			Cmd_FastOutputClick = new DelegateCommand(FastOutputClick);
			Cmd_PrintClick = new DelegateCommand(PrintClick);
			Cmd_IMEICheckClick = new DelegateCommand(IMEICheckClick);
			Cmd_DeleteClick = new DelegateCommand(DeleteClick);
			Cmd_EventDetailClick = new DelegateCommand(EventDetailClick);
			Cmd_MoveClick = new DelegateCommand(MoveClick);
			Cmd_HoldClick = new DelegateCommand(HoldClick);
			Cmd_ReturnClick = new DelegateCommand(ReturnClick);
			Cmd_RepairCheckClick = new DelegateCommand(RepairCheckClick);

			// Truncating both ends to midnight means stock taken in at 23:59 and viewed at 00:01
			// the next day gives a PeriodDate of 1, not 0.
			DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 00, 00, 00);
			// Stocked_at is read with .Value, so goods with no stocking date throw
			// InvalidOperationException here.
			DateTime stockTime = new DateTime(SelectedGoods.Stocked_at.Value.Year,
				SelectedGoods.Stocked_at.Value.Month,
				SelectedGoods.Stocked_at.Value.Day,
				00, 00, 00);
			TimeSpan timeSpan = now - stockTime;
			PeriodDate = timeSpan.Days;

			setVisibility();

			// getEvents fills EventList in place, which is why the list is created above before
			// this call.
			new GoodsHandler().getEvents(MainBase.User_Info, SelectedGoods.Stock_uuid, EventList);
			// The first event's third text is overwritten with the vendor name; a failed load
			// leaves the list empty.
			if (EventList.Count > 0)
				EventList[0].Event_text3 = SelectedGoods.Vendor_name;
			setMaker_id();
		}

		void setVisibility()
		{
			// Maps each code to the buttons: "2" shows Output, "5" shows Return, "3" shows Hold,
			// "1" shows none, and any other code shows Return. Equals is called on Stock_status,
			// so a null status throws NullReferenceException.
			if (SelectedGoods.Stock_status.Equals("2"))
			{
				Status = 1;
				ReturnVisibility = Visibility.Collapsed;
				OutputVisibility = Visibility.Visible;
				HoldVisibility = Visibility.Collapsed;
			}
			else if (SelectedGoods.Stock_status.Equals("5"))
			{
				Status = 1;
				ReturnVisibility = Visibility.Visible;
				OutputVisibility = Visibility.Collapsed;
				HoldVisibility = Visibility.Collapsed;
			}
			else if (SelectedGoods.Stock_status.Equals("3"))
			{
				Status = 0;
				ReturnVisibility = Visibility.Collapsed;
				OutputVisibility = Visibility.Collapsed;
				HoldVisibility = Visibility.Visible;
			}
			else if (SelectedGoods.Stock_status.Equals("1"))
			{
				Status = 1;
				ReturnVisibility = Visibility.Collapsed;
				OutputVisibility = Visibility.Collapsed;
				HoldVisibility = Visibility.Collapsed;
			}
			else
			{
				// This branch also covers "4", which HoldClick sets, so held goods show only
				// Return.
				Status = 0;
				ReturnVisibility = Visibility.Visible;
				OutputVisibility = Visibility.Collapsed;
				HoldVisibility = Visibility.Collapsed;
			}
		}

		void setMaker_id()
		{
			List<Phones> devices_all = new List<Phones>();
			PhoneHandler _Handler = new PhoneHandler();
			// The device list is loaded synchronously, so opening the dialog waits for it.
			_Handler.setDeviceListSync(MainBase.User_Info, devices_all);
			foreach (Phones model in devices_all)
			{
				// The first match wins because of the break; with no match Maker_id keeps its
				// previous value.
				if (model.model_id.Equals(SelectedGoods.Model_id))
				{
					// The device maker_id is shifted down by one: "3" gives "2". A maker_id that
					// is not an integer makes int.Parse throw.
					Maker_id = (int.Parse(model.maker_id) - 1).ToString();
					break;
				}
			}
		}

		#region 명령트리거

		public DelegateCommand Cmd_CloseClick { get; set; }
		void CloseClick(object parameter)
		{
			// The overlay on the main window is hidden before the dialog closes; DeleteClick
			// reuses this path.
			MainBase.DialogVisibility = Visibility.Hidden;
			RequestClose();
		}

		public DelegateCommand Cmd_FastOutputClick { get; set; }
		void FastOutputClick(object parameter)
		{
			// Quick output is allowed only for code "2", the same code that makes the Output
			// button visible.
			if (SelectedGoods.Stock_status.Equals("2"))
			{
				// OutputView takes a list, so the single item is wrapped in a one-element
				// collection.
				ObservableCollection<GoodsData> goodsList = new ObservableCollection<GoodsData>();
				goodsList.Add(SelectedGoods);
				{
					OutputView Dialog = new OutputView(MainBase, goodsList)
					{ Owner = App.Current.MainWindow };
					Dialog.ShowDialog();
					// DialogResult is a nullable bool, so a dialog closed without a result is
					// treated like a cancel.
					if(Dialog.DialogResult == true)
					{
						// 바코드 화면 뒷쪽에 출력 메인화면 리스트 재조회
						MainBase.RefreshList();
						ObservableCollection<GoodsData> list = new ObservableCollection<GoodsData>();
						Hashtable conditions = new Hashtable();
						conditions.Add("search_no", SelectedGoods.Stock_uuid);
						new GoodsHandler().getGoodsList(MainBase.User_Info, list, conditions);
						// The local item is replaced only on exactly one match; zero or several
						// results keep the old data and button state.
						if(list.Count == 1)
						{
							SelectedGoods = new GoodsData(list[0]);
							setVisibility();
						}
					}
				}
			}
			else
			{
				MessageBoxView Error = new MessageBoxView("재고만 출고가능합니다.", 5);
				Error.ShowDialog();
			}
		}

		public DelegateCommand Cmd_PrintClick { get; set; }
		void PrintClick(object parameter)
		{
			new USBPrinterHandler().Print(SelectedGoods);
		}

		public DelegateCommand Cmd_IMEICheckClick { get; set; }
		void IMEICheckClick(object parameter)
		{
			WebBrowser webBrowser = new WebBrowser();
			webBrowser.Navigate("https://checkcoverage.apple.com/kr/ko/?sn=C39QJNURGRWV");

			ObservableCollection<GoodsData> checkitems = new ObservableCollection<GoodsData>();
			checkitems.Add(SelectedGoods);

			// Only a credit of exactly 0 is blocked; any other value opens the check view.
			if (MainBase.Site_Data.Imei_credit == 0)
			{
				MessageBoxView messageBox = new MessageBoxView("IMEI 조회 횟수를 충전해주세요", 5);
				messageBox.ShowDialog();
			}
			else
			{
				// The view gets a one-item collection holding just the selected goods.
				ImeiCheckView ImeiView = new ImeiCheckView(MainBase.User_Info, MainBase.Site_Data, checkitems);
				ImeiView.ShowDialog();
			}

		}

		public DelegateCommand Cmd_DeleteClick { get; set; }
		void DeleteClick(object parameter)
		{
			// Deletion is limited to codes "2" and "5", matching the error text shown otherwise.
			if (SelectedGoods.Stock_status.Equals("2") || SelectedGoods.Stock_status.Equals("5"))
			{
				MessageBoxView Confirm = new MessageBoxView("해당 제품을 삭제하시겠습니까?", 1);
				Confirm.ShowDialog();
				// Only an explicit "yes" deletes; a dialog closed without a choice does not.
				if (Confirm.DialogResult == true)
				{
					List<StockuuidAPI> item = new List<StockuuidAPI>();
					item.Add(new StockuuidAPI() { stock_uuid = SelectedGoods.Stock_uuid });
					bool postCanceled = false;
					GoodsHandler Handler = new GoodsHandler();
					// The out flag alone decides success; on false the dialog stays open and
					// nothing is refreshed.
					Handler.Recv_Canceled(MainBase.User_Info, item, out postCanceled);
					if (postCanceled == true)
					{
						// The dialog is closed before the main list is refreshed.
						CloseClick("");
						MainBase.RefreshList();
					}
				}
			}
			else
			{
				MessageBoxView Error = new MessageBoxView("재고 또는 입고보류상태만 삭제가능합니다.", 5);
				Error.ShowDialog();
			}
		}

		public DelegateCommand Cmd_EventDetailClick { get; set; }
		void EventDetailClick(object parameter)
		{
			// The command parameter must be an EventData; any other value leaves eventData null
			// and reading Cmd_id throws.
			EventData eventData = parameter as EventData;

			GoodsHandler _Handler = new GoodsHandler();
			_Handler.getEventDetail(MainBase.User_Info, SelectedGoods.Stock_uuid, eventData.Cmd_id);
			MessageBoxView Confirm = new MessageBoxView("준비 중", 5);
			Confirm.ShowDialog();
		}

		public DelegateCommand Cmd_MoveClick { get; set; }
		void MoveClick(object parameter)
		{

			// Codes 1, 2 and 5 open the receiving document; every other status opens the shipping
			// document, using the ship fields instead.
			if (SelectedGoods.Stock_status.Equals("1") || SelectedGoods.Stock_status.Equals("2") || SelectedGoods.Stock_status.Equals("5"))
			{
				string Recv_id = SelectedGoods.Recv_id;
				ObservableCollection<GoodsData> goodsList = new ObservableCollection<GoodsData>();
				GoodsHandler Handler = new GoodsHandler();
				string MemoText = Handler.getIncomingGoodsList(MainBase.User_Info, Recv_id, goodsList);
				// Both branches add the same eight keys, so InputView can read one set of keys in
				// either mode, with "mode" telling which document the other values come from.
				MainBase.Parameter.Add("mode", "incoming");
				MainBase.Parameter.Add("memo", MemoText);
				MainBase.Parameter.Add("selecteddate", SelectedGoods.Stocked_at);
				MainBase.Parameter.Add("selectedclientname", SelectedGoods.Vendor_name);
				MainBase.Parameter.Add("selectedclientid", SelectedGoods.Vendor_cus_id);
				MainBase.Parameter.Add("bill_id", SelectedGoods.Recv_id);
				MainBase.Parameter.Add("GoodsList", goodsList);
				MainBase.Parameter.Add("SelectedGoods", SelectedGoods.Stock_uuid);
			}
			else
			{
				string Ship_id = SelectedGoods.Ship_id;
				ObservableCollection<GoodsData> outGoodsList = new ObservableCollection<GoodsData>();
				GoodsHandler _Handler = new GoodsHandler();
				string MemoText = _Handler.getOutgoingGoodsList(MainBase.User_Info, Ship_id, outGoodsList);
				MainBase.Parameter.Add("mode", "outgoing");
				MainBase.Parameter.Add("memo", MemoText);
				MainBase.Parameter.Add("selecteddate", SelectedGoods.Shipped_at);
				MainBase.Parameter.Add("selectedclientname", SelectedGoods.Buyer_name);
				MainBase.Parameter.Add("selectedclientid", SelectedGoods.Buyer_cus_id);
				MainBase.Parameter.Add("bill_id", SelectedGoods.Ship_id);
				MainBase.Parameter.Add("GoodsList", outGoodsList);
				MainBase.Parameter.Add("SelectedGoods", SelectedGoods.Stock_uuid);

			}
			// This detail dialog closes first, so only InputView is open while the goods are
			// edited.
			RequestClose();

			InputView Dialog = new InputView(MainBase)
			{ Owner = App.Current.MainWindow };
			// The overlay is shown for InputView and the main list is refreshed once that modal
			// dialog returns.
			MainBase.DialogVisibility = Visibility.Visible;
			Dialog.ShowDialog();
			MainBase.RefreshList();
		}

		public DelegateCommand Cmd_HoldClick { get; set; }
		void HoldClick(object parameter)
		{
			bool isSuccess = false;
			List<StockuuidAPI> items = new List<StockuuidAPI>();
			items.Add(new StockuuidAPI() { stock_uuid = SelectedGoods.Stock_uuid });
			GoodsHandler Handler = new GoodsHandler();
			// A one-item list is sent because the handler takes a batch of stock uuids.
			Handler.ShipHoldPut(MainBase.User_Info, items, out isSuccess);
			if (isSuccess == true)
			{
				// The status is changed locally without re-querying the item, so the screen
				// matches the server only if the call succeeded; "4" falls into setVisibility's
				// last branch.
				SelectedGoods.Stock_status = "4";
				SelectedGoods.Stock_status_text = "출고보류";
				setVisibility();

				MessageBoxView Mbox = new MessageBoxView("출고보류 처리 되었습니다.", 2);
				Mbox.ShowDialog();
			}
		}

		public DelegateCommand Cmd_ReturnClick { get; set; }
		void ReturnClick(object parameter)
		{

			bool isSuccess = false;
			List<StockuuidAPI> items = new List<StockuuidAPI>();
			items.Add(new StockuuidAPI() { stock_uuid = SelectedGoods.Stock_uuid });
			// Code "4" releases the shipping hold and becomes "3"; any other code releases the
			// receiving hold and becomes "2".
			if (SelectedGoods.Stock_status.Equals("4"))
			{
				GoodsHandler Handler = new GoodsHandler();
				Handler.ShipHoldRemoved(MainBase.User_Info, items, out isSuccess);

				if (isSuccess == true)
				{
					SelectedGoods.Stock_status = "3";
					SelectedGoods.Stock_status_text = "출고완료";
					MessageBoxView Mbox = new MessageBoxView("출고 처리 되었습니다.", 2);
					Mbox.ShowDialog();
				}
			}
			else
			{
				GoodsHandler Handler = new GoodsHandler();
				Handler.RecvHoldRemoved(MainBase.User_Info, items, out isSuccess);
				if (isSuccess == true)
				{
					// No message is shown on this path, unlike the shipping-hold release above.
					SelectedGoods.Stock_status = "2";
					SelectedGoods.Stock_status_text = "재고";
				}
			}

			// This runs even when the call failed, which then just re-applies the button state for
			// the unchanged status.
			setVisibility();
		}

		public DelegateCommand Cmd_RepairCheckClick { get; set; }
		void RepairCheckClick(object parameter)
		{
			
			// The goods' Imei_no is appended as the query value of a fixed coverage-check address
			// and opened in its own dialog.
			IphoneRepairCheckView iphoneRepairCheckView = new IphoneRepairCheckView("https://checkcoverage.apple.com/kr/ko/?sn="+SelectedGoods.Imei_no);
			iphoneRepairCheckView.ShowDialog();
		}
		#endregion
	}
}
