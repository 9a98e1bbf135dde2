/*
 * Holds the state shared by the colour and option lists: the maker list, the two OptionMakerData
 * collections, their selected rows and the two list controls. The constructor must run in order:
 * build the maker list, create the empty collections, fill them through GetOptionMakerList, then
 * create the controls and pass them this object. Both list view models call GetOptionMakerList
 * after each change, so any change reloads both lists.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Quavelio.Base;
using Quavelio.Model.Setting;
using Quavelio.View.Setting.PhoneOption;
using Quavelio.ViewModel.Main;

namespace Quavelio.ViewModel.Setting.PhoneOption
{
    public class ViewModel_PhoneOptionBase: ViewModelBase
    {
        #region Properties

        private ViewModel_MainBase mainBase;
        private ObservableCollection<OptionMakerData> colorMakerList;
        private ObservableCollection<OptionMakerData> optionMakerList;
        private OptionMakerData selectedColorMaker;
        private OptionMakerData selectedOptionMaker;



        private UserControl colorListUserControl;
        private UserControl optionListUserControl;

        /// <summary>
        /// The maker list handed to the handler when rows are built; it is shared across both
        /// reloads.
        /// </summary>
        public MakerDataList MakerList { get; set; }
        public ViewModel_MainBase MainBase
        {
            get => mainBase;
            set { SetProperty(ref mainBase, value); }
        }

        public OptionMakerData SelectedColorMaker
        {
            get => selectedColorMaker;
            set { SetProperty(ref selectedColorMaker, value); }
        }

        public OptionMakerData SelectedOptionMaker
        {
            get => selectedOptionMaker;
            set { SetProperty(ref selectedOptionMaker, value); }
        }

        public ObservableCollection<OptionMakerData> ColorMakerList
        {
            get => colorMakerList;
            set { SetProperty(ref colorMakerList, value); }
        }

        public ObservableCollection<OptionMakerData> OptionMakerList
        {
            get => optionMakerList;
            set { SetProperty(ref optionMakerList, value); }
        }

        public UserControl ColorListUserControl
        {
            get => colorListUserControl;
            set { SetProperty(ref colorListUserControl, value); }
        }

        
        public UserControl OptionListUserControl
        {
            get => optionListUserControl;
            set { SetProperty(ref optionListUserControl, value); }
        }
        #endregion

        #region Initialize
        public ViewModel_PhoneOptionBase(ViewModel_MainBase mainbase)
        {
            MainBase = mainbase;

            MakerList = new MakerDataList().GetMakerDataList();
            // Drops the first maker entry before any row is built, so neither list gets a column
            // for it.
            MakerList.Remove(MakerList[0]);

            // The collections must exist before GetOptionMakerList, which clears them before
            // filling.
            ColorMakerList = new ObservableCollection<OptionMakerData>();
            OptionMakerList = new ObservableCollection<OptionMakerData>();
            GetOptionMakerList();

            // The controls are created last and receive this object, so they see lists that are
            // already filled.
            ColorListUserControl = new ColorListView(this);
            OptionListUserControl = new OptionListView(this);
        }
        #endregion

        #region Functions
        /// <summary>
        /// Both lists are cleared and refilled: the colours ("C") and the options ("O").
        /// </summary>
        public void GetOptionMakerList()
        {
            // Clearing in place keeps the same ObservableCollection instances that bindings and
            // the list view models hold; assigning new collections would mean relying on change
            // notification instead.
            ColorMakerList.Clear();
            OptionMakerList.Clear();
            OptionMakerHandler handler = new OptionMakerHandler();
            // Each call fills the given collection for one type, "C" for colours and "O" for
            // options, using the same user info and maker list.
            handler.GetOptionMakerList(MainBase.User_Info, ColorMakerList, MakerList, "C");
            handler.GetOptionMakerList(MainBase.User_Info,OptionMakerList, MakerList, "O");
        }
        #endregion
    }
}
