/*
 * Calls the site's user endpoints under /pc/{site_id}/users to list staff, register a new staff
 * member and send a join code. Each call uses a fresh APIHandler request with a bearer token and a
 * 10-second timeout. Results go back through the caller's objects: the list is refilled, the new
 * user is populated in place, and out result flags report success. The JSON body's status field
 * decides the outcome. A non-"200" status queues a dialog with the server's msg on the application
 * dispatcher, while an exception shows a connection error dialog at once and is logged to a dated
 * file.
 */
using Quavelio.Common.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace Quavelio.Model.Login
{
    /// <summary>
    /// 회원(직원) 관리: 사이트의 직원 목록, 직원 등록, 참여코드 발송 (/pc/{site_id}/users)
    /// </summary>
    public class UserHandler
    {
        /// <summary>
        /// 직원 목록 조회 (초대중인 참여코드 포함). 목록을 비우고 서버 순서대로 채웁니다.
        /// </summary>
        public void getUserList(string site_id, string token, ObservableCollection<UserData> UserList)
        {
            try
            {
                // Cleared first, so on any failure the bound list shows nothing instead of stale
                // users.
                UserList.Clear();
                APIHandler apiHandler = new APIHandler();
                var _request = apiHandler.Get("/pc/" + site_id + "/users");
                _request.AddHeader("Authorization", "Bearer " + token);
                _request.Timeout = 10000;

                // Execute runs synchronously, so the calling thread waits up to the timeout; a
                // missing or non-JSON body throws on the following lines and is handled by the
                // catch block.
                string content = apiHandler.client.Execute(_request).Content.ToString();
                JObject jobj = JObject.Parse(content);
                string status = jobj["status"].ToString();

                if (status.Equals("200"))
                {
                    // Users are added in the order of resp.users, one Add per user, so a bound
                    // view receives one collection change for each entry.
                    foreach (UserData item in JsonConvert.DeserializeObject<List<UserData>>(jobj["resp"]["users"].ToString()))
                    {
                        UserList.Add(item);
                    }
                }
                else
                {
                    // BeginInvoke only queues the dialog, so the method returns, leaving the
                    // caller an empty list and result false, before the message appears.
                    Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate
                    {
                        new View.Common.MessageBoxView(jobj["msg"].ToString(), 2).ShowDialog();
                    }));
                }
            }
            catch (Exception e)
            {
                // Unlike the status branch, this dialog is shown directly with ShowDialog on the
                // calling thread and blocks until closed, so the log entry is written only after
                // it is dismissed.
                new View.Common.MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }

        /// <summary>
        /// 직원 등록. 성공하면 서버가 준 직원 정보(puid, 등록일 등)를 user에 채웁니다.
        /// </summary>
        public void SaveNewUser(string site_id, string token, UserData user, out bool result)
        {
            result = false;
            try
            {
                // Only these four fields go into the request body; other UserData values are not
                // sent.
                Hashtable hashtable = new Hashtable();
                hashtable.Add("user_id", user.User_id);
                hashtable.Add("pu_name", user.Pu_name);
                hashtable.Add("phone_no", user.Phone_no);
                hashtable.Add("user_memo", user.User_memo);
                var json = JsonConvert.SerializeObject(hashtable);

                APIHandler apiHandler = new APIHandler();
                var _request = apiHandler.Post("/pc/" + site_id + "/users");
                _request.AddHeader("Authorization", "Bearer " + token);
                _request.RequestFormat = RestSharp.DataFormat.Json;
                _request.AddParameter("application/json", json, ParameterType.RequestBody);
                _request.Timeout = 10000;

                string content = apiHandler.client.Execute(_request).Content.ToString();
                JObject jobj = JObject.Parse(content);
                string status = jobj["status"].ToString();

                if (status.Equals("200"))
                {
                    // PopulateObject writes the server's user JSON onto the same instance the
                    // caller passed. Properties present in resp.user overwrite what was entered,
                    // and properties it lacks keep their values.
                    JsonConvert.PopulateObject(jobj["resp"]["user"].ToString(), user);
                    result = true;
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate
                    {
                        new View.Common.MessageBoxView(jobj["msg"].ToString(), 2).ShowDialog();
                    }));
                }
            }
            catch (Exception e)
            {
                new View.Common.MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }

        /// <summary>
        /// 참여코드를 휴대전화로 발송합니다.
        /// </summary>
        public void SendUserCode(string site_id, string token, string phone_no, out bool result)
        {
            result = false;
            try
            {
                // The body carries only phone_no, sent as given, with no formatting or empty check
                // here.
                Hashtable hashtable = new Hashtable();
                hashtable.Add("phone_no", phone_no);
                var json = JsonConvert.SerializeObject(hashtable);

                APIHandler apiHandler = new APIHandler();
                var _request = apiHandler.Post("/pc/" + site_id + "/users/code");
                _request.AddHeader("Authorization", "Bearer " + token);
                _request.RequestFormat = RestSharp.DataFormat.Json;
                _request.AddParameter("application/json", json, ParameterType.RequestBody);
                _request.Timeout = 10000;

                string content = apiHandler.client.Execute(_request).Content.ToString();
                JObject jobj = JObject.Parse(content);
                string status = jobj["status"].ToString();

                if (status.Equals("200"))
                {
                    // result only reports that the server accepted the request; nothing is read
                    // from resp.
                    result = true;
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate
                    {
                        new View.Common.MessageBoxView(jobj["msg"].ToString(), 2).ShowDialog();
                    }));
                }
            }
            catch (Exception e)
            {
                new View.Common.MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }

        /// <summary>
        /// A parameterless delegate type, so the anonymous methods can be passed to
        /// Dispatcher.BeginInvoke, which takes a Delegate rather than a bare lambda.
        /// </summary>
        private delegate void AddDelegate();
    }
}
