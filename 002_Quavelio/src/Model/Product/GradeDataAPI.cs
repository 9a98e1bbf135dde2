/*
 * Mirrors the grade model as plain lists and public fields for exchange with an API. Converting
 * from the view-side types keeps IDs, capacities and prices but drops names, selection and change
 * flags. The copy constructors deep-copy each nested list.
 */
using Quavelio.Base;
using System.Collections.Generic;

namespace Quavelio.Model.Product
{
    //API로 넘기기 위한 class
    public class GradeDataAPI: ViewModelBase
    {
        /// <summary>
        /// Public fields rather than properties; the constructors here and in GradeData read and
        /// write them directly.
        /// </summary>
        public string gr_id;
        public int gr_price;

        public GradeDataAPI()
        {
            
        }

        public GradeDataAPI(GradeData data)
        {
            gr_id = data.Gr_ID;
            gr_price = data.Gr_price;
        }

        //복사생성자
        public GradeDataAPI(GradeDataAPI data)
        {
            gr_id = data.gr_id;
            gr_price = data.gr_price;
        }
    }

    public class DeviceGradeDataAPI : ViewModelBase
    {
        public string maker_id { get; set; }
        public string model_id { get; set; }
        public string model_no { get; set; }
        public string model_name_eng { get; set; }
        public string model_name_kor { get; set; }
        public List<CapacityDataAPI> caps { get; set; }

        /// <summary>
        /// Starts with an empty list, unlike the parameterless DeviceGradeData constructor, which
        /// leaves its list null.
        /// </summary>
        public DeviceGradeDataAPI()
        {
            caps = new List<CapacityDataAPI>();
        }

        //api용 생성자
        public DeviceGradeDataAPI(DeviceGradeData data)
        {
            // Only model_id and the capacities are taken from the view model; the maker, number
            // and name fields stay null.
            model_id = data.model_id;
            caps = new List<CapacityDataAPI>();
            foreach (CapacityData g in data.caps)
            {
                caps.Add(new CapacityDataAPI(g));
            }
        }

        //복사생성자
        public DeviceGradeDataAPI(DeviceGradeDataAPI data)
        {
            maker_id = data.maker_id;
            model_id = data.model_id;
            model_no = data.model_no;
            model_name_eng = data.model_name_eng;
            model_name_kor = data.model_name_kor;
            caps = new List<CapacityDataAPI>();
            foreach (CapacityDataAPI g in data.caps)
            {
                caps.Add(new CapacityDataAPI(g));
            }
        }
    }

    public class CapacityDataAPI: ViewModelBase
    {
        public string cap { get; set; }

        public List<GradeDataAPI> grades { get; set; }

        public CapacityDataAPI()
        {
            grades = new List<GradeDataAPI>();
        }

        /// <summary>
        /// Keeps only the capacity string and each grade's ID and price; Is_Checked, Opt_Type and
        /// grade names are not carried over.
        /// </summary>
        public CapacityDataAPI(CapacityData data)
        {
            cap = data.Cap;
            grades = new List<GradeDataAPI>();
            foreach (GradeData g in data.grades)
            {
                grades.Add(new GradeDataAPI(g));
            }
        }

        //복사생성자
        public CapacityDataAPI(CapacityDataAPI data)
        {
            cap = data.cap;
            grades = new List<GradeDataAPI>();
            // Each grade becomes a new GradeDataAPI, so the copy shares no entries with the source
            // list.
            foreach (GradeDataAPI g in data.grades)
            {
                grades.Add(new GradeDataAPI(g));
            }
        }
    }
}
