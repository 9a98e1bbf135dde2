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
            return ConfigurationManager.AppSettings[key] ?? string.Empty;
        }

        /// <summary>
        /// 설정값을 실행파일의 설정파일에 저장합니다.
        /// </summary>
        public static void SetAppConfig(string key, string value)
        {
            ExeConfigurationFileMap map = new ExeConfigurationFileMap
            {
                ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile
            };
            Configuration config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            if (config.AppSettings.Settings[key] == null)
                config.AppSettings.Settings.Add(key, value);
            else
                config.AppSettings.Settings[key].Value = value;
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
        }
    }
}
