/*
 * Reads and writes phone option settings, option prices and capacity grade prices on a REST
 * server, and creates, updates and deletes option definitions there. Every call builds its request
 * through APIHandler with the user's bearer token and site id, then reads a JSON envelope: the
 * "status" field must be the text "200", the payload sits under "resp", and error text sits under
 * "msg". Senders walk the view model's origin lists, post only entries flagged as enabled or
 * changed, and report success through an out flag. Loaders fill collections the caller owns,
 * either before returning or later from RestSharp callbacks, and queue UI work on the WPF
 * dispatcher. The changed flags link loading to saving: loading prices from a date other than the
 * view model's standard date sets some or all of them, and a successful save clears them.
 */
using Quavelio.Common.Utility;
using Quavelio.Model.Login;
using Quavelio.Model.Setting;
using Quavelio.View.Common;
using Quavelio.ViewModel.Setting.Price;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Quavelio.Model.Product
{
    /// <summary>
    /// Has no fields, and each method creates its own APIHandler and requests, so an instance
    /// carries no state from one call to the next.
    /// </summary>
    public class OptionHandler
    {
		/// <summary>
		/// Parameterless delegate type that wraps the anonymous methods handed to
		/// Dispatcher.BeginInvoke, which takes a Delegate; BeginInvoke queues the work on the UI
		/// thread and returns without waiting for it.
		/// </summary>
		private delegate void AddDelegate();
		/// <summary>
		/// Posts per-phone option settings with a blocking call; result is true only when the
		/// server answers with status "200", and it stays false on any error or exception.
		/// </summary>
		public void SendOptinsToAPI(LoginData User_Info, ObservableCollection<DeviceOptionData> OriginOptionList, string type, out bool result)
		{
			result = false;
			try
			{
				List<DeviceOptionDataAPI> list = new List<DeviceOptionDataAPI>();
				foreach (DeviceOptionData deviceOptionData in OriginOptionList)
				{
					// Each device is copied and the copy's option list is rebuilt from copies of
					// the enabled options only, so the caller's collection is left as it was.
					DeviceOptionData item = new DeviceOptionData(deviceOptionData);
					item.opts.Clear();
					foreach (OptionData optionData in deviceOptionData.opts)
					{
						if (optionData.Is_Enabled)
						{
							item.opts.Add(new OptionData(optionData));
						}
					}
					// Devices with no enabled options are left out. For example, a device with
					// three options of which two are enabled is sent with two, and a device with
					// none enabled is not sent at all.
					if (item.opts.Count > 0)
					{
						list.Add(new DeviceOptionDataAPI(item));
					}
				}
				// Body shape: an object with "opt_type" set to the type argument and "phones" set
				// to the filtered device list.
				string content = JsonConvert.SerializeObject(new Hashtable
				{
					{
						"opt_type",
						type
					},
					{
						"phones",
						list
					}
				});
				APIHandler api = new APIHandler();
				RestRequest restRequest = api.Post("/settings/phones");
				// Every request in this class carries the same two headers: the user's token as a
				// bearer credential, and the site id.
				restRequest.AddHeader("Authorization", "Bearer " + User_Info.Token);
				restRequest.AddHeader("siteid", User_Info.Site_id);
				restRequest.RequestFormat = RestSharp.DataFormat.Json;
				restRequest.AddParameter("application/json", content, ParameterType.RequestBody);
				// RestSharp timeouts are in milliseconds, so each request here waits at most ten
				// seconds.
				restRequest.Timeout = 10000;
				// Execute blocks the calling thread until the response arrives or the timeout
				// passes.
				var responseContent = api.client.Execute(restRequest).Content;
				JObject jObject = JObject.Parse(responseContent.ToString());
				// The status checked here is a field inside the JSON body and is compared as text;
				// it is separate from the HTTP status code.
				string status = jObject["status"].ToString();
				if (responseContent == null || !status.Equals("200"))
				{
					// The message box is shown later on the UI thread, after this method has
					// already returned with result false.
					Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate
					{
						new MessageBoxView(jObject["msg"].ToString(), 2).ShowDialog();
					}));
				}
				else
				{
					result = true;
				}
			}
			catch (Exception ex)
			{
				// Any exception from building, sending or parsing lands here with result still
				// false; the box is shown on the calling thread, and the log name is built from
				// today's date.
				new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
				LogHandler.log(ex.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
			}
		}
		/// <summary>
		/// Starts an asynchronous load of option prices for every phone on StandardDate and returns
		/// at once; the view model's state lists are refilled later on the UI thread.
		/// </summary>
		public void getStatePriceDataList(ViewModel_PriceBase PriceBase, DateTime StandardDate)
		{
			try
			{
				// Both lists are cleared right away on the calling thread, so the screen stays
				// empty until the dispatcher work below refills them.
				PriceBase.OriginStatePriceList.Clear();
				PriceBase.StatePriceList.Clear();
				APIHandler api = new APIHandler();
				RestRequest restRequest = api.Get("/settings/phones2");
				restRequest.AddHeader("Authorization", "Bearer " + PriceBase.MainBase.User_Info.Token);
				restRequest.AddHeader("siteid", PriceBase.MainBase.User_Info.Site_id);
				restRequest.Timeout = 10000;
				// The callback runs on a RestSharp worker thread after this method has returned,
				// so the outer catch cannot see its exceptions.
				api.client.ExecuteAsync(restRequest, delegate(IRestResponse response)
				{
					try
					{
						List<Phones> DeviceList = new List<Phones>();
						List<DeviceOptionDataAPI> DeviceOptionList = new List<DeviceOptionDataAPI>();
						ObservableCollection<OptionData> OptionHeaderList = new ObservableCollection<OptionData>();
						// The option header list and the device list are loaded with blocking
						// calls inside the callback, so both are ready before the merge below uses
						// them.
						getDeviceOptionHeaderList(PriceBase.MainBase.User_Info, OptionHeaderList);
						new PhoneHandler().setDeviceListSync(PriceBase.MainBase.User_Info, DeviceList);
						string content = response.Content;
						JObject jObject = JObject.Parse(content);
						string status = jObject["status"].ToString();
						if (content != null && status.Equals("200"))
						{
							// Per-maker option lists come from resp.makers. On failure the list
							// stays empty and the code still goes on, so each device then gets
							// only the header options.
							DeviceOptionList = JsonConvert.DeserializeObject<List<DeviceOptionDataAPI>>(jObject["resp"]["makers"].ToString());
						}
						else
						{
							Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate
							{
								new MessageBoxView(jObject["msg"].ToString(), 2).ShowDialog();
							}));
						}
						APIHandler priceApi = new APIHandler();
						// This second request also blocks inside the callback, and it uses the
						// date argument rather than the view model's date.
						RestRequest priceRequest = priceApi.Get("/prices/options/" + StandardDate.ToString("yyyy-MM-dd"));
						priceRequest.AddHeader("Authorization", "Bearer " + PriceBase.MainBase.User_Info.Token);
						priceRequest.AddHeader("siteid", PriceBase.MainBase.User_Info.Site_id);
						priceRequest.Timeout = 10000;
						var priceContent = priceApi.client.Execute(priceRequest).Content;
						JObject priceRoot = JObject.Parse(priceContent.ToString());
						string priceStatus = priceRoot["status"].ToString();
						if (priceContent == null)
						{
							return;
						}
						if (priceStatus.Equals("200"))
						{
							// Dates are compared as "yyyy-MM-dd" text, so two times on the same
							// day count as the same date and give false.
							bool fromOtherDate = !PriceBase.StandardDate.ToString("yyyy-MM-dd").Equals(StandardDate.ToString("yyyy-MM-dd"));
							List<DeviceOptionDataAPI> prices = JsonConvert.DeserializeObject<List<DeviceOptionDataAPI>>(priceRoot["resp"]["phones"].ToString());
							// Building the progress bar and filling the collections are queued on
							// the UI thread.
							Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate
							{
								// The bar's maximum is the device count, and each pass adds one
								// from its current value.
								ProgressBarView progressBarView = new ProgressBarView(DeviceList.Count, "로딩중");
								progressBarView.Show();
								foreach (Phones deviceData in DeviceList)
								{
									// If Is_Mode is false, the bar is filled and closed and the
									// method returns, so the remaining devices are not added and
									// the flag step after the loop is skipped.
									if (!PriceBase.Is_Mode)
									{
										progressBarView.Process(DeviceList.Count);
										progressBarView.Close();
										return;
									}
									progressBarView.Process(progressBarView.pgbar.Value + 1.0);
									DeviceOptionData deviceDataOption = new DeviceOptionData
									{
										maker_id = deviceData.maker_id,
										model_no = deviceData.model_no,
										model_id = deviceData.model_id,
										model_name_kor = deviceData.model_name_kor
									};
									// Options are merged first from the header list and then from
									// the first maker entry whose maker_id matches; the break
									// stops at that first match.
									deviceDataOption.CompareOpts(OptionHeaderList);
									foreach (DeviceOptionDataAPI item in DeviceOptionList)
									{
										if (deviceDataOption.maker_id.Equals(item.maker_id))
										{
											deviceDataOption.CompareOpts(item.opts);
											break;
										}
									}
									// Prices come from the first entry with the same model_id;
									// fromOtherDate is passed along so InsertPrice knows the
									// prices were loaded from another date.
									foreach (DeviceOptionDataAPI priceEntry in prices)
									{
										if (deviceDataOption.model_id.Equals(priceEntry.model_id))
										{
											deviceDataOption.InsertPrice(priceEntry, fromOtherDate);
											break;
										}
									}
									// The same object goes into both lists, so an edit made
									// through either list shows in the other.
									PriceBase.OriginStatePriceList.Add(deviceDataOption);
									PriceBase.StatePriceList.Add(deviceDataOption);
								}
								// When prices were loaded from another date, the first option of
								// the first device is flagged as changed, so a later
								// SendStatePriceToAPI has at least that device to post under the
								// view model's date.
								if (!PriceBase.StandardDate.ToString("yyyy-MM-dd").Equals(StandardDate.ToString("yyyy-MM-dd")) && PriceBase.OriginStatePriceList.Count > 0 && PriceBase.OriginStatePriceList[0].opts.Count > 0)
								{
									PriceBase.OriginStatePriceList[0].opts[0].Is_Changed = true;
								}
							}));
						}
						else
						{
							Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate
							{
								new MessageBoxView(priceRoot["msg"].ToString(), 2).ShowDialog();
							}));
						}
					}
					catch (Exception ex)
					{
						// Failures inside the callback go to APIHandler.CallbackError instead of
						// the outer catch, which has already exited by the time this runs.
						APIHandler.CallbackError(ex);
					}
				});
			}
			catch (Exception ex)
			{
				new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
				LogHandler.log(ex.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
			}
		}
		/// <summary>
		/// Posts changed grade prices for the view model's standard date with a blocking call;
		/// result is true on status "200".
		/// </summary>
		public void SendCapacityPriceToAPI(ViewModel_PriceBase PriceBase, out bool result)
		{
			result = false;
			try
			{
				// Filters three levels deep: device, capacity, grade. For example, a device with
				// two capacities, only one of which holds a single changed grade, is sent with
				// that one capacity and that one grade.
				List<DeviceGradeDataAPI> list = new List<DeviceGradeDataAPI>();
				foreach (DeviceGradeData originCapacityPrice in PriceBase.OriginCapacityPriceList)
				{
					DeviceGradeDataAPI item = new DeviceGradeDataAPI(originCapacityPrice);
					item.caps.Clear();
					foreach (CapacityData cap in originCapacityPrice.caps)
					{
						CapacityDataAPI capacityDataAPI = new CapacityDataAPI(cap);
						capacityDataAPI.grades.Clear();
						foreach (GradeData grade in cap.grades)
						{
							// Only grades flagged as changed are sent. The flags are cleared once
							// the server has taken them.
							if (grade.Is_Changed)
							{
								capacityDataAPI.grades.Add(new GradeDataAPI(grade));
							}
						}
						if (capacityDataAPI.grades.Count > 0)
						{
							item.caps.Add(new CapacityDataAPI(capacityDataAPI));
						}
					}
					if (item.caps.Count > 0)
					{
						list.Add(new DeviceGradeDataAPI(item));
					}
				}
				// If nothing changed, an empty "phones" array is still posted.
				string content = JsonConvert.SerializeObject(new Hashtable
				{
					{
						"phones",
						list
					}
				});
				APIHandler api = new APIHandler();
				// The URL date is the view model's standard date, which may differ from the date
				// the prices were loaded from.
				RestRequest restRequest = api.Post("/prices/grades/" + PriceBase.StandardDate.ToString("yyyy-MM-dd"));
				restRequest.AddHeader("Authorization", "Bearer " + PriceBase.MainBase.User_Info.Token);
				restRequest.AddHeader("siteid", PriceBase.MainBase.User_Info.Site_id);
				restRequest.RequestFormat = RestSharp.DataFormat.Json;
				restRequest.AddParameter("application/json", content, ParameterType.RequestBody);
				restRequest.Timeout = 10000;
				var responseContent = api.client.Execute(restRequest).Content;
				JObject jObject = JObject.Parse(responseContent.ToString());
				string status = jObject["status"].ToString();
				if (responseContent == null || !status.Equals("200"))
				{
					Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate
					{
						new MessageBoxView(jObject["msg"].ToString(), 2).ShowDialog();
					}));
				}
				else
				{
					result = true;
					// The clearing loop resets every grade in the origin list, not only the grades
					// that were sent.
					foreach (DeviceGradeData originCapacityPrice in PriceBase.OriginCapacityPriceList)
					{
						foreach (CapacityData cap in originCapacityPrice.caps)
						{
							foreach (GradeData grade in cap.grades)
							{
								grade.Is_Changed = false;
							}
						}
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
		/// Posts changed option prices for the view model's standard date, with the same filter,
		/// post and clear steps as the grade sender above.
		/// </summary>
		public void SendStatePriceToAPI(ViewModel_PriceBase PriceBase, string type, out bool result)
		{
			result = false;
			try
			{
				List<DeviceOptionDataAPI> list = new List<DeviceOptionDataAPI>();
				// Only changed options are kept, and devices left with none are dropped from the
				// list.
				foreach (DeviceOptionData originStatePrice in PriceBase.OriginStatePriceList)
				{
					DeviceOptionData item = new DeviceOptionData(originStatePrice);
					item.opts.Clear();
					foreach (OptionData opt in originStatePrice.opts)
					{
						// Only options flagged as changed are sent. The flags are cleared once
						// the server has taken them.
						if (opt.Is_Changed)
						{
							item.opts.Add(new OptionData(opt));
						}
					}
					if (item.opts.Count > 0)
					{
						list.Add(new DeviceOptionDataAPI(item));
					}
				}
				string content = JsonConvert.SerializeObject(new Hashtable
				{
					{
						"phones",
						list
					}
				});
				APIHandler api = new APIHandler();
				// Posts under PriceBase.StandardDate, whatever date the list was loaded from.
				RestRequest restRequest = api.Post("/prices/options/" + PriceBase.StandardDate.ToString("yyyy-MM-dd"));
				restRequest.AddHeader("Authorization", "Bearer " + PriceBase.MainBase.User_Info.Token);
				restRequest.AddHeader("siteid", PriceBase.MainBase.User_Info.Site_id);
				restRequest.RequestFormat = RestSharp.DataFormat.Json;
				restRequest.AddParameter("application/json", content, ParameterType.RequestBody);
				restRequest.Timeout = 10000;
				var responseContent = api.client.Execute(restRequest).Content;
				JObject jObject = JObject.Parse(responseContent.ToString());
				string status = jObject["status"].ToString();
				if (responseContent == null || !status.Equals("200"))
				{
					Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate
					{
						new MessageBoxView(jObject["msg"].ToString(), 2).ShowDialog();
					}));
				}
				else
				{
					result = true;
					// Clears the flags on every option in the origin list once the server returns
					// "200".
					foreach (DeviceOptionData originStatePrice in PriceBase.OriginStatePriceList)
					{
						foreach (OptionData opt in originStatePrice.opts)
						{
							opt.Is_Changed = false;
						}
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
		/// Fills StateList with the option definitions from resp.opts using a blocking call;
		/// getStatePriceDataList calls it from inside its callback.
		/// </summary>
		public void getDeviceOptionHeaderList(LoginData User_Info, ObservableCollection<OptionData> StateList)
		{
			try
			{
				// The list is cleared first, so after any failure it stays empty.
				StateList.Clear();
				APIHandler api = new APIHandler();
				RestRequest restRequest = api.Get("/settings/cond");
				restRequest.AddHeader("Authorization", "Bearer " + User_Info.Token);
				restRequest.AddHeader("siteid", User_Info.Site_id);
				restRequest.Timeout = 10000;
				var content = api.client.Execute(restRequest).Content;
				JObject jObject = JObject.Parse(content.ToString());
				string status = jObject["status"].ToString();
				if (content != null)
				{
					if (status.Equals("200"))
					{
						{
							// On success the items are added and the method returns before the
							// message-box step is reached.
							foreach (OptionData item in JsonConvert.DeserializeObject<List<OptionData>>(jObject["resp"]["opts"].ToString()))
							{
								StateList.Add(item);
							}
							return;
						}
					}
					Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate
					{
						new MessageBoxView(jObject["msg"].ToString(), 2).ShowDialog();
					}));
				}
			}
			catch (Exception ex)
			{
				new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
				LogHandler.log(ex.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
			}
		}
		/// <summary>
		/// Starts two independent asynchronous chains and returns at once. One loads maker options
		/// per phone and then today's option prices; the other loads option definitions into
		/// StateOptionList.
		/// </summary>
		public void setDevicStateOptionList(LoginData User_Info, List<Phones> PhoneList, List<DeviceOptionDataAPI> DeviceStateOptionList, List<OptionData> StateOptionList)
		{
			try
			{
				APIHandler api = new APIHandler();
				RestRequest restRequest = api.Get("/settings/phones2");
				restRequest.AddHeader("Authorization", "Bearer " + User_Info.Token);
				restRequest.AddHeader("siteid", User_Info.Site_id);
				restRequest.Timeout = 10000;
				// The price request is sent from inside this callback, so DeviceStateOptionList is
				// filled before prices are merged into it. The price request goes out even if this
				// one failed.
				api.client.ExecuteAsync(restRequest, delegate(IRestResponse response)
				{
					try
					{
						string content = response.Content;
						JObject jObject = JObject.Parse(content);
						string status = jObject["status"].ToString();
						if (content != null)
						{
							if (status.Equals("200"))
							{
								// For each phone, the first maker entry whose maker_id matches is
								// copied, and the copy is given the phone's model_id; phones with
								// no matching maker get no entry.
								List<DeviceOptionDataAPI> makerOptions = JsonConvert.DeserializeObject<List<DeviceOptionDataAPI>>(jObject["resp"]["makers"].ToString());
								foreach (Phones phoneData in PhoneList)
								{
									foreach (DeviceOptionDataAPI item in makerOptions)
									{
										if (phoneData.maker_id.Equals(item.maker_id))
										{
											DeviceStateOptionList.Add(new DeviceOptionDataAPI(item)
											{
												model_id = phoneData.model_id
											});
											break;
										}
									}
								}
							}
							else
							{
								Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate
								{
									new MessageBoxView(jObject["msg"].ToString(), 2).ShowDialog();
								}));
							}
						}
						APIHandler priceApi = new APIHandler();
						// The price date is today's local date, not a date chosen by the caller.
						RestRequest priceRequest = priceApi.Get("/prices/options/" + DateTime.Now.ToString("yyyy-MM-dd"));
						priceRequest.AddHeader("Authorization", "Bearer " + User_Info.Token);
						priceRequest.AddHeader("siteid", User_Info.Site_id);
						priceRequest.Timeout = 10000;
						priceApi.client.ExecuteAsync(priceRequest, delegate(IRestResponse response2)
						{
							try
							{
								string priceContent = response2.Content;
								JObject priceRoot = JObject.Parse(priceContent);
								string priceStatus = priceRoot["status"].ToString();
								if (priceContent != null)
								{
									if (priceStatus.Equals("200"))
									{
										List<DeviceOptionDataAPI> prices = JsonConvert.DeserializeObject<List<DeviceOptionDataAPI>>(priceRoot["resp"]["phones"].ToString());
										foreach (DeviceOptionDataAPI priceEntry in prices)
										{
											foreach (DeviceOptionDataAPI deviceStateOption in DeviceStateOptionList)
											{
												// There is no break here, so every entry with the
												// same model_id receives the price.
												if (deviceStateOption.model_id.Equals(priceEntry.model_id))
												{
													deviceStateOption.InsertPrice(priceEntry);
												}
											}
										}
									}
									else
									{
										Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate
										{
											new MessageBoxView(priceRoot["msg"].ToString(), 2).ShowDialog();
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
					catch (Exception ex)
					{
						APIHandler.CallbackError(ex);
					}
				});
				// This request reuses the same client but is not chained to the other requests, so
				// its callback can run before or after theirs.
				RestRequest condRequest = api.Get("/settings/cond");
				condRequest.AddHeader("Authorization", "Bearer " + User_Info.Token);
				condRequest.AddHeader("siteid", User_Info.Site_id);
				condRequest.Timeout = 10000;
				api.client.ExecuteAsync(condRequest, delegate(IRestResponse response)
				{
					try
					{
						string content = response.Content;
						JObject jObject = JObject.Parse(content);
						string status = jObject["status"].ToString();
						if (content != null)
						{
							if (status.Equals("200"))
							{
								List<OptionData> list = JsonConvert.DeserializeObject<List<OptionData>>(jObject["resp"]["opts"].ToString());
								foreach (OptionData item in list)
								{
									// Copies are appended to StateOptionList, which is never
									// cleared, so each call adds to what is already there.
									StateOptionList.Add(new OptionData(item));
								}
							}
							else
							{
								Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate
								{
									new MessageBoxView(jObject["msg"].ToString(), 2).ShowDialog();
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
			catch (Exception ex)
			{
				new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
				LogHandler.log(ex.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
			}
		}
		/// <summary>
		/// Fills CapacityOptionList with a fixed set of grades straight away, then loads today's
		/// grade prices into DeviceCapacityOptionList asynchronously.
		/// </summary>
		public void setDeviceCapacityOptionList(LoginData User_Info, List<DeviceGradeDataAPI> DeviceCapacityOptionList, List<GradeData> CapacityOptionList)
		{
			try
			{
				APIHandler api = new APIHandler();
				RestRequest restRequest = api.Get("/settings/grades");
				restRequest.AddHeader("Authorization", "Bearer " + User_Info.Token);
				restRequest.AddHeader("siteid", User_Info.Site_id);
				restRequest.Timeout = 10000;
				// The five grades, with IDs "1" to "5", are added on the calling thread before any
				// request is sent, so they are in place when the method returns.
				CapacityOptionList.Clear();
				CapacityOptionList.Add(new GradeData
				{
					Gr_ID = "1",
					Gr_Name = "중고"
				});
				CapacityOptionList.Add(new GradeData
				{
					Gr_ID = "2",
					Gr_Name = "폐폰"
				});
				CapacityOptionList.Add(new GradeData
				{
					Gr_ID = "3",
					Gr_Name = "박스"
				});
				CapacityOptionList.Add(new GradeData
				{
					Gr_ID = "4",
					Gr_Name = "A급"
				});
				CapacityOptionList.Add(new GradeData
				{
					Gr_ID = "5",
					Gr_Name = "B+"
				});
				// Today's date is used, and the callback appends to DeviceCapacityOptionList some
				// time after this method returns.
				RestRequest priceRequest = api.Get("/prices/grades/" + DateTime.Now.ToString("yyyy-MM-dd"));
				priceRequest.AddHeader("Authorization", "Bearer " + User_Info.Token);
				priceRequest.AddHeader("siteid", User_Info.Site_id);
				priceRequest.Timeout = 10000;
				api.client.ExecuteAsync(priceRequest, delegate(IRestResponse response)
				{
					try
					{
						string content = response.Content;
						JObject jObject = JObject.Parse(content);
						string status = jObject["status"].ToString();
						if (content != null)
						{
							if (status.Equals("200"))
							{
								List<DeviceGradeDataAPI> list = JsonConvert.DeserializeObject<List<DeviceGradeDataAPI>>(jObject["resp"]["phones"].ToString());
								foreach (DeviceGradeDataAPI item in list)
								{
									// Entries are appended without clearing the list first, so
									// calling this twice leaves duplicates.
									DeviceCapacityOptionList.Add(new DeviceGradeDataAPI(item));
								}
							}
							else
							{
								Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate
								{
									new MessageBoxView(jObject["msg"].ToString(), 2).ShowDialog();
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
			catch (Exception ex)
			{
				new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
				LogHandler.log(ex.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
			}
		}
		/// <summary>
		/// Creates an option definition with a blocking POST; on status "200" it writes the Opt_ID
		/// assigned by the server back into optionData and sets result to true.
		/// </summary>
		public void SendNewOptionToAPI(LoginData User_Info, OptionData optionData, out bool result)
		{
			result = false;
			try
			{
				string content = JsonConvert.SerializeObject(new OptionDataAPI(optionData));
				APIHandler api = new APIHandler();
				RestRequest restRequest = api.Post("/settings/cond");
				restRequest.AddHeader("Authorization", "Bearer " + User_Info.Token);
				restRequest.AddHeader("siteid", User_Info.Site_id);
				restRequest.RequestFormat = RestSharp.DataFormat.Json;
				restRequest.AddParameter("application/json", content, ParameterType.RequestBody);
				restRequest.Timeout = 10000;
				var responseContent = api.client.Execute(restRequest).Content;
				JObject jObject = JObject.Parse(responseContent.ToString());
				string status = jObject["status"].ToString();
				if (responseContent != null)
				{
					if (status.Equals("200"))
					{
						OptionData savedOption = JsonConvert.DeserializeObject<OptionData>(jObject["resp"]["opt"].ToString());
						// After this line the caller's object carries the server's ID, which
						// ReplaceOptionToAPI later puts in its URL.
						optionData.Opt_ID = savedOption.Opt_ID;
						result = true;
						return;
					}
					Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate
					{
						new MessageBoxView(jObject["msg"].ToString(), 2).ShowDialog();
					}));
				}
			}
			catch (Exception ex)
			{
				new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
				LogHandler.log(ex.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
			}
		}
		/// <summary>
		/// Updates an option definition by its Opt_ID with a blocking PUT; result is true only when
		/// the server reports at least one updated row.
		/// </summary>
		public void ReplaceOptionToAPI(LoginData User_Info, OptionData optionData, out bool result)
		{
			result = false;
			try
			{
				// Only the type and the name are sent; no other fields of optionData reach the
				// server.
				string content = JsonConvert.SerializeObject(new Hashtable
				{
					{
						"opt_type",
						optionData.Opt_Type
					},
					{
						"opt_name",
						optionData.Opt_Name
					}
				});
				APIHandler api = new APIHandler();
				RestRequest restRequest = api.Put("/settings/cond/" + optionData.Opt_ID);
				restRequest.AddHeader("Authorization", "Bearer " + User_Info.Token);
				restRequest.AddHeader("siteid", User_Info.Site_id);
				restRequest.RequestFormat = RestSharp.DataFormat.Json;
				restRequest.AddParameter("application/json", content, ParameterType.RequestBody);
				restRequest.Timeout = 10000;
				var responseContent = api.client.Execute(restRequest).Content;
				JObject jObject = JObject.Parse(responseContent.ToString());
				string status = jObject["status"].ToString();
				if (responseContent != null)
				{
					if (status.Equals("200"))
					{
						// A status of "200" with updated_cnt of "0" leaves result false and shows
						// no message. A count too large for Int16 throws, and the catch below
						// handles it.
						if (Convert.ToInt16(jObject["resp"]["updated_cnt"].ToString()) > 0)
						{
							result = true;
						}
					}
					else
					{
						Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate
						{
							new MessageBoxView(jObject["msg"].ToString(), 2).ShowDialog();
						}));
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
		/// Deletes an option definition with a blocking DELETE; result is true on status "200".
		/// </summary>
		public void DeleteOptionToAPI(LoginData User_Info, OptionMakerData optionData, out bool result)
		{
			result = false;
			try
			{
				APIHandler api = new APIHandler();
				// The ID comes from OptionMakerData.Opt_id, not from an OptionData.
				RestRequest restRequest = api.Delete("/settings/cond/" + optionData.Opt_id);
				restRequest.AddHeader("Authorization", "Bearer " + User_Info.Token);
				restRequest.AddHeader("siteid", User_Info.Site_id);
				restRequest.RequestFormat = RestSharp.DataFormat.Json;
				restRequest.Timeout = 10000;
				var content = api.client.Execute(restRequest).Content;
				JObject jObject = JObject.Parse(content.ToString());
				string status = jObject["status"].ToString();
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
							new MessageBoxView(jObject["msg"].ToString(), 2).ShowDialog();
						}));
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
		/// Starts an asynchronous load of grade prices for StandardDate and returns at once; the
		/// view model's capacity lists are refilled on the UI thread.
		/// </summary>
		public void getCapacityPriceDataList(ViewModel_PriceBase PriceBase, DateTime StandardDate)
		{
			try
			{
				PriceBase.OriginCapacityPriceList.Clear();
				PriceBase.CapacityPriceList.Clear();
				APIHandler api = new APIHandler();
				RestRequest restRequest = api.Get("/prices/grades/" + StandardDate.ToString("yyyy-MM-dd"));
				restRequest.AddHeader("Authorization", "Bearer " + PriceBase.MainBase.User_Info.Token);
				restRequest.AddHeader("siteid", PriceBase.MainBase.User_Info.Site_id);
				restRequest.Timeout = 10000;
				api.client.ExecuteAsync(restRequest, delegate(IRestResponse response)
				{
					try
					{
						string content = response.Content;
						JObject jObject = JObject.Parse(content);
						string status = jObject["status"].ToString();
						if (content != null && status.Equals("200"))
						{
							List<DeviceGradeData> deviceList = JsonConvert.DeserializeObject<List<DeviceGradeData>>(jObject["resp"]["phones"].ToString());
							Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate
							{
								ProgressBarView progressBarView = new ProgressBarView(deviceList.Count, "로딩중");
								progressBarView.Show();
								foreach (DeviceGradeData item in deviceList)
								{
									// This loader stops when Is_Mode is true, the opposite test to
									// the option price loader. The bar is closed, and devices not
									// yet added are skipped.
									if (PriceBase.Is_Mode)
									{
										progressBarView.Close();
										break;
									}
									progressBarView.Process(progressBarView.pgbar.Value + 1.0);
									// Each server entry is copied, and the same copy is added to
									// both lists below.
									DeviceGradeData DeviceData = new DeviceGradeData(item);
									// When the loaded date differs from the view model's date,
									// every grade is flagged as changed, so SendCapacityPriceToAPI
									// posts all of them under the view model's date.
									if (!PriceBase.StandardDate.ToString("yyyy-MM-dd").Equals(StandardDate.ToString("yyyy-MM-dd")))
									{
										foreach (CapacityData cap in DeviceData.caps)
										{
											foreach (GradeData grade in cap.grades)
											{
												grade.Is_Changed = true;
											}
										}
									}
									PriceBase.OriginCapacityPriceList.Add(DeviceData);
									PriceBase.CapacityPriceList.Add(DeviceData);
								}
							}));
						}
						else
						{
							Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate
							{
								new MessageBoxView(jObject["msg"].ToString(), 2).ShowDialog();
							}));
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
				new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
				LogHandler.log(ex.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
			}
		}
		/// <summary>
		/// Fills DateList with the dates returned under resp.days using a blocking call; the list
		/// is cleared first and stays empty on failure.
		/// </summary>
		public void getGradeInputDateList(LoginData User_Info, ObservableCollection<DateData> DateList)
		{
			try
			{
				DateList.Clear();
				APIHandler api = new APIHandler();
				RestRequest restRequest = api.Get("/prices/grades");
				restRequest.AddHeader("Authorization", "Bearer " + User_Info.Token);
				restRequest.AddHeader("siteid", User_Info.Site_id);
				restRequest.Timeout = 10000;
				var content = api.client.Execute(restRequest).Content;
				JObject jObject = JObject.Parse(content.ToString());
				string status = jObject["status"].ToString();
				if (content != null)
				{
					if (status.Equals("200"))
					{
						{
							foreach (DateData item in JsonConvert.DeserializeObject<List<DateData>>(jObject["resp"]["days"].ToString()))
							{
								DateList.Add(item);
							}
							return;
						}
					}
					Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate
					{
						new MessageBoxView(jObject["msg"].ToString(), 2).ShowDialog();
					}));
				}
			}
			catch (Exception ex)
			{
				new MessageBoxView("서버에 접속할수 없습니다.\n서버상태 및 인터넷을 확인해주세요", 2).ShowDialog();
				LogHandler.log(ex.ToString(), "API오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
			}
		}
		/// <summary>
		/// Same steps as getGradeInputDateList, but against the option price endpoint.
		/// </summary>
		public void getOptionInputDateList(LoginData User_Info, ObservableCollection<DateData> DateList, string type)
		{
			try
			{
				DateList.Clear();
				APIHandler api = new APIHandler();
				RestRequest restRequest = api.Get("/prices/options");
				restRequest.AddHeader("Authorization", "Bearer " + User_Info.Token);
				restRequest.AddHeader("siteid", User_Info.Site_id);
				restRequest.Timeout = 10000;
				var content = api.client.Execute(restRequest).Content;
				JObject jObject = JObject.Parse(content.ToString());
				string status = jObject["status"].ToString();
				if (content != null)
				{
					if (status.Equals("200"))
					{
						{
							foreach (DateData item in JsonConvert.DeserializeObject<List<DateData>>(jObject["resp"]["days"].ToString()))
							{
								DateList.Add(item);
							}
							return;
						}
					}
					Application.Current.Dispatcher.BeginInvoke(new AddDelegate(delegate
					{
						new MessageBoxView(jObject["msg"].ToString(), 2).ShowDialog();
					}));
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
