/*
 * Holds one site's business record in two shapes, SiteData and SiteDataAPI, which carry the same
 * 21 values. SiteData is a bindable object whose setters go through the base class's SetProperty;
 * it is filled by deserializing the server's resp.site or by its copy constructor. SiteDataAPI is
 * a plain object with lower-case property names, built from a SiteData and serialized as the save
 * request body. Both classes and both copy constructors must list the same fields. A field added
 * to SiteData alone would be loaded but never sent back.
 */
namespace Quavelio.Model.Login
{
    /// <summary>
    /// Every value is a string except Imei_credit; date-like fields such as the grade-change and
    /// option-change dates are kept as raw text and never parsed here.
    /// </summary>
    public class SiteData : Base.ViewModelBase
    {
        /// <summary>
        /// Site 코드
        /// </summary>
        private string site_id;
        /// <summary>
        /// If Site_id is null, the save request path becomes just "/pc/", since it is concatenated
        /// into the URL.
        /// </summary>
        public string Site_id { get { return site_id; } set { SetProperty(ref site_id, value); } }

        /// <summary>
        /// Site 이름
        /// </summary>
        private string site_name;
        public string Site_name { get { return site_name; } set { SetProperty(ref site_name, value); } }

        /// <summary>
        /// 거래처명
        /// </summary>
        private string co_name;
        public string Co_name { get { return co_name; } set { SetProperty(ref co_name, value); } }

        /// <summary>
        /// 지역코드
        /// </summary>
        private string co_area;
        public string Co_area { get { return co_area; } set { SetProperty(ref co_area, value); } }

        /// <summary>
        /// 담당자
        /// </summary>
        private string co_manager;
        public string Co_manager { get { return co_manager; } set { SetProperty(ref co_manager, value); } }

        /// <summary>
        /// 이메일
        /// </summary>
        private string co_email;
        public string Co_email { get { return co_email; } set { SetProperty(ref co_email, value); } }

        /// <summary>
        /// 연락처1
        /// </summary>
        private string co_contact1;
        public string Co_contact1 { get { return co_contact1; } set { SetProperty(ref co_contact1, value); } }

        /// <summary>
        /// 연락처2
        /// </summary>
        private string co_contact2;
        public string Co_contact2 { get { return co_contact2; } set { SetProperty(ref co_contact2, value); } }

        /// <summary>
        /// 사업장주소
        /// </summary>
        private string co_addr;
        public string Co_addr { get { return co_addr; } set { SetProperty(ref co_addr, value); } }

        /// <summary>
        /// 은행
        /// </summary>
        private string bank_name;
        public string Bank_name { get { return bank_name; } set { SetProperty(ref bank_name, value); } }

        /// <summary>
        /// 계좌번호
        /// </summary>
        private string bank_acc_no;
        public string Bank_acc_no { get { return bank_acc_no; } set { SetProperty(ref bank_acc_no, value); } }

        /// <summary>
        /// 예금주
        /// </summary>
        private string bank_acc_holder;
        public string Bank_acc_holder { get { return bank_acc_holder; } set { SetProperty(ref bank_acc_holder, value); } }

        /// <summary>
        /// 사업자등록번호
        /// </summary>
        private string tax_no;
        public string Tax_no { get { return tax_no; } set { SetProperty(ref tax_no, value); } }

        /// <summary>
        /// 상호
        /// </summary>
        private string tax_co_name;
        public string Tax_co_name { get { return tax_co_name; } set { SetProperty(ref tax_co_name, value); } }

        /// <summary>
        /// 대표자명
        /// </summary>
        private string tax_co_repr;
        public string Tax_co_repr { get { return tax_co_repr; } set { SetProperty(ref tax_co_repr, value); } }

        /// <summary>
        ///폐업일자
        /// </summary>
        private string tax_co_info1;
        /// <summary>
        /// Stored as text exactly as received; nothing here checks its format.
        /// </summary>
        public string Tax_co_info1 { get { return tax_co_info1; } set { SetProperty(ref tax_co_info1, value); } }

        /// <summary>
        /// 거래종료일자
        /// </summary>
        private string tax_co_info2;
        public string Tax_co_info2 { get { return tax_co_info2; } set { SetProperty(ref tax_co_info2, value); } }

        /// <summary>
        /// 등급변경일자
        /// </summary>
        private string last_grade_date;
        public string Last_grade_date { get { return last_grade_date; } set { SetProperty(ref last_grade_date, value); } }

        /// <summary>
        /// 기능변경일자
        /// </summary>
        private string last_opt_date;
        public string Last_opt_date { get { return last_opt_date; } set { SetProperty(ref last_opt_date, value); } }

        /// <summary>
        /// 사용여부
        /// </summary>
        private string is_active;
        /// <summary>
        /// A string, not a bool, so compare it as text in whatever form the server sends.
        /// </summary>
        public string Is_active { get { return is_active; } set { SetProperty(ref is_active, value); } }

        /// <summary>
        /// 이용료 크레딧
        /// </summary>
        private int imei_credit;
        /// <summary>
        /// The only numeric field: a JSON null or non-numeric value for it makes Newtonsoft
        /// deserialization throw, whereas the string fields simply take null.
        /// </summary>
        public int Imei_credit { get { return imei_credit; } set { SetProperty(ref imei_credit, value); } }






        //기본생성자
        public SiteData()
        {

        }

        /// <summary>
        /// Copies all 21 values through the public setters, so each assignment goes through
        /// SetProperty. Strings are immutable and the credit is a value type, so the copy shares
        /// nothing mutable with data. data must not be null.
        /// </summary>
        public SiteData(SiteData data)
        {
            Site_id = data.Site_id;
            Site_name = data.Site_name;
            Co_name = data.Co_name;
            Co_area = data.Co_area;
            Co_manager = data.Co_manager;
            Co_email = data.Co_email;
            Co_contact1 = data.Co_contact1;
            Co_contact2 = data.Co_contact2;
            Co_addr = data.Co_addr;
            Bank_name = data.Bank_name;
            Bank_acc_no = data.Bank_acc_no;
            Bank_acc_holder = data.Bank_acc_holder;
            Tax_no = data.Tax_no;
            Tax_co_name = data.Tax_co_name;
            Tax_co_repr = data.Tax_co_repr;
            Tax_co_info1 = data.Tax_co_info1;
            Tax_co_info2 = data.Tax_co_info2;
            Last_grade_date = data.Last_grade_date;
            Last_opt_date = data.Last_opt_date;
            Is_active = data.Is_active;
            Imei_credit = data.Imei_credit;
        }

    }

    /// <summary>
    /// Newtonsoft writes it under its own property names, so these lower-case names are exactly the
    /// JSON keys sent. It has no base class and no change notification.
    /// </summary>
    public class SiteDataAPI
    {
        /// <summary>
        /// Site 코드
        /// </summary>
        public string site_id { get; set; }

        /// <summary>
        /// Site 이름
        /// </summary>
        public string site_name { get; set; }

        /// <summary>
        /// 거래처명
        /// </summary>
        public string co_name { get; set; }

        /// <summary>
        /// 지역코드
        /// </summary>
        public string co_area { get; set; }

        /// <summary>
        /// 담당자
        /// </summary>
        public string co_manager { get; set; }

        /// <summary>
        /// 이메일
        /// </summary>
        public string co_email { get; set; }

        /// <summary>
        /// 연락처1
        /// </summary>
        public string co_contact1 { get; set; }

        /// <summary>
        /// 연락처2
        /// </summary>
        public string co_contact2 { get; set; }

        /// <summary>
        /// 사업장주소
        /// </summary>
        public string co_addr { get; set; }

        /// <summary>
        /// 은행
        /// </summary>
        public string bank_name { get; set; }

        /// <summary>
        /// 계좌번호
        /// </summary>
        public string bank_acc_no { get; set; }

        /// <summary>
        /// 예금주
        /// </summary>
        public string bank_acc_holder { get; set; }

        /// <summary>
        /// 사업자등록번호
        /// </summary>
        public string tax_no { get; set; }

        /// <summary>
        /// 상호
        /// </summary>
        public string tax_co_name { get; set; }

        /// <summary>
        /// 대표자명
        /// </summary>
        public string tax_co_repr { get; set; }

        /// <summary>
        ///폐업일자
        /// </summary>
        public string tax_co_info1 { get; set; }

        /// <summary>
        /// 거래종료일자
        /// </summary>
        public string tax_co_info2 { get; set; }

        /// <summary>
        /// 등급변경일자
        /// </summary>
        public string last_grade_date { get; set; }

        /// <summary>
        /// 기능변경일자
        /// </summary>
        public string last_opt_date { get; set; }

        /// <summary>
        /// 사용여부
        /// </summary>
        public string is_active { get; set; }

        /// <summary>
        /// 이용료 크레딧
        /// </summary>
        public int imei_credit { get; set; }






        //기본생성자
        public SiteDataAPI()
        {

        }

        /// <summary>
        /// Field-by-field mirror of SiteData's copy constructor. Null strings stay null, and
        /// Newtonsoft's default settings write them as JSON null rather than leaving the key out.
        /// </summary>
        public SiteDataAPI(SiteData data)
        {
            this.site_id = data.Site_id;
            this.site_name = data.Site_name;
            this.co_name = data.Co_name;
            this.co_area = data.Co_area;
            this.co_manager = data.Co_manager;
            this.co_email = data.Co_email;
            this.co_contact1 = data.Co_contact1;
            this.co_contact2 = data.Co_contact2;
            this.co_addr = data.Co_addr;
            this.bank_name = data.Bank_name;
            this.bank_acc_no = data.Bank_acc_no;
            this.bank_acc_holder = data.Bank_acc_holder;
            this.tax_no = data.Tax_no;
            this.tax_co_name = data.Tax_co_name;
            this.tax_co_repr = data.Tax_co_repr;
            this.tax_co_info1 = data.Tax_co_info1;
            this.tax_co_info2 = data.Tax_co_info2;
            this.last_grade_date = data.Last_grade_date;
            this.last_opt_date = data.Last_opt_date;
            this.is_active = data.Is_active;
            // An int on both sides, e.g. 0 when the source record never had a credit set.
            this.imei_credit = data.Imei_credit;
        }
    }
}
