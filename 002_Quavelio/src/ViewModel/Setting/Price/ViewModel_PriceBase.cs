/*
 * Backs the price settings screen, which has two tabs. Tab 0 edits prices per device capacity and
 * grade, and any other tab edits prices per device state option. Changing SelectedTapIndex first
 * checks the tab being left for edited rows and offers to save them through OptionHandler. It then
 * switches mode, rebuilds the search view and sets StandardDate to now. Every assignment to
 * StandardDate calls SetList, which clears all six lists and, when MainBase.ContinueCheck allows
 * it, reloads the headers and price rows for the current tab. The constructor only creates empty
 * lists and the two views, so no rows exist until StandardDate is set.
 */
using System;
using System.Collections.ObjectModel;
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Model.Product;
using Quavelio.View.Common;
using Quavelio.ViewModel.Main;
using Quavelio.View.Setting.Price;
using System.Configuration;
using Quavelio.Common.Utility;
using System.Windows;

using Quavelio.Common.Component;
using System.Windows.Controls;

namespace Quavelio.ViewModel.Setting.Price
{
    public class ViewModel_PriceBase : ViewModelBase
    {
        UserControl searchUserControl;
        public UserControl SearchUserControl
        {
            get { return searchUserControl; }
            set
            {
                SetProperty(ref searchUserControl, value);
            }
        }
        UserControl listUserControl;
        public UserControl ListUserControl
        {
            get { return listUserControl; }
            set
            {
                SetProperty(ref listUserControl, value);
            }
        }

        /// <summary>
        /// 메인 ViewModel을 연결해주는 속성입니다.
        /// </summary>
        ViewModel_MainBase mainBase;
        public ViewModel_MainBase MainBase
        {
            get { return mainBase; }
            set
            {
                SetProperty(ref mainBase, value);
            }
        }

        ObservableCollection<GradeData> capacityHeaderList;
        public ObservableCollection<GradeData> CapacityHeaderList
        {
            get { return capacityHeaderList; }
            set
            {
                SetProperty(ref capacityHeaderList, value);
            }
        }
        ObservableCollection<DeviceGradeData> capacityPriceList;
        public ObservableCollection<DeviceGradeData> CapacityPriceList
        {
            get { return capacityPriceList; }
            set
            {
                SetProperty(ref capacityPriceList, value);
            }
        }
        ObservableCollection<DeviceGradeData> originCapacityPriceList;
        public ObservableCollection<DeviceGradeData> OriginCapacityPriceList
        {
            get { return originCapacityPriceList; }
            set
            {
                SetProperty(ref originCapacityPriceList, value);
            }
        }

        public ObservableCollection<OptionData> stateHeaderList;
        public ObservableCollection<DeviceOptionData> StatePriceList
        {
            get { return statePriceList; }
            set
            {
                SetProperty(ref statePriceList, value);
            }
        }
         public ObservableCollection<OptionData> StateHeaderList
        {
            get { return stateHeaderList; }
            set
            {
                SetProperty(ref stateHeaderList, value);
            }
        }
        public ObservableCollection<DeviceOptionData> originStatePriceList;
        public ObservableCollection<DeviceOptionData> OriginStatePriceList
        {
            get { return originStatePriceList; }
            set
            {
                SetProperty(ref originStatePriceList, value);
            }
        }

        ObservableCollection<DeviceOptionData> statePriceList;
        int selectedTapIndex;
        public int SelectedTapIndex
        {
            get { return selectedTapIndex; }
            set
            {
                // The checks below read SelectedTapIndex before SetProperty stores value, so they
                // inspect and save the tab being left, not the one being opened.
                bool isChange = false;

                // Tab 0 scans every grade of every capacity of every device for Is_Changed. The
                // break leaves only the grade loop, but isChange stays true once it is set.
                if (SelectedTapIndex == 0)
                    foreach (DeviceGradeData device in CapacityPriceList)
                    {
                        foreach (CapacityData cap in device.caps)
                            foreach (GradeData grade in cap.grades)
                            {
                                if (grade.Is_Changed)
                                {
                                    isChange = true;
                                    break;
                                }
                            }
                    }
                else
                    foreach(DeviceOptionData device in StatePriceList)
                    {
                        // Any other tab scans the option rows of the state price list instead.
                        foreach(OptionData option in device.opts)
                        {
                            if (option.Is_Changed)
                            {
                                isChange = true;
                                break;
                            }

                        }
                    }
                if (isChange)
                {
                    // If the user declines, the switch still goes ahead without saving, and the
                    // SetList call that follows clears the edited rows.
                    MessageBoxView MBV = new MessageBoxView("변경사항이 존재합니다. \n저장하고 이동하시겠습니까?", 1);
                    MBV.ShowDialog();
                    bool result = false;
                    if (MBV.DialogResult == true)
                    {
                        // Leaving tab 0 sends capacity prices and leaving tab 1 sends state
                        // prices. For any other old index neither call runs, result stays false,
                        // and the failure message is shown.
                        if (SelectedTapIndex == 0) new OptionHandler().SendCapacityPriceToAPI(this, out result);
                        else if (SelectedTapIndex == 1) new OptionHandler().SendStatePriceToAPI(this, "O", out result);
                        if (result) new MessageBoxView("저장이 완료되었습니다.", 2).ShowDialog();
                        else new MessageBoxView("저장에 실패하였었습니다.", 2).ShowDialog();
                    }
                }
                // Order matters here: the Is_Mode setter sets handler.Is_Stop to true, and the
                // line after it sets it back to false, so the handler ends up not stopped.
                SetProperty(ref selectedTapIndex, value);
                if (value == 0) Is_Mode = false;
                else Is_Mode = true;
                handler.Is_Stop = false;
                SearchUserControl = new PriceSearchView(this);

                // Setting StandardDate reloads the lists through SetList, so it must come after
                // selectedTapIndex is stored, or the wrong tab would be loaded.
                StandardDate = DateTime.Now;
                setVisibility();
            }
        }


        DateTime standardDate;
        public DateTime StandardDate
        {
            get { return standardDate; }
            set
            {
                SetProperty(ref standardDate, value);
                // SetList runs on every assignment, after the new date is stored, so the load
                // always uses this date.
                SetList();
            }
        }

        Visibility resetVisibility;
        public Visibility ResetVisibility
        {
            get { return resetVisibility; }
            set
            {
                SetProperty(ref resetVisibility, value);
            }
        }
        Visibility saveVisibility;
        public Visibility SaveVisibility
        {
            get { return saveVisibility; }
            set
            {
                SetProperty(ref saveVisibility, value);
            }
        }

        /// <summary>
        /// Its Is_Stop flag is set to true by Is_Mode and then back to false by SelectedTapIndex.
        /// </summary>
        public ExcelHandler handler = new ExcelHandler();

        bool is_Mode;
        /// <summary>
        /// False on tab 0 and true on every other tab, as set by SelectedTapIndex.
        /// </summary>
        public bool Is_Mode
        {
            get { return is_Mode; }
            set
            {
                SetProperty(ref is_Mode, value);
                handler.Is_Stop = true;
            }
        }
        public ViewModel_PriceBase(ViewModel_MainBase mainbase)
        {
            //ViewModel_MainBase를 연결합니다.
            MainBase = mainbase;
            // The backing fields are set directly, so no change notifications fire here. The
            // editable and header lists are AsyncObservableCollection, while the two origin lists
            // are plain ObservableCollection.
            capacityHeaderList = new AsyncObservableCollection<GradeData>();
            capacityPriceList = new AsyncObservableCollection<DeviceGradeData>();
            originCapacityPriceList = new ObservableCollection<DeviceGradeData>();
            stateHeaderList = new AsyncObservableCollection<OptionData>();
            originStatePriceList = new ObservableCollection<DeviceOptionData>();
            statePriceList = new AsyncObservableCollection<DeviceOptionData>();
            // The views are created last, after every list exists, and both receive this view
            // model.
            ListUserControl = new PriceListView(this);
            SearchUserControl = new PriceSearchView(this);
        }

        public void SetList()
        {
            CapacityHeaderList.Clear();
            CapacityPriceList.Clear();
            OriginCapacityPriceList.Clear();
            StateHeaderList.Clear();
            StatePriceList.Clear();
            OriginStatePriceList.Clear();
            // A full collection, a wait for pending finalizers and a second collection run after
            // clearing, so the dropped rows can be reclaimed before new ones are loaded.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            // When ContinueCheck is false, every list stays empty.
            if (MainBase.ContinueCheck)
            {
                if (SelectedTapIndex == 0)
                {
                    // Tab 0 builds its header columns locally and then has OptionHandler fill the
                    // price rows for StandardDate.
                    getCapacityPriceHeaderList();
                    new OptionHandler().getCapacityPriceDataList(this, StandardDate);
                }
                else
                {
                    // Other tabs get both the header columns and the rows from OptionHandler, and
                    // the headers depend on MainBase.User_Info.
                    OptionHandler OH = new OptionHandler();
                    OH.getDeviceOptionHeaderList(MainBase.User_Info, StateHeaderList);
                    OH.getStatePriceDataList(this, StandardDate);
                }
            }
        }
        /// <summary>
        /// Fills six fixed header columns with IDs "0" to "5". The first is the capacity column and
        /// is the only one given an explicit price of 0. The list is cleared first, so repeated
        /// calls never duplicate columns.
        /// </summary>
        public void getCapacityPriceHeaderList()
        {
            CapacityHeaderList.Clear();

            CapacityHeaderList.Add(new GradeData
            {
                Gr_ID = "0",
                Gr_Name = "용량",
                Gr_price = 0
            });

            CapacityHeaderList.Add(new GradeData
            {
                Gr_ID = "1",
                Gr_Name = "중고",
            });
            CapacityHeaderList.Add(new GradeData
            {
                Gr_ID = "2",
                Gr_Name = "폐폰",
            });
            CapacityHeaderList.Add(new GradeData
            {
                Gr_ID = "3",
                Gr_Name = "박스",
            });
            CapacityHeaderList.Add(new GradeData
            {
                Gr_ID = "4",
                Gr_Name = "A급",
            });
            CapacityHeaderList.Add(new GradeData
            {
                Gr_ID = "5",
                Gr_Name = "B+",
            });
        }
        /// <summary>
        /// Shows the reset and save buttons only on tab 0 and collapses them on every other tab.
        /// </summary>
        public void setVisibility()
        {
            if (SelectedTapIndex == 0)
            {
                ResetVisibility = Visibility.Visible;
                SaveVisibility = Visibility.Visible;
            }
            else
            {
                ResetVisibility = Visibility.Collapsed;
                SaveVisibility = Visibility.Collapsed;
            }
        }
    }
}
