/*
 * Handles the client list's commands: entering replace mode, starting a new client, deleting the
 * selection, exporting the displayed clients to Excel and importing clients from an Excel sheet.
 * The constructor creates ClientBase.OriginClientList and loads the clients from the server
 * through ClientHandler.GetClientList into both lists. Delete and import change data on the
 * server, then reload both lists the same way. Edit-mode changes are made by setting the flags and
 * brush on the shared ClientBase.
 */
using Quavelio.Base;
using System;
using System.Collections.Generic;
using Quavelio.Model.Client;
using System.Windows;
using System.Windows.Media;
using Quavelio.Model.Login;
using Quavelio.Common.Utility;
using System.Data;
using Quavelio.Common;
using System.Collections.ObjectModel;
using Quavelio.Model.Excel;
using Quavelio.View.Common;

namespace Quavelio.ViewModel.Setting.Client
{
	public class ViewModel_ClientListView : ViewModelBase
	{
        // ClientBase
        private ViewModel_ClientBase clientBase;

        #region - Getter, Setter -

        // ClientBase
        public ViewModel_ClientBase ClientBase
        {
            get { return clientBase; }
            set { SetProperty(ref clientBase, value); }
        }

        // 교체버튼 클릭
        public DelegateCommand Cmd_ReplaceClick { get; set; }

        // 삭제버튼 클릭
        public DelegateCommand Cmd_DeleteClick { get; set; }

        // 신규버튼 클릭
        public DelegateCommand Cmd_NewClick { get; set; }

        // 엑셀 다운로드(저장)
        public DelegateCommand Cmd_ExcelDownClick { get; set; }

        // 엑셀 불러오기
        public DelegateCommand Cmd_ExcelUpClick { get; set; }
        #endregion

        // 교체버튼 이벤트
        private void ReplaceClick(object parameter)
        {
            // Only switches the current selection into edit mode. The Save group is shown and the
            // New group is collapsed, which is the reverse of NewClick.
            ClientBase.IsEditable = true;
            ClientBase.SaveGroup = Visibility.Visible;
            ClientBase.NewGroup = Visibility.Collapsed;
            ClientBase.InputBackground = (SolidColorBrush)System.Windows.Application.Current.Resources["GeneralFontColor2"];
        }

        // 신규버튼 클릭
        private void NewClick(object parameter)
        {
            // Assigned first because the SelectedClient setter resets the edit flags. The blank
            // client has no Cus_ID, so no detail query runs. It gets an OriginSelectedClient for
            // SaveClick to fill and send.
            ClientBase.SelectedClient = new ClientData();
            ClientBase.IsEditable = true;
            ClientBase.SaveGroup = Visibility.Collapsed;
            ClientBase.NewGroup = Visibility.Visible;
            ClientBase.InputBackground = (SolidColorBrush)System.Windows.Application.Current.Resources["GeneralFontColor2"];
        }

        // 거래처 삭제버튼 이벤트
		private void DeleteClick(object parameter)
		{
            // 유효성 체크
            if (ClientBase.SelectedClient == null || string.IsNullOrEmpty(ClientBase.SelectedClient.Cus_ID))
            {
                // Rejects an empty selection and a client that has no server ID yet, such as one
                // started with New and not saved.
                new MessageBoxView("선택된 거래처가 없습니다.", 2).ShowDialog();
                return;
            }

            bool result = false;
            new ClientHandler().SendDeleteClientToAPI(ClientBase.MainBase.User_Info, ClientBase.SelectedClient, out result);
            if (result)
            {
                new MessageBoxView("삭제가 완료되었습니다.", 2).ShowDialog();
                // Rather than removing the row locally, both lists are reloaded from the server.
                new ClientHandler().GetClientList(ClientBase.MainBase.User_Info, ClientBase.OriginClientList, ClientBase.ClientList);
            }
        }

        // 엑셀 다운로드(저장)
        private void ExcelDownClick(object parameter)
        {
            // Exports ClientList, the currently displayed and possibly search-filtered list, not
            // OriginClientList.
            ExportToExcel<ClientExcelData> MyExcel = new ExportToExcel<ClientExcelData>();
            ClientExcelData data = null;
            ObservableCollection<ClientExcelData> datalist = new ObservableCollection<ClientExcelData>();

            // 엑셀에 넣을 데이터
            int idx = 1;
            foreach (ClientData cl in ClientBase.ClientList)
            {
                // 거래처 Detail 정보 가져오기
                new ClientHandler().GetClientDetail(ClientBase.MainBase.User_Info, cl);

                // 정보 셋팅
                data = new ClientExcelData(cl);
                // Rows are numbered from 1 in display order.
                data.No = idx.ToString();
                datalist.Add(data);
                idx++;
            }

            // The site's own company data from MainBase.Site_Data is packed into a ClientData for
            // the report.
            ClientData sitedata = new ClientData();
            sitedata.Cus_Name = ClientBase.MainBase.Site_Data.Co_name;
            sitedata.Cus_Area = ClientBase.MainBase.Site_Data.Co_area;
            sitedata.Cus_Contact1 = ClientBase.MainBase.Site_Data.Co_contact1;
            sitedata.Cus_Email = ClientBase.MainBase.Site_Data.Co_email;

            MyExcel.dataToPrint = datalist;
            MyExcel.clientData = sitedata;
            MyExcel.date = DateTime.Now.ToString("yyyy-MM-dd");
            MyExcel.HeaderString = "거래처리스트";
            MyExcel.GenerateReport(2);
        }


        // 엑셀 업로드(불러오기)
        private void ExcelUpClick(object parameter)
        {
            // 엑셀 파일 읽고 저장
            List<ClientExcelData> list = new List<ClientExcelData>();
            DataTable Dt = null;
            ExcelHandler readexcel = new ExcelHandler();
            // Reads a sheet chosen through ExcelHandler into a DataTable.
            Dt = readexcel.ImportFromExcel();

            // 반환되는 DataTable이 있으면 저장
            if (Dt.Rows.Count > 0)
            {
                ClientExcelData data = null;
                bool dataStarted = false;

                foreach (DataRow row in Dt.Rows)
                {
                    // Rows before the first whose first cell equals the string "1" are skipped as
                    // header. Every row from there on is imported. Equals compares the cell
                    // object, so a numeric cell holding 1 does not match.
                    if (row[0].Equals("1"))
                    {
                        dataStarted = true;
                    }

                    if (dataStarted)
                    {
                        data = new ClientExcelData();
                        // Columns are read by fixed position: 0 number, 1 name, 2 area, 3 manager,
                        // 4 email, 5 and 6 contacts, 7 address, 8 to 10 bank, 11 to 15 tax fields,
                        // 16 memo.
                        data.No = row[0].ToString();
                        data.Cus_Name = row[1].ToString();
                        data.Cus_Area = row[2].ToString();
                        data.Cus_Manager = row[3].ToString();
                        data.Cus_Email = row[4].ToString();
                        data.Cus_Contact1 = row[5].ToString();
                        data.Cus_Contact2 = row[6].ToString();
                        data.Cus_Addr = row[7].ToString();
                        data.Bank_Acc_no = row[8].ToString();
                        data.Bank_Acc_holder = row[9].ToString();
                        data.Bank_Name = row[10].ToString();
                        data.Tax_Co_Name = row[11].ToString();
                        data.Tax_No = row[12].ToString();
                        data.Tax_Co_Repr = row[13].ToString();
                        data.Tax_Co_Info1 = row[14].ToString();
                        data.Tax_Co_Info2 = row[15].ToString();
                        data.Cus_Memo = row[16].ToString();
                        list.Add(data);
                    }
                }

                // 한 줄씩 신규 거래처로 저장하고 리스트를 다시 불러온다.
                bool result = false;
                foreach (ClientExcelData item in list)
                {
                    // Each row becomes a new client without an ID; the sheet's No column is not
                    // sent.
                    ClientData client = new ClientData
                    {
                        Cus_Name = item.Cus_Name, Cus_Area = item.Cus_Area, Cus_Manager = item.Cus_Manager, Cus_Email = item.Cus_Email,
                        Cus_Contact1 = item.Cus_Contact1, Cus_Contact2 = item.Cus_Contact2, Cus_Addr = item.Cus_Addr,
                        Bank_Acc_no = item.Bank_Acc_no, Bank_Acc_holder = item.Bank_Acc_holder, Bank_Name = item.Bank_Name,
                        Tax_Co_Name = item.Tax_Co_Name, Tax_No = item.Tax_No, Tax_Co_Repr = item.Tax_Co_Repr,
                        Tax_Co_Info1 = item.Tax_Co_Info1, Tax_Co_Info2 = item.Tax_Co_Info2, Cus_Memo = item.Cus_Memo
                    };
                    new ClientHandler().SendNewClientToAPI(ClientBase.MainBase.User_Info, client, out result);
                }
                // Reloads both lists once, after all rows have been sent.
                new ClientHandler().GetClientList(ClientBase.MainBase.User_Info, ClientBase.OriginClientList, ClientBase.ClientList);
            }
        } 

        // 생성자
        public ViewModel_ClientListView(ViewModel_ClientBase clientbase)
        {
            this.ClientBase = clientbase;
			// Creates the shared full list that search, save and reload depend on.
			this.ClientBase.OriginClientList = new List<ClientData>();
            Cmd_ReplaceClick = new DelegateCommand(ReplaceClick);
            Cmd_DeleteClick = new DelegateCommand(DeleteClick);
            Cmd_NewClick = new DelegateCommand(NewClick);
            Cmd_ExcelDownClick = new DelegateCommand(ExcelDownClick);
            Cmd_ExcelUpClick = new DelegateCommand(ExcelUpClick);

            // 거래처 리스트 가져오기
            new ClientHandler().GetClientList(ClientBase.MainBase.User_Info, ClientBase.OriginClientList, ClientBase.ClientList);
		}
	}
}
