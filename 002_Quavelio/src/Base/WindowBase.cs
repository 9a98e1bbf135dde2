using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Quavelio.Base
{
    /// <summary>
    /// 기본 Window
    /// </summary>
    /// <remarks>
    /// ViewModelBase의 RequestClose 요청 시 창을 닫는 기본 Window 모델
    /// </remarks>
    public class WindowBase : Window
    {
        /// <summary>
        /// Loded Event
        /// </summary>
        /// <remarks>
        /// Window 최초 실행 이벤트 1회이벤트
        /// </remarks>
        public static DependencyProperty WindowLoadedCommandProperty =
               DependencyProperty.RegisterAttached(
                     "WindowLoadedCommand",
                     typeof(ICommand),
                     typeof(WindowBase),
                     new FrameworkPropertyMetadata(new PropertyChangedCallback(WindowLoadedCommand)));

        /// <summary>
        /// ContentRendered Event
        /// </summary>
        /// <remarks>
        /// Window 최초 실행 이벤트 1회이벤트
        /// </remarks>
        public static DependencyProperty WindowContentRenderedCommandProperty =
               DependencyProperty.RegisterAttached(
                     "WindowContentRenderedCommand",
                     typeof(ICommand),
                     typeof(WindowBase),
                     new FrameworkPropertyMetadata(new PropertyChangedCallback(WindowContentRenderedCommand)));

        public WindowBase()
        {
            // Both subscriptions are made in the constructor so a DataContext assigned later by a
            // derived class is still seen.
            DataContextChanged += WindowBase_DataContextChanged;
            StateChanged += Window_StateChanged;
        }

        private void Window_StateChanged(object sender, System.EventArgs e)
        {
            // Only windows without transparency get the style adjustment after a state change.
            if (AllowsTransparency == false)
            {
                if (WindowState == WindowState.Maximized || WindowState == WindowState.Normal)
                {
                    // Queued on the dispatcher at Render priority so the new state has been
                    // applied before the window properties are changed.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Blocks the UI thread for 100 ms before reading WindowState again; the
                        // state read afterwards may differ from the one that triggered the event.
                        Thread.Sleep(100);
                        if (WindowState == WindowState.Normal)
                        {
                            BorderThickness = new Thickness(0);
                        }
                        else if (WindowState == WindowState.Maximized)
                        {
                            ResizeMode = ResizeMode.NoResize;
                        }
                        // Applied for both Normal and Maximized, so after any such state change
                        // the window has no system chrome.
                        WindowStyle = WindowStyle.None;

                    }), DispatcherPriority.Render);
                }
            }

        }

        /// <summary>
        /// 데이터 변경시 처리
        /// </summary>
        /// <remarks>
        /// 데이터 변경시 이벤트 처리
        /// </remarks>
        private void WindowBase_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A null DataContext leaves the previous view model reference and its close hook
            // untouched.
            if (DataContext != null)
            {
                _baseViewModel = DataContext as ViewModelBase;

                // RequestClose is only assigned when empty, so a view model shared by several
                // windows stays bound to the first window that received it.
                if (_baseViewModel != null && _baseViewModel.RequestClose == null) // 처음만 처리
                {
                    // Wrapped in a lambda so the virtual RequestClose resolves to a derived
                    // override.
                    _baseViewModel.RequestClose = () => RequestClose();
                }
            }
        }

        /// <summary>
        ///  WindowLoadedCommandProperty Setter
        /// </summary>
        /// <remarks>
        /// Window 최초 실행 이벤트 1회이벤트
        /// </remarks>
        public static void SetWindowLoadedCommand(DependencyObject target, ICommand value)
        {
            target.SetValue(WindowLoadedCommandProperty, value);
        }
        /// <summary>
        ///  WindowLoadedCommandProperty Getter
        /// </summary>
        /// <remarks>
        /// Window 최초 실행 이벤트 1회이벤트
        /// </remarks>
        public static ICommand GetWindowLoadedCommand(DependencyObject target)
        {
            return (ICommand)target.GetValue(WindowLoadedCommandProperty);
        }

        /// <summary>
        ///  WindowLoadedCommandPropertyChanged Event
        /// </summary>
        /// <remarks>
        /// WindowLoadedCommandProperty 이벤트에 ICommand를 이용하여 Command 델리게이트 설정
        /// </remarks>
        private static void WindowLoadedCommand(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            // Non-WindowBase targets are silently ignored, as with the user control version.
            if (!(target is UIElement element) || !(element is WindowBase))
                return;
            // Same transition rule as the user control: only null to non-null adds, only non-null
            // to null removes.
            if (e.NewValue != null && e.OldValue == null)
                ((WindowBase)element).Loaded += WindowLoaded;
            else if (e.NewValue == null && e.OldValue != null)
            {
                ((WindowBase)element).Loaded -= WindowLoaded;
            }
        }

        /// <summary>
        /// The window is passed as the command parameter.
        /// </summary>
        private static void WindowLoaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is UIElement element) || !(element is WindowBase view))
            {
                return;
            }
            ((ICommand)element.GetValue(WindowLoadedCommandProperty)).Execute(view);
        }
        /// <summary>
        ///  WindowContentRenderedCommandProperty Setter
        /// </summary>
        /// <remarks>
        /// Window 최초 실행 이벤트 1회이벤트
        /// </remarks>
        public static void SetWindowContentRenderedCommand(DependencyObject target, ICommand value)
        {
            target.SetValue(WindowContentRenderedCommandProperty, value);
        }
        /// <summary>
        ///  WindowContentRenderedCommandProperty Getter
        /// </summary>
        /// <remarks>
        /// Window 최초 실행 이벤트 1회이벤트
        /// </remarks>
        public static ICommand GetWindowContentRenderedCommand(DependencyObject target)
        {
            return (ICommand)target.GetValue(WindowContentRenderedCommandProperty);
        }

        /// <summary>
        ///  WindowContentRenderedCommandPropertyChanged Event
        /// </summary>
        /// <remarks>
        /// WindowContentRenderedCommandProperty 이벤트에 ICommand를 이용하여 Command 델리게이트 설정
        /// </remarks>
        private static void WindowContentRenderedCommand(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            if (!(target is UIElement element) || !(element is WindowBase))
                return;
            if (e.NewValue != null && e.OldValue == null)
                ((WindowBase)element).ContentRendered += WindowContentRendered;
            else if (e.NewValue == null && e.OldValue != null)
            {
                ((WindowBase)element).ContentRendered -= WindowContentRendered;
            }
        }

        private static void WindowContentRendered(object sender, EventArgs e)
        {
            if (!(sender is UIElement element) || !(element is WindowBase view))
            {
                return;
            }
            ((ICommand)element.GetValue(WindowContentRenderedCommandProperty)).Execute(view);
        }

        /// <summary>
        /// Held only so the close hook can be attached; set from DataContext as a ViewModelBase, or
        /// null for other types.
        /// </summary>
        private ViewModelBase _baseViewModel;

        /// <summary>
        /// 창 드래그 이동
        /// </summary>
        /// <remarks>
        /// 마우스 왼쪽 버튼으로 창을 끌어 이동
        /// </remarks>
        public void WindowDragMove2(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left mouse button is pressed, so this should only be
            // wired to a left button down event.
            DragMove();
        }
        /// <summary>
        /// GotFOCUS border에 적용 포커스값
        /// </summary>
        /// <remarks>
        /// UserControl Border Control GotFocus 이벤트 실시
        /// </remarks>
        /// <seealso cref="Border_LostFocus(object sender, RoutedEventArgs e)"/>
        public void Border_GotFocus(object sender, RoutedEventArgs e)
        {
            ((Border)sender).BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["MainColor"];
        }
        /// <summary>
        /// LoadFocus Border에 적용 비포커스값
        /// </summary>
        /// <remarks>
        /// UserControl Border Control Focus 이벤트 실시
        /// </remarks>
        public void Border_LostFocus(object sender, RoutedEventArgs e)
        {
            ((Border)sender).BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["GeneralOpacityGrayColor"];
        }

        /// <summary>
        /// Event Handler
        /// </summary>
        /// <remarks>
        /// ViewModel의 요청으로 창 닫기
        /// </remarks>
        protected virtual void RequestClose()
        {
            // Derived windows can override this to run checks or cleanup before closing.
            Close();
        }
    }
}
