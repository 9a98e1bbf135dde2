/*
 * Holds the shared ViewModel_PayBase so the left list can bind through it; it keeps no state of
 * its own and loads nothing.
 */
using Quavelio.Base;

namespace Quavelio.ViewModel.Pay
{
    /// <summary>
    /// 거래내역 왼쪽 목록: 기간 안의 전표 (PayBase.BillList)
    /// </summary>
    public class ViewModel_PayLeftListView : ViewModelBase
    {
        private ViewModel_PayBase payBase;
        public ViewModel_PayBase PayBase
        {
            get { return payBase; }
            set { SetProperty(ref payBase, value); }
        }

        public ViewModel_PayLeftListView(ViewModel_PayBase paybase)
        {
            PayBase = paybase;
        }
    }
}
