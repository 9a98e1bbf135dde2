/*
 * Handles the goods part of the main view model. SearchGoodsClick looks up a product by the text
 * in the top search box and opens its detail dialog over a darkened main screen. After the dialog
 * closes, RefreshList reruns the search of whichever incoming, inventory or outgoing screen is
 * shown in MainFrame, so the list picks up any changes.
 */
using Quavelio.Common;
using Quavelio.Model.Product;
using Quavelio.View.Common;
using Quavelio.View.Global;
using Quavelio.ViewModel.Product.Incoming;
using Quavelio.ViewModel.Product.Inventory;
using Quavelio.ViewModel.Product.Outgoing;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;

namespace Quavelio.ViewModel.Main
{
    /// <summary>
    /// 메인 화면 중 상품을 다루는 부분: 보이는 조회 화면 새로고침과 상단 상품 검색
    /// </summary>
    public partial class ViewModel_MainBase
    {
        private string searchText = string.Empty;
        /// <summary>
        /// 상단 검색창의 재고번호 또는 IMEI
        /// </summary>
        public string SearchText
        {
            get { return searchText; }
            set
            {
                SetProperty(ref searchText, value, nameof(SearchText));
            }
        }
        public DelegateCommand Cmd_SearchGoodsClick
        {
            // Each read of this property creates a new DelegateCommand.
            get { return new DelegateCommand(SearchGoodsClick); }
        }

        /// <summary>
        /// 대화상자를 닫은 뒤 보이는 화면(매입/재고/출고)의 조회를 다시 실행합니다.
        /// </summary>
        public void RefreshList()
        {
            // Returns when no screen is shown, for example after GetScreen returned null for a
            // menu without a screen.
            if (MainFrame == null)
                return;
            // Only these three screen types are refreshed, and any other screen is left as it is.
            // Each cast assumes that screen's SearchUserControl has the matching search view model
            // as its DataContext.
            if (MainFrame.DataContext is ViewModel_IncomingBase incomingBase)
                ((ViewModel_IncomingSearchView)incomingBase.SearchUserControl.DataContext).Cmd_SearchClick.Execute(null);
            else if (MainFrame.DataContext is ViewModel_InventoryBase inventoryBase)
                ((ViewModel_InventorySearchView)inventoryBase.SearchUserControl.DataContext).Cmd_GoodsSearchClick.Execute(null);
            else if (MainFrame.DataContext is ViewModel_OutgoingBase outgoingBase)
                ((ViewModel_OutgoingSearchView)outgoingBase.SearchUserControl.DataContext).Cmd_SearchClick.Execute(null);
        }

        /// <summary>
        /// 재고번호나 IMEI로 상품 하나를 찾아 상품상세를 엽니다.
        /// </summary>
        private void SearchGoodsClick(object parameter)
        {
            if (string.IsNullOrEmpty(SearchText))
                return;
            ObservableCollection<GoodsData> goodslist = new ObservableCollection<GoodsData>();
            Hashtable para = new Hashtable();
            // The text is trimmed before sending, so stray spaces around a scanned number do not
            // affect the lookup.
            para.Add("search_no", SearchText.Trim());
            new GoodsHandler().getGoodsList(User_Info, goodslist, para);
            // Zero results and more than one result both show the same message, because the detail
            // view needs exactly one product.
            if (goodslist.Count != 1)
            {
                new MessageBoxView("검색된 상품이 없습니다.", 2).ShowDialog();
                return;
            }
            // The box is cleared only on a hit. A failed search leaves the text in place for
            // correction.
            SearchText = string.Empty;
            // The dialog receives a new GoodsData built from the result, not the list item itself.
            GoodsDetailView gd = new GoodsDetailView(this, new GoodsData(goodslist[0]));
            gd.Owner = Application.Current.MainWindow;
            DialogVisibility = Visibility.Visible;
            gd.ShowDialog();
            // Runs after ShowDialog returns, so the visible list reflects whatever the dialog
            // changed.
            RefreshList();
        }
    }
}
