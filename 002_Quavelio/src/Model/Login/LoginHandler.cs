/*
 * Wraps the login, site and account REST calls of the PC client. Each public method builds a
 * RestSharp request through a new APIHandler and sends it synchronously with a ten-second timeout.
 * It then parses the reply as a JSON object and compares its "status" with the text "200". On
 * success it takes its value from "resp" (from "msg" in Find_Pass) and sets its out flag. On any
 * other status it queues a dialog with the server's "msg" on the WPF dispatcher and leaves the
 * flag false. Every method except getServerVersionInfo catches exceptions, shows a fixed dialog
 * and logs them.
 */
using Quavelio.Common.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections;
using System.Windows;
using Updater.Model;

namespace Quavelio.Model.Login
{
    /// <summary>
    /// Holds no fields, so nothing is kept between calls; any token returned by a login must be
    /// kept by the caller and passed to getSiteInfo or SaveSiteInfo, the only methods that send a
    /// bearer Authorization header.
    /// </summary>
    public class LoginHandler
    {
        /// <summary>
        /// Posts site_name, user_id, user_pass and pc_env from loginData to /pc_auth and returns
        /// resp.jwt_token only when status is "200". Any other status or any exception returns an
        /// empty string with result false, so check result rather than the string.
        /// </summary>
        public string Login(LoginData loginData,out bool result)
        {
            string jwt_token = string.Empty;
            // Assigned first so the catch path, which never touches it, still leaves it false.
            result = false;
            try
            {
                // Hashtable keeps no insertion order, so the serialized JSON keys may come out in
                // any order.
                Hashtable hashtable = new Hashtable();
                hashtable.Add("site_name", loginData.Site_name);
                hashtable.Add("user_id", loginData.User_id);
                hashtable.Add("user_pass", loginData.User_pass);
                hashtable.Add("pc_env", loginData.Pc_env);
                var json = JsonConvert.SerializeObject(hashtable);

                APIHandler apiHandler = new APIHandler();
                var _request = apiHandler.Post("/pc_auth");

                _request.RequestFormat = RestSharp.DataFormat.Json;
                // In RestSharp a RequestBody parameter named with a content type sends the string
                // as the raw body with that Content-Type.
                _request.AddParameter("application/json", json, ParameterType.RequestBody);
                // Timeout is in milliseconds; if the call times out there is no JSON to parse, so
                // the lines below throw and the catch branch runs.
                _request.Timeout = 10000;

                

                IRestResponse response = apiHandler.client.Execute(_request);
                // A reply without a "status" key makes jobj["status"] null, so ToString throws and
                // control goes to the catch.
                JObject jobj = JObject.Parse(response.Content.ToString());
                string status = jobj["status"].ToString();

                if (response != null)
                {
                    // Compared as text: both a numeric 200 and a string "200" in the JSON give
                    // "200" from ToString.
                    if (status.Equals("200"))
                    {
                        jwt_token = jobj["resp"]["jwt_token"].ToString();
                        result = true;
                    }                    
                    else
                    {
                        // BeginInvoke only queues the dialog on the UI thread, so Login returns
                        // with result false before the user has seen or closed it.
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate
                        {
                            View.Common.MessageBoxView messageBox = new View.Common.MessageBoxView(jobj["msg"].ToString(), 2);
                            messageBox.ShowDialog();
                        }));
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the status branch, this dialog is built and shown on the calling thread,
                // and ShowDialog blocks, so the log line runs only after the user closes it.
                View.Common.MessageBoxView messageBox = new View.Common.MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2);
                messageBox.ShowDialog();
                // The second argument to LogHandler.log is a fixed prefix joined to today's date
                // in yyyy-MM-dd form.
                LogHandler.log(ex.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }


            return jwt_token;
        }

        /// <summary>
        /// Same request and reply handling as Login, but posts to /auth/pc and maps fields
        /// differently: Site_name is sent as user_id, User_id as pu_id and User_pass as pu_pass.
        /// </summary>
        public string ClientLogin(LoginData loginData, out bool result)
        {
            string jwt_token = string.Empty;
            result = false;
            try
            {
                Hashtable hashtable = new Hashtable();
                // Whatever the caller put in Site_name becomes user_id for this endpoint.
                hashtable.Add("user_id", loginData.Site_name);
                hashtable.Add("pu_id", loginData.User_id);
                hashtable.Add("pu_pass", loginData.User_pass);
                hashtable.Add("pc_env", loginData.Pc_env);
                var json = JsonConvert.SerializeObject(hashtable);

                APIHandler apiHandler = new APIHandler();
                var _request = apiHandler.Post("/auth/pc");

                _request.RequestFormat = RestSharp.DataFormat.Json;
                _request.AddParameter("application/json", json, ParameterType.RequestBody);
                _request.Timeout = 10000;



                IRestResponse response = apiHandler.client.Execute(_request);
                JObject jobj = JObject.Parse(response.Content.ToString());
                string status = jobj["status"].ToString();

                if (response != null)
                {
                    if (status.Equals("200"))
                    {
                        jwt_token = jobj["resp"]["jwt_token"].ToString();
                        result = true;
                    }
                    else
                    {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate
                        {
                            View.Common.MessageBoxView messageBox = new View.Common.MessageBoxView(jobj["msg"].ToString(), 2);
                            messageBox.ShowDialog();
                        }));
                    }
                }
            }
            catch (Exception ex)
            {
                View.Common.MessageBoxView messageBox = new View.Common.MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2);
                messageBox.ShowDialog();
                LogHandler.log(ex.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }


            return jwt_token;
        }

        /// <summary>
        /// Posts the caller's hashtable to /auth/pc3. Status "200" returns resp.jwt_token. Status
        /// "402" also sets result true but leaves the token empty. For example, a 402 reply returns
        /// "" with result true, so result alone does not show that a token was issued.
        /// </summary>
        public string UserLogin(Hashtable hashtable, out bool result)
        {
            string jwt_token = string.Empty;
            result = false;
            try
            {
                
                // No keys are added or checked here; the caller decides the whole body.
                var json = JsonConvert.SerializeObject(hashtable);

                APIHandler apiHandler = new APIHandler();
                var _request = apiHandler.Post("/auth/pc3");

                _request.RequestFormat = RestSharp.DataFormat.Json;
                _request.AddParameter("application/json", json, ParameterType.RequestBody);
                _request.Timeout = 10000;



                IRestResponse response = apiHandler.client.Execute(_request);
                JObject jobj = JObject.Parse(response.Content.ToString());
                string status = jobj["status"].ToString();

                if (response != null)
                {
                    if (status.Equals("200"))
                    {
                        jwt_token = jobj["resp"]["jwt_token"].ToString();
                        result = true;
                    }
                    else if (status.Equals("402"))
                    {
                        // 402 counts as success without a token and without showing the server's
                        // msg.
                        result = true;
                    }
                    else
                    {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate
                        {
                            View.Common.MessageBoxView messageBox = new View.Common.MessageBoxView(jobj["msg"].ToString(), 2);
                            messageBox.ShowDialog();
                        }));
                    }
                }
            }
            catch (Exception ex)
            {
                View.Common.MessageBoxView messageBox = new View.Common.MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2);
                messageBox.ShowDialog();
                LogHandler.log(ex.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }


            return jwt_token;
        }

        /// <summary>
        /// Loads the site record for site_id with the bearer token. On failure it returns a new empty
        /// SiteData, not null, so check result before using it.
        /// </summary>
        public SiteData getSiteInfo(string site_id,string token, out bool result)
        {
            result = false;
            SiteData data = new SiteData();
            try
            {
                APIHandler apiHandler = new APIHandler();
                // site_id becomes the last path segment, e.g. "abc" gives /pc/abc.
                var _request = apiHandler.Get("/pc/"+site_id);
                // Sent as "Bearer " plus the token exactly as passed.
                _request.AddHeader("Authorization", "Bearer " + token);
                _request.Timeout = 10000;

                string content = apiHandler.client.Execute(_request).Content.ToString();
                JObject jobj = JObject.Parse(content);
                string status = jobj["status"].ToString();

                if (content != null)
                {
                    if (status.Equals("200"))
                    {
                        // Only resp.site is mapped. Newtonsoft matches keys such as "site_id" to
                        // Site_id regardless of case. Properties missing from the JSON keep their
                        // defaults: null strings and 0 for Imei_credit.
                        data = JsonConvert.DeserializeObject<SiteData>(jobj["resp"]["site"].ToString());
                        result = true;
                    }
                    else
                    {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate
                        {
                            View.Common.MessageBoxView messageBox = new View.Common.MessageBoxView(jobj["msg"].ToString(), 2);
                            messageBox.ShowDialog();
                        }));
                    }
                }
            }
            catch (Exception e)
            {
                View.Common.MessageBoxView messageBox = new View.Common.MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2);
                messageBox.ShowDialog();
                LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }

            return data;
        }

        /// <summary>
        /// PUTs the whole site record to /pc/{Site_id} with the bearer token; result is true only
        /// on status "200", and only status and msg are read from the reply.
        /// </summary>
        public void SaveSiteInfo(string token,SiteData sitedata, out bool result)
        {
            result = false;
            try
            {
                // SiteDataAPI carries the same values under lower-case property names, so the JSON
                // keys come out as site_id, co_name, imei_credit and so on rather than the
                // capitalized SiteData names.
                SiteDataAPI newData = new SiteDataAPI(sitedata);
                var json = JsonConvert.SerializeObject(newData);

                APIHandler apiHandler = new APIHandler();
                // Site_id picks the record in the URL and is also sent inside the body.
                var _request = apiHandler.Put("/pc/"+ sitedata.Site_id);
                _request.AddHeader("Authorization", "Bearer " + token);
                _request.RequestFormat = RestSharp.DataFormat.Json;
                _request.AddParameter("application/json", json, ParameterType.RequestBody);
                _request.Timeout = 10000;

                string content = apiHandler.client.Execute(_request).Content.ToString();
                JObject jobj = JObject.Parse(content);
                string status = jobj["status"].ToString();

                if (content != null)
                {
                    if (status.Equals("200"))
                    {
                        result = true;
                    }
                    else
                    {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate
                        {
                            View.Common.MessageBoxView messageBox = new View.Common.MessageBoxView(jobj["msg"].ToString(), 2);
                            messageBox.ShowDialog();
                        }));
                    }
                }
            }
            catch (Exception e)
            {
                View.Common.MessageBoxView messageBox = new View.Common.MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2);
                messageBox.ShowDialog();
                LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }

        /// <summary>
        /// isPcAdmin carries the server's is_pc_admin flag, and succeeded means the call succeeded. A
        /// false isPcAdmin is only meaningful when succeeded is true.
        /// </summary>
        public string getSite(string User, out bool isPcAdmin,out bool succeeded)
        {
            isPcAdmin = false;
            succeeded = false;
            string co_name = string.Empty;
            try
            {
                APIHandler apiHandler = new APIHandler();
                // User is appended as the user_id query value.
                var _request = apiHandler.Get("/join/pc?user_id="+ User);
                _request.Timeout = 10000;

               

                string content = apiHandler.client.Execute(_request).Content.ToString();
                JObject jobj = JObject.Parse(content);
                string status = jobj["status"].ToString();

                if (content != null)
                {
                    if (status.Equals("200"))
                    {
                        // co_name is set before the is_pc_admin cast, so if that cast throws, the
                        // name is still returned while succeeded stays false.
                        co_name = jobj["resp"]["co_name"].ToString();
                        // The explicit bool conversion throws when is_pc_admin is missing or not
                        // convertible, which sends control to the catch.
                        isPcAdmin = (bool)jobj["resp"]["is_pc_admin"];
                        succeeded = true;
                    }
                    else
                    {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate
                        {
                            View.Common.MessageBoxView messageBox = new View.Common.MessageBoxView(jobj["msg"].ToString(), 2);
                            messageBox.ShowDialog();
                        }));
                    }
                }
            }
            catch (Exception e)
            {
                View.Common.MessageBoxView messageBox = new View.Common.MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2);
                messageBox.ShowDialog();
                LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }

            return co_name;
        }

        /// <summary>
        /// Posts the caller's hashtable unchanged to /join/pc; result is true only on status "200",
        /// and resp is not read.
        /// </summary>
        public void CreateAdmin(Hashtable table,out bool result)
        {
            result = false;
            try
            {
                var json = JsonConvert.SerializeObject(table);

                APIHandler apiHandler = new APIHandler();
                var _request = apiHandler.Post("/join/pc");
                _request.RequestFormat = RestSharp.DataFormat.Json;
                _request.AddParameter("application/json", json, ParameterType.RequestBody);
                _request.Timeout = 10000;

                

                string content = apiHandler.client.Execute(_request).Content.ToString();
                JObject jobj = JObject.Parse(content);
                string status = jobj["status"].ToString();

                if (content != null)
                {
                    if (status.Equals("200"))
                    {
                        result = true;
                    }
                    else
                    {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate
                        {
                            View.Common.MessageBoxView messageBox = new View.Common.MessageBoxView(jobj["msg"].ToString(), 2);
                            messageBox.ShowDialog();
                        }));
                    }
                }
            }
            catch (Exception e)
            {
                View.Common.MessageBoxView messageBox = new View.Common.MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2);
                messageBox.ShowDialog();
                LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }

        /// <summary>
        /// The value returned is the found "resp.user_id". co_name is sent as the "co_name"
        /// parameter.
        /// </summary>
        public string Find_ID(string co_name,string Phone_Number, out bool result)
        {
            result = false;
            string user_id = string.Empty;
            try
            {
                APIHandler apiHandler = new APIHandler();
                var _request = apiHandler.Get("/auth/pc3/find_id");
                // For a GET request RestSharp sends added parameters as query-string values, so
                // the request carries co_name and phone_no, the key Phone_Number is sent under.
                _request.AddParameter("co_name", co_name);
                _request.AddParameter("phone_no", Phone_Number);
                _request.Timeout = 10000;



                string content = apiHandler.client.Execute(_request).Content.ToString();
                JObject jobj = JObject.Parse(content);
                string status = jobj["status"].ToString();

                if (content != null)
                {
                    if (status.Equals("200"))
                    {
                        user_id = jobj["resp"]["user_id"].ToString();
                        result = true;
                    }
                    else
                    {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate
                        {
                            View.Common.MessageBoxView messageBox = new View.Common.MessageBoxView(jobj["msg"].ToString(), 2);
                            messageBox.ShowDialog();
                        }));
                    }
                }
            }
            catch (Exception e)
            {
                View.Common.MessageBoxView messageBox = new View.Common.MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2);
                messageBox.ShowDialog();
                LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }

            return user_id;
        }

        /// <summary>
        /// Posts {"user_id": User_id} to /auth/pc3/temp_pass and, on status "200", returns the
        /// phone_no found inside msg; on any other outcome it returns an empty string.
        /// </summary>
        public string Find_Pass(string User_id, out bool result)
        {
            string phone_no = string.Empty;
            result = false;
            try
            {
                Hashtable hashtable = new Hashtable();
                hashtable.Add("user_id", User_id);
                
                var json = JsonConvert.SerializeObject(hashtable);

                APIHandler apiHandler = new APIHandler();
                var _request = apiHandler.Post("/auth/pc3/temp_pass");

                _request.RequestFormat = RestSharp.DataFormat.Json;
                _request.AddParameter("application/json", json, ParameterType.RequestBody);
                _request.Timeout = 10000;



                IRestResponse response = apiHandler.client.Execute(_request);
                JObject jobj = JObject.Parse(response.Content.ToString());
                string status = jobj["status"].ToString();

                if (response != null)
                {
                    if (status.Equals("200"))
                    {
                        // On success msg is read as an object holding phone_no, whereas the error
                        // branch below shows msg as plain text.
                        phone_no = jobj["msg"]["phone_no"].ToString();
                        result = true;
                    }
                    else
                    {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate
                        {
                            View.Common.MessageBoxView messageBox = new View.Common.MessageBoxView(jobj["msg"].ToString(), 2);
                            messageBox.ShowDialog();
                        }));
                    }
                }

                
            }
            catch (Exception ex)
            {
                View.Common.MessageBoxView messageBox = new View.Common.MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2);
                messageBox.ShowDialog();
                LogHandler.log(ex.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }


            return phone_no;
        }

        /// <summary>
        /// Fetches update information for version and returns resp mapped onto VersionData, or a
        /// new empty VersionData on any other status. It has no try/catch and no out flag, so
        /// transport and parse exceptions reach the caller, and a non-200 reply is visible only
        /// through the empty record and the queued dialog.
        /// </summary>
        public VersionData getServerVersionInfo(string version)
        {
            VersionData data = new VersionData();
            APIHandler apiHandler = new APIHandler();
            // Unlike the other calls, Get receives an absolute address with version appended as
            // its last path segment.
            var _request = apiHandler.Get("http://api.update-server.example/v3/update/pc/"+ version);

            _request.Timeout = 10000;

            IRestResponse response = apiHandler.client.Execute(_request);

            string content = response.Content.ToString();
            JObject jobj = JObject.Parse(content);
            string status = jobj["status"].ToString();

            if (response != null)
            {
                if (status.Equals("200"))
                {
                    data = JsonConvert.DeserializeObject<VersionData>(jobj["resp"].ToString());
                    
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate
                    {
                        View.Common.MessageBoxView messageBox = new View.Common.MessageBoxView(jobj["msg"].ToString(), 2);
                        messageBox.ShowDialog();
                    }));
                }
            }

            return data;
        }
        /// <summary>
        /// BeginInvoke takes a Delegate, and an anonymous method must be converted to a concrete
        /// delegate type first; this parameterless type fills that role for every dispatcher call
        /// above.
        /// </summary>
        private delegate void AddDelegate();
    }
}
