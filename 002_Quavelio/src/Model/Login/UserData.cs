/*
 * Bindable user record: each value lives in a private field exposed by a property whose setter
 * calls the base class's SetProperty. The constructor sets Puid to an empty string and the four
 * authority strings to "1". Every other string starts null, Created_at starts at DateTime.MinValue
 * and Is_admin at 0.
 */
using System;

namespace Quavelio.Model.Login
{
    public class UserData : Base.ViewModelBase
    {
        private string puid;
        public string Puid { get { return puid; } set { SetProperty(ref puid, value); } }

        private string uid;

        private string site_id;
        public string Site_id { get { return site_id; } set { SetProperty(ref site_id, value); } }

        private string user_id;
        public string User_id { get { return user_id; }  set { SetProperty(ref user_id, value); } }
        private string pu_name;
        public string Pu_name { get { return pu_name; }  set { SetProperty(ref pu_name, value); } }
        private string inv_status_text;
        public string Inv_status_text { get { return inv_status_text; }  set { SetProperty(ref inv_status_text, value); } }
        private string user_nick;
        public string User_nick { get { return user_nick; }  set { SetProperty(ref user_nick, value); } }
        private string user_memo;
        public string User_memo { get { return user_memo;} set { SetProperty(ref user_memo, value); } }
        private string inv_code;
        public string Inv_code { get { return inv_code; }  set { SetProperty(ref inv_code, value); } }
        private string inv_phone_no;
        public string Inv_phone_no { get { return inv_phone_no; }  set { SetProperty(ref inv_phone_no, value); } }
        private string phone_no;
        public string Phone_no { get { return phone_no; }  set { SetProperty(ref phone_no, value); } }
        private string perm;
        public string Perm { get { return perm;}  set { SetProperty(ref perm, value); } }
        private DateTime created_at;
        public DateTime Created_at { get { return created_at; }  set { SetProperty(ref created_at, value); } }
        /// <summary>
        /// Held as an int rather than a bool, so it is read as a number.
        /// </summary>
        private int is_admin;
        public int Is_admin { get { return is_admin; } set { SetProperty(ref is_admin, value); } }

        //권한 쪽
        private string productAuthority;
        public string ProductAuthority { get { return productAuthority; } set { SetProperty(ref productAuthority, value); } }
        private string payAuthority;
        public string PayAuthority { get { return payAuthority; } set { SetProperty(ref payAuthority, value); } }
        private string reportAuthority;
        public string ReportAuthority { get { return reportAuthority; } set { SetProperty(ref reportAuthority, value); } }
        private string settingAuthority;
        public string SettingAuthority { get { return settingAuthority; } set { SetProperty(ref settingAuthority, value); } }
        /// <summary>
        /// Starts false and is not set by the constructor.
        /// </summary>
        private bool is_Checked;
        public bool Is_Checked { get { return is_Checked; } set { SetProperty(ref is_Checked, value); } }
        /// <summary>
        /// Assigns through the properties rather than the fields, so even the defaults go through
        /// SetProperty.
        /// </summary>
        public UserData()
        {
            this.Puid = string.Empty;
            this.ProductAuthority = "1";
            this.PayAuthority = "1";
            this.ReportAuthority = "1";
            this.SettingAuthority = "1";
        }
    }
}
