/*
 * Two enums name the main menu groups and the screens reached under them; the values are implicit,
 * so reordering members changes their underlying numbers.
 */
namespace Quavelio.Model.Enum
{
    /// <summary>
    /// 메인 메뉴
    /// </summary>
    public enum MainMenuState
    {
        Product,
        Pay,
        Report,
        Setting
    }

    /// <summary>
    /// 서브 메뉴 (화면)
    /// </summary>
    public enum SubMenuState
    {
        Input_Management,
        Inventory,
        Output_Management,
        Input_Receivables,
        Output_Receivables,
        Report_Dashboard,
        Income_Management,
        Client_Management,
        Phone_Option,
        Price_Management,
        Printer_Management,
        Program_Management
    }
}
