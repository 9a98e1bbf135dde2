/*
 * Drives the commands of the colour list, working on the colour ("C") entries held by the shared
 * ViewModel_PhoneOptionBase. Save, add and replace send their data through OptionMakerHandler or
 * OptionHandler with the user info from MainBase. On success they call GetOptionMakerList, which
 * reloads both the colour and the option lists. Add and replace first open a MessageBoxView input
 * dialog and go on only when DialogResult is true. The header checkbox changes in-memory
 * Maker_Used flags only, and those reach the server only when save runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Common.Utility;
using Quavelio.Model.Product;
using Quavelio.Model.Setting;
using Quavelio.View.Common;

namespace Quavelio.ViewModel.Setting.PhoneOption
{
    public class ViewModel_ColorListView: ViewModelBase
    {
        /// <summary>
        /// Owner of the colour list and its selection; every command reads and refreshes state
        /// through this object rather than keeping its own copy.
        /// </summary>
        private ViewModel_PhoneOptionBase phoneOptionBase;

        public ViewModel_PhoneOptionBase PhoneOptionBase
        {
            get => phoneOptionBase;
            set { SetProperty(ref phoneOptionBase, value); }
        }

        public DelegateCommand Cmd_SaveClick { get; set; }
        public DelegateCommand Cmd_AddClick { get; set; }
        public DelegateCommand Cmd_ReplaceClick { get; set; }
        public DelegateCommand Cmd_HeaderClick { get; set; }

        public ViewModel_ColorListView(ViewModel_PhoneOptionBase phoneoptionbase)
        {
            PhoneOptionBase = phoneoptionbase;

            Cmd_SaveClick = new DelegateCommand(SaveClick);
            Cmd_AddClick = new DelegateCommand(AddClick);
            Cmd_ReplaceClick = new DelegateCommand(ReplaceClick);
            Cmd_HeaderClick = new DelegateCommand(HeaderClick);
        }

        /// <summary>
        /// 색상제조사 마스터 사용여부 저장
        /// </summary>
        /// <param name="parameter"></param>
        private void SaveClick(Object parameter)
        {
            bool issuccess = false;

            OptionMakerHandler handler = new OptionMakerHandler();
            // Sends the whole ColorMakerList under type "C", so the Maker_Used flags set by
            // HeaderClick are saved here; a failed save shows no message and keeps the unsaved
            // flags on screen.
            handler.SetOptionMakerList(PhoneOptionBase.MainBase.User_Info,PhoneOptionBase.ColorMakerList,"C",out issuccess);
            if (issuccess)
            {
                // Reloads before the message so the list already shows the saved state when the
                // dialog appears.
                PhoneOptionBase.GetOptionMakerList();
                new MessageBoxView("저장이 완료되었습니다.", 2).ShowDialog();
            }
        }
        /// <summary>
        /// 색상추가
        /// </summary>
        /// <param name="parameter"></param>
        private void AddClick(Object parameter)
        {
            // The dialog starts with empty text and its OutputText becomes the new name; a false
            // or null DialogResult (cancel or close) adds nothing.
            MessageBoxView dView = new MessageBoxView("추가", "", 5);
            dView.ShowDialog();
            if (dView.DialogResult == true)
            {
                AddOption(dView.OutputText);
            }
        }
        /// <summary>
        /// 색상수정
        /// </summary>
        /// <param name="parameter"></param>
        private void ReplaceClick(Object parameter)
        {
            // Replace needs a selected row, because its Opt_id identifies the entry to rename.
            if(PhoneOptionBase.SelectedColorMaker == null)
            {
                new MessageBoxView("수정할 옵션을 선택해주세요.", 2).ShowDialog();
                return;
            }

            // The dialog is pre-filled with the current name so the user edits it instead of
            // retyping.
            MessageBoxView dView = new MessageBoxView("수정", PhoneOptionBase.SelectedColorMaker.Opt_name, 5);
            dView.ShowDialog();
            if(dView.DialogResult == true)
            {
                bool issuccess = false;
                // Keeps the selected entry's id and type "C" but takes the name from the dialog,
                // so the request renames that one entry.
                OptionData data = new OptionData();
                data.Opt_Type = "C";
                data.Opt_Name = dView.OutputText;
                data.Opt_ID = PhoneOptionBase.SelectedColorMaker.Opt_id;

                OptionHandler handler = new OptionHandler();
                handler.ReplaceOptionToAPI(PhoneOptionBase.MainBase.User_Info, data, out issuccess);
                if (issuccess)
                {
                    MessageBoxView dView1 = new MessageBoxView("수정이 완료되었습니다.", 2);
                    dView1.ShowDialog();
                    PhoneOptionBase.GetOptionMakerList();
                }
                else
                {
                    MessageBoxView dView1 = new MessageBoxView("수정에 실패하였습니다.", 2);
                    dView1.ShowDialog();
                }
            }
        }

        /// <summary>
        /// 제조사 헤더 전체체크/해제
        /// </summary>
        /// <param name="parameter"></param>
        private void HeaderClick(Object parameter)
        {
            // The checkbox's Tag carries a maker id, compared as a string; for example, Tag "3"
            // checked sets Maker_Used = true on maker "3" in every colour row. IsChecked.Value
            // assumes a two-state box.
            CheckBox box = parameter as CheckBox;
            foreach (OptionMakerData option in PhoneOptionBase.ColorMakerList)
            {
                foreach (MakerData item in option.MakerList)
                {
                    if (item.Maker_ID.Equals(box.Tag.ToString()))
                    {
                        item.Maker_Used = box.IsChecked.Value;
                    }
                }
            }
        }

        #region Functions
        /// <summary>
        /// Creates the entry with no id and Is_Enabled false, and reloads the lists only on
        /// success; a failed add is silent.
        /// </summary>
        public void AddOption(String name)
        {
            OptionData data = new OptionData { Opt_ID = null, Opt_Name = name, Opt_Type = "C", Is_Enabled = false };

            bool issuccess = false;
            OptionHandler handler = new OptionHandler();
            handler.SendNewOptionToAPI(PhoneOptionBase.MainBase.User_Info, data, out issuccess);
            if (issuccess)
            {
                PhoneOptionBase.GetOptionMakerList();
            }
        }

    
        #endregion
    }
}
