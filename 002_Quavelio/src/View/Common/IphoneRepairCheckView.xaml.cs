/*
 * Hosts a web page in an embedded browser and walks the user through its captcha form by polling
 * the page's DOM once a second. The constructor sets up the browser emulation registry value,
 * navigates to the given address and starts the timer. In mode 0 each tick copies the captcha
 * image into a second browser. The captcha button handlers write the typed code into the page or
 * press submit or refresh, then set the mode and restart the timer. In mode 1 each tick reads
 * error markers and the hardware section of the result, shows a message box and closes the window
 * once it finds a result or an error.
 */
using JWT.Builder;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Quavelio.Base;
using mshtml;
using RestSharp;
using System.Windows.Threading;
using Quavelio.Common.Utility;
using System.Runtime.InteropServices;
using System.Reflection;


namespace Quavelio.View.Common
{ 
    /// <summary>
    /// IphoneRepairCheckView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class IphoneRepairCheckView : WindowBase
    {
        /// <summary>
        /// Selects what each tick looks for: 0 waits for the captcha image, 1 waits for the outcome
        /// of a submitted code. Button handlers set it before they restart the timer.
        /// </summary>
        public int TickerMode = 0;
        public DispatcherTimer timer;
        public IphoneRepairCheckView(string address)
        {
            InitializeComponent();

            // Runs before the first navigation, so the emulation registry value is already written
            // when the page starts loading.
            IEVersionCheck();
            // Every finished navigation reapplies silent mode, since SetSilent reaches the browser
            // through the current document and does nothing while that is null.
            browser.Navigated += wbMain_Navigated;
            browser.Navigate(address);

            timer = new DispatcherTimer();
            timer.Interval = new TimeSpan(0, 0, 1);
            timer.Tick += Timer_Tick;
            // Stopping on close keeps later ticks from reading the DOM of a window that is gone.
            Closed += (sender, e) => timer.Stop();
            timer.Start();

        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Mode 0 polls for the captcha image; until it appears, each tick finds nothing and
            // the timer keeps running.
            if(TickerMode == 0) {

                var HtmlDoc3 = (IHTMLDocument3)browser.Document;

                IHTMLElementCollection imgelements = HtmlDoc3.getElementsByTagName("img");

                foreach (dynamic img in imgelements)
                {
                    if (img.getAttribute("alt") == "captcha image")
                    {
                        try
                        {
                            // The image is copied only when reading nameProp throws; an image
                            // whose read succeeds is skipped and polling goes on.
                            var test = img.getAttribute("nameProp");
                        }
                        catch
                        {
                            // The image markup is rendered alone in the captcha browser, and the
                            // timer stops so the copy happens once until a button handler restarts
                            // it.
                            captcha.NavigateToString(img.outerHTML);
                            timer.Stop();
                            return;
                        }

                    }
                }
            }
            else if(TickerMode == 1)
            {
                var HtmlDoc3 = (IHTMLDocument3)browser.Document;

                IHTMLElementCollection inputelements = HtmlDoc3.getElementsByTagName("input");

                foreach (dynamic input in inputelements)
                {
                    if (input.getAttribute("id") == "captcha-input")
                    {
                        try
                        {
                            var describedBy = input.getAttribute("aria-describedby");
                            // A describedby value of captcha-input-error is treated as a rejected
                            // code, and the user is asked to type it again.
                            if (describedBy == "captcha-input-error")
                            {
                                // Going back to mode 0 with the timer still running makes later
                                // ticks, also those while the message is open, look for the
                                // captcha image again.
                                TickerMode = 0;
                                MessageBoxView box = new MessageBoxView("코드가 맞지 않습니다. 다시 입력해주세요.", 5);
                                box.ShowDialog();
                                break;
                            }
                        }
                        catch
                        {

                        }

                    }
                    else if (input.getAttribute("id") == "serial-number")
                    {
                        try
                        {
                            var describedBy = input.getAttribute("aria-describedby");
                            // An error-wrapper-5 reference on the serial number field is treated
                            // as a bad IMEI. The timer stops before the modal box so no tick runs
                            // while it is open, and then the window closes.
                            if (describedBy == "error-wrapper-5")
                            {
                                timer.Stop();
                                MessageBoxView box = new MessageBoxView("IMEI가 정확하지 않습니다. 확인해 주세요", 5);
                                box.ShowDialog();

                                TickerMode = 0;

                                Close();
                                return;
                            }
                        }
                        catch
                        {

                        }

                    }
                }
                // After the input checks, alert takes the innerText of the last h3 whose
                // grandparent element has id hardware, and stays empty while that section is
                // absent.
                string alert = string.Empty;
                var HtmlDoc3h3 = (IHTMLDocument3)browser.Document;

                IHTMLElementCollection h3elements = HtmlDoc3h3.getElementsByTagName("h3");

                foreach (dynamic h in h3elements)
                {
                    var id = h.parentElement.parentElement.getAttribute("id");
                    if(id == "hardware")
                    {
                        alert = h.innerText;
                    }
                }

                // An empty alert also takes this branch, so ticks before the result loads find no
                // matching p and polling continues. When the heading is not marked 만료됨, the first
                // p under the hardware section supplies the date appended to the message.
                if (!alert.Contains("만료됨"))
                {
                    var HtmlDoc3p = (IHTMLDocument3)browser.Document;

                    IHTMLElementCollection pelements = HtmlDoc3p.getElementsByTagName("p");

                    foreach (dynamic p in pelements)
                    {
                        var id = p.parentElement.parentElement.getAttribute("id");
                        if (id == "hardware")
                        {
                            string expiryText = p.innerText;

                            // With no colon, index is -1 and Skip(1) keeps the text from its
                            // second character.
                            int index = expiryText.IndexOf(":");
                            // Takes up to 20 characters after the colon and its space. Text like
                            // "...: YYYY년 M월 D일" becomes "YYYY-M-D" after the replacements below.
                            expiryText = new string(expiryText.Skip(index + 2).Take(20).ToArray());
                            expiryText = expiryText.Trim();
                            expiryText = expiryText.Replace("년", "-");
                            expiryText = expiryText.Replace("월", "-");
                            expiryText = expiryText.Replace("일", "");
                            expiryText = expiryText.Replace(" ", "");
                            alert = alert + "\n 만료일: " + expiryText;

                            // The timer stops before the modal box because ticks keep firing while
                            // ShowDialog waits.
                            timer.Stop();
                            MessageBoxView boxs = new MessageBoxView(alert, 5);
                            boxs.ShowDialog();

                            Close();
                            break;
                        }
                    }
                }
                else if (!String.IsNullOrEmpty(alert))
                {
                    timer.Stop();
                    MessageBoxView box = new MessageBoxView(alert, 5);
                    box.ShowDialog();

                    Close();
                }

            }
            
         }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

            // Writes the typed code into the page's captcha-input field, then presses the first
            // submit button that has no id. The mode switches to 1 and the timer restarts only
            // when such a button is found.
            var HtmlDoc3 = (IHTMLDocument3)browser.Document;
            IHTMLElementCollection inputelements = HtmlDoc3.getElementsByTagName("input");

            foreach (dynamic input in inputelements)
            {
                if (input.getAttribute("id") == "captcha-input")
                {
                    input.setAttribute("value", text.Text);
                    break;
                }
            }

            IHTMLElementCollection buttonelements = HtmlDoc3.getElementsByTagName("button");
            foreach (dynamic button in buttonelements)
            {
                var id = button.getAttribute("id");
                var type = button.getAttribute("type");
                if (type == "submit" && String.IsNullOrEmpty(id))
                {
                    button.click();
                    TickerMode = 1;
                    timer.Start();
                    break;
                }
            }

        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void wbMain_Navigated(object sender, NavigationEventArgs e)
        {
            SetSilent(browser, true);
        }

        /// <summary>
        /// Minimal COM declaration of the service provider interface, used to reach the browser
        /// object behind the document.
        /// </summary>
        [ComImport, Guid("6D5140C1-7436-11CE-8034-00AA006009FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IOleServiceProvider
        {
            [PreserveSig]
            int QueryService([In]ref Guid guidService, [In]ref Guid riid, [MarshalAs(UnmanagedType.IDispatch)]out object ppvObject);
        }

        /// <summary>
        /// Sets the Silent property of the browser's IWebBrowser2 object, which suppresses its
        /// dialog boxes. Nothing happens when the document is null or does not expose the service
        /// provider, or when QueryService returns no object.
        /// </summary>
        public static void SetSilent(WebBrowser browser, bool silent)
        {
            if (browser == null)
                throw new ArgumentNullException("browser");

            // get an IWebBrowser2 from the document
            IOleServiceProvider sp = browser.Document as IOleServiceProvider;
            if (sp != null)
            {
                Guid IID_IWebBrowserApp = new Guid("0002DF05-0000-0000-C000-000000000046");
                Guid IID_IWebBrowser2 = new Guid("D30C1661-CDAF-11d0-8A3E-00C04FC9E26E");

                object webBrowser;
                sp.QueryService(ref IID_IWebBrowserApp, ref IID_IWebBrowser2, out webBrowser);
                if (webBrowser != null)
                {
                    // The property is set through a late-bound IDispatch call, so no interop type
                    // for IWebBrowser2 is needed.
                    webBrowser.GetType().InvokeMember("Silent", BindingFlags.Instance | BindingFlags.Public | BindingFlags.PutDispProperty, null, webBrowser, new object[] { silent });
                }
            }
        }



        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            // Presses the page's refresh button, a type=button element without an id whose class
            // attribute matches exactly. It then restarts the timer in mode 0 so the new image
            // gets copied into the captcha browser.
            var htmlDoc = (IHTMLDocument3)browser.Document;
            IHTMLElementCollection buttonelements = htmlDoc.getElementsByTagName("button");
            foreach (dynamic button in buttonelements)
            {
                var id = button.getAttribute("id");
                var type = button.getAttribute("type");
                if (type == "button" && String.IsNullOrEmpty(id))
                {
                    var className = button.getAttribute("ClassName");
                    if (className.Equals("refresh-captcha captcha-button"))
                    {
                        button.click();
                        TickerMode = 0;
                        timer.Start();
                        break;
                    }

                }

            }
        }
        /// <summary>
        /// Makes sure the browser emulation value for Quavelio.exe is set. When the value reads as
        /// 0, which is also the default passed for a missing value, 9000 is written as a DWORD; an
        /// existing non-zero value is left alone.
        /// </summary>
        void IEVersionCheck()
        {
            if (Environment.Is64BitOperatingSystem)
            {
                // On a 64-bit OS the Wow6432Node path is used, the registry view that 32-bit
                // programs see.
                int currentvalue = Convert.ToInt32(RegistryHandler.GetOtherRegistryKeyObject(@"SOFTWARE\Wow6432Node\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION", "Quavelio.exe", 0));
                if (currentvalue == 0)
                {
                    RegistryHandler.SetOtherRegistryKey(@"SOFTWARE\Wow6432Node\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION", "Quavelio.exe", RegistryHandler.RegValueType.DWord, 9000);
                }
            }
            else
            {
                int currentvalue = Convert.ToInt32(RegistryHandler.GetOtherRegistryKeyObject(@"SOFTWARE\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION", "Quavelio.exe", 0));
                if (currentvalue == 0)
                {
                    RegistryHandler.SetOtherRegistryKey(@"SOFTWARE\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION", "Quavelio.exe", RegistryHandler.RegValueType.DWord, 9000);
                }
            }

        }
    }
}
