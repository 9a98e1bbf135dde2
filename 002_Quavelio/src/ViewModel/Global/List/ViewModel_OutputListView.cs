/*
 * Drives the product list of an outgoing slip inside the input view. It keeps no goods of its own
 * but works on InputBase.GoodsList and InputBase.SelectedGoods. SelectedList mirrors the checked
 * rows, kept in step by the row checkbox command and by Is_AllChecked. Search resumes after the
 * last hit, price editing toggles an edit mode and sends the changed rows, and header
 * double-clicks copy a price down the grid before InputBase recomputes prices.
 */
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Common.Component;
using Quavelio.Model.Product;
using Quavelio.View.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Quavelio.ViewModel.Global.List
{
    /// <summary>
    /// 출고전표의 제품 목록 (InputView "outgoing"): 검색, 체크, 출고가 수정(일괄/아래로 채우기)
    /// </summary>
    public class ViewModel_OutputListView : ViewModelBase
    {
        #region PROPERTIES
        private ViewModel_InputView inputBase;
        private ObservableCollection<GoodsData> selectedList;
        private bool is_AllChecked;
        private string searchText = string.Empty;
        /// <summary>
        /// 1-based position in GoodsList of the last search hit; 0 means the next search starts
        /// from the top.
        /// </summary>
        private int SearchIndex;
        /// <summary>
        /// Collapsed outside edit mode and Visible while ship prices are being edited;
        /// PriceReplaceClick switches it.
        /// </summary>
        private Visibility priceChange;

        public ViewModel_InputView InputBase
        {
            get { return inputBase; }
            set { SetProperty(ref inputBase, value); }
        }

        public ObservableCollection<GoodsData> SelectedList
        {
            get { return selectedList; }
            set { SetProperty(ref selectedList, value); }
        }

        public bool Is_AllChecked
        {
            get { return is_AllChecked; }
            set
            {
                SetProperty(ref is_AllChecked, value);
                // Rebuilds SelectedList from scratch so it holds exactly the checked rows: all of
                // GoodsList when true, none when false.
                SelectedList.Clear();
                foreach (GoodsData g in InputBase.GoodsList)
                {
                    g.Is_Checked = value;
                    if (value)
                    {
                        SelectedList.Add(g);
                    }
                }
            }
        }

        public string SearchText
        {
            get { return searchText; }
            // 검색어가 바뀌면 처음 행부터 다시 찾는다
            set { SetProperty(ref searchText, value); SearchIndex = 0; }
        }

        public Visibility PriceChange
        {
            get { return priceChange; }
            set { SetProperty(ref priceChange, value); }
        }

        public DelegateCommand Cmd_CheckClick { get; set; }
        public DelegateCommand Cmd_SearchClick { get; set; }
        public DelegateCommand Cmd_PriceReplaceClick { get; set; }
        public DelegateCommand Cmd_CostChange { get; set; }
        public DelegateCommand Cmd_BaseDoubleClick { get; set; }
        public DelegateCommand Cmd_AdjDoubleClick { get; set; }
        public DelegateCommand Cmd_PriceInfoClick { get; set; }
        #endregion PROPERTIES

        #region METHODS
        public ViewModel_OutputListView(ViewModel_InputView inputbase)
        {
            InputBase = inputbase;
            PriceChange = Visibility.Collapsed;
            SelectedList = new ObservableCollection<GoodsData>();

            Cmd_CheckClick = new DelegateCommand(CheckClick);
            Cmd_SearchClick = new DelegateCommand(SearchClick);
            Cmd_PriceReplaceClick = new DelegateCommand(PriceReplaceClick);
            Cmd_CostChange = new DelegateCommand(CostChange);
            Cmd_BaseDoubleClick = new DelegateCommand(BaseDoubleClick);
            Cmd_AdjDoubleClick = new DelegateCommand(AdjDoubleClick);
            Cmd_PriceInfoClick = new DelegateCommand(PriceInfoClick);
        }

        /// <summary>
        /// 체크박스 (Is_Checked는 바인딩으로 이미 바뀌어 있음)
        /// </summary>
        private void CheckClick(object parameter)
        {
            GoodsData g = parameter as GoodsData;
            // Checking adds the row and unchecking removes it; Remove on a row that isn't in the
            // list does nothing.
            if (g.Is_Checked)
            {
                SelectedList.Add(g);
            }
            else
            {
                SelectedList.Remove(g);
            }
        }

        /// <summary>
        /// 모델, IMEI, 모델명, 일련번호, 재고번호로 찾기. 누를 때마다 다음 행으로 넘어간다.
        /// </summary>
        private void SearchClick(object parameter)
        {
            if (string.IsNullOrEmpty(SearchText.Trim()))
            {
                new MessageBoxView("검색어를 입력해주세요.", 2).ShowDialog();
                return;
            }
            // Spaces are stripped from both the term and each field, and case is ignored, so "ab
            // 12" finds "AB12".
            string text = SearchText.Replace(" ", "");
            int i = 1;
            foreach (GoodsData g in InputBase.GoodsList)
            {
                // Rows at or before the last hit are skipped. Example: with hits at rows 2 and 5,
                // the first click selects row 2 and stores 2, and the next selects row 5 and
                // stores 5. The third click finds nothing, shows the notice and resets to 0, so
                // the fourth starts over.
                if (SearchIndex < i && (Contains(g.Model_no, text) || Contains(g.Imei_no, text) || Contains(g.Model_name_kor, text)
                    || Contains(g.Serial_no, text) || Contains(g.Stock_uuid, text)))
                {
                    InputBase.SelectedGoods = g;
                    SearchIndex = i;
                    return;
                }
                i++;
            }
            new MessageBoxView("검색결과가 없습니다.", 2).ShowDialog();
            SearchIndex = 0;
        }

        private static bool Contains(string field, string text)
        {
            // A null field counts as empty and never matches a non-empty term.
            return (field ?? string.Empty).Replace(" ", "").IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// 금액수정: 처음 누르면 수정 모드, 다시 누르면 바뀐 행의 출고가를 저장(112)
        /// </summary>
        private void PriceReplaceClick(object parameter)
        {
            if (InputBase.GoodsList.Count <= 0)
            {
                return;
            }
            Button btn = parameter as Button;

            // The first click enters edit mode and clears every Is_Changed flag, so the second
            // click sends only rows flagged after that.
            if (PriceChange == Visibility.Collapsed)
            {
                foreach (GoodsData g in InputBase.GoodsList)
                {
                    g.Is_Changed = false;
                }
                PriceChange = Visibility.Visible;
                btn.Content = "수정완료";
                return;
            }

            List<Hashtable> hlist = new List<Hashtable>();
            foreach (GoodsData g in InputBase.GoodsList)
            {
                if (g.Is_Changed)
                {
                    Hashtable param = new Hashtable();
                    param.Add("stock_uuid", g.Stock_uuid);
                    param.Add("ship_price_base", g.Ship_price_base);
                    param.Add("ship_price_adj", g.Ship_price_adj);
                    param.Add("ship_price_final", g.Ship_price_final);
                    hlist.Add(param);
                }
            }

            // msgIssued starts true, so a session with no changed rows just leaves edit mode. When
            // rows were sent, edit mode ends only if ShipPriceUpdated reports true; otherwise the
            // user stays in edit mode and can retry.
            bool msgIssued = true;
            if (hlist.Count > 0)
            {
                new GoodsHandler().ShipPriceUpdated(InputBase.MainBase.User_Info, hlist, out msgIssued);
            }

            if (msgIssued)
            {
                PriceChange = Visibility.Collapsed;
                btn.Content = "금액수정";
            }
            else
            {
                new MessageBoxView("금액수정에 실패하였습니다.", 2).ShowDialog();
            }
        }

        private void CostChange(object parameter)
        {
            // Cost edits go straight to InputBase.ChangePrice, the same call FillDown makes after
            // copying.
            InputBase.ChangePrice();
        }

        /// <summary>
        /// 출고가 헤더 더블클릭: 선택한 행의 출고가를 화면 순서로 그 아래 행까지 복사
        /// </summary>
        private void BaseDoubleClick(object parameter)
        {
            FillDown(parameter as MyDataGrid, g => g.Ship_price_base = InputBase.SelectedGoods.Ship_price_base);
        }

        /// <summary>
        /// 차감금액 헤더 더블클릭: 선택한 행의 차감금액을 그 아래 행까지 복사
        /// </summary>
        private void AdjDoubleClick(object parameter)
        {
            FillDown(parameter as MyDataGrid, g => g.Ship_price_adj = InputBase.SelectedGoods.Ship_price_adj);
        }

        private void FillDown(MyDataGrid grid, Action<GoodsData> copy)
        {
            if (InputBase.SelectedGoods == null)
            {
                return;
            }
            bool is_Continue = false;
            // Walks items in the grid's current display order, so sorting the grid changes which
            // rows count as below the selection.
            foreach (GoodsData g in grid.ItemContainerGenerator.Items)
            {
                // Once the selected row is met, the flag stays on, so it and every later row are
                // candidates. Example: with order A, B selected, C status "2", D status "3", A and
                // C are untouched and D gets B's value. If the selection isn't in the grid,
                // nothing is copied.
                if (InputBase.SelectedGoods.Stock_uuid.Equals(g.Stock_uuid))
                {
                    is_Continue = true;
                }
                // 출고된 제품(출고완료, 출고보류)만
                if (is_Continue && (g.Stock_status.Equals("3") || g.Stock_status.Equals("4")))
                {
                    copy(g);
                }
            }
            // Prices are recomputed after the walk even when no row received a value.
            InputBase.ChangePrice();
        }

        /// <summary>
        /// 출고가, 차감금액 더블클릭 안내
        /// </summary>
        private void PriceInfoClick(object parameter)
        {
            new PriceDoubleClickView().ShowDialog();
        }
        #endregion METHODS
    }
}
