/*
 * Code-behind for a borderless window whose data context is a ViewModel_InputView built from the
 * main view model. Pressing on the border drags the window. A double-click toggles between
 * maximized and normal. Each toggle swaps maxbtn and normalbtn, so only one of them shows.
 */
using Quavelio.Base;
using Quavelio.ViewModel.Global;
using Quavelio.ViewModel.Main;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Quavelio.View.Global
{
    /// <summary>
    /// InputView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class InputView : WindowBase
    {
        #region Constructor

        /// <summary>
        /// 입고확인서 작성
        /// </summary>
        public InputView(ViewModel_MainBase mainbase)
        {
            InitializeComponent();
            DataContext = new ViewModel_InputView(mainbase);
            
        }

        #endregion

        #region Method

        /// <summary>
        /// 윈도우 Border안에서 마우스왼쪽버튼을 Down했을 때
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void WindowDragMove(object sender, MouseButtonEventArgs e)
        {
            DragMove();

            // A single press only drags the window. Only a second click in the same gesture
            // changes the window state.
            if (e.ClickCount == 2)
            {
                // 윈도우 최대화 상태일 때
                if (WindowState == WindowState.Maximized)
                {
                    // Restoring clears the border and allows resizing again. The style stays None.
                    BorderThickness = new Thickness(0.0);
                    WindowState = WindowState.Normal;
                    maxbtn.Visibility = Visibility.Visible;
                    normalbtn.Visibility = Visibility.Collapsed;
                    ResizeMode = ResizeMode.CanResize;
                    WindowStyle = WindowStyle.None;

                }
                // 윈도우 일반화 상태일 때
                else
                {
                    // Maximizing sets an 8-unit border. It switches the style to
                    // SingleBorderWindow only while the state changes, then sets it back to None
                    // and locks resizing.
                    BorderThickness = new Thickness(8);
                    WindowStyle = WindowStyle.SingleBorderWindow;
                    WindowState = WindowState.Maximized;
                    maxbtn.Visibility = Visibility.Collapsed;
                    normalbtn.Visibility = Visibility.Visible;
                    WindowStyle = WindowStyle.None;
                    ResizeMode = ResizeMode.NoResize;

                }

            }
        }

        #endregion
    }
}
