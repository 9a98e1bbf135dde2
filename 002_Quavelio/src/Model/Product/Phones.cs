/*
 * Holds phone model records and small option lists, and fetches the model list from the server.
 * PhoneHandler sends a GET for /data/phones authorized with a LoginData's Token, then parses the
 * JSON envelope. It appends copies of the returned Phones to a list the caller supplies. One
 * method does this inside a RestSharp callback, while the other blocks until the response arrives.
 * StockHandler returns a fixed set of stock-state filters, and VolumeData is a checkable capacity
 * option whose display name is derived from its id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quavelio.Model.Login;
using Quavelio.Base;
using Quavelio.Common.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using Quavelio.View.Common;

namespace Quavelio.Model.Product
{
    public class Phones : ViewModelBase
    {
        /// <summary>
        /// Json.NET fills these members from the matching keys of each object in resp.phones.
        /// </summary>
        public string model_id { get; set; }
        public string maker_kor { get; set; }
        public string maker_id { get; set; }
        public string model_no { get; set; }
        public string model_name_pre { get; set; }
        public string model_name_eng { get; set; }
        public string model_name_kor { get; set; }

        /// <summary>
        /// model_cap is a public field rather than a property, but Json.NET fills public fields
        /// too, and the copy constructor carries it over.
        /// </summary>
        public string model_cap;

        private bool modelCheck;
        public bool ModelCheck
        {
            get
            {
                return modelCheck;
            }
            set
            {
                SetProperty(ref modelCheck, value);
            }
        }
        public Phones() { }
        /// <summary>
        /// Copies every member, and assigns modelCheck through its backing field, so no SetProperty
        /// call runs during the copy.
        /// </summary>
        public Phones(Phones PrePhones)
        {
            this.model_id = PrePhones.model_id;
            this.maker_kor = PrePhones.maker_kor;
            this.maker_id = PrePhones.maker_id;
            this.model_no = PrePhones.model_no;
            this.model_name_pre = PrePhones.model_name_pre;
            this.model_name_eng = PrePhones.model_name_eng;
            this.model_name_kor = PrePhones.model_name_kor;
            this.model_cap = PrePhones.model_cap;
            this.modelCheck = PrePhones.modelCheck;
        }
    }
    public class PhoneHandler
    {
        delegate void AddDelegate();
        /// <summary>
        /// This version returns before the request finishes. DeviceList is filled later inside the
        /// RestSharp callback, which may run off the UI thread. The catch below only covers
        /// building and sending the request; the callback catches its own errors.
        /// </summary>
        public void setDeviceList(LoginData User_Info,List<Phones> DeviceList)
        {
            try
            {
                APIHandler api = new APIHandler();
                RestRequest request = api.Get("/data/phones");
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                // RestSharp's Timeout is in milliseconds, so the request gives up after 10
                // seconds.
                request.Timeout = 10000;

                api.client.ExecuteAsync(request, response =>
                {
                    try
                    {
                        string responseData = response.Content.ToString();
                        JObject jobj = JObject.Parse(responseData);
                        String status = jobj["status"].ToString();
                        if (responseData != null)
                        {
                            // status is compared as text. A JSON number 200 and the string "200"
                            // both give "200" from ToString, and any other code takes the message
                            // branch.
                            if (status.Equals("200"))
                            {
                                List<Phones> PList = JsonConvert.DeserializeObject<List<Phones>>(jobj["resp"]["phones"].ToString());
                                foreach(Phones p in PList)
                                {
                                    // Entries are appended and the list is never cleared, so
                                    // calling this twice on the same list leaves each model in it
                                    // twice.
                                    DeviceList.Add(new Phones(p));
                                }                        
                            }
                            else
                            {
                                // The server's msg is shown in a dialog queued on the application
                                // dispatcher rather than opened directly from the callback.
                                System.Windows.Application.Current.Dispatcher.BeginInvoke(new AddDelegate(() => {
                                    MessageBoxView nMessageBox = new MessageBoxView(jobj["msg"].ToString(), 2);
                                    nMessageBox.ShowDialog();
                                }));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        APIHandler.CallbackError(ex);
                    }
                });
            }
            catch { 
                MessageBoxView nMessageBox = new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2);
                nMessageBox.ShowDialog();
            }

        }
        /// <summary>
        /// Sends the same request and applies the same parsing as setDeviceList, but waits on
        /// Execute, so on success DeviceList is complete when the method returns. Any exception
        /// here lands in the catch and shows the same cannot-connect dialog. That includes a JSON
        /// parse error or a missing status key, not only network failures.
        /// </summary>
        public void setDeviceListSync(LoginData User_Info, List<Phones> DeviceList)
        {
            try
            {
                APIHandler api = new APIHandler();
                RestRequest request = api.Get("/data/phones");
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.Timeout = 10000;
                 var response = api.client.Execute(request);
                string responseData = response.Content.ToString();
                JObject jobj = JObject.Parse(responseData);
                String status = jobj["status"].ToString();
                if (responseData != null)
                {
                    if (status.Equals("200"))
                    {
                        List<Phones> PList = JsonConvert.DeserializeObject<List<Phones>>(jobj["resp"]["phones"].ToString());
                        foreach (Phones p in PList)
                        {
                            DeviceList.Add(new Phones(p));
                        }
                    }
                    else
                    {
                        // This dialog is still queued with BeginInvoke. When the method runs on
                        // the UI thread, the dialog therefore appears only after the method has
                        // returned.
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new AddDelegate(() => {
                            MessageBoxView nMessageBox = new MessageBoxView(jobj["msg"].ToString(), 2);
                            nMessageBox.ShowDialog();
                        }));
                    }
                }
            }
            catch
            {
                MessageBoxView nMessageBox = new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2);
                nMessageBox.ShowDialog();
            }

        }
    }

    /// <summary>
    /// Filter choices for stock state. The first entry's Opt_ID is the other three ids joined by
    /// commas, and it is the only one that starts checked.
    /// </summary>
    public class StockHandler
    {
        public ObservableCollection<OptionData> getStockList()
        {
            return new ObservableCollection<OptionData>()
            {
                new OptionData(){ Opt_ID="2,4,5",Opt_Name="전체", Is_Checked = true ,Is_Enabled = true},
                new OptionData(){ Opt_ID="2",Opt_Name="재고", Is_Checked = false ,Is_Enabled = true},
                new OptionData(){ Opt_ID="5",Opt_Name="입고보류", Is_Checked = false ,Is_Enabled = true},
                new OptionData(){ Opt_ID="4",Opt_Name="출고보류", Is_Checked = false ,Is_Enabled = true}
            };
        }
    }
    /// <summary>
    /// A capacity option with an id, a type code and a checked flag. Its display name is recomputed
    /// on every read rather than stored.
    /// </summary>
    public class VolumeData : ViewModelBase
    {
        String opt_type;
        string opt_id;
        /// <summary>
        /// Opt_Id "0" gives the fixed label and "128" gives "128G". A null Opt_Id throws here, and
        /// the default constructor avoids that by setting the id to "0".
        /// </summary>
        public string Opt_Name { get {
                if (Opt_Id.Equals("0"))
                    return "기본";
                else
                    return Opt_Id + "G";
            } }

        private bool is_Checked;
        public bool Is_Checked
        {
            get
            {
                return is_Checked;
            }
            set
            {
                SetProperty(ref is_Checked, value);
            }
        }

        public string Opt_Id {
            get {
                return opt_id;
            }
            set
            {
                SetProperty(ref opt_id, value);
            }
        }
        public string Opt_Type
        {
            get
            {
                return opt_type;
            }
            set
            {
                SetProperty(ref opt_type, value);
            }
        }
        /// <summary>
        /// A new option starts checked, with id "0" and type "V". Opt_Type is set through its
        /// field, while Opt_Id goes through its property setter.
        /// </summary>
        public VolumeData()
        {
            is_Checked = true;
            this.Opt_Id = "0";
            this.opt_type = "V";
        }
        /// <summary>
        /// Copies the checked flag, id and type by reading the source option's backing fields
        /// directly.
        /// </summary>
        public VolumeData(VolumeData data)
        {
            this.is_Checked = data.is_Checked;
            this.Opt_Id = data.opt_id;
            this.opt_type = data.opt_type;
        }
    }

   
}
