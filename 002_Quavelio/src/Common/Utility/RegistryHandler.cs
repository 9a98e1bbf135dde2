using Microsoft.Win32;
using System;
using System.Security.AccessControl;

using System.IO;
using System.Diagnostics;


namespace Quavelio.Common.Utility
{
    /// <summary>
    /// Thin static wrapper over the Windows registry; every public reader returns a fallback
    /// instead of throwing.
    /// </summary>
    public class RegistryHandler
    {

        /// <summary>
        /// Root under HKEY_LOCAL_MACHINE that the short helpers prepend to their path argument; the
        /// trailing backslash lets callers pass a bare child name such as "Print".
        /// </summary>
        private static string posPath = @"SOFTWARE\QUANONEX\POS\";
        #region Permission Check enum

        /// <summary>
        /// Sub Key를 가져올때 권한을 체크 ( default = Default)
        /// </summary>
        public enum PermissionCheck
        {
            /// <summary>
            /// The default. If an application has called the ReflectionPermission.Demand method with the RegistryPermission.Read or RegistryPermission.ReadWrite flag, and if the application has the necessary access rights, then a sub key's state information is set if the sub key is opened with write access.
            /// </summary>
            Default = 0,
            /// <summary>
            /// Indicates that no permission check is to be made when changing a sub key's state information. In the current implementation, this enumeration member (field) is identical to the Default member.
            /// </summary>
            ReadSubTree = 1,
            /// <summary>
            /// Indicates that the key should be opened with write access.  If an application has not called the ReflectionPermission.Demand method with the RegistryPermission.Read or RegistryPermission.ReadWrite flag and also has Security.Read permission, then a security exception is thrown.
            /// </summary>
            ReadWriteSubTree = 2

        }

        #endregion

        #region  RegHKEYType

        /// <summary>
        /// 레지스트리 키 타입
        /// </summary>
        public enum RegHKEYType
        {
            /// <summary>
            /// 레지스트리 구조에 대한 정보로 해당 사용자에게 적용된 내용
            /// </summary>
            HHKEY_CLASSES_ROOT = 0,
            /// <summary>
            /// 현재 로그인한 사용자에 대한 정보
            /// </summary>
            HKEY_CURRENT_USER = 1,
            /// <summary>
            /// 하드웨어와 운영체재에 대한 정보
            /// </summary>
            HKEY_LOCAL_MACHINE = 2,
            /// <summary>
            /// 컴퓨터 로그인할때 사용되는 사용자 정보
            /// </summary>
            HKEY_USERS = 3,
            /// <summary>
            /// 성능 데이터에 대한 정보
            /// </summary>
            HKEY_PERFORMANCE_DATA = 4,
            /// <summary>
            /// 현재 하드웨어 프로필에 대한 정보
            /// </summary>
            HKEY_CURRENT_CONFIG = 5

        }

        #endregion

        #region  RegValueType

        /// <summary>
        /// 키에 생성된 key 값이 가질수 있는 종류
        /// </summary>
        public enum RegValueType
        {
            /// <summary>
            /// 바이너리 값
            /// </summary>
            Binary = 0,
            /// <summary>
            /// 32비트로 구성된 정수
            /// </summary>
            DWord = 1,
            /// <summary>
            /// 참조
            /// </summary>
            ExpandingString = 2,
            /// <summary>
            /// 문자열을 값으로 동시에 쓸수 있는 형태(win2000 이하의 버전에서는 지원이 안될수 있음)
            /// </summary>
            MultiString = 3,
            /// <summary>
            /// 값이 할당되지 않음
            /// </summary>
            None = 4,
            /// <summary>
            /// 64비트로 구성된 정수
            /// </summary>
            QWord = 5,
            /// <summary>
            /// 문자열
            /// </summary>
            String = 6,
            /// <summary>
            /// 알수없는 타입
            /// </summary>
            Unknown = 7
        }

        #endregion

        #region  RegistryHKEY Enum 변환

        /// <summary>
        /// RegHKEYType를 해당 RegistryKey로 변환
        /// </summary>
        /// <param name="regHKeyType"></param>
        /// <returns></returns>
        static RegistryKey DefaultKey(RegHKEYType regHKeyType)
        {
            // An enum value outside the switch leaves this null, and callers then throw
            // NullReferenceException, which their catch blocks turn into a false result.
            RegistryKey returnKey = null;
            switch (regHKeyType)
            {
                case RegHKEYType.HHKEY_CLASSES_ROOT:
                    returnKey = Registry.ClassesRoot;
                    break;
                case RegHKEYType.HKEY_CURRENT_USER:
                    returnKey = Registry.CurrentUser;
                    break;
                case RegHKEYType.HKEY_LOCAL_MACHINE:
                    returnKey = Registry.LocalMachine;
                    break;
                case RegHKEYType.HKEY_USERS:
                    returnKey = Registry.Users;
                    break;
                case RegHKEYType.HKEY_PERFORMANCE_DATA:
                    returnKey = Registry.PerformanceData;
                    break;
                case RegHKEYType.HKEY_CURRENT_CONFIG:
                    returnKey = Registry.CurrentConfig;
                    break;
            }
            return returnKey;
        }

        #endregion


        #region  RegValueType Enum 변환
        /// <summary>
        /// RegValueType를 해당 RegistryValueKind으로 변환
        /// </summary>
        /// <param name="regValueType">RegValueType</param>
        /// <returns>RegistryValueKind</returns>
        static RegistryValueKind ValueType(RegValueType regValueType)
        {
            // String is the fallback kind, so an out-of-range RegValueType writes a string value
            // rather than failing.
            RegistryValueKind returnValue = RegistryValueKind.String;
            switch (regValueType)
            {
                case RegValueType.Binary:
                    returnValue = RegistryValueKind.Binary;
                    break;
                case RegValueType.DWord:
                    returnValue = RegistryValueKind.DWord;
                    break;
                case RegValueType.ExpandingString:
                    returnValue = RegistryValueKind.ExpandString;
                    break;
                case RegValueType.MultiString:
                    returnValue = RegistryValueKind.MultiString;
                    break;
                case RegValueType.None:
                    returnValue = RegistryValueKind.None;
                    break;
                case RegValueType.QWord:
                    returnValue = RegistryValueKind.QWord;
                    break;
                case RegValueType.String:
                    returnValue = RegistryValueKind.String;
                    break;
                case RegValueType.Unknown:
                    returnValue = RegistryValueKind.Unknown;
                    break;
            }
            return returnValue;
        }

        #endregion

        #region  OpenRegistryKey (★레지스트리 키 확인)
        /// <summary>
        /// 레지스트리 키 확인
        /// </summary>
        /// <param name="defaultKey"></param>
        /// <param name="subKeyName"></param>
        /// <param name="writeAccess"></param>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        public static bool OpenRegistryKey(RegHKEYType defaultKey, string subKeyName, bool writeAccess, out string errorMsg)
        {
            // Returns true only when the sub key exists and could be opened with the requested
            // access; the opened key is closed again.
            errorMsg = string.Empty;
            bool returnValue = false;

            try
            {
                // Opening with writeAccess true throws SecurityException when the process lacks
                // rights, which lands in the catch with the message kept.
                using (RegistryKey subKey = DefaultKey(defaultKey).OpenSubKey(subKeyName, writeAccess))
                {
                    if (subKey == null)
                    {
                        returnValue = false;
                        errorMsg = "하위 키 없음!";
                    }
                    else
                    {
                        returnValue = true;
                    }
                }
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                returnValue = false;
            }
            return returnValue;
        }
        #endregion



        #region  DeleteRegistryKey (★레지스트리 키 삭제)

        /// <summary>
        /// 레지스트리 키 삭제
        /// </summary>
        /// <param name="defaultKey">레지스트리 기본 키</param>
        /// <param name="subKeyName">서브 키</param>
        /// <param name="subKeyDelete">하부 서브키 삭제여부</param>
        /// <param name="errorMsg">Error 발생시 메시지 </param>
        /// <returns></returns>
        public static bool DeleteRegistryKey(RegHKEYType defaultKey, string subKeyName, bool subKeyDelete, out string errorMsg)
        {
            // Opens with write access first, so a missing key or missing rights returns false
            // before any delete is tried.
            errorMsg = string.Empty;
            bool returnValue = false;

            try
            {
                if (OpenRegistryKey(defaultKey, subKeyName, true, out errorMsg))
                {
                    if (subKeyDelete)
                    {
                        // DeleteSubKeyTree removes all nested keys; DeleteSubKey throws if the key
                        // still has children, which is reported as false.
                        DefaultKey(defaultKey).DeleteSubKeyTree(subKeyName);
                    }
                    else
                    {
                        DefaultKey(defaultKey).DeleteSubKey(subKeyName);
                    }
                    returnValue = true;
                }
                else
                {
                    returnValue = false;
                }

            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                returnValue = false;
            }

            return returnValue;

        }

        #endregion

        #region  WriteRegValue (★레지스트리 키 저장)

        /// <summary>
        /// 레지스트리 키 저장
        /// </summary>
        /// <param name="defaultKey">기본 키</param>
        /// <param name="subKeyName">서브 키</param>
        /// <param name="valueName">VALUE명</param>
        /// <param name="valueData">VALUE값</param>
        /// <param name="valueType">VALUE종류</param>
        /// <param name="errorMsg">Error 발생시 메시지 </param>
        /// <returns></returns>

        public static bool WriteRegValue(RegHKEYType defaultKey, string subKeyName, string valueName, object valueData, RegValueType valueType, out string errorMsg)
        {
            errorMsg = string.Empty;
            bool returnValue = false;
            try
            {
                // CreateSubKey both opens an existing key and creates a missing one, so a write
                // never fails just because the path is new.
                using (RegistryKey regSubKey = DefaultKey(defaultKey).CreateSubKey(subKeyName, RegistryKeyPermissionCheck.Default))
                {

                    if (regSubKey != null)
                    {
                        // The kind must match the data type, for example DWord needs an int, or
                        // SetValue throws ArgumentException, caught below.
                        regSubKey.SetValue(valueName, valueData, ValueType(valueType));
                        returnValue = true;
                    }
                    else
                    {
                        errorMsg = "하위 키가 없거나 생성 실패!";
                        returnValue = false;
                    }
                }
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                returnValue = false;
            }

            return returnValue;
        }

        #endregion



        /// <summary>
        /// Runs regedit /e to dump a registry path to a .reg file and blocks until regedit exits.
        /// </summary>
        public static void Export(string exportPath, string registryPath)
        {
            // Embedded quotes are stripped and the whole value re-quoted so a path with spaces
            // stays one command-line argument.
            string export = "\"" + (exportPath ?? string.Empty).Replace("\"", string.Empty) + "\"";
            string registry = "\"" + (registryPath ?? string.Empty).Replace("\"", string.Empty) + "\"";

            Process regedit = new Process();
            try
            {
                regedit.StartInfo.FileName = "regedit.exe";
                regedit.StartInfo.UseShellExecute = false;

                DirectoryInfo dinfo = new DirectoryInfo(@"c:\CALVIVIO_POS\Log\");
                if (!dinfo.Exists)
                {
                    dinfo.Create();
                }

                // Process.Start returns a new Process, so the StartInfo set above is not used for
                // this launch.
                regedit.Dispose();
                regedit = Process.Start("regedit.exe", "/e " + export + " " + registry);

                // Wait for process
                regedit.WaitForExit();
                regedit.Dispose();
            }
            catch
            {
                regedit.Dispose();
                throw;
            }
        }

        #region  ReadRegValue (★레지스트리 키 읽어오기)

        /// <summary>
        /// 레지스트리 키 읽어오기
        /// </summary>
        /// <param name="defaultKey">기본 키</param>
        /// <param name="subKeyName">서브 키</param>
        /// <param name="valueName">VALUE명</param>
        /// <param name="valueData">VALUE값</param>
        /// <param name="valueType">VALUE종류</param>
        /// <param name="errorMsg">Error 발생시 메시지 </param>

        public static bool ReadRegValue(RegHKEYType defaultKey, string subKeyName, string valueName, out object valueData, out long valueType, out string errorMsg)
        {
            // Defaults: null data and String kind, so a caller that ignores the result still sees
            // "no value".
            valueData = null;
            valueType = (int)RegValueType.String;
            errorMsg = string.Empty;
            bool returnValue = false;

            try
            {
                using (RegistryKey regSubKey = DefaultKey(defaultKey).OpenSubKey(subKeyName, false))
                {

                    if (regSubKey != null)
                    {


                        // GetValueKind throws IOException when the value name is absent; that ends in
                        // the catch and returns false with valueData null.
                        switch (regSubKey.GetValueKind(valueName))
                        {
                            case RegistryValueKind.Binary:
                                valueType = (int)RegValueType.Binary;
                                break;
                            case RegistryValueKind.DWord:
                                valueType = (int)RegValueType.DWord;
                                // DWord values come back as decimal, not int, so callers converting
                                // with Convert get a boxed decimal.
                                valueData = Convert.ToDecimal(regSubKey.GetValue(valueName));
                                break;
                            case RegistryValueKind.ExpandString:
                                valueType = (int)RegValueType.ExpandingString;
                                break;
                            case RegistryValueKind.MultiString:
                                valueType = (int)RegValueType.MultiString;
                                break;
                            case RegistryValueKind.None:
                                valueType = (int)RegValueType.None;
                                break;
                            case RegistryValueKind.QWord:
                                valueType = (int)RegValueType.QWord;
                                break;
                            case RegistryValueKind.String:
                                valueType = (int)RegValueType.String;
                                valueData = regSubKey.GetValue(valueName).ToString();
                                break;
                            case RegistryValueKind.Unknown:
                                valueType = (int)RegValueType.Unknown;
                                break;
                            default:
                                break;
                        }

                        // True means the key opened and the kind was read, not that valueData was
                        // filled: only DWord and String set it, every other kind leaves it null.
                        returnValue = true;
                    }
                    else
                    {
                        returnValue = false;
                    }

                }
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                returnValue = false;
            }

            return returnValue;
        }

        #endregion

        /// <summary>
        /// Y/N 데이터 얻어오기
        /// </summary>
        /// <param name="path"></param>
        /// <param name="keyname"></param>
        /// <param name="default_value"></param>
        /// <returns></returns>
        public static bool GetRegistryKeyYN(string path, string keyname, bool default_value)
        {
            // Reads under HKEY_LOCAL_MACHINE at posPath + path; only the exact string "Y" is true,
            // any other stored text is false, and an absent value returns default_value.
            object valuedata = null;
            string errorMsg = string.Empty;
            long valueType = (int)RegValueType.String;
            string keyPath = posPath + path;
            ReadRegValue(RegHKEYType.HKEY_LOCAL_MACHINE, keyPath, keyname, out valuedata, out valueType, out errorMsg);

            if (valuedata == null)
                return default_value;

            return (valuedata.ToString() != "Y") ? false : true;
        }
        /// <summary>
        /// Returns default_value when the key or value is absent or of a kind ReadRegValue does not
        /// load.
        /// </summary>
        public static string GetRegistryKeyString(string path, string keyname, string default_value)
        {
            object valuedata = null;
            string errorMsg = string.Empty;
            long valueType = (int)RegValueType.String;
            string keyPath = posPath + path;
            ReadRegValue(RegHKEYType.HKEY_LOCAL_MACHINE, keyPath, keyname, out valuedata, out valueType, out errorMsg);

            if (valuedata == null)
                return default_value;

            return valuedata.ToString();
        }

        /// <summary>
        /// Bool 데이터 얻어오기
        /// </summary>
        /// <param name="path"></param>
        /// <param name="keyname"></param>
        /// <returns></returns>
        public static bool GetRegistryKeyBool(string path, string keyname, object default_value)
        {
            // A stored string must be "True" or "False" (any case) or Convert.ToBoolean throws
            // FormatException.
            return Convert.ToBoolean(GetRegistryKeyObject(path, keyname, default_value));
        }

        public static int GetRegistryKeyInt(string path, string keyname, object default_value)
        {
            // A string value or a DWord value (returned as decimal) is read through its text.
            // decimal.Parse accepts "3.0" and Convert.ToInt32 rounds to even, e.g. "2.5" gives 2.
            return Convert.ToInt32(decimal.Parse(Convert.ToString(GetRegistryKeyObject(path, keyname, default_value.ToString()))));
        }

        /// <summary>
        /// 레지스트리 object 읽어오기
        /// </summary>
        /// <param name="path"></param>
        /// <param name="keyname"></param>
        /// <returns></returns>
        public static object GetRegistryKeyObject(string path, string keyname, object default_value)
        {
            // Same lookup as the typed getters but returns the raw object: string for REG_SZ,
            // decimal for DWord.
            object valuedata = null;
            string errorMsg = string.Empty;
            long valueType = (int)RegValueType.String;
            string keyPath = posPath + path;
            ReadRegValue(RegHKEYType.HKEY_LOCAL_MACHINE, keyPath, keyname, out valuedata, out valueType, out errorMsg);

            if (valuedata == null)
                return default_value;

            return valuedata;

        }


        /// <summary>
        /// 레지스트리 object 저장하기
        /// </summary>
        /// <param name="path"></param>
        /// <param name="keyname"></param>
        /// <param name="valueData"></param>
        /// <returns></returns>
        public static bool SetRegistryKey(string path, string keyname, object valueData)
        {
            // Always writes as REG_SZ, so numbers and bools are stored as their ToString text,
            // e.g. true becomes "True", which GetRegistryKeyYN would read as false.
            string errorMsg = string.Empty;
            string keyPath = posPath + path;
            return WriteRegValue(RegHKEYType.HKEY_LOCAL_MACHINE, keyPath, keyname, valueData, RegValueType.String, out errorMsg);
        }


        /// <summary>
        /// 레지스트리 object 읽어오기
        /// </summary>
        /// <param name="fullpath"></param>
        /// <param name="keyname"></param>
        /// <param name="default_value"></param>
        /// <returns></returns>
        public static object GetOtherRegistryKeyObject(string fullpath, string keyname, object default_value)
        {
            // Takes a full path under HKEY_LOCAL_MACHINE without the posPath prefix.
            object valuedata = null;
            string errorMsg = string.Empty;
            long valueType = (int)RegValueType.String;
            ReadRegValue(RegHKEYType.HKEY_LOCAL_MACHINE, fullpath, keyname, out valuedata, out valueType, out errorMsg);

            if (valuedata == null)
                return default_value;

            return valuedata;

        }


        /// <summary>
        /// 레지스트리 object 저장하기
        /// </summary>
        /// <param name="fullpath"></param>
        /// <param name="keyname"></param>
        /// <param name="type"></param>
        /// <param name="valueData"></param>
        /// <returns></returns>
        public static bool SetOtherRegistryKey(string fullpath, string keyname, RegValueType type, object valueData)
        {
            // Full path variant of SetRegistryKey; the caller picks the value kind and must pass
            // matching data.
            string errorMsg = string.Empty;
            return WriteRegValue(RegHKEYType.HKEY_LOCAL_MACHINE, fullpath, keyname, valueData, type, out errorMsg);
        }
    }
}
