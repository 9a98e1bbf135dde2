using System;
using System.Windows;
using Quavelio.View.Common;
using RestSharp;

namespace Quavelio.Common.Utility
{
    /// <summary>
    /// 거래 서버 REST 요청 생성
    /// </summary>
    /// <remarks>
    /// 서버 주소는 설정 키 Api_Url 에서 읽습니다. 절대 주소로 만든 요청은 그 주소로 갑니다.
    /// </remarks>
    public class APIHandler
    {
        public RestClient client;

        public APIHandler()
        {
            string url = ConfigHandler.GetAppConfig("Api_Url");
            client = Uri.IsWellFormedUriString(url, UriKind.Absolute) ? new RestClient(url) : new RestClient();
        }

        /// <summary>
        /// check: 서버 주소가 설정되어 있는지
        /// </summary>
        public APIHandler(out bool check) : this()
        {
            check = client.BaseUrl != null;
        }

        public RestRequest Get(string resource)
        {
            return new RestRequest(resource, Method.GET);
        }

        public RestRequest Post(string resource)
        {
            return new RestRequest(resource, Method.POST);
        }

        public RestRequest Put(string resource)
        {
            return new RestRequest(resource, Method.PUT);
        }

        public RestRequest Delete(string resource)
        {
            return new RestRequest(resource, Method.DELETE);
        }

        /// <summary>
        /// ExecuteAsync 콜백 안의 오류: 접속 오류 안내를 UI 스레드에 띄우고 기록합니다.
        /// </summary>
        public static void CallbackError(Exception ex)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog()));
            LogHandler.log(ex.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
        }
    }
}
