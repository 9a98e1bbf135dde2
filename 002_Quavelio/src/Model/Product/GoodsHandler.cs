/*
 * Wraps the server's stock REST API for the views. Each public method builds one RestSharp request
 * through its own APIHandler, adds the bearer token (and in most methods the site id header),
 * sends it with a 10-second timeout, and parses a JSON envelope whose "status" field decides
 * success. Read methods either fill a caller-supplied ObservableCollection with new GoodsData or
 * EventData built from the deserialized items, or return a single object, string or int. Write
 * methods POST {"event_type": n, "payloads": list} to /stock and report success through an out
 * bool. Other statuses usually show the envelope's "msg" through the dispatcher, while exceptions
 * show a fixed connection message and are logged; only getReturnGoodsList sends asynchronously.
 */
using Quavelio.Common.Utility;
using Quavelio.Model.Login;
using Quavelio.View.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Threading;
using System.Windows;

namespace Quavelio.Model.Product {
    /// <summary>
    /// The methods keep no state between calls and each creates a fresh APIHandler, so one instance
    /// can serve any sequence of calls. Every method except getReturnGoodsList uses the blocking
    /// Execute, which holds the calling thread until the server answers or the 10-second timeout
    /// expires.
    /// </summary>
    public class GoodsHandler {
        int loading;
        /// <summary>
        /// Loads the stock whose status matches the given value into ReturnGoodsList. The filter
        /// goes out as stock_status=in:&lt;value&gt;, so a stock_status of "X" is sent as "in:X".
        /// Nothing is returned, and the caller observes the result only through the collection's
        /// change notifications.
        /// </summary>
        public void getReturnGoodsList(LoginData User_Info, ObservableCollection<GoodsData> ReturnGoodsList,string stock_status) {
            try {
                // Clearing happens here while adding happens in the callback. So if a second call
                // is made before the first response arrives, the list is cleared again, but both
                // responses still append their items.
                ReturnGoodsList.Clear();
                APIHandler api = new APIHandler();
                // The request built by api.Get is sent through api.client of the same APIHandler
                // instance, so the pair must come from one object.
                RestRequest request = api.Get("/stock");
                // The token and site id both come from the logged-in user. A null User_Info throws
                // here and lands in the outer catch, not in the callback.
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                request.AddParameter("stock_status", "in:" + stock_status);
                // The timeout is 10,000 milliseconds, so a silent server ends the request after 10
                // seconds, and the callback then runs with no usable JSON.
                request.Timeout = 10000;
                // The callback runs after this method has returned, so the list is cleared at once
                // but filled later; a caller reading it right after the call sees it empty. The
                // callback catches its own errors, and the list is filled on the UI thread.
                api.client.ExecuteAsync(request, response => {
                    try {
                        // Parse throws on an empty or non-JSON body. Inside this callback, that
                        // exception goes to APIHandler.CallbackError rather than to the method's
                        // own catch.
                        var reponsebody = response.Content.ToString();
                        JObject Obt = JObject.Parse(reponsebody);
                        // Success is judged by the "status" field inside the JSON body, compared
                        // as the string "200", not by the HTTP status code of the response.
                        string status = Obt["status"].ToString();
                        if (reponsebody != null) {
                            if (status.Equals("200")) {
                                // Only the array at resp.stocks is used. If that key is missing,
                                // the indexer yields null, the ToString call throws, and the error
                                // ends in CallbackError.
                                var list = JsonConvert.DeserializeObject<List<GoodsData>>(Obt["resp"]["stocks"].ToString());
                                // BeginInvoke queues the whole loop as one dispatcher item, so the
                                // items appear in server order within a single UI turn. The
                                // wrapper AddDelegate is needed because BeginInvoke takes a
                                // Delegate, not a lambda.
                                Application.Current.Dispatcher.BeginInvoke(new AddDelegate(() => {
                                    foreach (GoodsData g in list) {
                                        // Each deserialized item is passed through GoodsData's
                                        // copy constructor before it enters the collection.
                                        GoodsData goodsdata = new GoodsData(g);
                                        ReturnGoodsList.Add(goodsdata);
                                    }
                                }));
                            }
                            else {
                                Application.Current.Dispatcher.BeginInvoke(new AddDelegate(() => {
                                    // The server's own "msg" text is shown in a modal
                                    // MessageBoxView with mode 2. Because it is queued, the dialog
                                    // opens after the callback has finished.
                                    new MessageBoxView(Obt["msg"].ToString(), 2).ShowDialog();
                                }));
                            }
                        }
                    } catch(Exception e) {
                        // Catches any parse, key or deserialization failure that happens on the
                        // callback thread, where the method's own catch can no longer reach.
                        APIHandler.CallbackError(e);
                    }
                });
            } catch(Exception e) {
                // Because ExecuteAsync returns at once, only failures while building or
                // dispatching the request reach this block. In that case a fixed message is shown
                // on the calling thread, and ShowDialog blocks until the user closes it.
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                // The log name is a fixed prefix plus the current date in yyyy-MM-dd form, so all
                // API errors of one day go under one name together with the full exception text.
                Common.Utility.LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }
        /// <summary>
        /// Synchronously loads stock matching the optional filters in SearchParameter into
        /// GoodsList. Each filter key is sent only when present, and two are renamed on the way:
        /// cus_id becomes vendor_cus_id and search_at becomes stocked_at. For example, {model_id:
        /// 5, cus_id: 0} sends only model_id=5.
        /// </summary>
        public void getGoodsList(LoginData User_Info, ObservableCollection<GoodsData> GoodsList, Hashtable SearchParameter) {
            try {
                // The list is emptied before the request, so any failure below leaves it empty
                // rather than holding stale rows.
                GoodsList.Clear();
                APIHandler api = new APIHandler();
                RestRequest request = api.Get("/stock");
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                // Hashtable.ContainsKey is true even for a key stored with a null value. Such a
                // value throws on ToString, and the whole call ends in the catch with nothing
                // loaded.
                if(SearchParameter.ContainsKey("model_id")) {
                    request.AddParameter("model_id", SearchParameter["model_id"].ToString());
                }
                if(SearchParameter.ContainsKey("stock_status")) {
                    request.AddParameter("stock_status", SearchParameter["stock_status"].ToString());
                }
                if(SearchParameter.ContainsKey("search_no")) {
                    request.AddParameter("search_no", SearchParameter["search_no"].ToString());
                }
                // A cus_id of "0" counts as no vendor filter, so the parameter is left out
                // entirely instead of being sent as 0.
                if(SearchParameter.ContainsKey("cus_id") && !SearchParameter["cus_id"].ToString().Equals("0")) {
                    request.AddParameter("vendor_cus_id", SearchParameter["cus_id"].ToString());
                }
                if(SearchParameter.ContainsKey("search_at")) {
                    request.AddParameter("stocked_at", SearchParameter["search_at"].ToString());
                }
                if (SearchParameter.ContainsKey("phone_cap")) {
                    request.AddParameter("phone_cap", SearchParameter["phone_cap"].ToString());
                }
                request.Timeout = 10000;
                // Execute blocks here for up to the 10-second timeout. A failed transport gives no
                // JSON body, so the exception raised below by ToString or Parse goes to the catch.
                var response = api.client.Execute(request);
                var reponsebody = response.Content.ToString();
                JObject Obt = JObject.Parse(reponsebody);
                string status = Obt["status"].ToString();
                if (reponsebody != null) {
                    if (status.Equals("200")) {
                        var list = JsonConvert.DeserializeObject<List<GoodsData>>(Obt["resp"]["stocks"].ToString());
                        // Unlike getReturnGoodsList, items are added directly on the calling
                        // thread. A collection bound to WPF controls therefore has to be passed in
                        // from the UI thread.
                        foreach (GoodsData g in list) {
                            GoodsData goodsdata = new GoodsData(g);
                            GoodsList.Add(goodsdata);
                        }
                    }
                    else {
                        // The error dialog is queued on the dispatcher, so this method returns
                        // with GoodsList empty before the message appears.
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(() => {
                            new MessageBoxView(Obt["msg"].ToString(), 2).ShowDialog();
                        }));
                    }
                }
            }
            catch(Exception e) {
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                Common.Utility.LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }
        /// <summary>
        /// Appends the items of one receiving slip to GoodsList without clearing it first, and
        /// returns the slip's recv_memo. The return value is an empty string on any failure or
        /// non-"200" status. Every item's Stocked_at is replaced with the slip's recv_date.
        /// </summary>
        public string getIncomingGoodsList(LoginData User_Info,string Recv_id,ObservableCollection<GoodsData> GoodsList) {
            string memo = string.Empty;
            try {
                APIHandler api = new APIHandler();
                // Recv_id is concatenated into the path as given; a null id yields the bare path
                // /receiving/slip/.
                RestRequest request = api.Get("/receiving/slip/" + Recv_id);
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                request.Timeout = 10000;
                var response = api.client.Execute(request);
                var reponsebody = response.Content.ToString();
                JObject Obt = JObject.Parse(reponsebody);
                string status = Obt["status"].ToString();
                if (reponsebody != null) {
                    if (status.Equals("200")) {
                        var list = JsonConvert.DeserializeObject<List<GoodsData>>(Obt["resp"]["stocks"].ToString());
                        // The inner catch separates data-shape errors from connection errors. For
                        // example, with three items and a recv_date that cannot be cast to
                        // DateTime, the first cast throws, no item is added and the memo stays
                        // empty. With three items and no recv_memo key, all three are added and
                        // the memo stays empty.
                        try {
                            for (int i = 0; i < list.Count; i++) {
                                GoodsData goodsdata = new GoodsData(list[i]);
                                // The same slip-level date is read again for every item and
                                // overrides whatever date each item carried from the server.
                                goodsdata.Stocked_at = (DateTime)Obt["resp"]["recv_date"];
                                GoodsList.Add(goodsdata);
                            }
                            // The memo is read only after every item has been added, so a memo is
                            // returned only when the whole list loaded.
                            memo = Obt["resp"]["recv_memo"].ToString();
                        }
                        catch(Exception Err) {
                            // Unlike the outer catch, this one writes nothing to the log and shows
                            // only a fixed short message.
                            new MessageBoxView("오류발생", 2).ShowDialog();
                        }
                    }
                    else {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(() => {
                            new MessageBoxView(Obt["msg"].ToString(), 2).ShowDialog();
                        }));
                    }
                }
            }
            catch (Exception e) {
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                Common.Utility.LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
            // The memo is the method's only signal of success. Callers cannot tell an empty memo
            // on a good slip from a failure.
            return memo;
        }
        /// <summary>
        /// Same as the receiving slip loader, but keeps each item's own stocked date; returns
        /// ship_memo or an empty string.
        /// </summary>
        public string getOutgoingGoodsList(LoginData User_Info, string Ship_id, ObservableCollection<GoodsData> GoodsList) {
            string memo = string.Empty;
            try {
                APIHandler api = new APIHandler();
                // Ship_id is inserted into the path unescaped, in the same way as the receiving
                // slip id.
                RestRequest request = api.Get("/shipping/slip/" + Ship_id);
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                request.Timeout = 10000;
                var response = api.client.Execute(request);
                var reponsebody = response.Content.ToString();
                JObject Obt = JObject.Parse(reponsebody);
                string status = Obt["status"].ToString();
                if (reponsebody != null) {
                    if (status.Equals("200")) {
                        var list = JsonConvert.DeserializeObject<List<GoodsData>>(Obt["resp"]["stocks"].ToString());
                        // A missing ship_memo still leaves every item added to GoodsList, with the
                        // returned memo empty.
                        try {
                            for (int i = 0; i < list.Count; i++) {
                                GoodsData goodsdata = new GoodsData(list[i]);
                                GoodsList.Add(goodsdata);
                            }
                            memo = Obt["resp"]["ship_memo"].ToString();
                        }
                        catch (Exception Err) {
                            new MessageBoxView("오류발생", 2).ShowDialog();
                        }
                    }
                    else {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(() => {
                            new MessageBoxView(Obt["msg"].ToString(), 2).ShowDialog();
                        }));
                    }
                }
            }
            catch (Exception e) {
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                Common.Utility.LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
            return memo;
        }
        /// <summary>
        /// Sends one new stock item as event_type 100, with a one-element payload list. If the item
        /// has no Stock_uuid, one is generated and written back into the caller's object before
        /// sending. That change stays even when the request fails, so a retry reuses the same uuid.
        /// </summary>
        public void StockCreated(LoginData User_Info, GoodsData OriginSelectedGoods,out bool result) {
            result = false;
            try {
                if(string.IsNullOrEmpty(OriginSelectedGoods.Stock_uuid)) {
                    // A null or empty uuid is replaced with the value from
                    // StockuuidHandler.getStockuuid, and only then is the item converted for the
                    // API.
                    OriginSelectedGoods.Stock_uuid = StockuuidHandler.getStockuuid();
                }
                Hashtable table = new Hashtable();
                List<GoodsDataAPI> goodslist = new List<GoodsDataAPI>();
                // The GoodsDataAPI wrapper built from the goods object is what gets serialized, so
                // only the fields it carries reach the server.
                goodslist.Add(new GoodsDataAPI(OriginSelectedGoods));
                table.Add("event_type", 100);
                table.Add("payloads", goodslist);
                // Json.NET writes the Hashtable as a JSON object, giving
                // {"event_type":100,"payloads":[{...}]} with the number as a JSON integer.
                string jsonstring = JsonConvert.SerializeObject(table);
                APIHandler api = new APIHandler();
                RestRequest request = api.Post("/stock");
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                request.RequestFormat = RestSharp.DataFormat.Json;
                // For a RequestBody parameter, RestSharp uses the parameter name as the body's
                // content type, so the string is sent unchanged as an application/json body.
                request.AddParameter("application/json", jsonstring, ParameterType.RequestBody);
                request.Timeout = 10000;
                IRestResponse response = api.client.Execute(request);
                JObject Obt = JObject.Parse(response.Content.ToString());
                string status = Obt["status"].ToString();
                if (response != null) {
                    if (status.Equals("200")) {
                        // Only a "200" status sets the flag. It stays false after any other status
                        // or exception, because it was reset at the start.
                        result = true;
                    }
                    else {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(() => {
                            new MessageBoxView(Obt["msg"].ToString(), 2).ShowDialog();
                        }));
                    }
                }
            }
            catch (Exception e) {
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                Common.Utility.LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }
        /// <summary>
        /// Posts event_type 109 with the given StockuuidAPI list as payloads. It follows the same
        /// request and result pattern as StockCreated, and an empty list is still posted as
        /// "payloads":[].
        /// </summary>
        public void Recv_Canceled(LoginData User_Info, List<StockuuidAPI> list,out bool result) {
            result = false;
            try {
                // The collection initializer builds the same two-key envelope that StockCreated
                // assembles with explicit Add calls.
                string jsonstring = JsonConvert.SerializeObject(new Hashtable() { { "event_type", 109 }, { "payloads", list } });
                APIHandler api = new APIHandler();
                RestRequest request = api.Post("/stock");
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                request.RequestFormat = RestSharp.DataFormat.Json;
                request.AddParameter("application/json", jsonstring, ParameterType.RequestBody);
                request.Timeout = 10000;
                IRestResponse response = api.client.Execute(request);
                JObject Obt = JObject.Parse(response.Content.ToString());
                string status = Obt["status"].ToString();
                if (response != null) {
                    if (status.Equals("200")) {
                        result = true;
                    }
                    else {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(() => {
                            new MessageBoxView(Obt["msg"].ToString(), 2).ShowDialog();
                        }));
                    }
                }
            }
            catch (Exception e) {
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                Common.Utility.LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }
        /// <summary>
        /// Posts event_type 101. Each Hashtable in the list becomes one JSON object with exactly
        /// the keys the caller put in it, so the field names are chosen entirely by the caller.
        /// </summary>
        public void StockUpdated(LoginData User_Info,List<Hashtable> list, out bool result) {
            result = false;
            try {
                string jsonstring = JsonConvert.SerializeObject(new Hashtable() { { "event_type", 101 }, { "payloads", list } });
                APIHandler api = new APIHandler();
                RestRequest request = api.Post("/stock");
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                request.RequestFormat = RestSharp.DataFormat.Json;
                request.AddParameter("application/json", jsonstring, ParameterType.RequestBody);
                request.Timeout = 10000;
                IRestResponse response = api.client.Execute(request);
                JObject Obt = JObject.Parse(response.Content.ToString());
                string status = Obt["status"].ToString();
                if (response != null) {
                    if (status.Equals("200")) {
                        result = true;
                    }
                    else {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(() => {
                            new MessageBoxView(Obt["msg"].ToString(), 2).ShowDialog();
                        }));
                    }
                }
            }
            catch (Exception e) {
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                Common.Utility.LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }
        /// <summary>
        /// Posts event_type 110 with caller-built Hashtable payloads. It is identical to
        /// StockUpdated apart from the number.
        /// </summary>
        public void PriceUpdated(LoginData User_Info, List<Hashtable> list, out bool result) {
            result = false;
            try {
                string jsonstring = JsonConvert.SerializeObject(new Hashtable() { { "event_type", 110 }, { "payloads", list } });
                APIHandler api = new APIHandler();
                RestRequest request = api.Post("/stock");
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                request.RequestFormat = RestSharp.DataFormat.Json;
                request.AddParameter("application/json", jsonstring, ParameterType.RequestBody);
                request.Timeout = 10000;
                IRestResponse response = api.client.Execute(request);
                JObject Obt = JObject.Parse(response.Content.ToString());
                string status = Obt["status"].ToString();
                if (response != null) {
                    if (status.Equals("200")) {
                        result = true;
                    }
                    else {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(() => {
                            new MessageBoxView(Obt["msg"].ToString(), 2).ShowDialog();
                        }));
                    }
                }
            }
            catch (Exception e) {
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                Common.Utility.LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }
        /// <summary>
        /// Posts event_type 111 with caller-built Hashtable payloads. Only the event number
        /// distinguishes it from PriceUpdated and ShipPriceUpdated.
        /// </summary>
        public void RecvPriceUpdated(LoginData User_Info, List<Hashtable> list, out bool result) {
            result = false;
            try {
                string jsonstring = JsonConvert.SerializeObject(new Hashtable() { { "event_type", 111 }, { "payloads", list } });
                APIHandler api = new APIHandler();
                RestRequest request = api.Post("/stock");
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                request.RequestFormat = RestSharp.DataFormat.Json;
                request.AddParameter("application/json", jsonstring, ParameterType.RequestBody);
                request.Timeout = 10000;
                IRestResponse response = api.client.Execute(request);
                JObject Obt = JObject.Parse(response.Content.ToString());
                string status = Obt["status"].ToString();
                if (response != null) {
                    if (status.Equals("200")) {
                        result = true;
                    }
                    else {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(() => {
                            new MessageBoxView(Obt["msg"].ToString(), 2).ShowDialog();
                        }));
                    }
                }
            }
            catch (Exception e) {
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                Common.Utility.LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }
        /// <summary>
        /// Posts event_type 112 with caller-built Hashtable payloads, using the same envelope and
        /// result handling as the other price methods.
        /// </summary>
        public void ShipPriceUpdated(LoginData User_Info, List<Hashtable> list, out bool result) {
            result = false;
            try {
                string jsonstring = JsonConvert.SerializeObject(new Hashtable() { { "event_type", 112 }, { "payloads", list } });
                APIHandler api = new APIHandler();
                RestRequest request = api.Post("/stock");
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                request.RequestFormat = RestSharp.DataFormat.Json;
                request.AddParameter("application/json", jsonstring, ParameterType.RequestBody);
                request.Timeout = 10000;
                IRestResponse response = api.client.Execute(request);
                JObject Obt = JObject.Parse(response.Content.ToString());
                string status = Obt["status"].ToString();
                if (response != null) {
                    if (status.Equals("200")) {
                        result = true;
                    }
                    else {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(() => {
                            new MessageBoxView(Obt["msg"].ToString(), 2).ShowDialog();
                        }));
                    }
                }
            }
            catch (Exception e) {
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                Common.Utility.LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }
        /// <summary>
        /// Posts event_type 310 with StockuuidShipAPI payloads. The payload type differs from the
        /// plain uuid list used by the cancel and hold methods.
        /// </summary>
        public void StockShipped(LoginData User_Info, List<StockuuidShipAPI> list, out bool result) {
            result = false;
            try {
                string jsonstring = JsonConvert.SerializeObject(new Hashtable() { { "event_type", 310 }, { "payloads", list } });
                APIHandler api = new APIHandler();
                RestRequest request = api.Post("/stock");
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                request.RequestFormat = RestSharp.DataFormat.Json;
                request.AddParameter("application/json", jsonstring, ParameterType.RequestBody);
                request.Timeout = 10000;
                IRestResponse response = api.client.Execute(request);
                JObject Obt = JObject.Parse(response.Content.ToString());
                string status = Obt["status"].ToString();
                if (response != null) {
                    if (status.Equals("200")) {
                        result = true;
                    }
                    else {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(() => {
                            new MessageBoxView(Obt["msg"].ToString(), 2).ShowDialog();
                        }));
                    }
                }
            }
            catch (Exception e) {
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                Common.Utility.LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }
        /// <summary>
        /// Posts event_type 311 with a StockuuidAPI list. success is reported only through result.
        /// </summary>
        public void Ship_Canceled(LoginData User_Info, List<StockuuidAPI> list, out bool result) {
            result = false;
            try {
                string jsonstring = JsonConvert.SerializeObject(new Hashtable() { {"event_type",311 }, { "payloads", list } });
                APIHandler api = new APIHandler();
                RestRequest request = api.Post("/stock");
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                request.RequestFormat = RestSharp.DataFormat.Json;
                request.AddParameter("application/json", jsonstring, ParameterType.RequestBody);
                request.Timeout = 10000;
                IRestResponse response = api.client.Execute(request);
                JObject Obt = JObject.Parse(response.Content.ToString());
                string status = Obt["status"].ToString();
                if (response != null) {
                    if (status.Equals("200")) {
                        result = true;
                    }
                    else {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(() => {
                            new MessageBoxView(Obt["msg"].ToString(), 2).ShowDialog();
                        }));
                    }
                }
            }
            catch (Exception e) {
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                Common.Utility.LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }
        /// <summary>
        /// Posts event_type 300 with a StockuuidAPI list as payloads.
        /// </summary>
        public void StockRestocked(LoginData User_Info, List<StockuuidAPI> list, out bool result) {
            result = false;
            try {
                string jsonstring = JsonConvert.SerializeObject(new Hashtable() { { "event_type", 300 }, { "payloads", list } });
                APIHandler api = new APIHandler();
                RestRequest request = api.Post("/stock");
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                request.RequestFormat = RestSharp.DataFormat.Json;
                request.AddParameter("application/json", jsonstring, ParameterType.RequestBody);
                request.Timeout = 10000;
                IRestResponse response = api.client.Execute(request);
                JObject Obt = JObject.Parse(response.Content.ToString());
                string status = Obt["status"].ToString();
                if (response != null) {
                    if (status.Equals("200")) {
                        result = true;
                    }
                    else {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(() => {
                            new MessageBoxView(Obt["msg"].ToString(), 2).ShowDialog();
                        }));
                    }
                }
            }
            catch (Exception e) {
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                Common.Utility.LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }
        /// <summary>
        /// Posts event_type 402 for a single stock item. Unlike the other event methods, the
        /// envelope has a top-level stock_uuid and a singular "payload" key holding the caller's
        /// Hashtable.
        /// </summary>
        public void SendBackDone(LoginData User_Info, string Stock_uuid, Hashtable table, out bool result) {
            result = false;
            try {
                // The body shape is {"event_type":402,"stock_uuid":U,"payload":{...}}, so the
                // server reads one item per request instead of a list.
                string jsonstring = JsonConvert.SerializeObject(new Hashtable() { { "event_type", 402 }, { "stock_uuid", Stock_uuid }, { "payload", table } });
                APIHandler api = new APIHandler();
                RestRequest request = api.Post("/stock");
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                request.RequestFormat = RestSharp.DataFormat.Json;
                request.AddParameter("application/json", jsonstring, ParameterType.RequestBody);
                request.Timeout = 10000;
                IRestResponse response = api.client.Execute(request);
                JObject Obt = JObject.Parse(response.Content.ToString());
                string status = Obt["status"].ToString();
                if (response != null) {
                    if (status.Equals("200")) {
                        result = true;
                    }
                    else {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(() => {
                            // The uuid is appended to the server message, so a message "M" for
                            // uuid "U" shows as "M(U)". When items are posted one at a time, this
                            // tells which item failed.
                            new MessageBoxView(Obt["msg"].ToString() + "(" + Stock_uuid + ")", 2).ShowDialog();
                        }));
                    }
                }
            }
            catch (Exception e) {
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                Common.Utility.LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }
        /// <summary>
        /// Posts event_type 400 with a StockuuidAPI list.
        /// </summary>
        public void RecvHoldPut(LoginData User_Info, List<StockuuidAPI> list, out bool result) {
            result = false;
            try {
                string jsonstring = JsonConvert.SerializeObject(new Hashtable() { { "event_type", 400 }, { "payloads", list } });
                APIHandler api = new APIHandler();
                RestRequest request = api.Post("/stock");
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                request.RequestFormat = RestSharp.DataFormat.Json;
                request.AddParameter("application/json", jsonstring, ParameterType.RequestBody);
                request.Timeout = 10000;
                IRestResponse response = api.client.Execute(request);
                JObject Obt = JObject.Parse(response.Content.ToString());
                string status = Obt["status"].ToString();
                if (response != null) {
                    if (status.Equals("200")) {
                        result = true;
                    }
                    else {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(() => {
                            new MessageBoxView(Obt["msg"].ToString(), 2).ShowDialog();
                        }));
                    }
                }
            }
            catch (Exception e) {
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                Common.Utility.LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }
        /// <summary>
        /// Posts event_type 401 with a StockuuidAPI list, pairing in number with RecvHoldPut's 400.
        /// </summary>
        public void RecvHoldRemoved(LoginData User_Info, List<StockuuidAPI> list, out bool result) {
            result = false;
            try {
                string jsonstring = JsonConvert.SerializeObject(new Hashtable() { { "event_type", 401 }, { "payloads", list } });
                APIHandler api = new APIHandler();
                RestRequest request = api.Post("/stock");
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                request.RequestFormat = RestSharp.DataFormat.Json;
                request.AddParameter("application/json", jsonstring, ParameterType.RequestBody);
                request.Timeout = 10000;
                IRestResponse response = api.client.Execute(request);
                JObject Obt = JObject.Parse(response.Content.ToString());
                string status = Obt["status"].ToString();
                if (response != null) {
                    if (status.Equals("200")) {
                        result = true;
                    }
                    else {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(() => {
                            new MessageBoxView(Obt["msg"].ToString(), 2).ShowDialog();
                        }));
                    }
                }
            }
            catch (Exception e) {
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                Common.Utility.LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }
        /// <summary>
        /// Posts event_type 410 with a StockuuidAPI list.
        /// </summary>
        public void ShipHoldPut(LoginData User_Info, List<StockuuidAPI> list, out bool result) {
            result = false;
            try {
                string jsonstring = JsonConvert.SerializeObject(new Hashtable() { { "event_type", 410 }, { "payloads", list } });
                APIHandler api = new APIHandler();
                RestRequest request = api.Post("/stock");
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                request.RequestFormat = RestSharp.DataFormat.Json;
                request.AddParameter("application/json", jsonstring, ParameterType.RequestBody);
                request.Timeout = 10000;
                IRestResponse response = api.client.Execute(request);
                JObject Obt = JObject.Parse(response.Content.ToString());
                string status = Obt["status"].ToString();
                if (response != null) {
                    if (status.Equals("200")) {
                        result = true;
                    }
                    else {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(() => {
                            new MessageBoxView(Obt["msg"].ToString(), 2).ShowDialog();
                        }));
                    }
                }
            }
            catch (Exception e) {
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                Common.Utility.LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }
        /// <summary>
        /// Posts event_type 411 with a StockuuidAPI list, pairing in number with ShipHoldPut's 410.
        /// </summary>
        public void ShipHoldRemoved(LoginData User_Info, List<StockuuidAPI> list, out bool result) {
            result = false;
            try {
                string jsonstring = JsonConvert.SerializeObject(new Hashtable() { { "event_type", 411 }, { "payloads", list } });
                APIHandler api = new APIHandler();
                RestRequest request = api.Post("/stock");
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                request.RequestFormat = RestSharp.DataFormat.Json;
                request.AddParameter("application/json", jsonstring, ParameterType.RequestBody);
                request.Timeout = 10000;
                IRestResponse response = api.client.Execute(request);
                JObject Obt = JObject.Parse(response.Content.ToString());
                string status = Obt["status"].ToString();
                if (response != null) {
                    if (status.Equals("200")) {
                        result = true;
                    }
                    else {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(() => {
                            new MessageBoxView(Obt["msg"].ToString(), 2).ShowDialog();
                        }));
                    }
                }
            }
            catch (Exception e) {
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                Common.Utility.LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }
        /// <summary>
        /// Posts event_type 500 with StockuuidImeiAPI payloads, the only event method whose payload
        /// type carries an IMEI.
        /// </summary>
        public void LostChecked(LoginData User_Info, List<StockuuidImeiAPI> list, out bool result) {
            result = false;
            try {
                string jsonstring = JsonConvert.SerializeObject(new Hashtable() { { "event_type", 500 }, { "payloads", list } });
                APIHandler api = new APIHandler();
                RestRequest request = api.Post("/stock");
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                request.RequestFormat = RestSharp.DataFormat.Json;
                request.AddParameter("application/json", jsonstring, ParameterType.RequestBody);
                request.Timeout = 10000;
                IRestResponse response = api.client.Execute(request);
                JObject Obt = JObject.Parse(response.Content.ToString());
                string status = Obt["status"].ToString();
                if (response != null) {
                    if (status.Equals("200")) {
                        result = true;
                    }
                    else {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(() => {
                            new MessageBoxView(Obt["msg"].ToString(), 2).ShowDialog();
                        }));
                    }
                }
            }
            catch (Exception e) {
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                Common.Utility.LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }
        /// <summary>
        /// Fetches one stock item by the uuid of the given object. It never returns null: on
        /// success it returns a copy built from resp.stock, and on any failure it returns a freshly
        /// constructed empty GoodsData. The caller can tell failure only from the fields of the
        /// result.
        /// </summary>
        public GoodsData GetSelectedGoods(LoginData User_Info,GoodsData goodsdata) {
            GoodsData Selected_Goods = new GoodsData();
            try {
                APIHandler api = new APIHandler();
                // Only Stock_uuid is read from the argument. A null uuid makes the path /stock/,
                // and this request carries no siteid header.
                RestRequest request = api.Get("/stock/" + goodsdata.Stock_uuid);
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.Timeout = 10000;
                var response = api.client.Execute(request);
                var reponsebody = response.Content.ToString();
                JObject Obt = JObject.Parse(reponsebody);
                string status = Obt["status"].ToString();
                if (reponsebody != null) {
                    if (status.Equals("200")) {
                        // The deserialized object is passed through the copy constructor, in the
                        // same way as the list loaders.
                        Selected_Goods= new GoodsData(JsonConvert.DeserializeObject<GoodsData>(Obt["resp"]["stock"].ToString()));
                    }
                    else {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(() => {
                            new MessageBoxView(Obt["msg"].ToString(), 2).ShowDialog();
                        }));
                    }
                }
            }
            catch (Exception e) {
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                Common.Utility.LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
            return Selected_Goods;
        }
        /// <summary>
        /// Posts the caller's Hashtable as the JSON body to
        /// /receiving/{SelectedDate}/{SelectedClient}, reporting success through result. Both
        /// values are inserted into the path exactly as given, so a date "D" and client "7" produce
        /// /receiving/D/7.
        /// </summary>
        public void SetIncomingGroupName(LoginData User_Info,string SelectedDate,string SelectedClient,Hashtable table,out bool result) {
            result = false;
            try {
                string jsonstring = JsonConvert.SerializeObject(table);
                APIHandler api = new APIHandler();
                RestRequest request = api.Post("/receiving/" + SelectedDate + "/" + SelectedClient);
                // This request sends only the Authorization header and no siteid header.
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.RequestFormat = RestSharp.DataFormat.Json;
                request.AddParameter("application/json", jsonstring, ParameterType.RequestBody);
                request.Timeout = 10000;
                var response = api.client.Execute(request);
                var reponsebody = response.Content.ToString();
                JObject Obt = JObject.Parse(reponsebody);
                string status = Obt["status"].ToString();
                if (reponsebody != null) {
                    if (status.Equals("200")) {
                        result = true;
                    }
                    else {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(() => {
                            new MessageBoxView(Obt["msg"].ToString(), 2).ShowDialog();
                        }));
                    }
                }
            }
            catch (Exception e) {
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                Common.Utility.LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }
        /// <summary>
        /// The shipping counterpart of SetIncomingGroupName: the same body, headers and result
        /// handling, posted to /shipping/{SelectedDate}/{SelectedClient}.
        /// </summary>
        public void SetOutgoingGroupName(LoginData User_Info, string SelectedDate, string SelectedClient, Hashtable table,out bool result) {
            result = false;
            try {
                string jsonstring = JsonConvert.SerializeObject(table);
                APIHandler api = new APIHandler();
                RestRequest request = api.Post("/shipping/" + SelectedDate + "/" + SelectedClient);
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.RequestFormat = RestSharp.DataFormat.Json;
                request.AddParameter("application/json", jsonstring, ParameterType.RequestBody);
                request.Timeout = 10000;
                var response = api.client.Execute(request);
                var reponsebody = response.Content.ToString();
                JObject Obt = JObject.Parse(reponsebody);
                string status = Obt["status"].ToString();
                if (reponsebody != null) {
                    if (status.Equals("200")) {
                        result = true;
                    }
                    else {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(() => {
                            new MessageBoxView(Obt["msg"].ToString(), 2).ShowDialog();
                        }));
                    }
                }
            }
            catch (Exception e) {
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                Common.Utility.LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }
        /// <summary>
        /// Checks an IMEI within the user's site and returns a three-way code: 1 when
        /// resp.is_valid_imei is true, 0 when it is false, and 2 when the status is not "200" or an
        /// exception occurs. A non-"200" status shows no message here.
        /// </summary>
        public int CheckLostPhone(LoginData User_Info,string Imei_no) {
            // Starting at 2 makes the exception path also return 2, without a separate assignment
            // in the catch.
            int result = 2;
            try {
                APIHandler api = new APIHandler();
                // The site id goes into the path rather than a header, and the IMEI is sent as the
                // imei_no parameter.
                RestRequest request = api.Get("/pc/"+ User_Info.Site_id+ "/imei");
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddParameter("imei_no", Imei_no);
                request.Timeout = 10000;
                var response = api.client.Execute(request);
                var reponsebody = response.Content.ToString();
                JObject Obt = JObject.Parse(reponsebody);
                string status = Obt["status"].ToString();
                if (reponsebody != null) {
                    if (status.Equals("200")) {
                        // Json.NET prints a JSON boolean true as "True", which gives 1. Any other
                        // value gives 0, including a string "true" in lower case.
                        result = Obt["resp"]["is_valid_imei"].ToString().Equals("True") ? 1: 0;
                    }
                    else {
                        result = 2;
                    }
                }
            }
            catch (Exception e) {
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                Common.Utility.LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
            return result;
        }
        /// <summary>
        /// Looks up the stock uuid for an IMEI in the site. Returns an empty string on any failure,
        /// and non-"200" statuses show no message.
        /// </summary>
        public string ImeiChangeStockuuid(string site_id,string Token,string Imei_no) {
            string Stock_uuid = string.Empty;
            try {
                APIHandler api = new APIHandler();
                RestRequest request = api.Get("/pc/" + site_id + "/stock_uuid");
                // The token and site id are passed as plain strings instead of a LoginData. The
                // site id is placed in the path, as in CheckLostPhone.
                request.AddHeader("Authorization", "Bearer " + Token);
                request.AddParameter("imei_no", Imei_no);
                request.Timeout = 10000;
                var response = api.client.Execute(request);
                var reponsebody = response.Content.ToString();
                JObject Obt = JObject.Parse(reponsebody);
                string status = Obt["status"].ToString();
                if (reponsebody != null) {
                    if (status.Equals("200")) {
                        // Only a "200" status fills the uuid. Every other status falls through to
                        // the empty string set at the start.
                        Stock_uuid = Obt["resp"]["stock_uuid"].ToString();
                    }
                }
            }
            catch (Exception e) {
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                Common.Utility.LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
            return Stock_uuid;
        }
        /// <summary>
        /// Synchronously replaces the contents of EventList with the events of one stock item. Each
        /// item read from resp.events is passed through EventData's copy constructor, in server
        /// order.
        /// </summary>
        public void getEvents(LoginData User_Info, string Stock_uuid, ObservableCollection<EventData> EventList) {
            try {
                // As in getGoodsList, clearing before the request leaves the list empty after any
                // failure.
                EventList.Clear();
                APIHandler api = new APIHandler();
                // The stock uuid is placed into the path unescaped, and this request sends no
                // siteid header.
                RestRequest request = api.Get("/stock/"+Stock_uuid + "/events");
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.Timeout = 10000;
                var response = api.client.Execute(request);
                var reponsebody = response.Content.ToString();
                JObject Obt = JObject.Parse(reponsebody);
                string status = Obt["status"].ToString();
                if (reponsebody != null) {
                    if (status.Equals("200")) {
                        var list = JsonConvert.DeserializeObject<List<EventData>>(Obt["resp"]["events"].ToString());
                        // The additions happen on the calling thread, so a collection bound to the
                        // UI has to be passed from the UI thread.
                        foreach (EventData g in list) {
                            EventList.Add(new EventData(g));
                        }
                    }
                    else {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(() => {
                            new MessageBoxView(Obt["msg"].ToString(), 2).ShowDialog();
                        }));
                    }
                }
            }
            catch (Exception e) {
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                Common.Utility.LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }
        /// <summary>
        /// Fetches the detail of one event of one stock item. The whole resp object is deserialized
        /// into EventDetailData and passed through its copy constructor, and an empty new
        /// EventDetailData is returned on any failure.
        /// </summary>
        public EventDetailData getEventDetail(LoginData User_Info,string Stock_uuid,string Event_id) {
            EventDetailData data = new EventDetailData();
            try {
                APIHandler api = new APIHandler();
                // The path is /stock/{Stock_uuid}/events/{Event_id}, with both values inserted as
                // given.
                RestRequest request = api.Get("/stock/" + Stock_uuid+ "/events/"+ Event_id);
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.Timeout = 10000;
                var response = api.client.Execute(request);
                var reponsebody = response.Content.ToString();
                JObject Obt = JObject.Parse(reponsebody);
                string status = Obt["status"].ToString();
                if (reponsebody != null) {
                    if (status.Equals("200")) {
                        // Unlike the list loaders, the whole resp object is deserialized here, not
                        // a nested key, so every field of resp is available to EventDetailData.
                        data = new EventDetailData(JsonConvert.DeserializeObject<EventDetailData>(Obt["resp"].ToString()));
                    }
                    else {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(() => {
                            new MessageBoxView(Obt["msg"].ToString(), 2).ShowDialog();
                        }));
                    }
                }
            }
            catch (Exception e) {
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                Common.Utility.LogHandler.log(e.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
            return data;
        }
        /// <summary>
        /// A parameterless void delegate type used to wrap the lambdas passed to
        /// Dispatcher.BeginInvoke. That method takes a Delegate, and a lambda has no delegate type
        /// of its own to convert to.
        /// </summary>
        private delegate void AddDelegate();
    }
}
