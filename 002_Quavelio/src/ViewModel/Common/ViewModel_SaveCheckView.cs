/*
 * Shows a summary to confirm before a purchase or outgoing slip is saved, read from a Hashtable
 * that the caller fills. It closes the window passed as the command parameter with DialogResult
 * true or false.
 */
using System.Collections;
using System.Windows;
using Quavelio.Base;
using Quavelio.Common;

namespace Quavelio.ViewModel.Common
{
    /// <summary>
    /// 매입/출고 저장 확인창
    /// </summary>
    /// <remarks>
    /// 키: ClientName, Qty, Recv_price_final, Ship_price_final(출고만)
    /// </remarks>
    public class ViewModel_SaveCheckView : ViewModelBase
    {
        public string ClientName { get; set; }
        public int Qty { get; set; }
        public int Recv_price_final { get; set; }
        public int Ship_price_final { get; set; }

        public DelegateCommand Cmd_OkClick { get; set; }
        public DelegateCommand Cmd_CancelClick { get; set; }

        public ViewModel_SaveCheckView(Hashtable table)
        {
            ClientName = table["ClientName"] as string;
            // Qty and Recv_price_final are unboxed by cast, so they must be present as boxed int,
            // or the cast throws. ClientName uses as and becomes null instead; Ship_price_final is
            // optional and stays 0 when absent.
            Qty = (int)table["Qty"];
            Recv_price_final = (int)table["Recv_price_final"];
            if (table.ContainsKey("Ship_price_final")) Ship_price_final = (int)table["Ship_price_final"];

            Cmd_OkClick = new DelegateCommand(OkClick);
            Cmd_CancelClick = new DelegateCommand(CancelClick);
        }

        private void OkClick(object parameter)
        {
            (parameter as Window).DialogResult = true;
        }

        private void CancelClick(object parameter)
        {
            (parameter as Window).DialogResult = false;
        }
    }
}
