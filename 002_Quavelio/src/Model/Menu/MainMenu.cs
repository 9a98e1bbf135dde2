/*
 * Defines the navigation menu entries and the fixed lists they come from. MainMenu and SubMenu are
 * bindable entries whose Name and Visible go through the base class's SetProperty, while their
 * other members are plain auto-properties. MainMenuList.GetMenus builds the top-level entries,
 * each tagged with a MainMenuState. SubMenuList has one builder per submenu group, with entries
 * tagged by SubMenuState values. Every builder creates a fresh collection and leaves the instance
 * it is called on untouched, so callers must keep or bind the returned list themselves.
 */
using System;
using System.Collections.ObjectModel;
using Quavelio.Base;
using Quavelio.Model.Enum;

namespace Quavelio.Model.Menu
{
    public class MainMenu : ViewModelBase
    {
        public MainMenu()
        {

        }
        private String name;
        public String Name
        {
            get
            {
                return name;
            }
            set
            {
                SetProperty(ref name, value);
            }
        }
        /// <summary>
        /// Image and State are auto-properties, so assigning them after construction makes no
        /// SetProperty call, unlike Name and Visible.
        /// </summary>
        public String Image { get; set; }

        private bool visible; 
        public bool Visible {
            get
            {
                return visible;
            }
            set
            {
                SetProperty(ref visible, value);
            }
        }
        public MainMenuState State { get; set; }
    }

    /// <summary>
    /// The builder is an instance method, so a caller needs some instance, such as an empty new
    /// MainMenuList, just to obtain the populated list.
    /// </summary>
    public class MainMenuList : ObservableCollection<MainMenu>
    {
        /// <summary>
        /// Returns four new entries in the order Product, Pay, Report, Setting, all starting
        /// visible, with an inline Image string per entry. Calling it twice gives two independent
        /// lists with separate MainMenu objects. A Visible change made on one list is therefore not
        /// seen in the other.
        /// </summary>
        public MainMenuList GetMenus()
        {
            return new MainMenuList()
            {
               new MainMenu(){Name="상품관리" , Image="M179.523,101.5c-29.921,0-54.4,24.48-54.4,54.401v503.198c0,29.921,24.479,54.401,54.4,54.401h252.956 c29.922,0,54.401-24.48,54.401-54.401V155.901c0-29.921-24.479-54.401-54.401-54.401H179.523L179.523,101.5z M275.683,153.893 h60.655c3.986,0,7.22,4.571,7.22,10.203c0,5.632-3.232,10.203-7.22,10.203h-60.655c-3.987,0-7.22-4.571-7.22-10.203 C268.463,158.464,271.696,153.893,275.683,153.893z M155.004,226.625h302.003v361.758H155.004V226.625z M306.006,617.263 L306.006,617.263c18.599,0,33.679,15.08,33.679,33.681l0,0l0,0l0,0c0,18.599-15.08,33.679-33.679,33.679l0,0l0,0l0,0 c-18.601,0-33.68-15.08-33.68-33.679l0,0l0,0l0,0C272.326,632.343,287.406,617.263,306.006,617.263L306.006,617.263L306.006,617.263 z" , State = MainMenuState.Product ,Visible = true },
               new MainMenu(){ Name="거래내역" , Image="M19,3H14.82C14.25,1.44 12.53,0.64 11,1.2C10.14,1.5 9.5,2.16 9.18,3H5A2,2 0 0,0 3,5V19A2,2 0 0,0 5,21H19A2,2 0 0,0 21,19V5A2,2 0 0,0 19,3M12,3A1,1 0 0,1 13,4A1,1 0 0,1 12,5A1,1 0 0,1 11,4A1,1 0 0,1 12,3M7,7H17V5H19V19H5V5H7V7M17,11H7V9H17V11M15,15H7V13H15V15Z" , State = MainMenuState.Pay ,Visible = true },

                new MainMenu(){ Name="보고서" , Image="F1 M 17,19L 20,19L 20,54L 59,54L 59,57L 17,57L 17,19 Z M 22,52L 22,47L 31.6667,36.4167L 45.9167,42.75L 53.1866,30.0277L 47.9986,31.5153L 45.6038,28.9077L 57.7798,25.4163L 61.2712,37.5923L 57.7908,36.9432L 56.1901,31.3612L 47.5,47.5L 32.4167,40.6667L 22,52 Z " , State = MainMenuState.Report,Visible = true },
                new MainMenu(){ Name="환경설정" , Image="M48.54,608.3a10.089,10.089,0,1,1,10.088-10.088A10.1,10.1,0,0,1,48.54,608.3Zm0-18.139a8.051,8.051,0,1,0,8.05,8.051A8.061,8.061,0,0,0,48.54,590.164ZM48.54,601.7a3.488,3.488,0,1,1,3.487-3.487A3.491,3.491,0,0,1,48.54,601.7Zm0-4.936a1.449,1.449,0,1,0,1.449,1.449A1.451,1.451,0,0,0,48.54,596.766ZM48.54,618.95a3.456,3.456,0,0,1-3.384-2.69l-.586-2.532a15.817,15.817,0,0,1-4.191-1.737l-2.206,1.376a3.473,3.473,0,0,1-4.785-4.785l1.376-2.2a15.84,15.84,0,0,1-1.738-4.192L30.5,601.6a3.474,3.474,0,0,1,0-6.768l2.531-.585a15.826,15.826,0,0,1,1.738-4.192l-1.376-2.205a3.473,3.473,0,0,1,4.785-4.785l2.2,1.376a15.87,15.87,0,0,1,4.193-1.74l.586-2.529a3.473,3.473,0,0,1,6.767,0l.586,2.529a15.884,15.884,0,0,1,4.193,1.74l2.2-1.376a3.473,3.473,0,0,1,4.785,4.785l-1.376,2.205a15.826,15.826,0,0,1,1.738,4.192l2.531.585a3.474,3.474,0,0,1,0,6.768l-2.531.586a15.819,15.819,0,0,1-1.738,4.191l1.376,2.206a3.473,3.473,0,0,1-4.785,4.785L56.7,611.991a15.824,15.824,0,0,1-4.19,1.737l-.587,2.532A3.456,3.456,0,0,1,48.54,618.95Zm-8.151-9.368.544.353a13.856,13.856,0,0,0,4.7,1.948l.636.134.875,3.783a1.434,1.434,0,0,0,2.8,0l.876-3.783.635-.134a13.847,13.847,0,0,0,4.7-1.948l.544-.353,3.3,2.057a1.435,1.435,0,0,0,1.976-1.978l-2.056-3.295.354-.544a13.845,13.845,0,0,0,1.947-4.7l.135-.635,3.782-.877a1.434,1.434,0,0,0,0-2.795l-3.782-.875-.134-.635a13.85,13.85,0,0,0-1.947-4.7l-.354-.544,2.055-3.294a1.434,1.434,0,0,0-1.976-1.977l-3.295,2.056-.544-.355a13.83,13.83,0,0,0-4.7-1.947l-.636-.136-.875-3.781a1.434,1.434,0,0,0-2.8,0l-.875,3.781-.636.136a13.83,13.83,0,0,0-4.7,1.947l-.544.355-3.294-2.056a1.435,1.435,0,0,0-1.977,1.977l2.055,3.294-.354.544a13.847,13.847,0,0,0-1.947,4.7l-.134.634-3.782.875a1.434,1.434,0,0,0,0,2.795l3.782.877.135.635a13.825,13.825,0,0,0,1.947,4.7l.354.544-2.056,3.295a1.435,1.435,0,0,0,1.976,1.978Z" , State = MainMenuState.Setting ,Visible = true },
            };
        }
    }

    /// <summary>
    /// A second-level entry with Name, Visible and State like MainMenu, but without an Image.
    /// </summary>
    public class SubMenu : ViewModelBase
    {
        private String name;
        public String Name
        {
            get
            {
                return name;
            }
            set
            {
                SetProperty(ref name, value);
            }
        }

        private bool visible;
        public bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                SetProperty(ref visible, value);
            }
        }
        public SubMenuState State { get; set; }
    }
    /// <summary>
    /// Each get method returns a new list for one group. The groups have 3 (product), 2 (pay), 1
    /// (report), 1 (Income_Management) and 5 (setting) entries, and every entry starts visible.
    /// </summary>
    public class SubMenuList : ObservableCollection<SubMenu>
    {
        /// <summary>
        /// Three entries, in order: Input_Management, Inventory, Output_Management.
        /// </summary>
        public SubMenuList getProductMenuList()
        {
            return new SubMenuList()
            {
                new SubMenu(){ Name="매입관리", State = SubMenuState.Input_Management, Visible = true},
                new SubMenu(){ Name="재고관리", State = SubMenuState.Inventory ,Visible = true },
                new SubMenu(){ Name="출고관리", State = SubMenuState.Output_Management ,Visible = true },
            };
        }
        /// <summary>
        /// Two entries: Input_Receivables, then Output_Receivables.
        /// </summary>
        public SubMenuList getPayMenuList()
        {
            return new SubMenuList()
            {
                new SubMenu(){ Name="매입거래내역", State = SubMenuState.Input_Receivables, Visible = true},
                new SubMenu(){ Name="출고거래내역", State = SubMenuState.Output_Receivables, Visible = true}
            };
        }
        /// <summary>
        /// Returns a one-entry list holding Report_Dashboard.
        /// </summary>
        public SubMenuList getReportMenuList()
        {
            return new SubMenuList()
            {
                new SubMenu(){ Name="대시보드", State = SubMenuState.Report_Dashboard  ,Visible = true },
            };

        }
        /// <summary>
        /// Returns a one-entry list holding Income_Management.
        /// </summary>
        public SubMenuList getASMenuList()
        {
            return new SubMenuList()
            {
                new SubMenu(){ Name="수익 관리", State = SubMenuState.Income_Management  ,Visible = true },
            };
        }
        /// <summary>
        /// Five entries, kept in this order: Client_Management, Phone_Option, Price_Management,
        /// Printer_Management, Program_Management.
        /// </summary>
        public SubMenuList getSettingMenuList()
        {
            return new SubMenuList()
            {
                new SubMenu(){ Name="거래처 관리", State = SubMenuState.Client_Management ,Visible = true },
                new SubMenu(){ Name="기기옵션 관리", State = SubMenuState.Phone_Option ,Visible = true },
                new SubMenu(){ Name="매입가 관리", State = SubMenuState.Price_Management ,Visible = true },
                new SubMenu(){ Name="프린터 설정", State = SubMenuState.Printer_Management ,Visible = true },
                new SubMenu(){ Name="회원(직원)정보 관리", State = SubMenuState.Program_Management ,Visible = true },
            };
        }
    }
}
