using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Quavelio.Base
{
    /// <summary>
    /// 기본 UserControl 모델
    /// </summary>
    /// <remarks>
    /// 신규 UserControl 작업시 사용
    /// </remarks>
    public class UserControlBase : UserControl
    {
        /// <summary>
        /// UserControlLoded Event
        /// </summary>
        /// <remarks>
        /// Usercontrol 최초 실행 이벤트 1회이벤트
        /// </remarks>
        public static DependencyProperty UserControlLoadedCommandProperty =
               DependencyProperty.RegisterAttached(
                     "UserControlLoadedCommand",
                     typeof(ICommand),
                     typeof(UserControlBase),
                     new FrameworkPropertyMetadata(new PropertyChangedCallback(UserControlLoadedCommand)));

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
        ///  UserControlLoadedCommandProperty Setter
        /// </summary>
        /// <remarks>
        /// UserControl 최초 실행 이벤트 1회이벤트
        /// </remarks>
        public static void SetUserControlLoadedCommand(DependencyObject target, ICommand value)
        {
            // Stores the command on any DependencyObject, but the change callback only wires the
            // Loaded handler when the target is a UserControlBase.
            target.SetValue(UserControlLoadedCommandProperty, value);
        }
        /// <summary>
        ///  UserControlLoadedCommandProperty Getter
        /// </summary>
        /// <remarks>
        /// UserControl 최초 실행 이벤트 1회이벤트
        /// </remarks>
        public static ICommand GetUserControlLoadedCommand(DependencyObject target)
        {
            // Returns null when nothing was set; the cast is needed because GetValue returns
            // object.
            return (ICommand)target.GetValue(UserControlLoadedCommandProperty);
        }

        /// <summary>
        ///  UserControlLoadedCommandPropertyChanged Event
        /// </summary>
        /// <remarks>
        /// UserControlLoadedCommandProperty 이벤트에 ICommand를 이용하여 Command 델리게이트 설정
        /// </remarks>
        private static void UserControlLoadedCommand(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            // Targets that are not UserControlBase are ignored, so attaching the property to other
            // elements sets a value that never runs.
            if (!(target is UIElement element) || !(element is UserControlBase view))
                return;

            // The handler is added only on the null to non-null transition and removed only on
            // non-null to null, so swapping one command for another keeps exactly one subscription
            // and the new command is read at load time.
            if (e.NewValue != null && e.OldValue == null)
                view.Loaded += UserControlLoaded;
            else if (e.NewValue == null && e.OldValue != null)
            {
                view.Loaded -= UserControlLoaded;
            }
        }

        /// <summary>
        /// Runs on every Loaded, not once; a view removed and re-added to the tree executes the
        /// command again.
        /// </summary>
        private static void UserControlLoaded(object sender, RoutedEventArgs e)
        {
            // The view itself is passed as the command parameter, so the view model receives the
            // control instance.
            if (!(sender is UIElement element) || !(element is UserControlBase view))
            {
                return;
            }
            ((ICommand)element.GetValue(UserControlLoadedCommandProperty)).Execute(view);
        }

    }
}
