/*
 * A WPF window base that lets a view model close its window and runs a command when the window
 * loads. When the DataContext becomes a ViewModelBase whose RequestClose is unset, the window
 * gives it an action that calls RequestClose. Setting the WindowLoadedCommand attached property
 * subscribes a static Loaded handler, and clearing it unsubscribes. The handler runs the command
 * with the window as its parameter.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Updater.Base
{
    public class WindowBase : Window
    {
        ViewModelBase _baseViewModel;

        public WindowBase()
        {
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(WindowBase_DataContextChanged);
        }
        void WindowBase_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.DataContext != null)
            {
                _baseViewModel = this.DataContext as ViewModelBase;
                // Only an unset RequestClose is filled, so an action the view model already holds
                // is never replaced.
                if (_baseViewModel != null && _baseViewModel.RequestClose == null)
                    _baseViewModel.RequestClose = new Action(() => { RequestClose(); });
            }
        }

        /// <summary>
        /// The default closes the window; subclasses can override this to handle close requests
        /// differently.
        /// </summary>
        protected virtual void RequestClose()
        {
            this.Close();
        }

        public static DependencyProperty WindowLoadedCommandProperty =
            DependencyProperty.RegisterAttached(
            "WindowLoadedCommand",
            typeof(ICommand),
            typeof(WindowBase),
            new FrameworkPropertyMetadata(WindowLoadedCommand));

        public static void SetWindowLoadedCommand(DependencyObject target, ICommand value)
        {
            target.SetValue(WindowLoadedCommandProperty, value);
        }

        public static ICommand GetWindowLoadedCommand(DependencyObject target)
        {
            return (ICommand)target.GetValue(WindowLoadedCommandProperty);
        }

        static void WindowLoadedCommand(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = target as UIElement;
            WindowBase window = element as WindowBase;

            if (element != null && window != null)
            {
                // The handler is attached only on a null-to-command change, so swapping one
                // command for another adds no second handler.
                if (e.NewValue != null && e.OldValue == null)
                {
                    window.Loaded += new RoutedEventHandler(WindowLoaded);
                }
                else if (e.NewValue == null && e.OldValue != null)
                {
                    window.Loaded -= new RoutedEventHandler(WindowLoaded);
                }
            }
        }

        static void WindowLoaded(object sender, RoutedEventArgs e)
        {
            UIElement control = (UIElement)sender;
            WindowBase window = control as WindowBase;

            if (window != null)
            {
                // The property is read at load time, so the command most recently set is the one
                // executed.
                ICommand command = (ICommand)(control.GetValue(WindowLoadedCommandProperty));
                command.Execute(window);
            }
        }
    }
}
