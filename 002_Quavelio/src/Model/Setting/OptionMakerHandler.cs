/*
 * Loads and saves which makers use each device option of one type. GetOptionMakerList fetches
 * option headers through OptionHandler and per-maker option lists from GET /settings/phones2.
 * FillOptionMakerList then builds one row per option of the type, with a used flag per maker.
 * SetOptionMakerList goes the other way: GetDeviceOptionList turns the rows back into per-maker
 * option lists, and OptionHandler sends them. The two static helpers work only on the lists passed
 * in.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Quavelio.Common.Utility;
using Quavelio.Model.Login;
using Quavelio.Model.Product;
using Quavelio.View.Common;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Quavelio.Model.Setting
{
    /// <summary>
    /// 기기옵션 관리: 옵션(상태 "O", 색상 "C")마다 제조사별 사용 여부
    /// </summary>
    public class OptionMakerHandler
    {
        /// <summary>
        /// type의 옵션(GET /settings/cond)을 한 줄씩 넣고, 제조사가 쓰는 옵션(GET /settings/phones2)이면 그 제조사 칸을 켭니다.
        /// </summary>
        public void GetOptionMakerList(LoginData User_Info, ObservableCollection<OptionMakerData> OptionMakerList, MakerDataList MakerList, string type)
        {
            try
            {
                ObservableCollection<OptionData> optionList = new ObservableCollection<OptionData>();
                // Collects the option headers; filtering by type happens later, in
                // FillOptionMakerList.
                new OptionHandler().getDeviceOptionHeaderList(User_Info, optionList);

                APIHandler api = new APIHandler();
                RestRequest request = api.Get("/settings/phones2");
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);
                // RestSharp's Timeout is in milliseconds, so the request waits up to 10 seconds.
                request.Timeout = 10000;
                string content = api.client.Execute(request).Content;
                // A network error, non-JSON content or a missing status, resp or makers key throws
                // here. The catch then shows one generic connection message and logs the exception
                // under a per-day log name.
                JObject root = JObject.Parse(content);
                if (root["status"].ToString().Equals("200"))
                {
                    List<DeviceOptionDataAPI> makers = JsonConvert.DeserializeObject<List<DeviceOptionDataAPI>>(root["resp"]["makers"].ToString());
                    // Rows are appended to OptionMakerList without clearing it, so a second call
                    // on an uncleared list adds every row again.
                    FillOptionMakerList(OptionMakerList, optionList, makers, MakerList, type);
                }
                else
                {
                    new MessageBoxView(root["msg"].ToString(), 2).ShowDialog();
                }
            }
            catch (Exception ex)
            {
                new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
                LogHandler.log(ex.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }

        /// <summary>
        /// 제조사별로 켜진 옵션을 저장합니다(POST /settings/phones, 그 type의 옵션을 통째로 바꿉니다).
        /// </summary>
        public void SetOptionMakerList(LoginData User_Info, ObservableCollection<OptionMakerData> OptionMakerList, string type, out bool result)
        {
            // Converts the grid rows first; result then carries the outcome reported by
            // SendOptinsToAPI.
            new OptionHandler().SendOptinsToAPI(User_Info, GetDeviceOptionList(OptionMakerList, type), type, out result);
        }

        /// <summary>
        /// 옵션 한 줄에 MakerList의 제조사마다 사용 여부 칸을 만듭니다.
        /// </summary>
        public static void FillOptionMakerList(ObservableCollection<OptionMakerData> OptionMakerList, IEnumerable<OptionData> optionList, List<DeviceOptionDataAPI> makers, MakerDataList MakerList, string type)
        {
            // Example: with MakerList ids "0" to "3" and server makers holding only maker "1" with
            // opts [A], option A becomes one row with four cells, and only the "1" cell has
            // Maker_Used true.
            foreach (OptionData option in optionList.Where(o => o.Opt_Type == type))
            {
                OptionMakerData row = new OptionMakerData { Opt_id = option.Opt_ID, Opt_name = option.Opt_Name };
                foreach (MakerData maker in MakerList)
                {
                    // Find returns the first entry with that maker_id, so later duplicates are
                    // ignored. A maker the server did not send gives null, and its cell is
                    // unchecked.
                    DeviceOptionDataAPI used = makers.Find(m => m.maker_id == maker.Maker_ID);
                    row.MakerList.Add(new MakerData
                    {
                        Maker_ID = maker.Maker_ID,
                        Maker_Name = maker.Maker_Name,
                        Maker_Used = used != null && used.opts.Any(o => o.opt_id == option.Opt_ID)
                    });
                }
                OptionMakerList.Add(row);
            }
        }

        /// <summary>
        /// 제조사마다 옵션 전체를 담고, 그 제조사 칸이 켜진 옵션만 Is_Enabled로 둡니다(SendOptinsToAPI가 그것만 보냅니다).
        /// </summary>
        public static ObservableCollection<DeviceOptionData> GetDeviceOptionList(IEnumerable<OptionMakerData> OptionMakerList, string type)
        {
            ObservableCollection<DeviceOptionData> list = new ObservableCollection<DeviceOptionData>();
            foreach (OptionMakerData row in OptionMakerList)
            {
                foreach (MakerData maker in row.MakerList)
                {
                    // Rows are walked one option at a time, so each maker's entry is created on
                    // the first row that has it and reused after. The result has one
                    // DeviceOptionData per maker id. Unchecked options are kept with Is_Enabled
                    // false rather than dropped.
                    DeviceOptionData device = list.FirstOrDefault(d => d.maker_id == maker.Maker_ID);
                    if (device == null)
                    {
                        device = new DeviceOptionData { maker_id = maker.Maker_ID };
                        list.Add(device);
                    }
                    device.opts.Add(new OptionData { Opt_ID = row.Opt_id, Opt_Name = row.Opt_name, Opt_Type = type, Is_Enabled = maker.Maker_Used });
                }
            }
            return list;
        }
    }
}
