/*
 * Backs the dashboard's two bar charts over the period chosen in the constructor. Each chart loads
 * its own data when its Loaded command fires, with the MyChart passed as the command parameter.
 * The records are grouped per client by TotalBillData.GetTotalBillList with no client filter, and
 * SetChart draws them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Common.Component;
using Quavelio.Model.Bill;
using Quavelio.ViewModel.Main;

namespace Quavelio.ViewModel.Report.DashBoard
{
    /// <summary>
    /// 대시보드: 기간의 거래처별 매입금액과 출고금액을 차트로 보입니다 (GET /receiving/sum, GET /shipping/sum).
    /// </summary>
    public class ViewModel_DashBoardView : ViewModelBase
    {
        #region Field
        private ViewModel_MainBase mainBase;
        private DateTime selectedDate1;
        private DateTime selectedDate2;
        /// <summary>
        /// Reused on every load; each chart's handler call gets its own list of this object.
        /// </summary>
        public ObservableCollection<IncomingData> IncomingList = new ObservableCollection<IncomingData>();
        public ObservableCollection<OutgoingData> OutgoingList = new ObservableCollection<OutgoingData>();
        #endregion

        #region Property
        public ViewModel_MainBase MainBase
        {
            get { return mainBase; }
            set { SetProperty(ref mainBase, value); }
        }
        public DateTime SelectedDate1
        {
            get { return selectedDate1; }
            set { SetProperty(ref selectedDate1, value); }
        }
        public DateTime SelectedDate2
        {
            get { return selectedDate2; }
            set { SetProperty(ref selectedDate2, value); }
        }
        #endregion

        public DelegateCommand Cmd_IncomingChartLoaded { get; set; }
        public DelegateCommand Cmd_OutgoingChartLoaded { get; set; }

        public ViewModel_DashBoardView(ViewModel_MainBase mainbase)
        {
            MainBase = mainbase;

            // 기간은 거래내역과 같이 지난달 1일부터 오늘까지입니다.
            SelectedDate1 = DateTime.Parse(DateTime.Now.AddMonths(-1).ToString("yyyy-MM-01"));
            SelectedDate2 = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd"));

            Cmd_IncomingChartLoaded = new DelegateCommand(IncomingChartLoaded);
            Cmd_OutgoingChartLoaded = new DelegateCommand(OutgoingChartLoaded);
        }

        /// <summary>
        /// Period() is the "start ~ end" text for chart titles, and Range() is the comma-joined
        /// form sent to the handlers.
        /// </summary>
        private string Period()
        {
            return SelectedDate1.ToString("yyyy-MM-dd") + " ~ " + SelectedDate2.ToString("yyyy-MM-dd");
        }
        private string Range()
        {
            return SelectedDate1.ToString("yyyy-MM-dd") + "," + SelectedDate2.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// The parameter must be the MyChart being loaded; the data is fetched again each time the
        /// command runs.
        /// </summary>
        private void IncomingChartLoaded(object parameter)
        {
            new IncomingHandler().getTotalIncoming(MainBase.User_Info, Range(), IncomingList);
            SetChart((MyChart)parameter, "거래처별 매입금액 (" + Period() + ")", "매입금액", TotalBillData.GetTotalBillList(IncomingList));
        }
        private void OutgoingChartLoaded(object parameter)
        {
            new OutgoingHandler().getTotalOutgoing(MainBase.User_Info, Range(), OutgoingList);
            SetChart((MyChart)parameter, "거래처별 출고금액 (" + Period() + ")", "출고금액", TotalBillData.GetTotalBillList(OutgoingList));
        }

        /// <summary>
        /// 거래처마다 막대 하나 (금액). 세로축 최대값은 가장 큰 금액보다 조금 크게 잡습니다.
        /// </summary>
        private void SetChart(MyChart chart, string title, string legend, List<TotalBillData> totalList)
        {
            chart.Title = title;
            // The count check keeps Max from throwing on an empty list; with no rows max is 0.
            int max = totalList.Count > 0 ? totalList.Max(total => total.Price) : 0;
            if (max > 0)
            {
                // Adds a tenth by integer division for headroom, e.g. 1234 becomes 1234 + 123 =
                // 1357; when max is 0 or less, MaxValue keeps its previous value.
                chart.MaxValue = max + max / 10;
            }
            // Title and MaxValue are set before chart.SetChart(), and the series is used only
            // after it.
            chart.SetChart();
            chart.series.LegendText = legend;

            foreach (TotalBillData total in totalList)
            {
                // X runs 1, 2, 3 in list order, one bar per client; AddXY returns the new point's
                // index.
                int index = chart.series.Points.AddXY(chart.series.Points.Count + 1, total.Price);
                // Labels each bar with the client name instead of its X number.
                chart.series.Points[index].AxisLabel = total.Cus_name;
            }
        }
    }
}
