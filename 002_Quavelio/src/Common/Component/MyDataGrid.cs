using System.Windows.Controls;

namespace Quavelio.Common.Component
{
    /// <summary>
    /// 공통 DataGrid
    /// </summary>
    public class MyDataGrid : DataGrid
    {
    }
}
