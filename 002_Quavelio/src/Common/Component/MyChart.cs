/*
 * Hosts a Windows Forms chart inside a WPF layout and draws one series of whole-number values with
 * a title and a legend. Callers set the public styling fields first and then call SetChart, which
 * builds a new chart from those fields and makes it the hosted child. Changing a field afterwards
 * has no effect until SetChart runs again. The attached ChartLoadedCommand property, when set on a
 * MyChart, hooks its Loaded event so the bound command runs with the chart itself as its
 * parameter.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms.Integration;
using System.Windows.Input;

namespace Quavelio.Common.Component
{
    public class MyChart : WindowsFormsHost
    {
        public string Title = "";
        /// <summary>
        /// Upper bound of the Y axis, copied in SetChart, so the scale stays fixed instead of
        /// following the largest value.
        /// </summary>
        public int MaxValue = 100000;
        /// <summary>
        /// Under the LeftRight gradient, each bar is shaded from XColor to YColor, which SetChart
        /// sets as the series color and back secondary color.
        /// </summary>
        public Color XColor = ColorTranslator.FromHtml("#FF1B75BB");
        public Color YColor = ColorTranslator.FromHtml("#FF26A9E0");
        public System.Drawing.Color TextForeground = System.Drawing.Color.Black;
        public SeriesChartType ChartType = SeriesChartType.Bar;
        public GradientStyle GradientType = GradientStyle.LeftRight;

        /// <summary>
        /// series, chartView and chartArea stay null until SetChart runs, and each call replaces
        /// them with new objects.
        /// </summary>
        public Series series;
        public Chart chartView;
        public ChartArea chartArea;

        public MyChart()
        {

        }

        /// <summary>
        /// Each call builds a whole new chart, so any points added to the previous series go away
        /// with it.
        /// </summary>
        public void SetChart()
        {
            chartView = new Chart();

            //Title
            Title titleView = new Title();
            titleView.Text = Title;
            titleView.ForeColor = Color.Black;
            chartView.Titles.Add(titleView);

            chartView.BackColor = Color.White;

            //ChartArea
            chartArea = new ChartArea();
            chartArea.BackColor = System.Drawing.Color.White;

            //x
            chartArea.AxisX.IntervalAutoMode = IntervalAutoMode.FixedCount;
            // An interval of 1 puts a label at every whole X step, so no category label is
            // skipped.
            chartArea.AxisX.Interval = 1;
            chartArea.AxisX.TitleForeColor = Color.Black;
            chartArea.AxisX.LineColor = Color.LightGray;
            chartArea.AxisX.MajorGrid.LineColor = Color.LightGray;
            // Vertical grid lines are off, so only the horizontal Y grid lines show.
            chartArea.AxisX.MajorGrid.Enabled = false;
            chartArea.AxisX.LabelStyle.ForeColor = Color.Black;
            chartArea.AxisX.MajorTickMark.LineColor = Color.LightGray;

            //y
            chartArea.AxisY.LineColor = Color.LightGray;
            chartArea.AxisY.TitleForeColor = Color.Black;
            chartArea.AxisY.Maximum = MaxValue;
            chartArea.AxisY.TitleForeColor = Color.Black;
            chartArea.AxisY.MajorGrid.LineColor = Color.LightGray;
            chartArea.AxisY.LabelStyle.ForeColor = Color.Black;
            chartArea.AxisY.MajorTickMark.LineColor = Color.LightGray;

            chartView.ChartAreas.Add(chartArea);

            //Series
            series = new Series();
            
            series.BackGradientStyle = GradientType;
            series.ChartType = ChartType;
            series.XValueType = ChartValueType.Int32;
            series.YValueType = ChartValueType.Int32;
            series.LabelForeColor = TextForeground;
            series.Color = XColor;
            series.BackSecondaryColor = YColor;
            // Each point's value is drawn as a label in TextForeground.
            series.IsValueShownAsLabel  = true; 


            chartView.Series.Add(series);

            //Legend
            Legend legendView = new Legend();
            legendView.Enabled = true;
            chartView.Legends.Add(legendView);
           
            // The chart appears only once it is assigned as the host's Child.
            Child = chartView;
        }

        #region Loaded Command Attached Property
        /// <summary>
        /// 차트 Loaded  확인용 Initialized
        /// </summary>
        public static DependencyProperty ChartLoadedCommandProperty = DependencyProperty.RegisterAttached("ChartLoadedCommand", typeof(ICommand), typeof(MyChart),
                                                              new FrameworkPropertyMetadata(ChartLoadedCommand));

        /// <summary>
        /// 차트 Loaded  확인용 Setter / Getter
        /// </summary>
        public static void SetChartLoadedCommand(DependencyObject target, ICommand value)
        {
            target.SetValue(ChartLoadedCommandProperty, value);
        }
        public static ICommand GetChartLoadedCommand(DependencyObject target)
        {
            return (ICommand)target.GetValue(ChartLoadedCommandProperty);
        }

        /// <summary>
        /// 차트 Loaded  확인용 Event 등록
        /// </summary>
        private static void ChartLoadedCommand(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = target as UIElement;
            MyChart chart = element as MyChart;
            if (element != null && chart != null)
            {
                // Assign New Value
                if (e.NewValue != null && e.OldValue == null)
                {
                    // The handler is attached only when the property goes from unset to a command.
                    // Swapping one command for another keeps the single existing handler, which
                    // reads the current value when Loaded fires.
                    chart.Loaded += ChartLoaded;
                }
                // Remove handler
                else if (e.NewValue == null && e.OldValue != null)
                {
                    // Clearing the property detaches the handler, so the command no longer runs.
                    chart.Loaded -= ChartLoaded;
                }
            }
        }

        /// <summary>
        /// 차트 Loaded
        /// </summary>
        private static void ChartLoaded(object sender, RoutedEventArgs e)
        {
            UIElement target = (UIElement)(sender);
            MyChart control = target as MyChart;

            if (control != null)
            {
                ICommand c = (ICommand)target.GetValue(ChartLoadedCommandProperty);
                // Loaded can fire again when the chart re-enters the visual tree, and the command
                // then runs each time.
                c.Execute(control);
                
            }
        }

        #endregion Loaded Command Attached Property
    }
}
