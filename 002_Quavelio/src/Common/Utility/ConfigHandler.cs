using System;
using System.Configuration;

namespace Quavelio.Common.Utility
{
    /// <summary>
    /// 프로그램 설정(App.config appSettings) 읽기/쓰기
    /// </summary>
    public class ConfigHandler
    {
        /// <summary>
        /// 설정값을 읽습니다. 없는 키는 빈 문자열을 돌려줍니다.
        /// </summary>
        public static string GetAppConfig(string key)
        {
            KeyValueConfigurationElement element = OpenConfig().AppSettings.Settings[key];
            return element == null ? string.Empty : element.Value;
        }

        /// <summary>
        /// 설정값을 실행파일의 설정파일에 저장합니다.
        /// </summary>
        public static void SetAppConfig(string key, string value)
        {
            Configuration config = OpenConfig();
            if (config.AppSettings.Settings[key] == null)
                config.AppSettings.Settings.Add(key, value);
            else
                config.AppSettings.Settings[key].Value = value;
            config.Save(ConfigurationSaveMode.Modified);
        }

        /// <summary>
        /// 실행파일의 설정파일을 매번 새로 엽니다(저장한 값을 바로 읽도록).
        /// </summary>
        private static Configuration OpenConfig()
        {
            ExeConfigurationFileMap map = new ExeConfigurationFileMap
            {
                ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile
            };
            return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
        }
    }
}
