using System;
using System.IO;

namespace Quavelio.Common.Utility
{
    /// <summary>
    /// 실행파일 옆 Log 폴더에 오류 기록
    /// </summary>
    public class LogHandler
    {
        /// <summary>
        /// fileName.txt 에 시각과 내용을 덧붙입니다.
        /// </summary>
        public static void log(string text, string fileName)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            Directory.CreateDirectory(folder);
            File.AppendAllText(Path.Combine(folder, fileName + ".txt"),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text + Environment.NewLine);
        }
    }
}
