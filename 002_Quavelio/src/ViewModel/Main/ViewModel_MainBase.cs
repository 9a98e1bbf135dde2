/*
 * Main view model. The constructor stores the login token, loads the store information and the
 * menus, and selects the first main menu. Selecting a main menu replaces SubMenuList and selects
 * its first entry, and selecting a sub menu builds a new screen through GetScreen and puts it in
 * MainFrame. Other windows receive this object and use it to share state: Parameter carries values
 * into InputView, DialogVisibility darkens this window while a dialog is open, and Bill_id carries
 * a slip number across a screen change.
 */
using LibUsbDotNet.DeviceNotify;
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Model.Enum;
using Quavelio.Model.Login;
using Quavelio.Model.Menu;
using Quavelio.View.Common;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Quavelio.ViewModel.Main
{
    /// <summary>
    /// 메인 화면: 로그인 사용자와 매장 정보, 메뉴, mainframe에 보이는 화면, 화면 사이의 전달값을 가집니다.
    /// </summary>
    public partial class ViewModel_MainBase : ViewModelBase
    {
        #region Properties
        private LoginData user_Info;
        /// <summary>
        /// 토큰에서 읽은 로그인 사용자
        /// </summary>
        public LoginData User_Info
        {
            get { return user_Info; }
            set
            {
                SetProperty(ref user_Info, value, nameof(User_Info));
            }
        }
        private SiteData site_Data;
        public SiteData Site_Data
        {
            get { return site_Data; }
            set
            {
                SetProperty(ref site_Data, value, nameof(Site_Data));
            }
        }
        /// <summary>
        /// 다른 화면(InputView)에 넘기는 값. 여는 쪽이 Clear 후 Add 하고, 받는 쪽이 읽습니다.
        /// </summary>
        public Dictionary<string, object> Parameter { get; set; }
        private Visibility dialogVisibility = Visibility.Hidden;
        /// <summary>
        /// 대화상자가 떠 있는 동안 메인 화면을 어둡게 덮습니다.
        /// </summary>
        public Visibility DialogVisibility
        {
            get { return dialogVisibility; }
            set
            {
                SetProperty(ref dialogVisibility, value, nameof(DialogVisibility));
            }
        }
        /// <summary>
        /// 화면 전환 후 한 번 선택할 전표 번호. 선택한 화면이 비웁니다.
        /// </summary>
        public string Bill_id { get; set; } = string.Empty;
        public bool ContinueCheck { get; set; } = true;
        public IDeviceNotifier mUsbDeviceNotifier { get; set; }

        private MainMenuList mainMenuList;
        public MainMenuList MainMenuList
        {
            get { return mainMenuList; }
            set
            {
                SetProperty(ref mainMenuList, value, nameof(MainMenuList));
            }
        }
        private MainMenu selectedMainMenu;
        /// <summary>
        /// 메인 메뉴를 고르면 그 서브 메뉴 목록으로 바꾸고 첫 서브 메뉴를 엽니다.
        /// </summary>
        public MainMenu SelectedMainMenu
        {
            get { return selectedMainMenu; }
            set
            {
                SetProperty(ref selectedMainMenu, value, nameof(SelectedMainMenu));
                // A null selection changes nothing else.
                if (value == null)
                    return;
                // A state outside these four cases keeps the previous SubMenuList.
                switch (value.State)
                {
                    case MainMenuState.Product:
                        SubMenuList = new SubMenuList().getProductMenuList();
                        break;
                    case MainMenuState.Pay:
                        SubMenuList = new SubMenuList().getPayMenuList();
                        break;
                    case MainMenuState.Report:
                        SubMenuList = new SubMenuList().getReportMenuList();
                        break;
                    case MainMenuState.Setting:
                        SubMenuList = new SubMenuList().getSettingMenuList();
                        break;
                }
                // Assumes every sub-menu list has at least one entry. Assigning it builds a new
                // screen, so re-selecting a main menu always rebuilds the screen.
                SelectedSubMenu = SubMenuList[0];
            }
        }
        private SubMenuList subMenuList;
        public SubMenuList SubMenuList
        {
            get { return subMenuList; }
            set
            {
                SetProperty(ref subMenuList, value, nameof(SubMenuList));
            }
        }
        private SubMenu selectedSubMenu;
        /// <summary>
        /// 서브 메뉴를 고르면 그 화면을 새로 만들어 mainframe에 보입니다.
        /// </summary>
        public SubMenu SelectedSubMenu
        {
            get { return selectedSubMenu; }
            set
            {
                SetProperty(ref selectedSubMenu, value, nameof(SelectedSubMenu));
                // A null sub menu keeps the current screen.
                if (value != null)
                    MainFrame = GetScreen(value.State);
            }
        }
        private UserControl mainFrame;
        /// <summary>
        /// mainframe에 보이는 화면
        /// </summary>
        public UserControl MainFrame
        {
            get { return mainFrame; }
            set
            {
                SetProperty(ref mainFrame, value, nameof(MainFrame));
            }
        }
        #endregion
        #region Command
        public DelegateCommand Cmd_RemoteClick { get; set; }
        #endregion
        #region Constructor
        public ViewModel_MainBase(string token)
        {
            Cmd_RemoteClick = new DelegateCommand(RemoteClick);

            User_Info = new LoginData();
            // The token is assigned before Site_id is read on the next lines.
            User_Info.Token = token;
            Boolean check = false;
            Site_Data = new LoginHandler().getSiteInfo(User_Info.Site_id, token, out check);
            // Created before the first menu is selected below, because that selection already
            // builds a screen, and screens receive this object.
            Parameter = new Dictionary<string, object>();

            MainMenuList = new MainMenuList().GetMenus();
            // Starts the whole chain: this main menu, its first sub menu, and that sub menu's
            // screen in MainFrame.
            SelectedMainMenu = MainMenuList[0];
        }
        #endregion
        #region Method
        /// <summary>
        /// 서브 메뉴의 화면. 화면마다 case 한 줄이며, 화면이 없는 메뉴는 빈 화면입니다.
        /// </summary>
        private UserControl GetScreen(SubMenuState state)
        {
            // Each call creates a new screen instance, so no state is kept when the user comes
            // back to a menu.
            switch (state)
            {
                case SubMenuState.Input_Management: return new View.Product.Incoming.IncomingView(this);
                case SubMenuState.Inventory: return new View.Product.Inventory.InventoryView(this);
                case SubMenuState.Output_Management: return new View.Product.Outgoing.OutgoingView(this);
                // Both receivables menus produce a PayView constructed only with this object.
                case SubMenuState.Input_Receivables: return new View.Pay.PayView(this);
                case SubMenuState.Output_Receivables: return new View.Pay.PayView(this);
                case SubMenuState.Report_Dashboard: return new View.Report.DashBoard.DashBoardView(this);
                case SubMenuState.Client_Management: return new View.Setting.Client.ClientView(this);
                case SubMenuState.Phone_Option: return new View.Setting.PhoneOption.PhoneOptionView(this);
                case SubMenuState.Price_Management: return new View.Setting.Price.PriceView(this);
                case SubMenuState.Printer_Management: return new View.Setting.Printer.PrinterView(this);
                case SubMenuState.Program_Management: return new View.Setting.Program.ProgramView(this);
                default:
                    // Menus without a screen leave MainFrame empty, and RefreshList then does
                    // nothing.
                    return null;
            }
        }
        /// <summary>
        /// 원격지원 프로그램을 받아 실행합니다 (끝나면 LoadingView가 스스로 닫힙니다).
        /// </summary>
        private void RemoteClick(object parameter)
        {
            // The dialog's owner is the application's main window, which keeps it in front of that
            // window.
            LoadingView view = new LoadingView();
            view.Owner = Application.Current.MainWindow;
            DialogVisibility = Visibility.Visible;
            // ShowDialog blocks until the LoadingView closes itself, and only then is the overlay
            // hidden.
            view.ShowDialog();
            DialogVisibility = Visibility.Hidden;
        }
        #endregion
    }
}
