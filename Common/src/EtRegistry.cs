/*
 * Reads, writes and deletes application settings in the Windows registry, under a fixed SOFTWARE
 * subtree in either the current-user or the local-machine hive. Each general method puts a
 * backslash before a non-empty subkey and opens the first candidate path that exists. When the key
 * or value is missing or an operation fails, it gives back a default, null or false. The CU and LM
 * overloads only pick the hive, and the named settings getters build on the LM readers. The nested
 * IP and GSM classes read per-line settings from subkeys named Line_NN, where the line number is
 * padded to two digits.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Net;
using System.Diagnostics;

namespace Common
{
    /// <summary>
    /// A holder of static helpers with no shared state, so calls can be made in any order.
    /// </summary>
    public class EtRegistry
    {

        #region значения ключей реестра
        // GET METHODS for REGISTRY VALUES
        public static string RegGetValueCU(string sKey, string sName)
        {
            return RegGetValue(sKey, sName, false, null);
        }

        public static string RegGetValueCU(string sKey, string sName, string sDefault)
        {
            return RegGetValue(sKey, sName, false, sDefault);
        }

        public static string RegGetValueLM(string sKey, string sName)
        {
            return RegGetValue(sKey, sName, true, null);
        }

        public static string RegGetValueLM(string sKey, string sName, string sDefault)
        {
            return RegGetValue(sKey, sName, true, sDefault);
        }

        /// <summary>
        /// Looks the key up in this order: for the machine hive, the per-user VirtualStore copy,
        /// then the native SOFTWARE path, then the Wow6432Node path; for the user hive, only the
        /// user's SOFTWARE path. A missing key or value returns sDefault, which the two-argument
        /// overloads pass as null.
        /// </summary>
        public static string RegGetValue(string sKey, string sName, bool boLocalMachine, string sDefault)
        {
            // With "Folders" the path ends in "\Folders". An empty subkey leaves the base key
            // itself, which is how the root-level values such as Language are read.
            if (sKey != string.Empty)
                sKey = "\\" + sKey;
            RegistryKey oRegKey;
            if (boLocalMachine)
            {
                oRegKey = null;
                try
                {
                    // VirtualStore holds machine-hive writes that Windows redirected for
                    // non-elevated processes. Any exception here is swallowed so that the real
                    // machine keys are still tried.
                    oRegKey = Registry.CurrentUser.OpenSubKey(@"Software\Classes\VirtualStore\MACHINE\SOFTWARE\ALTALIA\EchoTrack" + sKey);
                }
                catch (Exception)
                {
                }
                if (oRegKey == null)
                    oRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ALTALIA\EchoTrack" + sKey);
                if (oRegKey == null)
                    oRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\ALTALIA\EchoTrack" + sKey);
            }
            else
                oRegKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\ALTALIA\EchoTrack" + sKey);
            if (oRegKey == null)
                return sDefault;
            object oValue = oRegKey.GetValue(sName);
            if (oValue == null)
                return sDefault;
            // Values that are not strings come back as their ToString text; for example, a DWORD
            // holding 5 is returned as "5".
            return oValue.ToString();
        }

        public static string[] RegGetValuesCU(string sKey)
        {
            return RegGetValues(sKey, false, null);
        }

        public static string[] RegGetValuesLM(string sKey)
        {
            return RegGetValues(sKey, true, null);
        }
        /// <summary>
        /// Returns the names of the values under the key, not their data. Unlike the single-value
        /// reader, the machine-hive search skips the VirtualStore copy.
        /// </summary>
        public static string[] RegGetValues(string sKey, bool boLocalMachine, string[] sDefault)
        {
            if (sKey != string.Empty)
                sKey = "\\" + sKey;
            RegistryKey oRegKey;
            if (boLocalMachine)
            {
                oRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ALTALIA\EchoTrack" + sKey);
                if (oRegKey == null)
                    oRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\ALTALIA\EchoTrack" + sKey);
            }
            else
                oRegKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\ALTALIA\EchoTrack" + sKey);
            if (oRegKey == null)
                return sDefault;
            string[] sValueKeys = oRegKey.GetValueNames();
            if (sValueKeys == null)
                return sDefault;
            return sValueKeys;
        }
        /// <summary>
        /// Returns the names of the child keys, using the same path search as RegGetValues. A
        /// missing key gives sDefault.
        /// </summary>
        public static string[] RegGetSubKeys(string sKey, bool boLocalMachine, string[] sDefault)
        {
            if (sKey != string.Empty)
                sKey = "\\" + sKey;
            RegistryKey oRegKey;
            if (boLocalMachine)
            {
                oRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ALTALIA\EchoTrack" + sKey);
                if (oRegKey == null)
                    oRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\ALTALIA\EchoTrack" + sKey);
            }
            else
                oRegKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\ALTALIA\EchoTrack" + sKey);
            if (oRegKey == null)
                return sDefault;
            string[] ret = oRegKey.GetSubKeyNames();
            if (ret == null)
                return sDefault;
            return ret;
        }


        public static string[] RegGetValueCU(string sKey, string[] sNames)
        {
            return RegGetValue(sKey, sNames, false);
        }

        public static string[] RegGetValueLM(string sKey, string[] sNames)
        {
            return RegGetValue(sKey, sNames, true);
        }

        /// <summary>
        /// Reads several values from one opened key. The result matches sNames by index and length,
        /// with null wherever a value is absent. The machine-hive search skips VirtualStore. A null
        /// sNames throws, because its Length is read.
        /// </summary>
        public static string[] RegGetValue(string sKey, string[] sNames, bool boLocalMachine)
        {
            if (sKey != string.Empty)
                sKey = "\\" + sKey;
            RegistryKey oRegKey;
            if (boLocalMachine)
            {
                oRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ALTALIA\EchoTrack" + sKey);
                if (oRegKey == null)
                    oRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\ALTALIA\EchoTrack" + sKey);
            }
            else
                oRegKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\ALTALIA\EchoTrack" + sKey);
            object oValue;
            int i;
            string[] sReturn = new string[sNames.Length];
            for (i = 0; i < sReturn.Length; i++)
                sReturn[i] = null;
            // If no candidate key exists, every entry stays null rather than the call failing.
            if (oRegKey != null)
                for (i = 0; i < sReturn.Length; i++)
                {
                    oValue = oRegKey.GetValue(sNames[i]);
                    if (oValue != null)
                        sReturn[i] = oValue.ToString();
                }
            return sReturn;
        }
        #endregion значения ключей реестра

        #region SET METHODS for REGISTRY VALUES
        public static bool RegSetValueCU(string sKey, string sName, string sValue)
        {
            return RegSetValue(sKey, sName, false, sValue);
        }

        public static bool RegSetValueLM(string sKey, string sName, string sValue)
        {
            return(RegSetValue(sKey, sName, true, sValue));
        }

        /// <summary>
        /// Writes a string value only into an existing key and never creates one. Any failure, such
        /// as missing write permission on the machine hive or a null value, is caught and reported
        /// as false.
        /// </summary>
        public static bool RegSetValue(string sKey, string sName, bool boLocalMachine, string sValue)
        {
            try
            {
                if (sKey != string.Empty)
                    sKey = "\\" + sKey;
                RegistryKey oRegKey;
                if (boLocalMachine)
                {
                    // The first read-only open only tests whether the native path exists. If it
                    // does, the same path is reopened writable; otherwise the Wow6432Node path is
                    // opened writable, and if that is missing too the method returns false.
                    oRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ALTALIA\EchoTrack" + sKey);
                    if (oRegKey == null)
                        oRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\ALTALIA\EchoTrack" + sKey, true);
                    else
                        oRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ALTALIA\EchoTrack" + sKey, true);
                }
                else
                    oRegKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\ALTALIA\EchoTrack" + sKey, true);
                if (oRegKey == null)
                    return false;
                // SetValue with a string stores a string-typed registry value, replacing any
                // existing value of that name.
                oRegKey.SetValue(sName, sValue);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool RegSetAndCreateValueCU(string sKey, string sName, string sValue)
        {
            return RegSetAndCreateValue(sKey, sName, false, sValue);
        }

        public static bool RegSetAndCreateValueLM(string sKey, string sName, string sValue)
        {
            return RegSetAndCreateValue(sKey, sName, true, sValue);
        }

        /// <summary>
        /// Same lookup as RegSetValue, but a missing key is created instead of returning false.
        /// Exceptions, for example from lacking rights to create keys under the machine hive, give
        /// false.
        /// </summary>
        public static bool RegSetAndCreateValue(string sKey, string sName, bool boLocalMachine, string sValue)
        {
            try
            {
                if (sKey != string.Empty)
                    sKey = "\\" + sKey;
                RegistryKey oRegKey;
                if (boLocalMachine)
                {
                    oRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ALTALIA\EchoTrack" + sKey);
                    if (oRegKey == null)
                        oRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\ALTALIA\EchoTrack" + sKey, true);
                    else
                        oRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ALTALIA\EchoTrack" + sKey, true);
                    // Creation always targets the native path, never Wow6432Node. CreateSubKey
                    // also creates any missing intermediate keys and returns a writable key.
                    if (oRegKey == null)
                        oRegKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\ALTALIA\EchoTrack" + sKey);
                }
                else
                {
                    oRegKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\ALTALIA\EchoTrack" + sKey, true);
                    if (oRegKey == null)
                        oRegKey = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\ALTALIA\EchoTrack" + sKey);
                }
                oRegKey.SetValue(sName, sValue);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #region DEL METHODS for REGISTRY VALUES
        public static bool RegDeleteValueCU(string sKey, string sName)
        {
            return RegDeleteValue(sKey, sName, false);
        }

        public static bool RegDeleteValueLM(string sKey, string sName)
        {
            return RegDeleteValue(sKey, sName, true);
        }

        /// <summary>
        /// Opens the key writable the same way RegSetAndCreateValue does, so a missing key is
        /// created before the delete is attempted.
        /// </summary>
        public static bool RegDeleteValue(string sKey, string sName, bool boLocalMachine)
        {
            try
            {
                if (sKey != string.Empty)
                    sKey = "\\" + sKey;
                RegistryKey oRegKey;
                if (boLocalMachine)
                {
                    oRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ALTALIA\EchoTrack" + sKey);
                    if (oRegKey == null)
                        oRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\ALTALIA\EchoTrack" + sKey, true);
                    else
                        oRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ALTALIA\EchoTrack" + sKey, true);
                    if (oRegKey == null)
                        oRegKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\ALTALIA\EchoTrack" + sKey);
                }
                else
                {
                    oRegKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\ALTALIA\EchoTrack" + sKey, true);
                    if (oRegKey == null)
                        oRegKey = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\ALTALIA\EchoTrack" + sKey);
                }
                // DeleteValue without the throw flag raises an exception when the value is absent,
                // so deleting a missing value ends in the catch and returns false.
                oRegKey.DeleteValue(sName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #region методы установки и чтения значений общих настроек МСМ

        /* Настройки подключения к базе данных */

        public static string Reg_Get_DBName() { return RegGetValueLM(@"DBConnection", @"UID"); }
        #region управление пользователями

        public static string Reg_Get_ReportFolder() { return RegGetValueLM("Folders", "Reports"); }
        /// <summary>
        /// When Folders\Logs is not set, the fixed path given here is returned.
        /// </summary>
        public static string Reg_GET_LogDirectory() { return RegGetValueLM("Folders", "Logs", @"C:\EchoTrack\Logs"); }
        public static string Reg_GET_DddDirectory() { return RegGetValueLM("Folders", "DDDs", @"C:\EchoTrack\DDD"); }

        /// <summary>
        /// A missing UID is also written to the Trace listeners before null is returned to the
        /// caller.
        /// </summary>
        public static string Reg_Get_GSMUID() { string uid = RegGetValueLM("GSM", "UID"); if (uid == null) { Trace.WriteLine(string.Format("Failed reading registry name {0} in key {1}", "UID", "GSM")); } return uid; }
        public static string Reg_Get_GSMPWD() { return RegGetValueLM("GSM", "PWD"); }
        /// <summary>
        /// Reads from a key outside the application's subtree, trying the native path and then the
        /// Wow6432Node path. A missing key or value throws inside the try, so any failure returns
        /// "0".
        /// </summary>
        public static string Reg_Get_Expired()
        {
            try
            {
                Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\ET Settings");
                if (regKey == null)
                    regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\ET Settings");
                return regKey.GetValue("").ToString();
            }
            catch { return "0"; }
        }
        /// <summary>
        /// An unset DatabaseType falls back to "SQLServer".
        /// </summary>
        public static string Reg_Get_DatabaseType() { return RegGetValueLM("DBConnection", "DatabaseType", "SQLServer"); }
        public static string Reg_Get_SQLServer() { return RegGetValueLM("DBConnection", "SQLServer"); }
        public static string Reg_Get_Database() { return RegGetValueLM("DBConnection", "Database"); }
        /// <summary>
        /// An empty subkey reads Language directly from the base key.
        /// </summary>
        public static string Reg_Get_Language() { return RegGetValueLM(string.Empty, "Language"); }
        public static string Reg_Get_UID() { return RegGetValueLM("DBConnection", "UID"); }
        /// <summary>
        /// The stored Password string is passed through CommonMethods.unconvert before being
        /// returned; a missing value reaches it as null.
        /// </summary>
        public static string Reg_Get_Password()
        {
            //!!! Закодированный пароль.  имя пользователя уже выбрано. 
            string temp = RegGetValueLM("DBConnection", "Password");
            temp = CommonMethods.unconvert(temp);
            return temp;
        }
        public static ushort Reg_Get_GPRSAutomatMode()
        {
            ushort res = 0;
            try
            {
                // Convert.ToUInt16 turns a null string into 0, so a missing value gives 0. Text
                // such as "abc" or "70000" throws, and the catch also turns that into 0.
                res = Convert.ToUInt16(RegGetValueLM(string.Empty, "GPRSAutomatMode")); 
            }
            catch (Exception) { res = 0; }
            return res; 
        }
        public static ushort Reg_Get_SAPSMSRedirect()
        {
            ushort res = 0;
            try
            {
                res = Convert.ToUInt16(RegGetValueLM(string.Empty, "SAPSMSRedirect"));
            }
            catch (Exception) { res = 0; }
            return res;
        }

        /// <summary>
        /// Returns StatusActuality only when TestStatusActuality is exactly "1". For example, 30
        /// with "1" gives 30, while 30 with "0" or no flag gives 0. An unparsable StatusActuality
        /// gives 0.
        /// </summary>
        public static ushort Reg_Get_StatusActuality_()
        {
            ushort res = 0;
            try
            {
                res = Convert.ToUInt16(RegGetValueLM("Settings", "StatusActuality"));
                if(RegGetValueLM("Settings", "TestStatusActuality") == "1") return res;
                else return 0;
            }
            catch (Exception) { res = 0; }
            return res;
        }
        #endregion
        #endregion методы установки и чтения значений общих настроек МСМ

        /// <summary>
        /// Блок обеспечивает получение и установку значений ключей реестра, регламентирующих работу плат RTIP
        /// </summary>
        public class IP
        {
            #region перечисление констант-имен ключей реестра (значений), регламентирующих работу плат RTIP [IP]
            /// <summary>
            /// Only the member names are used, turned into registry value names with ToString. For
            /// example, Keys.UDPPort reads the value "UDPPort"; the numbers themselves are not read
            /// by this class.
            /// </summary>
            private enum Keys : int 
            {
                Active = 0,
                ProtocolSet = 1,
                        LineName = 2,
                CommType = 3,
                UDPPort = 4,
                IPAddress = 5,
                LineTimeOut = 6,
                NAT=7,
                LineOutAddres=8,
                LineOutPort=9

            } 
            #endregion

            private static RegistryKey OpenRegistry(byte LineNumber)
            {
                RegistryKey reg = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ALTALIA\EchoTrack\IP" + string.Format(@"\Line_{0:00}", LineNumber));
                if (reg == null) reg = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\ALTALIA\EchoTrack\IP" + string.Format(@"\Line_{0:00}", LineNumber));
                return reg;
                
            }
            /// <summary>
            /// Обеспечивает чтение значения ключа реестра "Linex\Active" – включен ли в работу линк x платы RTIP
            /// </summary>
            /// <param name="LineNumber"></param>
            /// <returns>True – включен</returns>
            public static bool IPLineActive(byte LineNumber)
            {
                RegistryKey reg = OpenRegistry(LineNumber);
                if (reg == null) return false;
                // A missing Active value gives false, as in the other readers, which check for
                // null first.
                if (reg.GetValue(Keys.Active.ToString()) == null) return false;
                // After trimming, only the text "1" counts as active. A DWORD 1 also matches
                // because its ToString is "1".
                if (reg.GetValue(Keys.Active.ToString()).ToString().Trim().Equals("1"))
                    return true;
                else return false;
            }
            /// <summary>
            /// Same rule as IPLineActive, applied to ProtocolSet: true only for a trimmed "1", and
            /// false for a missing key or value.
            /// </summary>
            public static bool IPLineISFor27(byte LineNumber)
            {
                RegistryKey reg = OpenRegistry(LineNumber);
                if (reg == null) return false;
                if (reg.GetValue(Keys.ProtocolSet.ToString()) == null) return false; 
                if (reg.GetValue(Keys.ProtocolSet.ToString()).ToString().Trim().Equals("1"))
                    return true;
                else return false;
            }
            /// <summary>
            /// A missing key or value gives an empty string rather than null.
            /// </summary>
            public static string LineName(byte LineNumber)
            {
                RegistryKey reg = OpenRegistry(LineNumber);
                if (reg == null) return string.Empty;
                if (reg.GetValue(Keys.LineName.ToString()) == null)
                    return string.Empty; 
                return reg.GetValue(Keys.LineName.ToString()).ToString();
            }
            /// <summary>
            /// Обеспечивает чтение значения ключа реестра "Linex\CommType" – тип сетевого соединения – UDP или TCP
            /// </summary>
            /// <param name="LineNumber"></param>
            /// <returns>строка "UDP" или "TCP"</returns>
            public static string LineType(byte LineNumber)
            {
                RegistryKey reg = OpenRegistry(LineNumber);
                if (reg == null) return string.Empty;
                if (reg.GetValue(Keys.CommType.ToString()) == null)
                    return string.Empty; 
                return reg.GetValue(Keys.CommType.ToString()).ToString(); 
            }
            /// <summary>
            /// Обеспечивает чтение значения ключа реестра "Linex\UDPPort" – UDP-порт, выделенный плате RTIP
            /// </summary>
            /// <param name="LineNumber"></param>
            /// <returns>Значение UDP-порта</returns>
            public static ushort LinePort(byte LineNumber)
            {
                RegistryKey reg = OpenRegistry(LineNumber);
                if (reg == null) return 0;
                // Convert.ToUInt16 gives 0 for a missing value. A number outside 0 to 65535 or
                // non-numeric text throws to the caller, since nothing here catches it.
                return Convert.ToUInt16( reg.GetValue(Keys.UDPPort.ToString()));
            }
            /// <summary>
            /// Обеспечивает чтение значения ключа реестра "Linex\IPAddress" – IP-адрес, выделенный плате RTIP
            /// </summary>
            /// <param name="LineNumber"></param>
            /// <returns>Значение IP-адреса платы RTIP</returns>
            public static IPAddress LineAdress(byte LineNumber)
            {
                RegistryKey reg = OpenRegistry(LineNumber);
                IPAddress adress = null;
                try 
                {
                    // A missing key (reg null), a missing value or unparsable text all throw here
                    // and are caught, so the method returns null in those cases.
                    adress = IPAddress.Parse(reg.GetValue(Keys.IPAddress.ToString()).ToString());
                }
                catch
                {
                }
                return adress;
            }
            /// <summary>
            /// Defaults to 1 when the key or value is missing. Other values go through
            /// Convert.ToUInt16 and can throw just as in LinePort.
            /// </summary>
            public static ushort LineTimeOut(byte LineNumber)
            {
                RegistryKey reg = OpenRegistry(LineNumber);
                if (reg == null) return 1;
                if (reg.GetValue(Keys.LineTimeOut.ToString()) == null)
                    return 1;
                return Convert.ToUInt16(reg.GetValue(Keys.LineTimeOut.ToString())); 
            }
            /// <summary>
            /// Обеспечивает чтение значения ключа реестра "Linex\NAT" – находимя ли за NAT'ом Сервер
            /// </summary>
            /// <param name="LineNumber"></param>
            /// <returns>True – Находится за NAT'ом</returns>
            public static bool IP_NAT(byte LineNumber)
            {
                RegistryKey reg = OpenRegistry(LineNumber);
                if (reg == null) return false;
                if (reg.GetValue(Keys.NAT.ToString()) == null) return false;
                // Unlike the "1" flags, this compares with the exact, case-sensitive text "True".
                // So "true" or a DWORD 1 gives false.
                if (reg.GetValue(Keys.NAT.ToString()).ToString().Trim().Equals("True"))
                    return true;
                else return false;
            }
            /// <summary>
            /// Обеспечивает чтение значения ключа реестра "Linex\LineOutAddres" – значение внешнего IpEndPoit для Сервера
            /// </summary>
            /// <param name="LineNumber"></param>
            /// <returns>внешний IpEndPoit Сервера</returns>
            public static IPEndPoint OutAddres(byte LineNumber)
            {
                // Needs both LineOutAddres and LineOutPort. If either is missing, the IP text does
                // not parse, or the port is outside IPEndPoint's range, the failure is caught and
                // null is returned.
                RegistryKey reg = OpenRegistry(LineNumber);
                if (reg == null) return null;
                try
                {
                    string IP = reg.GetValue(Keys.LineOutAddres.ToString()).ToString();
                    string Port = reg.GetValue(Keys.LineOutPort.ToString()).ToString();
                    IPEndPoint result = new IPEndPoint(IPAddress.Parse(IP), Convert.ToInt32(Port));
                    return result;
                }
                catch
                {

                }
                return null;
            }
        }

        /// <summary>
        /// Блок обеспечивает получение и установку значений ключей реестра, регламентирующих работу плат GSM RTIP
        /// </summary>
        public class GSM
        {
            #region перечисление констант-имен ключей реестра (значений), регламентирующих работу плат RTIP [IP]
            /// <summary>
            /// As in IP, only the names are used as value names. The readers below use the general
            /// machine-hive lookup, so a VirtualStore copy of a line's settings takes precedence
            /// here.
            /// </summary>
            private enum Keys : int
            {
                Active=0,
                ProtocolSet=1,
                LineName=2,
                CommType=3,
                UDPPort=4,
                LineTimeOut=5,
                Speed = 6,
                ComPort=7,     
                IniFile = 8,
            }
            #endregion
            /// <summary>
            /// A missing key or value gives false; otherwise only a trimmed "1" counts as active.
            /// </summary>
            public static bool LineActive(byte LineNumber)
            {
                string acitve = EtRegistry.RegGetValueLM("GSM" + string.Format(@"\Line_{0:00}", LineNumber), Keys.Active.ToString());
                if (acitve == null) return false; 
                return acitve.Trim().Equals("1");
            }
            public static string LineName(byte LineNumber)
            {
                string name = EtRegistry.RegGetValueLM("GSM" + string.Format(@"\Line_{0:00}", LineNumber), Keys.LineName.ToString());
                if (name == null) return string.Empty; 
                return name; 
            }
            /// <summary>
            /// Обеспечивает чтение значения COM-порта через который работает модем GSM-линка x
            /// </summary>
            /// <param name="LineNumber"></param>
            /// <returns></returns>
            public static byte PortNumber(byte LineNumber)
            {
                // Unlike the IP readers, a missing or unparsable COM port throws instead of
                // returning a default. byte.TryParse also rejects numbers above 255, such as
                // "300".
                string portnumber = EtRegistry.RegGetValueLM("GSM" + string.Format(@"\Line_{0:00}", LineNumber), Keys.ComPort.ToString());
                if (portnumber == null) throw new Exception("Incorrect registry settings");
                byte ret = 0;
                if (byte.TryParse(portnumber, out ret)) return ret;
                else throw new Exception("Incorrect registry settings");
            }
            public static uint BaudRate(byte LineNumber)
            {
                // A missing value or text that is not a non-negative 32-bit number throws the same
                // exception, for example "-9600" or "fast".
                string number = EtRegistry.RegGetValueLM("GSM" + string.Format(@"\Line_{0:00}", LineNumber), Keys.Speed.ToString());
                if (number == null) throw new Exception("Incorrect registry settings");
                uint ret = 0;
                if (uint.TryParse(number, out ret)) return ret;
                else throw new Exception("Incorrect registry settings");
            }
            public static string IniFileName(byte LineNumber)
            {
                // A missing value gives an empty string; the path text is returned as stored.
                string filepath = EtRegistry.RegGetValueLM("GSM" + string.Format(@"\Line_{0:00}", LineNumber), Keys.IniFile.ToString());
                if (filepath == null) return string.Empty;
                return  filepath; 
            }
            /// <summary>
            /// Обеспечивает чтение значения TimeOut'а GSM-линка x, по истечении которого происходит очистка GSM-линка
            /// </summary>
            /// <param name="LineNumber"></param>
            /// <returns></returns>
            public static ushort LineTimeOut(byte LineNumber)
            {
                // A missing value becomes 0, because Convert.ToUInt16 maps a null string to 0.
                // Non-numeric or out-of-range text throws to the caller.
                return Convert.ToUInt16(EtRegistry.RegGetValueLM("GSM" + string.Format(@"\Line_{0:00}", LineNumber), Keys.LineTimeOut.ToString()));
            }
        }
    }
}
