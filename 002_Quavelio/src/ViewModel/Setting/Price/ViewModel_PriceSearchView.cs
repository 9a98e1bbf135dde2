/*
 * Filters the price lists by maker and model text. SearchProductList empties both visible lists in
 * PriceBase and refills the one for the current tab from its Origin list. The tab is
 * CapacityPriceList for SelectedTapIndex 0 and StatePriceList otherwise. The other tab's list
 * stays empty until a search runs on that tab. The maker list keeps its first entry, which is
 * selected by default.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Common.Utility;
using Quavelio.Model.Setting;
using Quavelio.View.Common;

namespace Quavelio.ViewModel.Setting.Price
{
    public class ViewModel_PriceSearchView: ViewModelBase
    {
        #region Properties
        private ViewModel_PriceBase priceBase;
        private MakerDataList makerList;
        private MakerData selectedMaker;
        /// <summary>
        /// An empty search text applies no text filter, so only the maker condition narrows the
        /// result.
        /// </summary>
        private String searchModel = String.Empty;

        public ViewModel_PriceBase PriceBase
        {
            get => priceBase;
            set { SetProperty(ref priceBase, value); }
        }

        public MakerDataList MakerList
        {
            get => makerList;
            set { SetProperty(ref makerList, value); }
        }

        public MakerData SelectedMaker
        {
            get => selectedMaker;
            set { SetProperty(ref selectedMaker, value); }
        }

        public String SearchModel
        {
            get => searchModel;
            set { SetProperty(ref searchModel, value); }
        }

        public DelegateCommand Cmd_SearchClick { get; set; }
        public DelegateCommand Cmd_DatePickerClick { get; set; }

        #endregion

        #region Initialize
        public ViewModel_PriceSearchView(ViewModel_PriceBase pricebase)
        {
            PriceBase = pricebase;

            MakerList = new MakerDataList().GetMakerDataList();

            Cmd_SearchClick = new DelegateCommand(SearchClick);
            Cmd_DatePickerClick = new DelegateCommand(DatePickerClick);

            // The first maker entry is selected on start.
            SelectedMaker = MakerList[0];
        }
        #endregion

        #region Commands
        private void SearchClick(Object parameter)
        {
            SearchProductList();
        }

        private void DatePickerClick(Object parameter)
        {
            // The command receives the DatePicker itself as its parameter and opens its drop-down.
            DatePicker picker = parameter as DatePicker;
            picker.IsDropDownOpen = true;
        }
        #endregion

        #region Functions

        public void SearchProductList()
        {
            // Both lists are cleared regardless of tab, so switching tabs shows an empty list
            // until the next search.
            PriceBase.StatePriceList.Clear();
            PriceBase.CapacityPriceList.Clear();

            if (PriceBase.SelectedTapIndex == 0)
            {
                // A maker id of "0" lets every maker through. The text test removes spaces on both
                // sides and matches a case-insensitive substring of the Korean name or model
                // number; for example, "ab 12" becomes "ab12" and matches model number "AB12X".
                foreach (var item in PriceBase.OriginCapacityPriceList.Where(item => (SelectedMaker.Maker_ID.Equals("0") || item.maker_id.Equals(SelectedMaker.Maker_ID)) &&
                                                                                     (String.IsNullOrEmpty(SearchModel) || item.model_name_kor.Replace(" ","").IndexOf(SearchModel.Replace(" ",""), StringComparison.OrdinalIgnoreCase) >= 0 ||
                                                                                      item.model_no.Replace(" ","").IndexOf(SearchModel.Replace(" ",""), StringComparison.OrdinalIgnoreCase) >= 0)))
                    PriceBase.CapacityPriceList.Add(item);

            }
            else
            {
                // The same maker and text conditions are applied to OriginStatePriceList for the
                // state tab.
                foreach (var item in PriceBase.OriginStatePriceList.Where(item => (SelectedMaker.Maker_ID.Equals("0") || item.maker_id.Equals(SelectedMaker.Maker_ID)) &&
                                                                                  (String.IsNullOrEmpty(SearchModel) || item.model_name_kor.Replace(" ","").IndexOf(SearchModel.Replace(" ",""), StringComparison.OrdinalIgnoreCase) >= 0 ||
                                                                                      item.model_no.Replace(" ","").IndexOf(SearchModel.Replace(" ",""), StringComparison.OrdinalIgnoreCase) >= 0)))
                    PriceBase.StatePriceList.Add(item);
            }
        }
        #endregion
    }
}
