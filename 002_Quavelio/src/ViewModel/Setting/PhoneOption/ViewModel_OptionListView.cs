/*
 * Drives the commands of the option list, the "O" counterpart of the colour list, on the
 * OptionMakerList and SelectedOptionMaker held by the shared ViewModel_PhoneOptionBase. Save sends
 * the whole list with its maker flags. Reset reloads from the handler. Add, replace and delete
 * change single entries through OptionHandler. Every successful change ends with
 * GetOptionMakerList, which clears and refills both the option and colour lists. Dialogs gate each
 * change, and nothing is sent unless DialogResult is true.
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
    public class ViewModel_OptionListView: ViewModelBase
    {
        /// <summary>
        /// The shared state object; the list, the selection and the reload all live there, so this
        /// class keeps no data of its own.
        /// </summary>
        private ViewModel_PhoneOptionBase phoneOptionBase;

        public ViewModel_PhoneOptionBase PhoneOptionBase
        {
            get => phoneOptionBase;
            set { SetProperty(ref phoneOptionBase, value); }
        }

        public DelegateCommand Cmd_SaveClick { get; set; }
        public DelegateCommand Cmd_ResetClick { get; set; }
        public DelegateCommand Cmd_AddClick { get; set; }
        public DelegateCommand Cmd_ReplaceClick { get; set; }
        public DelegateCommand Cmd_HeaderClick { get; set; }
        public DelegateCommand Cmd_DeleteClick { get; set; }

        public ViewModel_OptionListView(ViewModel_PhoneOptionBase phoneoptionbase)
        {
            PhoneOptionBase = phoneoptionbase;

            Cmd_SaveClick = new DelegateCommand(SaveClick);
            Cmd_ResetClick = new DelegateCommand(ResetClick);
            Cmd_AddClick = new DelegateCommand(AddClick);
            Cmd_ReplaceClick = new DelegateCommand(ReplaceClick);
            Cmd_HeaderClick = new DelegateCommand(HeaderClick);
            Cmd_DeleteClick = new DelegateCommand(DeleteClick);
        }


        /// <summary>
        /// 옵션제조사 마스터 사용여부 저장
        /// </summary>
        /// <param name="parameter"></param>
        private void SaveClick(Object parameter)
        {
            bool issuccess = false;
            OptionMakerHandler handler = new OptionMakerHandler();
            // Saves every row of OptionMakerList under type "O", including flags toggled by
            // HeaderClick; failure shows no message and leaves the edits in place.
            handler.SetOptionMakerList(PhoneOptionBase.MainBase.User_Info, PhoneOptionBase.OptionMakerList, "O", out issuccess);
            if (issuccess)
            {
                // Reloads first so the rebuilt list is in place before the confirmation appears.
                PhoneOptionBase.GetOptionMakerList();
                MessageBoxView dView = new MessageBoxView("저장이 완료되었습니다.", 2);
                dView.ShowDialog();
            }
        }
        /// <summary>
        /// 옵션초기화
        /// </summary>
        /// <param name="parameter"></param>
        private void ResetClick(Object parameter)
        {
            // Discards unsaved header checkbox changes by reloading from the handler; since the
            // reload covers both lists, unsaved colour flags are dropped too.
            PhoneOptionBase.GetOptionMakerList();
        }
        /// <summary>
        /// 옵션추가
        /// </summary>
        /// <param name="parameter"></param>
        private void AddClick(Object parameter)
        {
            // The entered text becomes the option name; closing or cancelling the dialog
            // (DialogResult false or null) adds nothing.
            MessageBoxView dView = new MessageBoxView("옵션등록", "", 9);
            dView.ShowDialog();
            if (dView.DialogResult == true)
            {
                AddOption(dView.OutputText);
            }
        }
        /// <summary>
        /// 옵션수정
        /// </summary>
        /// <param name="parameter"></param>
        private void ReplaceClick(Object parameter)
        {
            // Without a selection there is no Opt_id to target, so the command stops after telling
            // the user.
            if(PhoneOptionBase.SelectedOptionMaker == null)
            {
                new MessageBoxView("수정할 옵션을 선택해주세요.", 2).ShowDialog();
                return;
            }

            MessageBoxView dView = new MessageBoxView("옵션수정", PhoneOptionBase.SelectedOptionMaker.Opt_name, 6);
            dView.ShowDialog();
            if(dView.DialogResult == true)
            {
                bool issuccess = false;

                // Only the name comes from the dialog; the id is the selected row's Opt_id and the
                // type is fixed to "O".
                OptionData data = new OptionData();
                data.Opt_Type = "O";
                data.Opt_Name = dView.OutputText;
                data.Opt_ID = PhoneOptionBase.SelectedOptionMaker.Opt_id;

                OptionHandler handler = new OptionHandler();
                handler.ReplaceOptionToAPI(PhoneOptionBase.MainBase.User_Info, data, out issuccess);
                // Unlike the colour list, a failed rename here shows no message.
                if (issuccess)
                {
                    new MessageBoxView("수정이 완료되었습니다.", 2).ShowDialog();
                    PhoneOptionBase.GetOptionMakerList();
                }
            }
        }

        /// <summary>
        /// 제조사 헤더체크박스 전체체크/해제
        /// </summary>
        /// <param name="parameter"></param>
        private void HeaderClick(Object parameter)
        {
            // Tag holds the maker id of the clicked column header, compared as a string, so one
            // click sets that maker's Maker_Used in every option row. IsChecked.Value requires a
            // two-state checkbox.
            CheckBox box = parameter as CheckBox;
            foreach (OptionMakerData option in PhoneOptionBase.OptionMakerList)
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

        /// <summary>
        /// 선택한 옵션을 삭제한다.
        /// </summary>
        /// <param name="parameter"></param>
        private void DeleteClick(Object parameter)
        {
            // Deletion targets SelectedOptionMaker, so a row must be selected before the
            // confirmation is shown.
            if(PhoneOptionBase.SelectedOptionMaker == null)
            {
                new MessageBoxView("삭제할 옵션을 선택해주세요.", 2).ShowDialog();
                return;
            }

            MessageBoxView dView = new MessageBoxView("삭제를 진행하시겠습니까?", 1);
            dView.ShowDialog();
            if(dView.DialogResult == true)
            {
                bool issuccess = false;
                OptionHandler handler = new OptionHandler();
                // Passes the selected OptionMakerData object itself rather than an OptionData
                // built from it.
                handler.DeleteOptionToAPI(PhoneOptionBase.MainBase.User_Info,PhoneOptionBase.SelectedOptionMaker,out issuccess);

                if (issuccess)
                {
                    new MessageBoxView("삭제가 완료되었습니다.", 2).ShowDialog();
                    // Reloading replaces the list contents, so the deleted row disappears only
                    // after a successful call.
                    PhoneOptionBase.GetOptionMakerList();
                }
            }
        }
        #region Functions
        /// <summary>
        /// Public so other code can add an option without the dialog; the entry is sent with no id
        /// and Is_Enabled false, and the lists reload only on success.
        /// </summary>
        public void AddOption(String name)
        {
            OptionData data = new OptionData { Opt_ID = null, Opt_Name = name, Opt_Type = "O", Is_Enabled = false };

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
