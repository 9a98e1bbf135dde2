/*
 * Holds update information: whether a newer app exists and its version, whether updating is
 * forced, a data version, several URLs and a file name.
 */
namespace Updater.Model
{
    public class VersionData
    {
        public bool has_latest_app { get; set; }
        public string latest_app_ver { get; set; }
        public bool forcing_update { get; set; }
        public string data_ver { get; set; }
        public string api_url { get; set; }
        public string join_url { get; set; }
        public string home_url { get; set; }
        public string down_url { get; set; }
        public string file_name { get; set; }
    }
}
