using System.Diagnostics;

namespace Quavelio.Common.Utility
{
    /// <summary>
    /// 외부 프로그램 실행
    /// </summary>
    public class ProgramHandler
    {
        public static void FileStart(string path)
        {
            Process.Start(path);
        }
    }
}
