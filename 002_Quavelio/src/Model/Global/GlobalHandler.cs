/*
 * Sends slip requests to the server over RestSharp for the receiving and shipping registration
 * windows. Each method builds its own APIHandler request with the user's bearer token, a siteid
 * header and a 10-second timeout. Both methods read the JSON body's own status field rather than
 * the HTTP code: "200" means success and data comes from resp, any other status shows the body's
 * msg in a dialog. Any exception shows a connection error dialog and is logged to a file named by
 * the current date. Neither method rethrows, so callers learn of failure only through the result
 * flag, an empty id or an empty list.
 */
using Quavelio.Common.Utility;
using Quavelio.Model.Client;
using Quavelio.Model.Login;
using Quavelio.Model.Product;
using Quavelio.View.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Quavelio.Model.Global
{
    /// <summary>
    /// 입고/출고 등록 창(InputView, OutputView)이 함께 쓰는 전표 요청
    /// </summary>
    public class GlobalHandler
    {
        /// <summary>
        /// 입고전표 저장. is_issuing_slip이 false면 임시저장, true면 입고대기 제품을 재고로 올리며 전표를 발행한다.
        /// 성공하면 recv_id를 돌려준다.
        /// </summary>
        public string setInputTemp(LoginData User_Info, Hashtable table, out bool result)
        {
            // Stays empty unless the server answers with status 200, so an empty return always
            // goes with result false.
            string id = string.Empty;
            result = false;
            try
            {
                // The Hashtable's keys become the JSON property names exactly as the caller wrote
                // them; nothing is renamed or checked here.
                string json = JsonConvert.SerializeObject(table);

                APIHandler api = new APIHandler();
                RestRequest request = api.Post(@"/receiving/slip");
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                request.RequestFormat = RestSharp.DataFormat.Json;
                request.AddParameter("application/json", json, ParameterType.RequestBody);
                request.Timeout = 10000;
                IRestResponse response = api.client.Execute(request);

                // A body that is not JSON, or that has no status field, throws here and ends in
                // the catch block with the connection error message.
                var objResponse = JObject.Parse(response.Content.ToString());
                string status = objResponse["status"].ToString();

                if (response != null)
                {
                    // Compared as a string, so only the exact text "200" succeeds; a 200 body
                    // without resp.recv_id throws and goes to the catch block.
                    if (status.Equals("200"))
                    {
                        id = objResponse["resp"]["recv_id"].ToString();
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
        /// 출고등록 대기리스트(발행 전 출고전표의 제품). 날짜가 없거나 기본값이면, 거래처 ID가 비면 그 조건은 보내지 않는다.
        /// </summary>
        public void getOutputTempList(LoginData User_Info, ObservableCollection<GoodsData> TempList, DateTime? ship_date, ClientData client)
        {
            try
            {
                // Cleared before the request is sent, so after any failure the caller's list is
                // left empty rather than holding the previous results.
                TempList.Clear();
                APIHandler api = new APIHandler();
                RestRequest request = api.Get(@"/shipping/temp");
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                // A null date or default(DateTime), e.g. new DateTime(), sends no ship_date
                // filter, so temp items for every date are listed; otherwise the date goes as a
                // yyyy-MM-dd string.
                if (ship_date.HasValue && ship_date.Value != default(DateTime))
                {
                    request.AddParameter("ship_date", ship_date.Value.ToString("yyyy-MM-dd"));
                }
                // Likewise a null client or an empty Cus_ID leaves out cus_id, so the list is not
                // filtered by customer.
                if (client != null && !string.IsNullOrEmpty(client.Cus_ID))
                {
                    request.AddParameter("cus_id", client.Cus_ID);
                }
                request.Timeout = 10000;
                IRestResponse response = api.client.Execute(request);

                var objResponse = JObject.Parse(response.Content.ToString());
                string status = objResponse["status"].ToString();

                if (response != null)
                {
                    if (status.Equals("200"))
                    {
                        // Each deserialized item is copied through the GoodsData copy constructor,
                        // so every entry starts with Is_Changed false and later edits can be told
                        // apart from loaded values.
                        foreach (GoodsData g in JsonConvert.DeserializeObject<List<GoodsData>>(objResponse["resp"]["stocks"].ToString()))
                        {
                            TempList.Add(new GoodsData(g));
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
