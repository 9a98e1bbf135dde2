/*
 * Builds short text labels describing the host machine. Three methods query WMI and keep only the
 * first returned row, giving an empty string if there is none. The display method reads the
 * primary screen through Windows Forms. Each result except the OS name carries its own prefix,
 * such as "CPU:" or "MEMORY:".
 */
using System.Net.NetworkInformation;

using System.Management;
using System.Windows.Forms;


namespace Quavelio.Common.Utility
{
    public class SystemInfoHandler
    {
        public static string GetOSFriendlyName()
        {
            string result = string.Empty;
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Caption,OSArchitecture,TotalVisibleMemorySize  FROM Win32_OperatingSystem"))
            using (ManagementObjectCollection results = searcher.Get())
                foreach (ManagementObject os in results)
                {
                    // Produces the OS caption followed by its architecture in parentheses, for
                    // example "<caption>(64-bit)".
                    result = os["Caption"].ToString();
                    result = result + "(" + os["OSArchitecture"].ToString() + ")";
                    break;
                }
            return result;
        }
        public static string GetMemoryInfo()
        {
            string result = string.Empty;
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Caption,OSArchitecture,TotalVisibleMemorySize  FROM Win32_OperatingSystem"))
            using (ManagementObjectCollection results = searcher.Get())
                foreach (ManagementObject os in results)
                {
                    // The memory size is passed through as WMI reports it, with no unit
                    // conversion.
                    result = "MEMORY:" + os["TotalVisibleMemorySize"].ToString();
                    break;
                }
            return result;
        }

        public static string GetCpuName()
        {
            string result = string.Empty;
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Name  FROM Win32_Processor"))
            using (ManagementObjectCollection results = searcher.Get())
                foreach (ManagementObject os in results)
                {
                    // On a machine with several processors only the first one's name is used.
                    result = "CPU:" + os["Name"].ToString();
                    break;
                }
            return result;
        }
        public static string GetDisplayInfo()
        {
            // Uses the primary screen's bounds in pixels, giving text such as "MONITER:1920*1080".
            return "MONITER:" + Screen.PrimaryScreen.Bounds.Width + "*" + Screen.PrimaryScreen.Bounds.Height;
        }
    }
}
