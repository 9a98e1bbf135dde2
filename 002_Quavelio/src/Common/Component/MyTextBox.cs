using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Quavelio.Common.Component
{
    /// <summary>
    /// 텍스트 변경 시 Command를 실행하는 TextBox
    /// </summary>
    /// <remarks>
    /// TextChangedCommand 에 자기 자신을 파라미터로 넘깁니다.
    /// </remarks>
    public class MyTextBox : TextBox
    {
        public static DependencyProperty TextChangedCommandProperty =
               DependencyProperty.Register("TextChangedCommand", typeof(ICommand), typeof(MyTextBox));

        public ICommand TextChangedCommand
        {
            get { return (ICommand)GetValue(TextChangedCommandProperty); }
            set { SetValue(TextChangedCommandProperty, value); }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            TextChangedCommand?.Execute(this);
        }
    }
}
