using System.Configuration;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Updater.Model
{
    /// <summary>
    /// 업데이트 서버 버전 조회
    /// </summary>
    public class UpdateHandler
    {
        /// <summary>
        /// 설정 Update_Url 뒤에 옆 폴더 Quavelio.exe.config 의 AppVersion 을 붙인 조회 주소
        /// </summary>
        public static string GetVersionUrl(string folder)
        {
            ExeConfigurationFileMap map = new ExeConfigurationFileMap
            {
                ExeConfigFilename = Path.Combine(folder, "Quavelio.exe.config")
            };
            Configuration config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            KeyValueConfigurationElement version = config.AppSettings.Settings["AppVersion"];
            return ConfigurationManager.AppSettings["Update_Url"] + (version == null ? "" : version.Value);
        }

        /// <summary>
        /// 응답 {status, msg, resp} 에서 resp를 VersionData로 읽습니다. status가 "200"이 아니면 null, msg는 서버 메시지
        /// </summary>
        public static VersionData ReadVersionData(string content, out string msg)
        {
            JObject jobj = JObject.Parse(content);
            msg = jobj["msg"]?.ToString();
            if (!jobj["status"].ToString().Equals("200"))
                return null;
            return JsonConvert.DeserializeObject<VersionData>(jobj["resp"].ToString());
        }
    }
}
