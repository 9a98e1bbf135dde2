/*
 * Hosts a web page in a borderless WPF window with its own drag, minimize, maximize/restore and
 * close controls, and lets page script finish the dialog. Before the browser control is created,
 * the constructor writes a browser emulation registry value for Quavelio.exe if none is set. It
 * then installs a ScriptManager for page script and navigates to the given address. After each
 * navigation, silent mode is re-applied through COM. A script call to CompleteFromScript shows a
 * message, sets DialogResult to true, stores any user id in Output and closes the window.
 */
using Quavelio.Common.Utility;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Microsoft.Win32;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Navigation;
using WebBrowser = System.Windows.Controls.WebBrowser;

namespace Quavelio.View.Common
{
    /// <summary>
    /// WebBrowserView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class WebBrowserView : Window
    {
        /// <summary>
        /// Stays empty unless the page calls CompleteFromScript with an id.
        /// </summary>
        public string Output = string.Empty;

        public WebBrowserView(string address)
        {
            // 브라우저 컨트롤이 만들어지기 전에 IE 모드를 등록합니다.
            IEVersionCheck();
            InitializeComponent();
           
            // Set before Navigate so the first loaded page can already reach the ScriptManager
            // methods through window.external.
            Web.ObjectForScripting = new ScriptManager(this);
            Web.Navigate(address);
        }
        private void JavascriptErrorHandler(object sender, HtmlElementErrorEventArgs e)
        {
            // Marking the error handled stops the WinForms browser from reporting it.
            e.Handled = true;
        }
        private void StackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which this event guarantees.
            DragMove();
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // WindowStyle is switched to SingleBorderWindow around the state change and back to
            // None after it, so the custom chrome stays. Maximizing adds an 8-unit border over the
            // frame edge, and restoring sets it back to 0.
            if (WindowState == WindowState.Maximized)  // 최대화 상태였다면
            {
                BorderThickness = new Thickness(0);             //창모서리 속성  
                WindowStyle = WindowStyle.SingleBorderWindow;   // 창의 속성 원래대로              
                WindowState = WindowState.Normal; //원래대로

                // 최대화 + 복구버튼은 안보이게..               
                maxbtn.Visibility = Visibility.Visible;
                normalbtn.Visibility = Visibility.Hidden;
                WindowStyle = WindowStyle.None;
            }
            else // 최대화 상태가 아니였다면
            {
                BorderThickness = new Thickness(8);             //창모서리 가리기
                WindowStyle = WindowStyle.SingleBorderWindow;
                WindowState = WindowState.Maximized; //최대화

                // 복구버튼만 보이게 , 최대화는 안보이게..
                maxbtn.Visibility = Visibility.Hidden;
                normalbtn.Visibility = Visibility.Visible;
                WindowStyle = WindowStyle.None;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // 최소화
            WindowState = WindowState.Minimized;
        }

        private void IEVersionCheck()
        {
            // The 64-bit branch uses the Wow6432Node path, otherwise the plain key. Each branch
            // writes only when the read value converts to 0, so an existing non-zero setting is
            // left as it is.
            if (Environment.Is64BitOperatingSystem == true)
            {
                if (Convert.ToInt32(RegistryHandler.GetOtherRegistryKeyObject("SOFTWARE\\Wow6432Node\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION", "Quavelio.exe", 0)) == 0)
                {
                    RegistryHandler.SetOtherRegistryKey("SOFTWARE\\Wow6432Node\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION", "Quavelio.exe", RegistryHandler.RegValueType.DWord, 9000);

                }
            }
            else
            {
                if (Convert.ToInt32(RegistryHandler.GetOtherRegistryKeyObject("SOFTWARE\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION", "Quavelio.exe", 0)) == 0)
                {
                    RegistryHandler.SetOtherRegistryKey("SOFTWARE\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION", "Quavelio.exe", RegistryHandler.RegValueType.DWord, 9000);
                }
            }
        }

        public void set_login(string parameter)
        {
        }

        private void wbMain_Navigated(object sender, NavigationEventArgs e)
        {
            // SetSilent reaches the browser through its Document, which exists only once a page
            // has loaded.
            SetSilent(Web, true);
        }

        #region [script error hide]

        public class BoundingObjectForJs
        {
            public void methodToCallFromScript()
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Render,
                    new Action(() =>
                    {
                        new MessageBoxView("가입이 완료되었습니다.", 5).ShowDialog();
                    }));
            }
        }

        /// <summary>
        /// ComVisible lets the page's script engine call the public methods below.
        /// </summary>
        [ComVisible(true)]
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public class ScriptManager
        {
            /// <summary>
            /// The owning window; each completion method sets its result and closes it.
            /// </summary>
            private WebBrowserView mForm;

            public ScriptManager(WebBrowserView form)
            {
                mForm = form;
            }

            // Declared first so that page script reaches it under its own name (COM gives later
            // overloads a numbered name).
            public void CompleteFromScript(string User_id)
            {
                // The window closes only after the user dismisses the message box; Output carries
                // User_id back to the code that opened this window.
                new MessageBoxView("가입이 완료되었습니다.", 5).ShowDialog();
                mForm.DialogResult = true;
                mForm.Output = User_id;
                mForm.Close();
            }

            /// <summary>
            /// Same completion as above, but Output stays empty.
            /// </summary>
            public void CompleteFromScript()
            {
                new MessageBoxView("가입이 완료되었습니다.", 5).ShowDialog();
                mForm.DialogResult = true;
                mForm.Close();
            }

            /// <summary>
            /// Behaves like the parameterless CompleteFromScript.
            /// </summary>
            public void MethodToCallFromScript()
            {
                new MessageBoxView("가입이 완료되었습니다.", 5).ShowDialog();
                mForm.DialogResult = true;
                mForm.Close();
            }
        }
        #endregion

        #region [WebBrowser no script error.]
        /// <summary>
        /// Declared by IID so the browser's document object can be cast to it to look up the
        /// browser behind it.
        /// </summary>
        [ComImport, Guid("6D5140C1-7436-11CE-8034-00AA006009FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IOleServiceProvider
        {
            /// <summary>
            /// QueryService returns its HRESULT as an int instead of throwing; SetSilent ignores it
            /// and checks the out object for null.
            /// </summary>
            [PreserveSig]
            int QueryService([In] ref Guid guidService, [In] ref Guid riid, [MarshalAs(UnmanagedType.IDispatch)] out object ppvObject);
        }

        public static void SetSilent(WebBrowser browser, bool silent)
        {
            if (browser == null)
                throw new ArgumentNullException("browser");

            // get an IWebBrowser2 from the document
            IOleServiceProvider sp = browser.Document as IOleServiceProvider;
            // A missing document, for example before the first page loads, makes this a no-op.
            if (sp != null)
            {
                Guid IID_IWebBrowserApp = new Guid("0002DF05-0000-0000-C000-000000000046");
                Guid IID_IWebBrowser2 = new Guid("D30C1661-CDAF-11d0-8A3E-00C04FC9E26E");

                object webBrowser;
                sp.QueryService(ref IID_IWebBrowserApp, ref IID_IWebBrowser2, out webBrowser);
                if (webBrowser != null)
                {
                    // Silent is set by a late-bound property put on the returned IDispatch object,
                    // because no managed browser interface is declared here.
                    webBrowser.GetType().InvokeMember("Silent", BindingFlags.Instance | BindingFlags.Public | BindingFlags.PutDispProperty, null, webBrowser, new object[] { silent });
                }
            }
        }

        #endregion
    }
}
