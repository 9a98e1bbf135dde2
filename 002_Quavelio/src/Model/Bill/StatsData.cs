/*
 * Holds one per-model statistics row: model identifiers and names, Gr_text, and integer count,
 * cost and profit as plain auto-properties.
 */
using Quavelio.Base;

namespace Quavelio.Model.Bill
{
    public class StatsData : ViewModelBase
    {
        public string Model_no { get; set; }
        public string Model_id { get; set; }
        public string Model_name_kor { get; set; }
        public string Gr_text { get; set; }
        public int Count { get; set; }
        public int Cost { get; set; }
        public int Profit { get; set; }
    }
}
