/*
 * Wraps the shipping-slip REST calls: list slips, list sums, create a slip, delete one and change
 * its memo. Every method builds a fresh APIHandler request with the user's bearer token and site
 * id headers and a 10-second timeout. It executes the request synchronously, parses the body with
 * JObject and checks that the status string equals "200". A non-200 status shows the server's msg
 * in a modal MessageBoxView. Exceptions are caught, shown as a fixed connection message and logged
 * to a dated file. Results go back through the caller's collection, an out flag or the returned
 * id.
 */
using Quavelio.Base;
using Quavelio.Common.Utility;
using Quavelio.Model.Login;
using System;
using System.Collections.Generic;
using Quavelio.View.Common;
using System.Windows;
using System.Collections.ObjectModel;
using RestSharp;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Collections;

namespace Quavelio.Model.Bill
{
    public   class OutgoingHandler
    {
     
        /// <summary>
        /// Clears OutgoingList, then refills it from resp.ships; on an error status or an exception
        /// the list is left empty. Deserializing each row runs OutgoingData's setters, so setCost
        /// recomputes the final price and profit, and an empty buyer name becomes the placeholder.
        /// </summary>
        public void getOutgoingList(LoginData User_Info, string ship_date,string Cus_id, string ship_type, ObservableCollection<OutgoingData> OutgoingList)
        {
            try
            {
                OutgoingList.Clear();
                APIHandler api = new APIHandler();
                RestRequest request = api.Get(@"/shipping/slip");

                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                // The date range is appended unchanged after the between: prefix. ship_type and
                // cus_id are added only when non-empty. Setting Timeout before these parameters
                // has the same effect as setting it after them.
                request.AddParameter("ship_date", "between:" + ship_date);
                request.Timeout = 10000;
                if (!string.IsNullOrEmpty(ship_type))
                {
                    request.AddParameter("ship_type", ship_type);
                }
                if (!string.IsNullOrEmpty(Cus_id))
                {
                    request.AddParameter("cus_id", Cus_id);
                }
                IRestResponse response = api.client.Execute(request);

                string result = response.Content.ToString();
                var objResponse = JObject.Parse(result);
                string status = objResponse["status"].ToString();

                if (result != null)
                {
                    if (status.Equals("200"))
                    {
                        // Json.NET matches keys to property names ignoring case. A key such as
                        // sum_ship_price_base therefore goes through the Sum_ship_price_base
                        // setter and its setCost call.
                        List<OutgoingData> OutgoingListData = JsonConvert.DeserializeObject<List<OutgoingData>>(objResponse["resp"]["ships"].ToString());
                        if (OutgoingListData.Count > 0)
                        {
                            foreach (OutgoingData OutgingData in OutgoingListData)
                            {
                                OutgoingList.Add(OutgingData);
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
                // Network errors, non-JSON bodies and missing keys all end here with the same
                // fixed dialog. The exception text goes to a log whose name carries today's date
                // in yyyy-MM-dd form.
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                LogHandler.log(ex.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }

        /// <summary>
        /// result stays false unless the delete returns status 200. On any other status the server
        /// message is shown with each period turned into a line break.
        /// </summary>
        public void OutgoingDeleted(LoginData User_Info, string Ship_id, out bool result)
        {
            result = false;
            try
            {

                APIHandler api = new APIHandler();
                RestRequest request = api.Delete(@"/shipping/slip/" + Ship_id);
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                request.RequestFormat = RestSharp.DataFormat.Json;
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
        /// PUTs {"ship_memo": Memo} to the slip URL. Success needs both status 200 and
        /// resp.updated_cnt above zero. A 200 reply that updated no row leaves result false and
        /// shows nothing.
        /// </summary>
        public void OutgoingMemoUpdated(LoginData User_Info, string Ship_id, string Memo, out bool result)
        {
            result = false;
            try
            {
               
                string json = JsonConvert.SerializeObject(new { ship_memo = Memo });

                APIHandler api = new APIHandler();
                RestRequest request = api.Put(@"/shipping/slip/" + Ship_id);
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                request.RequestFormat = RestSharp.DataFormat.Json;
                request.AddParameter("application/json", json, ParameterType.RequestBody);
                request.Timeout = 10000;
                IRestResponse response = api.client.Execute(request);

                var objResponse = JObject.Parse(response.Content.ToString());
                string status = objResponse["status"].ToString();

                if (response != null)
                {
                    if (status.Equals("200"))
                    {
                        if ((int)objResponse["resp"]["updated_cnt"] > 0)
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
        /// Serializes the Hashtable as one JSON object, using its keys as field names, and POSTs it
        /// as the new slip. On status 200 it returns the server's resp.ship_id with result true.
        /// Otherwise it returns the empty string with result false, so callers can test either
        /// value.
        /// </summary>
        public string OutgoingCreated(LoginData User_Info, Hashtable table,out bool result)
        {
            string id = string.Empty; ;
            result = false;
            try
            {               
                string json = JsonConvert.SerializeObject(table);

                APIHandler api = new APIHandler();
                RestRequest request = api.Post(@"/shipping/slip");
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                request.RequestFormat = RestSharp.DataFormat.Json;
                request.AddParameter("application/json", json, ParameterType.RequestBody);
                request.Timeout = 10000;
                IRestResponse response = api.client.Execute(request);

                var objResponse = JObject.Parse(response.Content.ToString());
                string status = objResponse["status"].ToString();

                if (response != null)
                {
                    if (status.Equals("200"))
                    {
                        // A 200 reply without resp.ship_id throws here, before result is set. The
                        // catch then shows the connection dialog while result is still false.
                        id = objResponse["resp"]["ship_id"].ToString();
                        result = true;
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
            return id;
        }

        /// <summary>
        /// Works like getOutgoingList but calls the sum endpoint, filtering only by shipped_at over
        /// the given range. Rows still come from resp.ships and pass through the same OutgoingData
        /// setters.
        /// </summary>
        public void getTotalOutgoing(LoginData User_Info, string ship_date, ObservableCollection<OutgoingData> OutgoingList)
        {
            try
            {
                OutgoingList.Clear();
                APIHandler api = new APIHandler();
                RestRequest request = api.Get(@"/shipping/sum");

                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                request.AddParameter("shipped_at", "between:" + ship_date);
                request.Timeout = 10000;
                IRestResponse response = api.client.Execute(request);

                string result = response.Content.ToString();
                var objResponse = JObject.Parse(result);
                string status = objResponse["status"].ToString();

                if (result != null)
                {
                    if (status.Equals("200"))
                    {
                        List<OutgoingData> OutgoingListData = JsonConvert.DeserializeObject<List<OutgoingData>>(objResponse["resp"]["ships"].ToString());
                        if (OutgoingListData.Count > 0)
                        {
                            foreach (OutgoingData OutgingData in OutgoingListData)
                            {
                                OutgoingList.Add(OutgingData);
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
