/*
 * Licence text of name=value lines is packed into a hex string, and the class reads it back into a
 * SortedList of licence names and values. CryptData draws a random 129-byte key and adds key bytes
 * to each character. It then stores the result as an 8-digit checksum, the key hex and the data
 * hex. GetKeyList reverses this, and the DB-based overloads first fetch the stored text through a
 * stored procedure. The static IsLicenced and GetKeyValue overloads build on GetKeyList. Encoder
 * and decoder must walk the key indices in the same order, which ChangeExpo drives.
 */
using System;
using System.Data;

using System.Collections;


namespace VelraRen
{
    public class VelraRenVB
    {
        public VelraRenVB() { }

        /// <summary>
        /// Width in hex digits of the checksum that leads the packed string.
        /// </summary>
        private const byte CRC_Length = 8;
        /// <summary>
        /// Key size in bytes, so the key takes 258 hex digits right after the checksum.
        /// </summary>
        private const byte KeyLength = 129;
        /// <summary>
        /// The first key index used is PowBase raised to InitExpo, that is 2^3 = 8.
        /// </summary>
        private const byte InitExpo = 3;
        private const byte PowBase = 2;

        /// <summary>
        /// Plain text from the last GetLicenceKeys call, read later by ToString.
        /// </summary>
        private string sToString = string.Empty;

        private const char Line_Key_Separator = '\n';
        private const char Key_Separator = '=';

        // licence

        public enum LicenceGroups
        {
            Automat,
            Pult,
            Reporty
        }

        public enum LicenceKeys
        {
            GSM,
            GPRS,
            Navesy,
            Service,
            Report_LogBook,
            Report_LogBook_Litra,
            Report_MaxRychlosti_HOPI,
            Report_Alarmy_HOPI,
            Report_Zastavky_HOPI,
            GPRS_IN_ROAMING,
            RoutePlanner,
            SMSForward,
            AETR
        }

        /// <summary>
        /// Thirteen rows, each pairing a group name (column 0) with a LicenceKeys name (column 1);
        /// every LicenceKeys member appears in exactly one row.
        /// </summary>
        public static string[,] LicenceDependences = new string[13, 2];

        static VelraRenVB()
        {
            LicenceDependences[0, 0] = VelraRenVB.LicenceGroups.Automat.ToString();
            LicenceDependences[0, 1] = VelraRenVB.LicenceKeys.GSM.ToString();

            LicenceDependences[1, 0] = VelraRenVB.LicenceGroups.Automat.ToString();
            LicenceDependences[1, 1] = VelraRenVB.LicenceKeys.GPRS.ToString();

            LicenceDependences[2, 0] = VelraRenVB.LicenceGroups.Pult.ToString();
            LicenceDependences[2, 1] = VelraRenVB.LicenceKeys.Navesy.ToString();

            LicenceDependences[3, 0] = VelraRenVB.LicenceGroups.Pult.ToString();
            LicenceDependences[3, 1] = VelraRenVB.LicenceKeys.GPRS_IN_ROAMING.ToString();

            LicenceDependences[4, 0] = VelraRenVB.LicenceGroups.Pult.ToString();
            LicenceDependences[4, 1] = VelraRenVB.LicenceKeys.RoutePlanner.ToString();

            LicenceDependences[5, 0] = VelraRenVB.LicenceGroups.Pult.ToString();
            LicenceDependences[5, 1] = VelraRenVB.LicenceKeys.SMSForward.ToString();

            LicenceDependences[6, 0] = VelraRenVB.LicenceGroups.Reporty.ToString();
            LicenceDependences[6, 1] = VelraRenVB.LicenceKeys.Service.ToString();

            LicenceDependences[7, 0] = VelraRenVB.LicenceGroups.Reporty.ToString();
            LicenceDependences[7, 1] = VelraRenVB.LicenceKeys.AETR.ToString();

            LicenceDependences[8, 0] = VelraRenVB.LicenceGroups.Reporty.ToString();
            LicenceDependences[8, 1] = VelraRenVB.LicenceKeys.Report_LogBook.ToString();

            LicenceDependences[9, 0] = VelraRenVB.LicenceGroups.Reporty.ToString();
            LicenceDependences[9, 1] = VelraRenVB.LicenceKeys.Report_LogBook_Litra.ToString();

            // Rows 10 to 12 carry ";HOPI" after the group name, so their column 0 differs from the
            // other Reporty rows.
            LicenceDependences[10, 0] = VelraRenVB.LicenceGroups.Reporty.ToString() + ";HOPI";
            LicenceDependences[10, 1] = VelraRenVB.LicenceKeys.Report_Zastavky_HOPI.ToString();

            LicenceDependences[11, 0] = VelraRenVB.LicenceGroups.Reporty.ToString() + ";HOPI";
            LicenceDependences[11, 1] = VelraRenVB.LicenceKeys.Report_MaxRychlosti_HOPI.ToString();

            LicenceDependences[12, 0] = VelraRenVB.LicenceGroups.Reporty.ToString() + ";HOPI";
            LicenceDependences[12, 1] = VelraRenVB.LicenceKeys.Report_Alarmy_HOPI.ToString();
        }


        /// <summary>
        /// Compares the first 8 hex digits, read as an int, with the sum of every later two-digit
        /// hex byte; any failure to parse the header or a short string counts as a mismatch.
        /// </summary>
        private bool ChceckCRC(string Data)
        {
            try
            {
                const byte CRC_Length = 8;
                string CRC = Data.Substring(0, CRC_Length);
                int Crc = Convert.ToInt32(CRC, 16);
                string DataToCheck = Data.Substring(CRC.Length);
                int MyCrc = 0;
                for (int i = 0; i < DataToCheck.Length; i = i + 2)
                {
                    // A pair that does not parse as hex is left out of the sum rather than failing
                    // the check.
                    try { MyCrc = MyCrc + Convert.ToInt32(DataToCheck.Substring(i, 2), 16); }
                    catch { }
                }
                if (MyCrc != Crc) return false;
            }
            catch
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Reads one key byte per two hex digits, starting just after the checksum; the whole
        /// result is null if any pair is missing or not hex.
        /// </summary>
        private Common.ByteArr GetKeyFromFullData(string Data)
        {
            try
            {
                Common.ByteArr Key = new Common.ByteArr(KeyLength);
                string Vstup = Data.Substring(CRC_Length);
                int Poz2 = 0;
                // The bound Length*2-2 makes i run 0, 2, …, 256 for a 129-byte key.
                for (int i = 0; i <= Key.Length * 2 - 2; i = i + 2)
                {
                    Key[Poz2++] = Convert.ToByte(Vstup.Substring(i, 2), 16);
                }
                return Key;
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Whatever follows the checksum and the 258 key digits is the encoded text.
        /// </summary>
        private string GetDataFromFullData(string Data)
        {
            try
            {
                string Vstup = Data.Substring(CRC_Length);
                string DataString = Vstup.Substring(KeyLength * 2);
                return DataString;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Moves to the next power-of-two exponent; from 3 the chain is 3→5→2→4→1→0→6→3, and inputs
        /// outside 0–6 give 0.
        /// </summary>
        private static byte ChangeExpo(int Expo)
        {
            switch (Expo)
            {
                case 0:
                    return 6;
                case 1:
                    return 0;
                case 2:
                    return 4;
                case 3:
                    return 5;
                case 4:
                    return 1;
                case 5:
                    return 2;
                case 6:
                    return 3;
            }
            return 0;
        }

        /// <summary>
        /// The steps run in order and each returns null on failure: checksum, key, text, then
        /// parse.
        /// </summary>
        public SortedList GetKeyList(string Data)
        {
            if (!ChceckCRC(Data)) return null;

            Common.ByteArr Key = GetKeyFromFullData(Data);
            if (Key == null) return null;

            string DataString = GetDataFromFullData(Data);
            if (DataString == null) return null;

            return GetLicenceKeys(DataString, Key);
        }

        public SortedList GetKeyList()
        {
            return GetKeyList(new Common.CommonObjects.DB_CP(true));
        }

        /// <summary>
        /// Takes the "licence" column of the first row returned by etuser.Licence_Get and keeps the
        /// parsed list in the public SL field.
        /// </summary>
        public SortedList GetKeyList(Common.CommonObjects.DB_CP DBCP)
        {
            Common.ETSQLClass MyETSQL = new Common.ETSQLClass();

            System.Data.DataView MyDV = MyETSQL.GetDV(DBCP, "exec etuser.Licence_Get", Common.ProcType.OutputTable);
            if ((MyDV == null) || (MyDV.Count == 0)) return null;

            SL = GetKeyList(MyDV[0]["licence"].ToString());
            return SL;
        }

        /// <summary>
        /// Each character uses 8 hex digits: the first 4 hold the character plus a key byte, and
        /// the last 4 are filler that is skipped.
        /// </summary>
        private SortedList GetLicenceKeys(string LicenceData, Common.ByteArr Key)
        {
            const byte InitExpo = 3;
            const byte PowBase = 2;

            byte Expo = InitExpo;
            int Exponent = Convert.ToInt32(Math.Pow(PowBase, Expo));
            sToString = string.Empty;

            try
            {
                // A decode error, such as fewer than 4 digits left, ends the loop and keeps the
                // text decoded so far.
                for (int i = 0; i < LicenceData.Length; i = i + 8)
                {
                    string CryptedData = LicenceData.Substring(i, 4);
                    int Data = Convert.ToInt32(CryptedData, 16) - Key[Exponent];
                    sToString += Microsoft.VisualBasic.Strings.ChrW(Data);

                    Exponent += 1;
                    // Each exponent serves one character, so key indices cycle 8, 32, 4, 16, 2, 1,
                    // 64 and then repeat from 8, all inside the 129-byte key.
                    if (Exponent > Math.Pow(PowBase, Expo))
                    {
                        Expo = ChangeExpo(Expo);
                        Exponent = Convert.ToInt32(Math.Pow(PowBase, Expo));
                    }
                }
            }
            catch { }

            SortedList LicenceKeys = new SortedList();

            // Empty lines, including the one after a trailing newline, are skipped.
            string[] TempArr = sToString.Split(Line_Key_Separator);
            for (int i = 0; i < TempArr.Length; i++)
            {
                if (TempArr[i].Length > 0)
                {
                    string[] Line = TempArr[i].Split(Key_Separator);
                    // A line without '=' makes Line[1] throw, and a name seen twice makes
                    // SortedList.Add throw; neither is caught here.
                    LicenceKeys.Add(Line[0], Line[1]);
                }
            }
            return LicenceKeys;
        }

        /// <summary>
        /// Shows the last decoded text with ';' in place of each newline, or an empty string if
        /// nothing was decoded yet.
        /// </summary>
        public override string ToString()
        {
            return sToString.Replace(Line_Key_Separator, ';');
        }

        /// <summary>
        /// Created lazily on first read; the static IsLicenced and GetKeyValue overloads build
        /// fresh instances instead.
        /// </summary>
        public static VelraRenVB Instance
        {
            get
            {
                if (_instance == null) _instance = new VelraRenVB();
                return _instance;
            }
        }

        private static VelraRenVB _instance = null;
        public SortedList SL;

        public static bool IsLicenced(string Key, Common.CommonObjects.DB_CP DBCP)
        {
            string KeyValue = GetKeyValue(Key, DBCP);
            // Only a value equal to "true", ignoring case, grants the licence; a missing name or
            // any other value gives false.
            if ((KeyValue == null) || ((KeyValue.ToLower().Equals("true")) == false)) return false; 
            return true;
        }

        public static bool IsLicenced(string Key, SortedList SL)
        {
            string KeyValue = GetKeyValue(Key, SL);
            if ((KeyValue == null) || ((KeyValue.ToLower().Equals("true")) == false)) return false; 
            return true;
        }

        public static bool IsLicenced(string Key)
        {
            return IsLicenced(Key, (Common.CommonObjects.DB_CP)null);
        }

        /// <summary>
        /// Each call reads and decodes the licence again; a null DBCP falls back to the
        /// parameterless GetKeyList.
        /// </summary>
        public static string GetKeyValue(string Key, Common.CommonObjects.DB_CP DBCP)
        {
            SortedList SL;
            if (DBCP == null)
            {
                SL = new VelraRenVB().GetKeyList();
            }
            else
            {
                SL = new VelraRenVB().GetKeyList(DBCP);
            }
            return GetKeyValue(Key, SL);
        }

        public static string GetKeyValue(string Key, SortedList SL)
        {
            // A missing list, a missing name or a null value all give null.
            if ((SL == null) || (SL.IndexOfKey(Key) == -1)) return null;
            if (SL[Key] == null) return null;
            return SL[Key].ToString();
        }

        public static string GetKeyValue(string Key)
        {
            return GetKeyValue(Key, (Common.CommonObjects.DB_CP)null);
        }


        /// <summary>
        /// Entries are written as name=value lines in the list's sorted key order.
        /// </summary>
        public static string CryptData(SortedList SL)
        {
            return CryptData(ConvertSortedListToString(SL));
        }

        public static string CryptData(string Data)
        {
            byte[] RandomBytes = new byte[KeyLength];
            using (System.Security.Cryptography.RNGCryptoServiceProvider Rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                Rng.GetBytes(RandomBytes);
            }

            Common.ByteArr Key = new Common.ByteArr(KeyLength);
            for (int i = 0; i < KeyLength; i++)
            {
                // Taking the value modulo 0xFF keeps each key byte in 0–254.
                Key[i] = (byte)(RandomBytes[i] % 0xFF);
            }

            string CryptedDataHEX = CryptInputToHex(Data, Key);

            // The first two characters of the key's Hex text are dropped, and the remaining key
            // digits are followed by the data digits.
            string Temp1 = Key.Hex.Substring(2) + CryptedDataHEX;

            // The checksum covers both key and data digits, matching what ChceckCRC sums on
            // reading.
            string FullData = GetCrcFromData(Temp1) + Temp1;

            return FullData;
        }

        private static string CryptInputToHex(string Data, Common.ByteArr Key)
        {
            Random Ran = new Random((int)DateTime.Now.Ticks);

            byte Expo = InitExpo;
            int Exponent = Convert.ToInt32(Math.Pow(PowBase, Expo));

            string CryptedDataHEX = string.Empty;
            for (int i = 0; i < Data.Length; i++)
            {
                string Char = Data[i].ToString();
                // For example, 'A' (65) with Key[8] = 0x10 gives 81, which is hex "51" padded to
                // "0051".
                string HData = Microsoft.VisualBasic.Conversion.Hex(Microsoft.VisualBasic.Strings.AscW(Char)
                                                        + Key[Exponent]);
                CryptedDataHEX += AddCharsZeroToBegin(HData, 4);
                Exponent += 1;
                if (Exponent > Math.Pow(PowBase, Expo))
                {
                    Expo = ChangeExpo(Expo);
                    Exponent = Convert.ToInt32(Math.Pow(PowBase, Expo));
                }

                // Ran.Next(1000) is at most 999 (0x3E7), so the filler always fits in 4 hex
                // digits.
                int RandomNumber = Ran.Next(1000);
                CryptedDataHEX += AddCharsZeroToBegin(Microsoft.VisualBasic.Conversion.Hex(RandomNumber), 4);
            }
            return CryptedDataHEX;
        }

        /// <summary>
        /// Left-pads with '0' up to count characters; longer strings come back unchanged.
        /// </summary>
        private static string AddCharsZeroToBegin(string s, byte count)
        {
            while (s.Length < count) s = s.Insert(0, "0");
            return s;
        }

        /// <summary>
        /// Sums each two-digit hex byte and pads the hex total to 8 digits; for example, "0A1F"
        /// gives 10 + 31 = 41, which becomes "00000029".
        /// </summary>
        private static string GetCrcFromData(string Data)
        {
            int i = 0;
            int Crc = 0;
            while (i < Data.Length)
            {
                string HexSubData = Convert.ToString(Data.Substring(i, 2));
                Crc += Convert.ToInt32(HexSubData, 16);
                i = i + 2;
            }
            string HEXDataLength = Microsoft.VisualBasic.Conversion.Hex(Crc);
            HEXDataLength = AddCharsZeroToBegin(HEXDataLength, CRC_Length);
            return HEXDataLength;
        }

        /// <summary>
        /// Each entry ends with a newline, so the text always ends in one, and the decoder drops
        /// the resulting empty line.
        /// </summary>
        private static string ConvertSortedListToString(SortedList SL)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < SL.Count; i++)
            {
                sb.Append(SL.GetKey(i) + Key_Separator.ToString() + SL[SL.GetKey(i)] + Line_Key_Separator);
            }
            return sb.ToString();
        }

    }//class

}//namespace
