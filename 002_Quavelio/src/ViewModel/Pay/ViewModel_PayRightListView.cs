/*
 * Holds the shared ViewModel_PayBase so the right list can bind through it; it keeps no state of
 * its own and loads nothing.
 */
using Quavelio.Base;

namespace Quavelio.ViewModel.Pay
{
    /// <summary>
    /// 거래내역 오른쪽 목록: 거래처별 합계 (PayBase.TotalBillList)
    /// </summary>
    public class ViewModel_PayRightListView : ViewModelBase
    {
        private ViewModel_PayBase payBase;
        public ViewModel_PayBase PayBase
        {
            get { return payBase; }
            set { SetProperty(ref payBase, value); }
        }

        public ViewModel_PayRightListView(ViewModel_PayBase paybase)
        {
            PayBase = paybase;
        }
    }
}
