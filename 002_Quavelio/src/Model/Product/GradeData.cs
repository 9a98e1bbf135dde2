/*
 * Holds the editable price grid for a phone model. A DeviceGradeData owns a list of CapacityData
 * entries, and each of those owns a list of GradeData prices. Every level can be built from its
 * API-side counterpart, or deep-copied from its own type. The device level can also be built from
 * Phones with no capacities. Price edits go through GradeData.Gr_price, which flags Is_Changed.
 * CapacityData.SwapPrice pushes prices from another capacity into the grades that share a Gr_ID.
 */
using Quavelio.Base;
using System.Collections.ObjectModel;

namespace Quavelio.Model.Product
{
    /// <summary>
    /// One price tier inside a capacity; its Opt_Type is "G", while CapacityData uses "V".
    /// </summary>
    public class GradeData : ViewModelBase
    {
        private string gr_id;

        public string Opt_Type { get; set; }

        public string Gr_ID
        {
            get { return gr_id; }
            set { SetProperty(ref gr_id, value); }
        }

        private string gr_name;

        public string Gr_Name
        {
            get { return gr_name; }
            set { SetProperty(ref gr_name, value); }
        }

        private int gr_price;

        /// <summary>
        /// Every assignment sets Is_Changed to true, even when the new price equals the old one, so
        /// any constructor that copies a price must reset the flag afterwards.
        /// </summary>
        public int Gr_price
        {
            get { return gr_price; }
            set
            {
                SetProperty(ref gr_price, value);
                Is_Changed = true;
            }
        }

        private bool is_Checked;

        public bool Is_Checked
        {
            get { return is_Checked; }
            set { SetProperty(ref is_Checked, value); }
        }

        private bool is_Changed;

        public bool Is_Changed
        {
            get { return is_Changed; }
            set { SetProperty(ref is_Changed, value); }
        }

        /// <summary>
        /// Read-only alias of Gr_Name; CapacityData exposes a property with the same name, computed
        /// from its Cap.
        /// </summary>
        public string Opt_Name
        {
            get { return Gr_Name; }
        }

        public GradeData()
        {
            Is_Checked = false;
            Is_Changed = false;
            Opt_Type = "G";
        }

        public GradeData(GradeData data)
        {
            Gr_ID = data.Gr_ID;
            Gr_Name = data.Gr_Name;
            Gr_price = data.Gr_price;
            Is_Checked = data.Is_Checked;
            // Must come after the Gr_price assignment, whose setter has just set the flag; a fresh
            // copy therefore starts unchanged even if its source was changed.
            Is_Changed = false;
            Opt_Type = data.Opt_Type;
        }

        //api용 복사 생성자
        public GradeData(GradeDataAPI data)
        {
            // Only the ID and price are taken, and the Gr_price setter leaves Is_Changed true;
            // Gr_Name and Opt_Type stay null and Is_Checked stays false.
            Gr_ID = data.gr_id;
            Gr_price = data.gr_price;
        }

        /// <summary>
        /// Copies only the price, not the ID or name; the setter marks this grade as changed.
        /// </summary>
        public void SwapPrice(GradeDataAPI data)
        {
            Gr_price = data.gr_price;
        }

        public void SwapPrice(GradeData data)
        {
            Gr_price = data.Gr_price;
        }
    }

    /// <summary>
    /// Top of the grid: one phone model's identifiers and names plus its capacities.
    /// </summary>
    public class DeviceGradeData: ViewModelBase
    {
        public string maker_id { get; set; }
        public string model_id { get; set; }
        public string model_no { get; set; }
        public string model_name_eng { get; set; }
        public string model_name_kor { get; set; }
        /// <summary>
        /// Left null by the parameterless constructor; every other constructor creates it.
        /// </summary>
        public ObservableCollection<CapacityData> caps { get; set; }

        public DeviceGradeData()
        {

        }

        //복사
        public DeviceGradeData(DeviceGradeData data)
        {
            maker_id = data.maker_id;
            model_id = data.model_id;
            model_no = data.model_no;
            model_name_eng = data.model_name_eng;
            model_name_kor = data.model_name_kor;
            // Deep copy: each capacity and each of its grades is a new object, so edits to the
            // copy do not reach the source; data.caps must not be null.
            caps = new ObservableCollection<CapacityData>();
            foreach (CapacityData g in data.caps)
            {
                caps.Add(new CapacityData(g));
            }
        }

        //api용 복사생성자
        public DeviceGradeData(DeviceGradeDataAPI data)
        {
            maker_id = data.maker_id;
            model_id = data.model_id;
            model_no = data.model_no;
            model_name_eng = data.model_name_eng;
            model_name_kor = data.model_name_kor;
            caps = new ObservableCollection<CapacityData>();
            // Each API capacity converts its own grades in turn, so the whole tree is rebuilt as
            // view objects.
            foreach (CapacityDataAPI g in data.caps)
            {
                caps.Add(new CapacityData(g));
            }
        }

        //기종 클래스로부터 생성
        public DeviceGradeData(Phones data)
        {
            maker_id = data.maker_id;
            model_id = data.model_id;
            model_no = data.model_no;
            model_name_eng = data.model_name_eng;
            model_name_kor = data.model_name_kor;
            // Starts with an empty capacity list, since Phones supplies only model fields.
            caps = new ObservableCollection<CapacityData>();
        }
    }

    public class CapacityData: ViewModelBase
    {
        public string Cap { get; set; }
        public string Opt_Type { get; set; }
        public string Opt_Name
        {
            get
            {
                string result = string.Empty;
                // Cap must be non-null here; for example "0" yields the fixed label and "128"
                // yields "128G".
                if(Cap.Equals("0"))
                {
                    result = "기본";
                }else
                {
                    result = Cap + "G";
                }
                return result;
            }
        }

        private bool is_Checked;

        public bool Is_Checked
        {
            get { return is_Checked; }
            set { SetProperty(ref is_Checked, value); }
        }

        public ObservableCollection<GradeData> grades { get; set; }

        public CapacityData()
        {
            Is_Checked = false;
            Opt_Type = "V";
            grades = new ObservableCollection<GradeData>();
        }

        //api용 복사생성자
        public CapacityData(CapacityDataAPI data)
        {
            // Selection and option type are set to fixed values, since the API object carries
            // neither.
            Cap = data.cap;
            Is_Checked = false;
            Opt_Type = "V";
            grades = new ObservableCollection<GradeData>();
            foreach (GradeDataAPI g in data.grades)
            {
                grades.Add(new GradeData(g));
            }
        }

        //복사생성자
        public CapacityData(CapacityData data)
        {
            Cap = data.Cap;
            Is_Checked = data.Is_Checked;
            Opt_Type = data.Opt_Type;
            grades = new ObservableCollection<GradeData>();
            foreach (GradeData g in data.grades)
            {
                grades.Add(new GradeData(g));
            }
        }

        /// <summary>
        /// Takes Cap from data, then, for each own grade, copies the price from every grade in data
        /// with the same Gr_ID, so with duplicate IDs in data the last one wins. Grades with no
        /// match keep their price, and grades found only in data are not added. A null Gr_ID on
        /// this side throws.
        /// </summary>
        public void SwapPrice(CapacityData data)
        {
            Cap = data.Cap;
            foreach (var g in grades)
            {
                foreach (var p in data.grades)
                {
                    if(g.Gr_ID.Equals(p.Gr_ID))
                    {
                        g.SwapPrice(p);
                    }
                }
            }
        }
    }
}
