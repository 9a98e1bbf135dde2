using Quavelio.Model.Product;
using System;
using System.Diagnostics;
using System.IO.Ports;

namespace Quavelio.Common.Utility
{
    /// <summary>
    /// USB로 연결된 휴대폰의 모델번호와 IMEI 읽기
    /// </summary>
    /// <remarks>
    /// 안드로이드는 휴대폰 모뎀 포트에 AT 명령(AT+CGMM 모델, AT+CGSN IMEI)을 보내 읽고,
    /// 아이폰은 모뎀 포트가 없어 libimobiledevice의 ideviceinfo(PATH에 있어야 함)로 읽습니다.
    /// 읽지 못하면 빈 값의 GoodsData를 돌려줍니다.
    /// </remarks>
    public class DeviceUSBHandler
    {
        /// <summary>
        /// 모뎀 포트(COMn)에서 Model_no, Imei_no 읽기
        /// </summary>
        public GoodsData GetDeviceInfo(string portName)
        {
            GoodsData data = new GoodsData();
            try
            {
                using (SerialPort port = new SerialPort(portName, 115200))
                {
                    port.NewLine = "\r\n";
                    port.ReadTimeout = 3000;
                    port.WriteTimeout = 3000;
                    port.DtrEnable = true;
                    port.RtsEnable = true;
                    port.Open();
                    data.Model_no = SendCommand(port, "AT+CGMM");
                    data.Imei_no = SendCommand(port, "AT+CGSN");
                }
            }
            catch (Exception e)
            {
                LogHandler.log(e.ToString(), "USB오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
            return data;
        }

        /// <summary>
        /// 아이폰(USB 시리얼번호)에서 Model_no(A번호), Imei_no 읽기
        /// </summary>
        public GoodsData GetIPhoneDeviceInfo(string serial)
        {
            GoodsData data = new GoodsData();
            try
            {
                data.Model_no = ReadIPhoneValue(serial, "RegulatoryModelNumber");
                data.Imei_no = ReadIPhoneValue(serial, "InternationalMobileEquipmentIdentity");
            }
            catch (Exception e)
            {
                LogHandler.log(e.ToString(), "USB오류-" + DateTime.Now.ToString("yyyy-MM-dd"));
            }
            return data;
        }

        /// <summary>
        /// AT 명령을 보내고 OK/ERROR 전까지의 응답 중 명령 에코가 아닌 마지막 줄을 돌려준다 ("+CGSN: 123..." 형식이면 ':' 뒤).
        /// </summary>
        private string SendCommand(SerialPort port, string command)
        {
            port.DiscardInBuffer();
            port.Write(command + "\r");
            string answer = string.Empty;
            while (true)
            {
                string line = port.ReadLine().Trim();
                if (line.Equals("OK") || line.StartsWith("ERROR"))
                {
                    break;
                }
                if (line.Length > 0 && !line.Equals(command))
                {
                    answer = line.StartsWith("+") && line.Contains(":") ? line.Substring(line.IndexOf(':') + 1) : line;
                }
            }
            return answer.Trim().Trim('"');
        }

        private string ReadIPhoneValue(string serial, string key)
        {
            ProcessStartInfo info = new ProcessStartInfo("ideviceinfo", "-u " + serial + " -k " + key)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                CreateNoWindow = true
            };
            using (Process process = Process.Start(info))
            {
                string value = process.StandardOutput.ReadToEnd().Trim();
                process.WaitForExit();
                return process.ExitCode == 0 ? value : string.Empty;
            }
        }
    }
}
