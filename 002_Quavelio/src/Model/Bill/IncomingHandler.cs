/*
 * Wraps the receiving-slip REST calls used by the bill screens: list slips, list sums, delete a
 * slip and change its memo. Each method builds a new APIHandler request and sends the user's
 * bearer token and site id as headers. It waits synchronously with a 10-second timeout, parses the
 * body as JSON and treats the string status "200" as success. Any other status shows the server's
 * msg in a modal MessageBoxView. An exception shows a fixed connection-error dialog and writes the
 * exception to a log named with the current date. Results return through the caller's collection
 * or an out flag.
 */
using Quavelio.Base;
using Quavelio.Common.Utility;
using Quavelio.Model.Login;
using Quavelio.View.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Quavelio.Model.Bill
{
    public class IncomingHandler
    {

        /// <summary>
        /// Clears IncomingList first and then refills it from resp.recvs. On a server error, an
        /// empty result or an exception, the caller is left with an empty list rather than the old
        /// rows.
        /// </summary>
        public void getIncomingList(LoginData User_Info, string recv_date, string Cus_id, string recv_type, ObservableCollection<IncomingData> IncomingList)
        {
            try
            {
                IncomingList.Clear();
                APIHandler api = new APIHandler();
                RestRequest request = api.Get(@"/receiving/slip");

                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                // The range text is appended unchanged after the between: prefix, so the caller
                // must already pass it in the form the server expects.
                request.AddParameter("recv_date", "between:" + recv_date);
                // The type and customer filters are sent only when non-empty; null or empty means
                // no filter on that field.
                if (!string.IsNullOrEmpty(recv_type))
                {
                    request.AddParameter("recv_type", recv_type);
                }
                if (!string.IsNullOrEmpty(Cus_id))
                {
                    request.AddParameter("cus_id", Cus_id);
                }
                // RestSharp's Timeout is in milliseconds, so 10000 is 10 seconds.
                request.Timeout = 10000;
                IRestResponse response = api.client.Execute(request);

                string result = response.Content.ToString();
                // A body that is not JSON throws here, and a missing status key makes the ToString
                // on the next line throw; both cases land in the catch block.
                var objResponse = JObject.Parse(result);
                string status = objResponse["status"].ToString();

                if (result != null)
                {
                    if (status.Equals("200"))
                    {
                        // Json.NET matches the slip keys to IncomingData property names ignoring
                        // case. A missing resp or recvs key throws and is handled by the catch.
                        List<IncomingData> IncomingListData = JsonConvert.DeserializeObject<List<IncomingData>>(objResponse["resp"]["recvs"].ToString());
                        if (IncomingListData.Count > 0)
                        {
                            foreach (IncomingData incomingData in IncomingListData)
                            {
                                IncomingList.Add(incomingData);
                            }
                        }
                    }
                    else
                    {
                        new MessageBoxView(objResponse["msg"].ToString(), 2).ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                // Connection failures, non-JSON bodies and missing keys all end here with the same
                // fixed message. The real exception text goes to a log whose name carries today's
                // date in yyyy-MM-dd form.
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                LogHandler.log(ex.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }


        /// <summary>
        /// result starts false and becomes true only when the server answers status 200. It stays
        /// false on any other status and on any exception.
        /// </summary>
        public void IncomingDeleted(LoginData User_Info, string Recv_id, out bool result)
        {
            result = false;
            try
            {

                APIHandler api = new APIHandler();
                RestRequest request = api.Delete(@"/receiving/slip/" + Recv_id);
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                request.RequestFormat = DataFormat.Json;
                request.Timeout = 10000;
                IRestResponse response = api.client.Execute(request);

                var objResponse = JObject.Parse(response.Content.ToString());
                string status = objResponse["status"].ToString();

                if (response != null)
                {
                    if (status.Equals("200"))
                    {
                        result = true;
                    }
                    else
                    {                      
                        // Each period in the server message becomes a line break, so a message
                        // with several sentences shows one sentence per line.
                        new MessageBoxView(objResponse["msg"].ToString().Replace(".","\n"), 2).ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                LogHandler.log(ex.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }


        /// <summary>
        /// Sends {"recv_memo": Memo} as the JSON body of a PUT to the slip's URL. Status 200 alone
        /// is not enough: result turns true only if resp.updated_cnt is above zero. A 200 reply
        /// that updated no row therefore reports false without showing any dialog.
        /// </summary>
        public void IncomingMemoUpdated(LoginData User_Info, string Recv_id,string Memo, out bool result)
        {
            result = false;
            try
            {
              
                string json = JsonConvert.SerializeObject(new { recv_memo = Memo});

                APIHandler api = new APIHandler();
                RestRequest request = api.Put(@"/receiving/slip/" + Recv_id);
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                request.RequestFormat = DataFormat.Json;
                request.AddParameter("application/json", json, ParameterType.RequestBody);
                request.Timeout = 10000;
                IRestResponse response = api.client.Execute(request);

                var objResponse = JObject.Parse(response.Content.ToString());
                string status = objResponse["status"].ToString();

                if (response != null)
                {
                    if (status.Equals("200"))
                    {
                        if((int)objResponse["resp"]["updated_cnt"] > 0)
                        {
                            result = true;
                        }
                    }
                    else
                    {                    
                        new MessageBoxView(objResponse["msg"].ToString(), 2).ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                LogHandler.log(ex.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }

        /// <summary>
        /// Follows the same flow as getIncomingList but calls the sum endpoint, filtering only by
        /// stocked_at over the given range. Rows are still read from resp.recvs into IncomingData.
        /// </summary>
        public void getTotalIncoming(LoginData User_Info, string recv_date, ObservableCollection<IncomingData> IncomingList)
        {
            try
            {
                IncomingList.Clear();
                APIHandler api = new APIHandler();
                RestRequest request = api.Get(@"/receiving/sum");

                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                request.AddParameter("stocked_at", "between:" + recv_date);
                request.Timeout = 10000;
                IRestResponse response = api.client.Execute(request);

                string result = response.Content.ToString();
                var objResponse = JObject.Parse(result);
                string status = objResponse["status"].ToString();

                if (result != null)
                {
                    if (status.Equals("200"))
                    {
                        List<IncomingData> IncomingListData = JsonConvert.DeserializeObject<List<IncomingData>>(objResponse["resp"]["recvs"].ToString());
                        if (IncomingListData.Count > 0)
                        {
                            foreach (IncomingData incomingData in IncomingListData)
                            {
                                IncomingList.Add(incomingData);
                            }
                        }
                    }
                    else
                    {
                        new MessageBoxView(objResponse["msg"].ToString(), 2).ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                LogHandler.log(ex.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }


    }
}
