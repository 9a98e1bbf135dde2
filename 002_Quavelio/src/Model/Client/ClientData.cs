/*
 * Keeps customer records as bindable objects, converts them to and from the flat shape of the
 * server's JSON, and runs the list, create, update, delete and detail calls on the /customers
 * endpoints. Each ClientHandler call builds its request through APIHandler with the bearer token
 * and site id from LoginData. It parses the reply with Json.NET, treats a status of 200 as success
 * and otherwise shows the server's msg. Server records arrive as ClientDataAPI and become
 * ClientData. SendNewClientToAPI, SendReplaceClientToAPI and GetClientDetail copy the returned
 * record into the caller's object in place through SwapClientData.
 */
using Quavelio.Base;
using Quavelio.Common.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Quavelio.View.Common;
using Quavelio.Model.Login;

namespace Quavelio.Model.Client
{
    /// <summary>
    /// Bindable customer record whose setters raise change notifications through SetProperty. A new
    /// instance starts with every field empty, while one built from ClientDataAPI keeps any nulls
    /// the server sent.
    /// </summary>
    public class ClientData : ViewModelBase
    {
        private string cus_ID;
        private string cus_Name;
        private string cus_Manager;
        private string cus_Email;
        private string cus_Addr;
        private string cus_Contact1;
        private string cus_Contact2;
        private string bank_Name;
        private string bank_Acc_no;
        private string bank_Acc_holder;
        private string tax_No;
        private string tax_Co_Name;
        private string tax_Co_Repr;
        private string tax_Co_Info1;
        private string tax_Co_Info2;
        private string cus_Memo;
        private string cus_Area;

        public string Cus_ID { get => cus_ID; set => SetProperty(ref cus_ID, value); }
        public string Cus_Name { get => cus_Name; set => SetProperty(ref cus_Name, value); }
        public string Cus_Manager { get => cus_Manager; set => SetProperty(ref cus_Manager, value); }
        public string Cus_Email { get => cus_Email; set => SetProperty(ref cus_Email, value); }
        public string Cus_Addr { get => cus_Addr; set => SetProperty(ref cus_Addr, value); }
        public string Cus_Contact1 { get => cus_Contact1; set => SetProperty(ref cus_Contact1, value); }
        public string Cus_Contact2 { get => cus_Contact2; set => SetProperty(ref cus_Contact2, value); }
        public string Bank_Name { get => bank_Name; set => SetProperty(ref bank_Name, value); }
        public string Bank_Acc_no { get => bank_Acc_no; set => SetProperty(ref bank_Acc_no, value); }
        public string Bank_Acc_holder { get => bank_Acc_holder; set => SetProperty(ref bank_Acc_holder, value); }
        public string Tax_No { get => tax_No; set => SetProperty(ref tax_No, value); }
        public string Tax_Co_Name { get => tax_Co_Name; set => SetProperty(ref tax_Co_Name, value); }
        public string Tax_Co_Repr { get => tax_Co_Repr; set => SetProperty(ref tax_Co_Repr, value); }
        public string Tax_Co_Info1 { get => tax_Co_Info1; set => SetProperty(ref tax_Co_Info1, value); }
        public string Tax_Co_Info2 { get => tax_Co_Info2; set => SetProperty(ref tax_Co_Info2, value); }
        public string Cus_Memo { get => cus_Memo; set => SetProperty(ref cus_Memo, value); }
        public string Cus_Area { get => cus_Area; set => SetProperty(ref cus_Area, value); }

        /// <summary>
        /// Display label computed on each read. Manager and first contact go in parentheses, joined
        /// by a slash only when a manager is present. Concatenating nulls gives "", so a null
        /// counts as empty. With name A: manager M and contact C give "A (M/C)", contact C alone
        /// gives "A (C)", manager M alone gives "A (M/)", and neither gives "A".
        /// </summary>
        public string Cus_Info => Cus_Name + (string.IsNullOrEmpty(Cus_Manager + Cus_Contact1)? "": " (") + Cus_Manager + (string.IsNullOrEmpty(Cus_Manager) ? "" : "/") + Cus_Contact1 + (string.IsNullOrEmpty(Cus_Manager + Cus_Contact1) ? "" : ")");

        /// <summary>
        /// Every field starts as "" rather than null, so Cus_Info and a JSON body built from a
        /// fresh record see empty strings for fields that were never filled.
        /// </summary>
        public ClientData()
        {
            cus_ID = string.Empty;
            cus_Name = string.Empty;
            cus_Manager = string.Empty;
            cus_Email = string.Empty;
            cus_Addr = string.Empty;
            cus_Contact1 = string.Empty;
            cus_Contact2 = string.Empty;
            bank_Name = string.Empty;
            bank_Acc_no = string.Empty;
            bank_Acc_holder = string.Empty;
            tax_No = string.Empty;
            tax_Co_Name = string.Empty;
            tax_Co_Repr = string.Empty;
            tax_Co_Info1 = string.Empty;
            tax_Co_Info2 = string.Empty;
            cus_Memo = string.Empty;
            cus_Area = string.Empty;
        }
        /// <summary>
        /// One-to-one copy of the server's snake_case fields; keys missing from the reply arrive as
        /// null and stay null here.
        /// </summary>
        public ClientData(ClientDataAPI data)
        {
            Cus_ID = data.cus_id;
            Cus_Name = data.cus_name;
            Cus_Manager = data.cus_manager;
            Cus_Email = data.cus_email;
            Cus_Addr = data.cus_addr;
            Cus_Contact1 = data.cus_contact1;
            Cus_Contact2 = data.cus_contact2;
            Bank_Name = data.bank_name;
            Bank_Acc_no = data.bank_acc_no;
            Bank_Acc_holder = data.bank_acc_holder;
            Tax_No = data.tax_no;
            Tax_Co_Name = data.tax_co_name;
            Tax_Co_Repr = data.tax_co_repr;
            Tax_Co_Info1 = data.tax_co_info1;
            Tax_Co_Info2 = data.tax_co_info2;
            Cus_Memo = data.cus_memo;
            Cus_Area = data.cus_area;
        }
        /// <summary>
        /// Field-by-field copy into a new object. Reading data's private fields is allowed because
        /// it is the same class, and strings are immutable, so the copy shares no mutable state
        /// with the source.
        /// </summary>
        public ClientData(ClientData data)
        {
            Cus_ID = data.cus_ID;
            Cus_Name = data.cus_Name;
            Cus_Manager = data.cus_Manager;
            Cus_Email = data.cus_Email;
            Cus_Addr = data.cus_Addr;
            Cus_Contact1 = data.cus_Contact1;
            Cus_Contact2 = data.cus_Contact2;
            Bank_Name = data.bank_Name;
            Bank_Acc_no = data.bank_Acc_no;
            Bank_Acc_holder = data.bank_Acc_holder;
            Tax_No = data.tax_No;
            Tax_Co_Name = data.tax_Co_Name;
            Tax_Co_Repr = data.tax_Co_Repr;
            Tax_Co_Info1 = data.tax_Co_Info1;
            Tax_Co_Info2 = data.tax_Co_Info2;
            Cus_Memo = data.cus_Memo;
            Cus_Area = data.cus_Area;
        }
        /// <summary>
        /// Overwrites this object's fields with those of data but keeps this instance, so any list
        /// or binding that already holds it shows the new values. Each setter raises its own change
        /// notification.
        /// </summary>
        public void SwapClientData(ClientData data)
        {
            Cus_ID = data.cus_ID;
            Cus_Name = data.cus_Name;
            Cus_Manager = data.cus_Manager;
            Cus_Email = data.cus_Email;
            Cus_Addr = data.cus_Addr;
            Cus_Contact1 = data.cus_Contact1;
            Cus_Contact2 = data.cus_Contact2;
            Bank_Name = data.bank_Name;
            Bank_Acc_no = data.bank_Acc_no;
            Bank_Acc_holder = data.bank_Acc_holder;
            Tax_No = data.tax_No;
            Tax_Co_Name = data.tax_Co_Name;
            Tax_Co_Repr = data.tax_Co_Repr;
            Tax_Co_Info1 = data.tax_Co_Info1;
            Tax_Co_Info2 = data.tax_Co_Info2;
            Cus_Memo = data.cus_Memo;
            Cus_Area = data.cus_Area;
        }
    }
    /// <summary>
    /// Transfer shape for the server's JSON; Json.NET writes each property under its own name, so
    /// renaming a property changes the key sent on the wire.
    /// </summary>
    public class ClientDataAPI
    {
        public string cus_id { get; set; }
        public string cus_name { get; set; }
        public string cus_manager { get; set; }
        public string cus_email { get; set; }
        public string cus_addr { get; set; }
        public string cus_contact1 { get; set; }
        public string cus_contact2 { get; set; }
        public string bank_name { get; set; }
        public string bank_acc_no { get; set; }
        public string bank_acc_holder { get; set; }
        public string tax_no { get; set; }
        public string tax_co_name { get; set; }
        public string tax_co_repr { get; set; }
        public string tax_co_info1 { get; set; }
        public string tax_co_info2 { get; set; }
        public string cus_memo { get; set; }
        public string cus_area { get; set; }

        public ClientDataAPI() { }
        /// <summary>
        /// Builds the body for the create, update and delete requests.
        /// </summary>
        public ClientDataAPI(ClientData data)
        {
            cus_id = data.Cus_ID;
            cus_name = data.Cus_Name;
            cus_manager = data.Cus_Manager;
            cus_email = data.Cus_Email;
            cus_addr = data.Cus_Addr;
            cus_contact1 = data.Cus_Contact1;
            cus_contact2 = data.Cus_Contact2;
            bank_name = data.Bank_Name;
            bank_acc_no = data.Bank_Acc_no;
            bank_acc_holder = data.Bank_Acc_holder;
            tax_no = data.Tax_No;
            tax_co_name = data.Tax_Co_Name;
            tax_co_repr = data.Tax_Co_Repr;
            tax_co_info1 = data.Tax_Co_Info1;
            tax_co_info2 = data.Tax_Co_Info2;
            cus_memo = data.Cus_Memo;
            cus_area = data.Cus_Area;
        }
    }
    /// <summary>
    /// Holds no state; each method creates its own APIHandler and request.
    /// </summary>
    public class ClientHandler
    {
        //거래처 리스트
        public void GetClientList(LoginData User_Info, List<ClientData> OriginClientList, ObservableCollection<ClientData> ClientList)
        {
            // Both lists are cleared at once, before the request is sent, and stay empty until the
            // callback fills them. The two lists then receive the same ClientData instances, so an
            // edit made through one is visible through the other.
            try
            {
                OriginClientList.Clear();
                ClientList.Clear();

                APIHandler api = new APIHandler();
                var request = api.Get("/customers");
                // Token and site id come from User_Info, so a null User_Info throws into the outer
                // catch before anything is sent.
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);

                // RestSharp reads Timeout in milliseconds, so each call here waits up to 10
                // seconds.
                request.Timeout = 10000;
                // The callback runs after this method has returned and outside this try block, so
                // it catches its own errors; the lists are filled on the UI thread.
                api.client.ExecuteAsync(request, response => {
                try
                {
                // A reply with no content throws here and is reported by the callback's catch,
                // leaving both lists empty.
                string json = response.Content.ToString();

                JObject root = JObject.Parse(json);

                // Status is compared as text. JValue.ToString gives 200 for both a numeric 200 and
                // a string "200", so either form counts as success.
                string status = root["status"].ToString();
                if (json != null)
                {
                    if (status.Equals("200") == false)
                    {
                        // The callback does not run on the UI thread, so the dialog goes through
                        // the dispatcher; the return leaves both lists empty.
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate {
                        MessageBoxView msg = new MessageBoxView(root["msg"].ToString(), 2);
                        msg.ShowDialog();
                        
                    }), null);
                    return;
                    }
                    // The array sits at resp.customers; if resp is missing, the indexer yields
                    // null and the next lookup throws into the catch.
                    var customers = JsonConvert.DeserializeObject<List<ClientDataAPI>>(root["resp"]["customers"].ToString());

                    ClientData temp = null;

                    // Parsing stays off the UI thread, and only the additions are marshalled, as
                    // one queued call for the whole batch.
                    Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate {
                        foreach (var element in customers)
                        {
                            temp = new ClientData(element);
                            OriginClientList.Add(temp);
                            ClientList.Add(temp);
                        }
                    }), null);
                }
                }
                catch (Exception ex)
                {
                    APIHandler.CallbackError(ex);
                }

            });
        }
            catch (Exception ex)
            {

                // Only failures while building or starting the request reach this catch, so the
                // dialog is shown on the calling thread.
                MessageBoxView msg = new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2);
                msg.ShowDialog();
                // The log name ends with today's date in yyyy-MM-dd form, so entries are grouped
                // per day.
                LogHandler.log(ex.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }
        //거래처 리스트
        public void GetClientListSync(LoginData User_Info, List<ClientData> OriginClientList, ObservableCollection<ClientData> ClientList)
        {
            // Works like the async overload but blocks the caller until the reply or the timeout,
            // then fills both lists directly on the calling thread instead of through the
            // dispatcher.
            try
            {
                OriginClientList.Clear();
                ClientList.Clear();

                APIHandler api = new APIHandler();
                var request = api.Get("/customers");
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);

                request.Timeout = 10000;
                var response = api.client.Execute(request);

                string json = response.Content.ToString();

                JObject root = JObject.Parse(json);

                string status = root["status"].ToString();
                if (json != null)
                {
                    if (status.Equals("200") == false)
                    {
                        // Only the error dialog is queued on the dispatcher, so this method
                        // returns before the dialog appears.
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate {
                            MessageBoxView msg = new MessageBoxView(root["msg"].ToString(), 2);
                            msg.ShowDialog();
                        }), null);
                        return;
                    }
                    var customers = JsonConvert.DeserializeObject<List<ClientDataAPI>>(root["resp"]["customers"].ToString());

                    ClientData temp = null;

                    // Each record goes into both lists as one shared instance.
                    foreach (var element in customers)
                    {
                        temp = new ClientData(element);
                        OriginClientList.Add(temp);
                        ClientList.Add(temp);
                    }
                }

            }
            catch (Exception ex)
            {

                MessageBoxView msg = new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2);
                msg.ShowDialog();
                LogHandler.log(ex.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }

        /// <summary>
        /// Same name but synchronous, and fills a single collection; there is no second list to
        /// clear or fill.
        /// </summary>
        public void GetClientList(LoginData User_Info, ObservableCollection<Model.Client.ClientData> OriginClientList)
        {
            try
            {
                OriginClientList.Clear();

                APIHandler api = new APIHandler();
                var request = api.Get("/customers");
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);

                request.Timeout = 10000;
                var response = api.client.Execute(request);

                string json = response.Content.ToString();

                JObject root = JObject.Parse(json);

                string status = root["status"].ToString();
                if (json != null)
                {
                    if (status.Equals("200") == false)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate {
                            MessageBoxView msg = new MessageBoxView(root["msg"].ToString(), 2);
                            msg.ShowDialog();
                        }), null);
                        return;
                    }
                    var customers = JsonConvert.DeserializeObject<List<ClientDataAPI>>(root["resp"]["customers"].ToString());

                    ClientData temp = null;

                    foreach (var element in customers)
                    {
                        temp = new ClientData(element);
                        OriginClientList.Add(temp);
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBoxView msg = new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2);
                msg.ShowDialog();
                LogHandler.log(ex.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }

        /// <summary>
        /// Creates a customer and reports the outcome only through result; newClient is not updated
        /// from the reply, and errors are shown but not logged.
        /// </summary>
        public void SendNewClientToAPIQuick(LoginData User_Info, ClientData newClient, out bool result)
        {
            // result is set false first, so any path that does not reach the success branch,
            // including the catch, reports failure.
            result = false;
            try
            {
                // The body uses the ClientDataAPI shape, so the JSON keys are the snake_case
                // property names.
                var json = JsonConvert.SerializeObject(new ClientDataAPI(newClient));
                APIHandler api = new APIHandler();
                var request = api.Post("/customers");
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);

                request.RequestFormat = RestSharp.DataFormat.Json;
                request.AddParameter("application/json", json, ParameterType.RequestBody);

                request.Timeout = 10000;
                // Execute blocks until the reply; an empty reply throws on ToString and lands in
                // the catch with result still false.
                string content = api.client.Execute(request).Content.ToString();
                #region Json 파싱

                JObject root = JObject.Parse(content);

                string status = root["status"].ToString();
                if (content != null)
                {
                    if (status.Equals("200"))
                    {
                        ClientDataAPI customer = JsonConvert.DeserializeObject<ClientDataAPI>(root["resp"]["customer"].ToString());

                        result = true;
                    }
                    else
                    {
                        MessageBoxView msg = new MessageBoxView("저장실패", root["msg"].ToString(), 2);
                        msg.ShowDialog();
                    }
                }
                #endregion

            }
            catch (Exception)
            {
                MessageBoxView msg = new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2);
                msg.ShowDialog();
            }
        }
        /// <summary>
        /// Creates a customer and, on success, copies the server's returned record into newClient,
        /// so the caller's object holds the stored version.
        /// </summary>
        public void SendNewClientToAPI(LoginData User_Info, ClientData newClient, out bool result)
        {
            result = false;
            try
            {
                var json = JsonConvert.SerializeObject(new ClientDataAPI(newClient));
                APIHandler api = new APIHandler();
                var request = api.Post("/customers");
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);

                request.RequestFormat = RestSharp.DataFormat.Json;
                request.AddParameter("application/json", json, ParameterType.RequestBody);

                request.Timeout = 10000;
                string content = api.client.Execute(request).Content.ToString();
                #region Json 파싱

                JObject root = JObject.Parse(content);

                string status = root["status"].ToString();
                if (content != null)
                {
                    if (status.Equals("200"))
                    {
                        ClientDataAPI customer = JsonConvert.DeserializeObject<ClientDataAPI>(root["resp"]["customer"].ToString());
                        ClientData temp = new ClientData(customer);
                        // newClient keeps its identity, so a list that already holds it shows the
                        // saved values without adding it again.
                        newClient.SwapClientData(temp);
                        result = true;
                    }
                    else
                    {
                        MessageBoxView msg = new MessageBoxView("저장실패", root["msg"].ToString(), 2);
                        msg.ShowDialog();
                    }
                }
                #endregion

            }
            catch (Exception ex)
            {
                MessageBoxView msg = new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2);
                msg.ShowDialog();
                LogHandler.log(ex.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }
        /// <summary>
        /// Updates the customer whose Cus_ID is in the path and sends the full record as the body.
        /// On success, the server's version replaces newClient's fields.
        /// </summary>
        public void SendReplaceClientToAPI(LoginData User_Info, ClientData newClient, out bool result)
        {
            result = false;
            try
            {
                var json = JsonConvert.SerializeObject(new ClientDataAPI(newClient));
                APIHandler api = new APIHandler();
                // An empty Cus_ID gives the path "/customers/".
                var request = api.Put("/customers/"+ newClient.Cus_ID);
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);

                request.RequestFormat = RestSharp.DataFormat.Json;
                request.AddParameter("application/json", json, ParameterType.RequestBody);

                request.Timeout = 10000;
                string content = api.client.Execute(request).Content.ToString();
                #region Json 파싱

                JObject root = JObject.Parse(content);

                string status = root["status"].ToString();
                if (content != null)
                {
                    if (status.Equals("200"))
                    {
                        ClientDataAPI customer = JsonConvert.DeserializeObject<ClientDataAPI>(root["resp"]["customer"].ToString());
                        ClientData temp = new ClientData(customer);
                        newClient.SwapClientData(temp);
                        // The update confirms success to the user itself, so the caller has no
                        // need to show its own message.
                        MessageBoxView msg = new MessageBoxView("저장완료되었습니다.", 2);
                        msg.ShowDialog();
                        result = true;
                    }
                    else
                    {
                        MessageBoxView msg = new MessageBoxView("저장실패", root["msg"].ToString(), 2);
                        msg.ShowDialog();
                    }
                }
                #endregion

            }
            catch (Exception ex)
            {
                MessageBoxView msg = new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2);
                msg.ShowDialog();
                LogHandler.log(ex.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }
        /// <summary>
        /// Deletes by the Cus_ID in the path and still sends the full record as a JSON body. On
        /// success newClient is left unchanged, so removing it from any list is up to the caller.
        /// </summary>
        public void SendDeleteClientToAPI(LoginData User_Info, ClientData newClient, out bool result)
        {
            result = false;
            try
            {
                var json = JsonConvert.SerializeObject(new ClientDataAPI(newClient));
                APIHandler api = new APIHandler();
                var request = api.Delete("/customers/" + newClient.Cus_ID);
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);

                request.RequestFormat = RestSharp.DataFormat.Json;
                request.AddParameter("application/json", json, ParameterType.RequestBody);

                request.Timeout = 10000;
                string content = api.client.Execute(request).Content.ToString();
                #region Json 파싱

                JObject root = JObject.Parse(content);

                string status = root["status"].ToString();
                if (content != null)
                {
                    if (status.Equals("200"))
                    {
                        // On success only result is set; the reply body is not read further.
                        result = true;
                    }
                    else
                    {
                        MessageBoxView msg = new MessageBoxView("삭제실패", root["msg"].ToString(), 2);
                        msg.ShowDialog();
                    }
                }
                #endregion

            }
            catch (Exception ex)
            {
                MessageBoxView msg = new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2);
                msg.ShowDialog();
                LogHandler.log(ex.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }

        /// <summary>
        /// Reloads one customer by Cus_ID. On a non-200 reply, clientdata is left unchanged and the
        /// server's msg is shown.
        /// </summary>
        public void GetClientDetail(LoginData User_Info, ClientData clientdata)
        {
            try
            {
                APIHandler api = new APIHandler();
                var request = api.Get("/customers/"+clientdata.Cus_ID);
                request.AddHeader("Authorization", "Bearer " + User_Info.Token);
                request.AddHeader("siteid", User_Info.Site_id);

                request.Timeout = 10000;
                string content = api.client.Execute(request).Content.ToString();

                #region Json 파싱

                JObject root = JObject.Parse(content);

                string status = root["status"].ToString();
                if (content != null)
                {
                    if (status.Equals("200"))
                    {
                        ClientDataAPI customer = JsonConvert.DeserializeObject<ClientDataAPI>(root["resp"]["customer"].ToString());
                        ClientData temp = new ClientData(customer);
                        // Copying into the existing object keeps views bound to clientdata in step
                        // with the server's current record.
                        clientdata.SwapClientData(temp);
                    }
                    else
                    {
                        MessageBoxView msg = new MessageBoxView(root["msg"].ToString(), 2);
                        msg.ShowDialog();
                    }
                }
                #endregion

            }
            catch (Exception ex)
            {
                MessageBoxView msg = new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2);
                msg.ShowDialog();
                LogHandler.log(ex.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }

        /// <summary>
        /// Parameterless delegate type for the anonymous methods passed to Dispatcher.BeginInvoke.
        /// That method takes a Delegate, and an anonymous method needs a concrete delegate type to
        /// convert to; the trailing null passes no arguments.
        /// </summary>
        private delegate void AddDelegate();
    }
}
