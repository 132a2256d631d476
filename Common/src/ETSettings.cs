/*
 * Holds application settings as a string-to-string dictionary and keeps them in two places.
 * Connection and account data go to a local XML file; every other value goes into a
 * length-prefixed binary blob stored per user and device through database stored procedures. The
 * constructor picks the XML file and either reads it with ReadDb or migrates an older settings
 * file through ETSettingsOld and writes the result with SaveDb. Load then fetches the blob and
 * decodes it with Import; when no blob exists it copies values from ETSettingsOld and stores them
 * with Save, which encodes through Export. Most typed properties read through GetValue with a
 * default and write strings back into the dictionary, so nothing reaches storage until Save runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using static Common.CommonObjects;

namespace Common
{
    /// <summary>
    /// Because this inherits Dictionary, callers can also read and write raw keys directly. Every
    /// value is held as a string, and numbers, flags, points and sizes are converted on each
    /// property access rather than cached.
    /// </summary>
    public class ETSettings : Dictionary<string, string>
    {
        /// <summary>
        /// Pairs an account name with a password. ToString turns the pair into an encrypted string
        /// and the one-argument constructor turns it back. SaveDb writes that string as the Data
        /// attribute of the UserInfo element, and ReadDb reads it from there.
        /// </summary>
        public class CUserInfo
        {
            public string Uid;
            public string Password;

            public CUserInfo(string uid, string pwd)
            {
                Uid = uid;
                Password = pwd;
            }

            /// <summary>
            /// Reverses ToString. It decrypts with Crypt.DecryptData, reads a version byte at
            /// offset 0 and, for version 1, reads two length-prefixed fields. Any other version
            /// byte throws, so data written in an unknown layout stops ReadDb and the constructor
            /// that called it.
            /// </summary>
            public CUserInfo(string value)
            {
                byte[] ba = Crypt.DecryptData(value);

                // read data
                byte ver = ba[0];

                // idx is the read cursor. It starts just after the version byte and moves past
                // each 4-byte length and each string body in turn.
                int idx = 1;
                int len;

                switch (ver)
                {
                case 1:
                    // var userinfo
                    len = BitConverter.ToInt32(ba, idx);
                    idx += 4;
                    // Lengths come from BitConverter, so they use the machine's byte order,
                    // matching the BitConverter.GetBytes calls in ToString. Text is decoded with
                    // code page 1250, the same code page ToString encodes with.
                    Uid = Encoding.GetEncoding(1250).GetString(ba, idx, len);
                    idx += len;

                    len = BitConverter.ToInt32(ba, idx);
                    idx += 4;
                    Password = Encoding.GetEncoding(1250).GetString(ba, idx, len);
                    idx += len;
                    break;
                default:
                    string str = Path.GetFileName(Application.ExecutablePath);
                    System.Diagnostics.FileVersionInfo fi = System.Diagnostics.FileVersionInfo.GetVersionInfo(str);
                    // The message carries the unknown version byte and the running executable's
                    // major.minor file version. For example, version 2 read by a 3.1 build gives
                    // "Bad service version - 2 - 3.1".
                    throw new System.Exception(string.Format("Bad service version - {0} - {1}.{2}", ver, fi.FileMajorPart, fi.FileMinorPart));
                }
            }

            /// <summary>
            /// Builds the layout the string constructor expects: version byte 1, then for Uid and
            /// for Password a 4-byte character count from BitConverter followed by the code page
            /// 1250 bytes. For Uid "ab" and Password "x" the buffer is 1 + 4 + 2 + 4 + 1 = 12 bytes
            /// before Crypt.EncryptData turns it into the returned string. Both fields must be
            /// non-null because their Length is read.
            /// </summary>
            public override string ToString()
            {
                // write data
                List<byte> l = new List<byte>();
                // The first byte is the format version that the decoding constructor switches on.
                // Any change to this layout needs a new number here and a matching case there, or
                // saved data stops loading.
                l.Add(1);

                l.AddRange(BitConverter.GetBytes(Uid.Length));
                l.AddRange(Encoding.GetEncoding(1250).GetBytes(Uid));

                l.AddRange(BitConverter.GetBytes(Password.Length));
                l.AddRange(Encoding.GetEncoding(1250).GetBytes(Password));

                return Crypt.EncryptData(l.ToArray());
            }
        }

        /// <summary>
        /// Carries a single Data string stored in the UpdateInfo element of the XML settings file.
        /// It starts from a built-in default and keeps that default unless the element supplies a
        /// Data attribute.
        /// </summary>
        public class CUpdateInfo
        {
            public string Data;

            public CUpdateInfo()
            {
                Data = "http://updates.example/UpdateInfo.ashx?flag=16";
            }

            /// <summary>
            /// Chains to the parameterless constructor first, so Data keeps its default when the
            /// attribute is absent. It walks the reader's attributes in place, ignoring unknown
            /// names, and leaves the reader positioned on an attribute, from which ReadDb's loop
            /// continues.
            /// </summary>
            public CUpdateInfo(XmlTextReader rd)
                : this()
            {
                // load values from attributes
                while (rd.MoveToNextAttribute())
                {
                    switch (rd.Name)
                    {
                    case "Data":
                        Data = rd.Value;
                        break;
                    }
                }
            }

            /// <summary>
            /// Writes one UpdateInfo element preceded by a newline and two spaces, matching the
            /// indentation SaveDb gives its other child elements.
            /// </summary>
            public void Save(XmlWriter wr)
            {
                wr.WriteWhitespace("\r\n  ");
                wr.WriteStartElement("UpdateInfo");
                wr.WriteAttributeString("Data", Data);
                wr.WriteEndElement();
            }
        }

        public enum SETTINGS_STORAGE
        {
            Global = 0,
            Computer = 1,
            User = 2
        }

        /// <summary>
        /// Not set by the constructor itself, so it stays Global (0) unless ReadDb finds a
        /// SettingsStorage attribute in the XML file.
        /// </summary>
        public SETTINGS_STORAGE SettingsStorage;

        /// <summary>
        /// Connection parameters used by Load and Save and written to the SQL element by SaveDb. It
        /// is assigned by ReadDb or by the migration branch of the constructor, and stays null when
        /// the constructor is told not to load database settings.
        /// </summary>
        public CommonObjects.DB_CP DBCP
        {
            get { return m_DBCP; }
            set { m_DBCP = value; }
        }

        /// <summary>
        /// Kept outside the dictionary, so it is not in the database blob. It lives in the XML file
        /// as the Name attribute of SmartCardReader, and SaveDb writes that element only when the
        /// value is non-null.
        /// </summary>
        public string Jalveren_SmartCardReader
        {
            get { return m_Jalveren_SmartCardReader; }
            set { m_Jalveren_SmartCardReader = value; }
        }

        /// <summary>
        /// Full path of the XML file that ReadDb reads and SaveDb rewrites. It is fixed in the
        /// constructor.
        /// </summary>
        private string m_sFilename;
        /// <summary>
        /// Used only in the constructor, to decide whether an older settings file should be
        /// migrated.
        /// </summary>
        private string m_sFilenameOld;
        private CommonObjects.DB_CP m_DBCP;
        private string m_Jalveren_SmartCardReader;

        /// <summary>
        /// Set to MG_SERVICES.NA and a fresh CMG on every constructor path. This class does not
        /// persist either of them.
        /// </summary>
        public MG_SERVICES MgServices;
        public CMG MG;
        /// <summary>
        /// Both stay null unless ReadDb finds the matching XML element. SaveDb skips each one while
        /// it is null, so a null here removes the element from the file on the next save.
        /// </summary>
        public CUserInfo UserInfo;
        public CUpdateInfo UpdateInfo;

        /// <summary>
        /// When non-null, this wins over both the registry value and the stored value in
        /// Global_ReportFolder. It is never written to either store.
        /// </summary>
        public String MainReportFolder;

        /// <summary>
        /// When set, Save rebuilds the WindSet string from each item's Export output before
        /// encoding. When null, the stored WindSet string is saved as it was read.
        /// </summary>
        public List<IWindSet> oWindSet;

        /// <summary>
        /// The parameterless and shorter constructors chain down to the four-argument one,
        /// supplying true, the default XML file name and a null dbhost.
        /// </summary>
        public ETSettings()
            : this(true)
        {
        }

        public ETSettings(bool boLoadDbSettings)
            : this(boLoadDbSettings, "EchoTrackDB.xml")
        {
        }

        public ETSettings(bool boLoadDbSettings, string sNameSettings)
            : this(boLoadDbSettings, sNameSettings, null)
        {
        }

        /// <summary>
        /// Resolves the XML settings path and loads the connection data, but leaves the dictionary
        /// empty; Load fills it. With boLoadDbSettings true, the file sits in the application base
        /// directory under sNameSettings. Otherwise the path is the executable's path with its
        /// extension changed to .xml, and nothing is read.
        /// </summary>
        public ETSettings(bool boLoadDbSettings, string sNameSettings, string dbhost)
        {
            m_DBCP = null;
            UserInfo = null;
            UpdateInfo = null;
            if (boLoadDbSettings)
            {
                m_sFilename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, sNameSettings);
                m_sFilenameOld = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"EchoTrack.xml");

                // Migration runs only when the new file is missing and the old one exists. In
                // every other case ReadDb runs, even when neither file exists, and then falls back
                // to its built-in connection defaults.
                if (!File.Exists(m_sFilename) && File.Exists(m_sFilenameOld))
                {
                    // convert old settings -> new settings
                    ETSettingsOld oldsettings = new ETSettingsOld();
                    m_DBCP = new DB_CP();
                    // The type is compared in lower case, so "Oracle" or "ORACLE" selects Oracle,
                    // and any other text, including an empty string, becomes SQLServer.
                    m_DBCP.DB_Type = (oldsettings.DBConnection_DatabaseType.ToLower() == "oracle") ? DatabaseType.Oracle : DatabaseType.SQLServer;
                    m_DBCP.DB_Host = oldsettings.DBConnection_SQLServer;
                    m_DBCP.DB_DBName = oldsettings.DBConnection_Database;
                    m_DBCP.DB_UserName = oldsettings.DBConnection_UID;
                    m_DBCP.DB_UserPassword = oldsettings.DBConnection_Password;
                    // The language copied here reaches Global_Language once SaveDb finishes.
                    // SaveDb also creates the new file, so the next start takes the ReadDb path
                    // instead of migrating again.
                    m_DBCP.Lang = oldsettings.Global_Language;

                    // save settings
                    SaveDb();
                }
                else
                {
                    // dbhost only matters when the XML file yields no host; a host read from the
                    // file always wins.
                    ReadDb(dbhost);
                }
            }
            else
            {
                // In this mode m_DBCP stays null, and Load and Save both read DBCP, so it has to
                // be assigned before either is called.
                m_sFilename = Path.ChangeExtension(Application.ExecutablePath, ".xml");
            }

            MgServices = MG_SERVICES.NA;
            MG = new CMG();

            // The expense window objects start unset and are created lazily by their getters from
            // the stored strings.
            m_WExpenses = m_WPreExpenses = null;
        }

        #region Common get value
        /// <summary>
        /// Returns the stored string when the key exists, whatever that string is, and def only
        /// when the key is absent. Every property with a default relies on this, so removing a key
        /// restores its default.
        /// </summary>
        private string GetValue(string key, string def)
        {
            if (!this.ContainsKey(key))
                return def;
            return base[key];
        }
        #endregion Common get value

        #region ETSettings load/save
        public void Load()
        {
            // Every step runs inside this try, so a failure in the query, the decoding, the
            // migration or Save ends Load silently. The dictionary is left as far as it got; an
            // Import that throws midway keeps the entries added before the failure.
            try
            {
                string sql = string.Format(
                    "execute ETuser.AppSettings_Get @settings_storage = {0}, @id_user = {1}, @device = N'{2}\\{3}'", (int)SettingsStorage, DBCP.UserID,
                    Environment.MachineName.Replace("'", "''"), Environment.UserName.Replace("'", "''"));

                ETSQLClass oETSQLClass = new ETSQLClass();
                byte[] xml = oETSQLClass.GetScalar(
                    m_DBCP, sql,
                    ProcType.OutputTable).ToByteArray();

                if (xml == null || xml.Length == 0)
                {
                    // compatibility - old settings.xml new settings.db
                    ETSettingsOld oldsettings = new ETSettingsOld();

                    // Each assignment goes through a property setter, so typed values such as
                    // ints, points and flags are turned into their stored string form before Save
                    // encodes them.
                    Global_Language = oldsettings.Global_Language;
                    Global_ReportFolder = oldsettings.Global_ReportFolder;
                    Global_LogFolder = oldsettings.Global_LogFolder;
                    Global_ExportD3KFolder = oldsettings.Global_ExportD3KFolder;
                    Global_Refresh = oldsettings.Global_Refresh;
                    Global_Messages = oldsettings.Global_Messages;

                    Folders_ImportFuel = oldsettings.Folders_ImportFuel;
                    Folders_RecalcSet = oldsettings.Folders_RecalcSet;

                    // Assigning WExpenses and WPreExpenses sets the cached objects. When those
                    // objects are non-null, Save serializes them over Expenses_WMain and
                    // Expenses_WPre, which replaces the two string assignments made just below.
                    WExpenses = oldsettings.WExpenses;
                    WPreExpenses = oldsettings.WPreExpenses;

                    Expenses_WMain = oldsettings.Expenses_WMain;
                    Expenses_WPre = oldsettings.Expenses_WPre;

                    Expenses_DateFrom = oldsettings.Expenses_DateFrom;
                    Expenses_DateTo = oldsettings.Expenses_DateTo;
                    // WindSet is copied as plain text; if oWindSet is already set at this point,
                    // Save replaces this text with the exported list.
                    WindSet = oldsettings.WindSet;

                    Sped_WindowPosition = oldsettings.Sped_WindowPosition;
                    Sped_WindowSize = oldsettings.Sped_WindowSize;
                    Sped_WindowState = oldsettings.Sped_WindowState;
                    Sped_WindowLayoutName = oldsettings.Sped_WindowLayoutName;
                    Sped_WindowLayoutSplitters = oldsettings.Sped_WindowLayoutSplitters;
                    Sped_StatusBar = oldsettings.Sped_StatusBar;
                    Sped_Refresh = oldsettings.Sped_Refresh;
                    Sped_RefreshChanges = oldsettings.Sped_RefreshChanges;

                    Sped_ExtendedOrder = oldsettings.Sped_ExtendedOrder;
                    Sped_PostponeOrder = oldsettings.Sped_PostponeOrder;
                    Sped_PostponeSMS = oldsettings.Sped_PostponeSMS;
                    Sped_OrderAutomatic = oldsettings.Sped_OrderAutomatic;
                    Sped_OrderTemporaryRoute = oldsettings.Sped_OrderTemporaryRoute;
                    Sped_AlertRefusedOrder = oldsettings.Sped_AlertRefusedOrder;
                    Sped_SMSDeliver = oldsettings.Sped_SMSDeliver;
                    Sped_AlertTerminalConnect = oldsettings.Sped_AlertTerminalConnect;

                    UCCars_Main = oldsettings.UCCars_Main;
                    UCCars_Columns = oldsettings.UCCars_Columns;
                    UCCars_Window = oldsettings.UCCars_Window;
                    UCCars_Filter = oldsettings.UCCars_Filter;
                    UCCars_TerminalWorksSortOrder = oldsettings.UCCars_TerminalWorksSortOrder;
                    UCCars_TerminalWorksSortColumn = oldsettings.UCCars_TerminalWorksSortColumn;
                    
                    UCOrders_Main = oldsettings.UCOrders_Main;
                    UCOrders_ColumnsActive = oldsettings.UCOrders_ColumnsActive;
                    UCOrders_ColumnsOut = oldsettings.UCOrders_ColumnsOut;
                    UCOrders_ColumnsIn = oldsettings.UCOrders_ColumnsIn;
                    UCOrders_ColumnsArchive = oldsettings.UCOrders_ColumnsArchive;
                    UCOrders_ColumnsWork = oldsettings.UCOrders_ColumnsWork;
                    UCOrders_ColumnsWorkOrderIn = oldsettings.UCOrders_ColumnsWorkOrderIn;
                    UCOrders_Window = oldsettings.UCOrders_Window;
                    UCOrders_Filter = oldsettings.UCOrders_Filter;

                    UCDrivers_Main = oldsettings.UCDrivers_Main;
                    UCDrivers_ColumnsAll = oldsettings.UCDrivers_ColumnsAll;
                    UCDrivers_ColumnsCar = oldsettings.UCDrivers_ColumnsCar;
                    UCDrivers_ColumnsOut = oldsettings.UCDrivers_ColumnsOut;
                    UCDrivers_Window = oldsettings.UCDrivers_Window;

                    OB_Window = oldsettings.OB_Window;
                    OB_Columns = oldsettings.OB_Columns;
                    OB_FilterStatus = oldsettings.OB_FilterStatus;
                    OB_UserFilter = oldsettings.OB_UserFilter;
                    OB_ColoredSMS = oldsettings.OB_ColoredSMS;
                    OB_GroupFailedEvents = oldsettings.OB_GroupFailedEvents;
                    OB_RowCount = oldsettings.OB_RowCount;
                    OB_SelectedCars = oldsettings.OB_SelectedCars;
                    OB_SelectedUsers = oldsettings.OB_SelectedUsers;
                    OB_PeriodFrom = oldsettings.OB_PeriodFrom;
                    OB_PeriodTo = oldsettings.OB_PeriodTo;

                    UCZpvnd_Main = oldsettings.UCZpvnd_Main;
                    UCZpvnd_Columns = oldsettings.UCZpvnd_Columns;
                    UCZpvnd_ColumnsZpvndDetails = oldsettings.UCZpvnd_ColumnsZpvndDetails;
                    UCZpvnd_ColumnsZpvndDrivers = oldsettings.UCZpvnd_ColumnsZpvndDrivers;
                    UCZpvnd_ColumnsZpvndFuelling = oldsettings.UCZpvnd_ColumnsZpvndFuelling;
                    UCZpvnd_ColumnsZpvndAutoWorks = oldsettings.UCZpvnd_ColumnsZpvndAutoWorks;
                    UCZpvnd_Window = oldsettings.UCZpvnd_Window;
                    UCZpvnd_WindowZpvnd = oldsettings.UCZpvnd_WindowZpvnd;

                    UCInvoice_Main = oldsettings.UCInvoice_Main;
                    UCInvoice_Columns = oldsettings.UCInvoice_Columns;
                    UCInvoice_Window = oldsettings.UCInvoice_Window;
                    Invoice_ExportDirectory = oldsettings.Invoice_ExportDirectory;

                    UCCarSummary_Main = oldsettings.UCCarSummary_Main;
                    UCCarSummary_Window = oldsettings.UCCarSummary_Window;

                    UCCarSummary_ColumnsCar = oldsettings.UCCarSummary_ColumnsCar;
                    UCCarSummary_ColumnsOB = oldsettings.UCCarSummary_ColumnsOB;
                    UCCarSummary_ColumnsOrder = oldsettings.UCCarSummary_ColumnsOrder;
                    UCCarSummary_ColumnsIti = oldsettings.UCCarSummary_ColumnsIti;
                    UCCarSummary_ColumnsTerm = oldsettings.UCCarSummary_ColumnsTerm;
                    UCCarSummary_ColumnsZpvnd = oldsettings.UCCarSummary_ColumnsZpvnd;

                    Route_CellHeight = oldsettings.Route_CellHeight;
                    Route_DayPeriod = oldsettings.Route_DayPeriod;
                    Route_WindowPosition = oldsettings.Route_WindowPosition;
                    Route_WindowSize = oldsettings.Route_WindowSize;
                    Route_WindowState = oldsettings.Route_WindowState;
                    Route_Columns = oldsettings.Route_Columns;
                    
                    MapRoute_Window = oldsettings.MapRoute_Window;
                    MapRoute_Settings = oldsettings.MapRoute_Settings;
                    MapRoute_Main = oldsettings.MapRoute_Main;

                    Map_MGURL = oldsettings.Map_MGURL;
                    Map_MGLocate = oldsettings.Map_MGLocate;
                    Map_MGRoute = oldsettings.Map_MGRoute;
                    Map_MGQuality = oldsettings.Map_MGQuality;
                    Map_MGDefault = oldsettings.Map_MGDefault;
                    Map_MGEnable = oldsettings.Map_MGEnable;

                    MapAll_ColumnsOverview = oldsettings.MapAll_ColumnsOverview;
                    MapAll_ColumnsHistory = oldsettings.MapAll_ColumnsHistory;
                    MapAll_ColumnsMappoints = oldsettings.MapAll_ColumnsMappoints; 
                    MapAll_ColumnsRoute = oldsettings.MapAll_ColumnsRoute;
                    MapAll_HistoryAnalogs = oldsettings.MapAll_HistoryAnalogs;
                    MapAll_HistoryPointsView = oldsettings.MapAll_HistoryPointsView;                  
                    MapAll_Window = oldsettings.MapAll_Window;
                    MapAll_Flag = oldsettings.MapAll_Flag;

                    MapOnePoint_WindowPosition = oldsettings.MapOnePoint_WindowPosition;
                    MapOnePoint_WindowSize = oldsettings.MapOnePoint_WindowSize;
                    MapOnePoint_WindowState = oldsettings.MapOnePoint_WindowState;

                    Zpvnd_HighligtLoadUnloadTime = oldsettings.Zpvnd_HighligtLoadUnloadTime;
                    Zpvnd_HighligtLoadUnloadChecked = oldsettings.Zpvnd_HighligtLoadUnloadChecked;
                    Zpvnd_CloseExportChecked = oldsettings.Zpvnd_CloseExportChecked;

                    Reports_CountriesCross = oldsettings.Reports_CountriesCross;
                    Reports_LongStopsValues = oldsettings.Reports_LongStopsValues;
                    Reports_LongStopsLimits = oldsettings.Reports_LongStopsLimits;
                    Reports_SmartRunsLimits = oldsettings.Reports_SmartRunsLimits;
                    Reports_MultipleSheetsOnlyMessage = oldsettings.Reports_MultipleSheetsOnlyMessage;

                    // Storing the migrated values means the next Load finds a blob and takes the
                    // Import branch instead.
                    Save();
                }
                else
                {
                    Import(xml);
                }

                // Runs after both branches, so the language from the connection parameters
                // overrides whatever the blob or the old settings held.
                Global_Language = m_DBCP.Lang;
            }
            catch (Exception)
            {
                // nevadi, sql = "package not found"
            }
        }

        /// <summary>
        /// Decodes the layout Export writes. It reads a 3-byte header, a 4-byte entry count, then
        /// for each entry a 4-byte key length, the key bytes, a 4-byte value length and the value
        /// bytes, all text in code page 1250. Lengths are read in the machine's byte order,
        /// matching Export.
        /// </summary>
        private void Import(byte[] ba)
        {
            int l, valuelen, idx = 0;

            string str = Encoding.ASCII.GetString(ba, idx, 3);
            idx += 3;

            // For a blob holding only Global_Refresh = "30", the count is 1 and the whole blob is
            // 3 + 4 + 4 + 14 + 4 + 2 = 31 bytes.
            int valuecount = BitConverter.ToInt32(ba, idx);
            idx += 4;

            // Clearing first makes the blob the complete state: any key absent from it falls back
            // to its property default. Because entries are added with Add, a key that occurs twice
            // in the blob throws ArgumentException, which Load's catch swallows.
            this.Clear();

            for (int i = 0; i < valuecount; i++ )
            {
                // key
                l = BitConverter.ToInt32(ba, idx);
                idx += 4;

                string key = Encoding.GetEncoding(1250).GetString(ba, idx, l);
                idx += l;

                // value
                valuelen = BitConverter.ToInt32(ba, idx);
                idx += 4;

                string value = Encoding.GetEncoding(1250).GetString(ba, idx, valuelen);
                idx += valuelen;

                // add value to dictionary
                Add(key, value);
            }
        }

        public void Save()
        {
            #region Update windSet, expenses and window positions
            if (oWindSet != null)
            {
                string sSet = string.Empty;
                // Each item's Export gets a four-space indent and the pieces are joined in list
                // order. The result is wrapped with a leading newline and a closing line, so two
                // items give "\r\n" + item1 + item2 + "    EndList\r\n  ".
                foreach (IWindSet cf1 in oWindSet)
                    sSet += cf1.Export("    ");
                WindSet = "\r\n" + sSet + "    EndList\r\n  ";
            }

            // The cached windows are written back only once a getter or setter has created them;
            // otherwise the stored strings are saved as they were read.
            if (m_WExpenses != null)
                Expenses_WMain = m_WExpenses.ToString();
            if (m_WPreExpenses != null)
                Expenses_WPre = m_WPreExpenses.ToString();
            #endregion

            // data to save
            byte[] data = Export();

            // save data
            ETSQLClass m_clSQL = new ETSQLClass();
            // The values go in as typed command parameters, so the device name needs none of the
            // quote doubling that Load applies to its query text.
            ETDbCommand cmdSet = m_clSQL.Open(DBCP);
            cmdSet.CommandType = CommandType.StoredProcedure;
            cmdSet.CommandText = "ETUser.AppSettings_Save";
            m_clSQL.AddParameter(DBCP, cmdSet, "@id_user", SqlDbType.Int, DBCP.UserID);
            m_clSQL.AddParameter(DBCP, cmdSet, "@device", SqlDbType.NVarChar, Environment.MachineName + "\\" + Environment.UserName);
            m_clSQL.AddParameter(DBCP, cmdSet, "@data", SqlDbType.Image, data);
            m_clSQL.Exec(DBCP, cmdSet, ProcType.None);
            // The command is closed after Exec returns. An exception from Open, AddParameter or
            // Exec is not caught here and reaches the caller of Save.
            cmdSet.Close();
        }

        /// <summary>
        /// Serializes every pair with 4-byte length prefixes from BitConverter. Each prefix is the
        /// string's character count, which equals its byte count because code page 1250 encodes one
        /// byte per character; that is what lets Import step over each string. Every value must be
        /// non-null because its Length is read.
        /// </summary>
        private byte[] Export()
        {
            // The header is the ASCII text "GS" followed by the byte 1, three bytes in all, which
            // Import steps over before reading the count.
            List<byte> l = new List<byte>();

            // ver
            l.AddRange(Encoding.ASCII.GetBytes("GS\x1"));

            // count of values
            l.AddRange(BitConverter.GetBytes(this.Count));

            // values -> bytes
            foreach(KeyValuePair<string, string> kvp in this)
            {
                // key
                l.AddRange(BitConverter.GetBytes(kvp.Key.Length));
                l.AddRange(Encoding.GetEncoding(1250).GetBytes(kvp.Key));

                // value
                l.AddRange(BitConverter.GetBytes(kvp.Value.Length));
                l.AddRange(Encoding.GetEncoding(1250).GetBytes(kvp.Value));
            }

            return l.ToArray();
        }
        #endregion ETSettings save

        #region ETSettings load/save to XML
        /// <summary>
        /// Starts from DB_CP(true) and reads every element of the XML file. The SQL element is
        /// handed to m_DBCP.LoadFromXML, and Common, UserInfo, SmartCardReader and UpdateInfo fill
        /// the matching members from their attributes. Unknown elements and attributes are ignored,
        /// and a missing file leaves all defaults in place.
        /// </summary>
        private void ReadDb(string dbhost)
        {
            m_DBCP = new DB_CP(true);
            // defaults

            if (File.Exists(m_sFilename))
            {
                XmlTextReader xrd = new XmlTextReader(m_sFilename);
                while (xrd.Read())
                {
                    switch (xrd.NodeType)
                    {
                    case XmlNodeType.Element:
                        switch (xrd.Name)
                        {
                        case "SQL":
                            m_DBCP.LoadFromXML(xrd, true);
                            break;
                        case "Common":
                            while (xrd.MoveToNextAttribute())
                            {
                                switch (xrd.Name)
                                {
                                case "SettingsStorage":
                                    // int.Parse throws on non-numeric text and ends ReadDb and the
                                    // constructor. The cast accepts any integer, including values
                                    // outside the three enum members.
                                    SettingsStorage = (SETTINGS_STORAGE)int.Parse(xrd.Value);
                                    break;
                                }
                            }
                            break;
                        case "UserInfo":
                            while (xrd.MoveToNextAttribute())
                            {
                                switch (xrd.Name)
                                {
                                case "Data":
                                    // A decryption failure or an unknown version byte in CUserInfo
                                    // throws out of ReadDb and therefore out of the constructor.
                                    UserInfo = new CUserInfo(xrd.Value);
                                    break;
                                }
                            }
                            break;
                        case "SmartCardReader":
                            while (xrd.MoveToNextAttribute())
                            {
                                switch (xrd.Name)
                                {
                                case "Name":
                                    Jalveren_SmartCardReader = xrd.Value;
                                    break;
                                }
                            }
                            break;
                        case "UpdateInfo":
                            UpdateInfo = new CUpdateInfo(xrd);
                            break;
                        }
                        break;
                    }
                }
                xrd.Close();
            }

            // A null host after reading means no host came from the file. The dbhost argument then
            // becomes the host, or "." when dbhost is null, and the database name, account,
            // password and type are set to fixed values. A host read from the file always beats
            // dbhost.
            if (m_DBCP.DB_Host == null)
            {
                if (dbhost != null)
                    m_DBCP.DB_Host = dbhost;
                else
                    m_DBCP.DB_Host = ".";
                m_DBCP.DB_DBName = "EchoTrack_Full";
                m_DBCP.DB_UserName = "ETUser";
                m_DBCP.DB_UserPassword = "DB_PASSWORD";
                m_DBCP.DB_Type = DatabaseType.SQLServer;
            }
        }

        /// <summary>
        /// Rewrites the whole XML file. The Settings root holds the SQL element written by
        /// m_DBCP.SaveToXML, Common with the numeric SettingsStorage, and UserInfo, UpdateInfo and
        /// SmartCardReader only when each is set. Whitespace is written by hand to give two-space
        /// indented lines, and the file is encoded in code page 1250. Any exception is shown to the
        /// user with Localizer.ShowExceptionS instead of propagating.
        /// </summary>
        public void SaveDb()
        {
            try
            {
                XmlTextWriter xwr = new XmlTextWriter(m_sFilename, Encoding.GetEncoding(1250));

                xwr.WriteStartDocument();
                xwr.WriteWhitespace("\r\n");
                xwr.WriteStartElement("Settings");

                xwr.WriteWhitespace("\r\n  ");
                m_DBCP.SaveToXML(xwr, true);

                xwr.WriteWhitespace("\r\n  ");
                xwr.WriteStartElement("Common");
                xwr.WriteAttributeString("SettingsStorage", ((int)SettingsStorage).ToString());
                xwr.WriteEndElement();

                if (UserInfo != null)
                {
                    xwr.WriteWhitespace("\r\n  ");
                    xwr.WriteStartElement("UserInfo");
                    xwr.WriteAttributeString("Data", UserInfo.ToString());
                    xwr.WriteEndElement();
                }

                if (UpdateInfo != null)
                    UpdateInfo.Save(xwr);

                if (Jalveren_SmartCardReader != null)               
                {
                    xwr.WriteWhitespace("\r\n  ");
                    xwr.WriteStartElement("SmartCardReader");
                    xwr.WriteAttributeString("Name", Jalveren_SmartCardReader);
                    xwr.WriteEndElement();
                }

                xwr.WriteWhitespace("\r\n");
                xwr.WriteEndElement();

                xwr.WriteWhitespace("\r\n");
                xwr.WriteEndDocument();

                xwr.Close();

                // Reached only after the writer is closed without error, so Global_Language takes
                // the connection language only when the file write succeeded.
                Global_Language = m_DBCP.Lang;
            }
            catch (Exception exException)
            {
                Localizer.ShowExceptionS(exException);
            }
        }
        #endregion ETSettings load/save

        #region save
        /// <summary>
        /// Defaults to "CSY" when unset. Load and SaveDb both overwrite it from the connection
        /// parameters' Lang.
        /// </summary>
        public string Global_Language
        {
            get
            {
                return GetValue("Global_Language", "CSY");
            }
            set
            {
                this["Global_Language"] = value;
            }
        }
        /// <summary>
        /// Resolves in order: MainReportFolder, then EtRegistry.Reg_Get_ReportFolder, then the
        /// stored value with "Reports" as default. A backslash is appended to any non-empty result,
        /// so "C:\Rep" becomes "C:\Rep\" while an empty string stays empty. The setter changes only
        /// the stored value, which the first two sources can still override.
        /// </summary>
        public string Global_ReportFolder
        {
            get
            {
                string folder = MainReportFolder;

                if (folder == null)
                    folder = EtRegistry.Reg_Get_ReportFolder();

                if (folder == null)
                    folder = GetValue("Global_ReportFolder", "Reports");

                if (folder.Length > 0 && folder[folder.Length - 1] != '\\')
                    folder += '\\';
                return folder;
            }
            set
            {
                this["Global_ReportFolder"] = value;
            }
        }

        /// <summary>
        /// Follows the same pattern as Global_ReportFolder: the registry-based static folder wins,
        /// then the stored value with "Logs" as default, and a backslash is appended to a non-empty
        /// result.
        /// </summary>
        public string Global_LogFolder
        {
            get
            {
                string folder = Global_LogFolderStatic;

                if (folder == null)
                    folder = GetValue("Global_LogFolder", "Logs");

                if (folder.Length > 0 && folder[folder.Length - 1] != '\\')
                    folder += '\\';

                return folder;
            }
            set
            {
                this["Global_LogFolder"] = value;
            }
        }

        /// <summary>
        /// Reads the Logs and Temp values under Folders through EtRegistry.RegGetValueLM. It
        /// returns Logs when that value is non-null and Temp otherwise, and Temp may itself be
        /// null, which sends Global_LogFolder to its stored value.
        /// </summary>
        public static string Global_LogFolderStatic
        {
            get
            {
                string[] results = EtRegistry.RegGetValueLM(
                    "Folders",
                    new string[] { "Logs", "Temp" });

                return (results[0] == null) ? results[1] : results[0];
            }
        }

        public string Global_ExportD3KFolder
        {
            get
            {
                return GetValue("Global_ExportD3KFolder", string.Empty);
            }
            set
            {
                this["Global_ExportD3KFolder"] = value;
            }
        }

        /// <summary>
        /// Integer settings are stored as decimal text and parsed with int.Parse on every read, so
        /// stored text that is not an integer throws FormatException from the getter. The default
        /// here is 30.
        /// </summary>
        public int Global_Refresh
        {
            get
            {
                return int.Parse(GetValue("Global_Refresh", "30"));
            }
            set
            {
                this["Global_Refresh"] = value.ToString();
            }
        }

        /// <summary>
        /// Flags are stored as "1" or "0"; the getter treats any other stored text as false.
        /// </summary>
        public bool Global_Messages
        {
            get
            {
                return GetValue("Global_Messages", "0") == "1";
            }
            set
            {
                this["Global_Messages"] = (value) ? "1" : "0";
            }
        }

        /// <summary>
        /// Not copied during the ETSettingsOld migration in Load, so after a migration it reads its
        /// default of false.
        /// </summary>
        public bool Global_FullRowSelect
        {
            get
            {
                return GetValue("Global_FullRowSelect", "0") == "1";
            }
            set
            {
                this["Global_FullRowSelect"] = (value) ? "1" : "0";
            }
        }

        /// <summary>
        /// Both import folder settings default to the root of drive C and are returned as stored,
        /// without adding a trailing backslash.
        /// </summary>
        public string Folders_ImportFuel
        {
            get
            {
                return GetValue("Folders_ImportFuel", "C:\\");
            }
            set
            {
                this["Folders_ImportFuel"] = value;
            }
        }

        public string Folders_RecalcSet
        {
            get
            {
                return GetValue("Folders_RecalcSet", "C:\\");
            }
            set
            {
                this["Folders_RecalcSet"] = value;
            }
        }

        /// <summary>
        /// Cached parsed forms of Expenses_WMain and Expenses_WPre. Save writes them back through
        /// CSetWindow.ToString only while they are non-null.
        /// </summary>
        private CSetWindow m_WExpenses, m_WPreExpenses;
        /// <summary>
        /// Parses Expenses_WMain into a CSetWindow on first access and returns that same object
        /// afterwards. Later changes to the Expenses_WMain string are therefore not seen here, and
        /// Save overwrites that string from this object.
        /// </summary>
        public CSetWindow WExpenses
        {
            get
            {
                if (m_WExpenses == null)
                    m_WExpenses = new CSetWindow(Expenses_WMain);
                return m_WExpenses;
            }
            set	// for Oldsettings conversion
            {
                m_WExpenses = value;
            }
        }
        public CSetWindow WPreExpenses
        {
            get
            {
                if (m_WPreExpenses == null)
                    m_WPreExpenses = new CSetWindow(Expenses_WPre);
                return m_WPreExpenses;
            }
            set	// for Oldsettings conversion
            {
                m_WPreExpenses = value;
            }
        }

        /// <summary>
        /// The default "|" is what the CSetWindow constructor receives when nothing has been stored
        /// yet.
        /// </summary>
        public string Expenses_WMain
        {
            get
            {
                return GetValue("Expenses_WMain", "|");
            }
            set
            {
                this["Expenses_WMain"] = value;
            }
        }
        public string Expenses_WPre
        {
            get
            {
                return GetValue("Expenses_WPre", "|");
            }
            set
            {
                this["Expenses_WPre"] = value;
            }
        }

        /// <summary>
        /// The date bounds are stored as 64-bit integers in text form and default to 0; this class
        /// does not interpret them.
        /// </summary>
        public long Expenses_DateFrom
        {
            get
            {
                return long.Parse(GetValue("Expenses_DateFrom", "0"));
            }
            set
            {
                this["Expenses_DateFrom"] = value.ToString();
            }
        }

        public long Expenses_DateTo
        {
            get
            {
                return long.Parse(GetValue("Expenses_DateTo", "0"));
            }
            set
            {
                this["Expenses_DateTo"] = value.ToString();
            }
        }

        /// <summary>
        /// Holds the text that Save builds from oWindSet, and defaults to empty.
        /// </summary>
        public string WindSet
        {
            get
            {
                return GetValue("WindSet", string.Empty);
            }
            set
            {
                this["WindSet"] = value;
            }
        }

        /// <summary>
        /// Points are stored as "X|Y", so Point(10, 20) is saved as "10|20". The getter splits on
        /// '|' and parses both parts: stored text without a '|' throws IndexOutOfRangeException,
        /// and a non-numeric part throws FormatException.
        /// </summary>
        public Point Sped_WindowPosition
        {
            get
            {
                string[] str = GetValue("Sped_WindowPosition", "10|10").Split('|');
                return new Point(int.Parse(str[0]), int.Parse(str[1]));
            }
            set
            {
                this["Sped_WindowPosition"] = String.Format("{0}|{1}", value.X, value.Y);
            }
        }
        /// <summary>
        /// Sizes use the same "Width|Height" form with the same parsing, and default to 700 by 500.
        /// </summary>
        public Size Sped_WindowSize
        {
            get
            {
                string[] str = GetValue("Sped_WindowSize", "700|500").Split('|');
                return new Size(int.Parse(str[0]), int.Parse(str[1]));
            }
            set
            {
                this["Sped_WindowSize"] = string.Format("{0}|{1}", value.Width, value.Height);
            }
        }
        /// <summary>
        /// The state is stored as the enum's integer and defaults to Maximized. A stored Minimized
        /// is read back as Maximized, so this window is never restored minimized.
        /// </summary>
        public FormWindowState Sped_WindowState
        {
            get
            {
                FormWindowState wndState = (FormWindowState)int.Parse(GetValue("Sped_WindowState", ((int)FormWindowState.Maximized).ToString()));
                if (wndState == FormWindowState.Minimized)
                    wndState = FormWindowState.Maximized;
                return wndState;
            }
            set
            {
                this["Sped_WindowState"] = ((int)value).ToString();
            }
        }

        /// <summary>
        /// Layout name and splitter strings are kept verbatim and default to empty.
        /// </summary>
        public string Sped_WindowLayoutName
        {
            get
            {
                return GetValue("Sped_WindowLayoutName", string.Empty);
            }
            set
            {
                this["Sped_WindowLayoutName"] = value;
            }
        }

        public string Sped_WindowLayoutSplitters
        {
            get
            {
                return GetValue("Sped_WindowLayoutSplitters", string.Empty);
            }
            set
            {
                this["Sped_WindowLayoutSplitters"] = value;
            }
        }

        public bool Sped_StatusBar
        {
            get
            {
                return GetValue("Sped_StatusBar", "1") == "1";
            }
            set
            {
                this["Sped_StatusBar"] = (value) ? "1" : "0";
            }
        }

        /// <summary>
        /// Both Sped refresh intervals are parsed on every read, with defaults of 600 and 5.
        /// </summary>
        public int Sped_Refresh
        {
            get
            {
                return int.Parse(GetValue("Sped_Refresh", "600"));
            }
            set
            {
                this["Sped_Refresh"] = value.ToString();
            }
        }

        public int Sped_RefreshChanges
        {
            get
            {
                return int.Parse(GetValue("Sped_RefreshChanges", "5"));
            }
            set
            {
                this["Sped_RefreshChanges"] = value.ToString();
            }
        }

        /// <summary>
        /// The Sped flags differ in their defaults: ExtendedOrder, StatusBar and OrderAutomatic
        /// default to true, and the other Sped flags default to false.
        /// </summary>
        public bool Sped_ExtendedOrder
        {
            get
            {
                return GetValue("Sped_ExtendedOrder", "1") == "1";
            }
            set
            {
                this["Sped_ExtendedOrder"] = (value) ? "1" : "0";
            }
        }

        public bool Sped_PostponeOrder
        {
            get
            {
                return GetValue("Sped_PostponeOrder", "0") == "1";
            }
            set
            {
                this["Sped_PostponeOrder"] = (value) ? "1" : "0";
            }
        }

        public bool Sped_PostponeSMS
        {
            get
            {
                return GetValue("Sped_PostponeSMS", "0") == "1";
            }
            set
            {
                this["Sped_PostponeSMS"] = (value) ? "1" : "0";
            }
        }

        public bool Sped_OrderAutomatic
        {
            get
            {
                return GetValue("Sped_OrderAutomatic", "1") == "1";
            }
            set
            {
                this["Sped_OrderAutomatic"] = (value) ? "1" : "0";
            }
        }

        public bool Sped_OrderTemporaryRoute
        {
            get
            {
                return GetValue("Sped_OrderTemporaryRoute", "0") == "1";
            }
            set
            {
                this["Sped_OrderTemporaryRoute"] = (value) ? "1" : "0";
            }
        }

        public bool Sped_AlertRefusedOrder
        {
            get
            {
                return GetValue("Sped_AlertRefusedOrder", "0") == "1";
            }
            set
            {
                this["Sped_AlertRefusedOrder"] = (value) ? "1" : "0";
            }
        }

        public bool Sped_SMSDeliver
        {
            get
            {
                return GetValue("Sped_SMSDeliver", "0") == "1";
            }
            set
            {
                this["Sped_SMSDeliver"] = (value) ? "1" : "0";
            }
        }
      
        public bool Sped_AlertTerminalConnect
        {
            get
            {
                return GetValue("Sped_AlertTerminalConnect", "0") == "1";
            }
            set
            {
                this["Sped_AlertTerminalConnect"] = (value) ? "1" : "0";
            }
        }
        /// <summary>
        /// The layout, column and filter strings for the cars view are stored verbatim and default
        /// to empty; this class never parses them.
        /// </summary>
        public string UCCars_Main
        {
            get
            {
                return GetValue("UCCars_Main", string.Empty);
            }
            set
            {
                this["UCCars_Main"] = value;
            }
        }
        public string UCCars_Columns
        {
            get
            {
                return GetValue("UCCars_Columns", string.Empty);
            }
            set
            {
                this["UCCars_Columns"] = value;
            }
        }
        public string UCCars_Window
        {
            get
            {
                return GetValue("UCCars_Window", string.Empty);
            }
            set
            {
                this["UCCars_Window"] = value;
            }
        }
        public string UCCars_Filter
        {
            get
            {
                return GetValue("UCCars_Filter", string.Empty);
            }
            set
            {
                this["UCCars_Filter"] = value;
            }
        }
        /// <summary>
        /// Stored as the integer of System.Windows.Forms.SortOrder, with None (0) as the default.
        /// </summary>
        public SortOrder UCCars_TerminalWorksSortOrder
        {
            get
            {
                return (SortOrder)int.Parse(GetValue("UCCars_TerminalWorksSortOrder", ((int)SortOrder.None).ToString()));
            }
            set
            {
                this["UCCars_TerminalWorksSortOrder"] = ((int)value).ToString();
            }
        }
        public string UCCars_TerminalWorksSortColumn
        {
            get
            {
                return GetValue("UCCars_TerminalWorksSortColumn", string.Empty);
            }
            set
            {
                this["UCCars_TerminalWorksSortColumn"] = value;
            }
        }

        /// <summary>
        /// Each orders list keeps its own column string, so changing one does not affect the
        /// others; all default to empty.
        /// </summary>
        public string UCOrders_Main
        {
            get
            {
                return GetValue("UCOrders_Main", string.Empty);
            }
            set
            {
                this["UCOrders_Main"] = value;
            }
        }
        public string UCOrders_ColumnsActive
        {
            get
            {
                return GetValue("UCOrders_ColumnsActive", string.Empty);
            }
            set
            {
                this["UCOrders_ColumnsActive"] = value;
            }
        }
        public string UCOrders_ColumnsOut
        {
            get
            {
                return GetValue("UCOrders_ColumnsOut", string.Empty);
            }
            set
            {
                this["UCOrders_ColumnsOut"] = value;
            }
        }
        public string UCOrders_ColumnsIn
        {
            get
            {
                return GetValue("UCOrders_ColumnsIn", string.Empty);
            }
            set
            {
                this["UCOrders_ColumnsIn"] = value;
            }
        }
        public string UCOrders_ColumnsArchive
        {
            get
            {
                return GetValue("UCOrders_ColumnsArchive", string.Empty);
            }
            set
            {
                this["UCOrders_ColumnsArchive"] = value;
            }
        }
        public string UCOrders_ColumnsWork
        {
            get
            {
                return GetValue("UCOrders_ColumnsWork", string.Empty);
            }
            set
            {
                this["UCOrders_ColumnsWork"] = value;
            }
        }
        public string UCOrders_ColumnsWorkOrderIn
        {
            get
            {
                return GetValue("UCOrders_ColumnsWorkOrderIn", string.Empty);
            }
            set
            {
                this["UCOrders_ColumnsWorkOrderIn"] = value;
            }
        }
        public string UCOrders_Window
        {
            get
            {
                return GetValue("UCOrders_Window", string.Empty);
            }
            set
            {
                this["UCOrders_Window"] = value;
            }
        }
        public string UCOrders_Filter
        {
            get
            {
                return GetValue("UCOrders_Filter", string.Empty);
            }
            set
            {
                this["UCOrders_Filter"] = value;
            }
        }

        /// <summary>
        /// The driver view strings are stored verbatim and default to empty, like the cars and
        /// orders strings.
        /// </summary>
        public string UCDrivers_Main
        {
            get
            {
                return GetValue("UCDrivers_Main", string.Empty);
            }
            set
            {
                this["UCDrivers_Main"] = value;
            }
        }
        public string UCDrivers_ColumnsAll
        {
            get
            {
                return GetValue("UCDrivers_ColumnsAll", string.Empty);
            }
            set
            {
                this["UCDrivers_ColumnsAll"] = value;
            }
        }
        public string UCDrivers_ColumnsCar
        {
            get
            {
                return GetValue("UCDrivers_ColumnsCar", string.Empty);
            }
            set
            {
                this["UCDrivers_ColumnsCar"] = value;
            }
        }
        public string UCDrivers_ColumnsOut
        {
            get
            {
                return GetValue("UCDrivers_ColumnsOut", string.Empty);
            }
            set
            {
                this["UCDrivers_ColumnsOut"] = value;
            }
        }
        public string UCDrivers_Window
        {
            get
            {
                return GetValue("UCDrivers_Window", string.Empty);
            }
            set
            {
                this["UCDrivers_Window"] = value;
            }
        }

        /// <summary>
        /// The OB settings mix verbatim strings, flags, integers and 64-bit bounds, each with its
        /// own default below.
        /// </summary>
        public string OB_Window
        {
            get
            {
                return GetValue("OB_Window", string.Empty);
            }
            set
            {
                this["OB_Window"] = value;
            }
        }
        /// <summary>
        /// The default alternates names and numbers separated by '|' and is returned unchanged when
        /// nothing is stored.
        /// </summary>
        public string OB_Columns
        {
            get
            {
                return GetValue("OB_Columns", "colTime|120|colWorker|130|colCar|100|colDesc|300");
            }
            set
            {
                this["OB_Columns"] = value;
            }
        }
        /// <summary>
        /// Defaults to int.MaxValue, which has every bit except the sign bit set.
        /// </summary>
        public int OB_FilterStatus
        {
            get
            {
                return int.Parse(GetValue("OB_FilterStatus", int.MaxValue.ToString()));
            }
            set
            {
                this["OB_FilterStatus"] = value.ToString();
            }
        }
        public bool OB_UserFilter
        {
            get
            {
                return GetValue("OB_UserFilter", "0") == "1";
            }
            set
            {
                this["OB_UserFilter"] = (value) ? "1" : "0";
            }
        }
        public bool OB_ColoredSMS
        {
            get
            {
                return GetValue("OB_ColoredSMS", "1") == "1";
            }
            set
            {
                this["OB_ColoredSMS"] = (value) ? "1" : "0";
            }
        }
        public bool OB_GroupFailedEvents
        {
            get
            {
                return GetValue("OB_GroupFailedEvents", "1") == "1";
            }
            set
            {
                this["OB_GroupFailedEvents"] = (value) ? "1" : "0";
            }
        }

        /// <summary>
        /// Defaults to 200 and, like the other integers, throws FormatException when the stored
        /// text is not numeric.
        /// </summary>
        public int OB_RowCount
        {
            get
            {
                return int.Parse(GetValue("OB_RowCount", "200"));
            }
            set
            {
                this["OB_RowCount"] = value.ToString();
            }
        }
        public string OB_SelectedCars
        {
            get
            {
                return GetValue("OB_SelectedCars", string.Empty);
            }
            set
            {
                this["OB_SelectedCars"] = value;
            }
        }
        public string OB_SelectedUsers
        {
            get
            {
                return GetValue("OB_SelectedUsers", string.Empty);
            }
            set
            {
                this["OB_SelectedUsers"] = value;
            }
        }
        /// <summary>
        /// Both period bounds default to -1 and are parsed as 64-bit integers on each read.
        /// </summary>
        public long OB_PeriodFrom
        {
            get
            {
                return long.Parse(GetValue("OB_PeriodFrom", "-1"));
            }
            set
            {
                this["OB_PeriodFrom"] = value.ToString();
            }
        }
        public long OB_PeriodTo
        {
            get
            {
                return long.Parse(GetValue("OB_PeriodTo", "-1"));
            }
            set
            {
                this["OB_PeriodTo"] = value.ToString();
            }
        }

        /// <summary>
        /// The Zpvnd view strings are stored verbatim and default to empty.
        /// </summary>
        public string UCZpvnd_Main
        {
            get
            {
                return GetValue("UCZpvnd_Main", string.Empty);
            }
            set
            {
                this["UCZpvnd_Main"] = value;
            }
        }
        public string UCZpvnd_Columns
        {
            get
            {
                return GetValue("UCZpvnd_Columns", string.Empty);
            }
            set
            {
                this["UCZpvnd_Columns"] = value;
            }
        }
        public string UCZpvnd_ColumnsZpvndDetails
        {
            get
            {
                return GetValue("UCZpvnd_ColumnsZpvndDetails", string.Empty);
            }
            set
            {
                this["UCZpvnd_ColumnsZpvndDetails"] = value;
            }
        }
        public string UCZpvnd_ColumnsZpvndDrivers
        {
            get
            {
                return GetValue("UCZpvnd_ColumnsZpvndDrivers", string.Empty);
            }
            set
            {
                this["UCZpvnd_ColumnsZpvndDrivers"] = value;
            }
        }
        public string UCZpvnd_ColumnsZpvndFuelling
        {
            get
            {
                return GetValue("UCZpvnd_ColumnsZpvndFuelling", string.Empty);
            }
            set
            {
                this["UCZpvnd_ColumnsZpvndFuelling"] = value;
            }
        }
        public string UCZpvnd_ColumnsZpvndAutoWorks
        {
            get
            {
                return GetValue("UCZpvnd_ColumnsZpvndAutoWorks", string.Empty);
            }
            set
            {
                this["UCZpvnd_ColumnsZpvndAutoWorks"] = value;
            }
        }
        public string UCZpvnd_Window
        {
            get
            {
                return GetValue("UCZpvnd_Window", string.Empty);
            }
            set
            {
                this["UCZpvnd_Window"] = value;
            }
        }
        public string UCZpvnd_WindowZpvnd
        {
            get
            {
                return GetValue("UCZpvnd_WindowZpvnd", string.Empty);
            }
            set
            {
                this["UCZpvnd_WindowZpvnd"] = value;
            }
        }

        public string UCInvoice_Main
        {
            get
            {
                return GetValue("UCInvoice_Main", string.Empty);
            }
            set
            {
                this["UCInvoice_Main"] = value;
            }
        }
        public string UCInvoice_Columns
        {
            get
            {
                return GetValue("UCInvoice_Columns", string.Empty);
            }
            set
            {
                this["UCInvoice_Columns"] = value;
            }
        }
        public string UCInvoice_Window
        {
            get
            {
                return GetValue("UCInvoice_Window", string.Empty);
            }
            set
            {
                this["UCInvoice_Window"] = value;
            }
        }
        /// <summary>
        /// Defaults to lowercase "c:\". Unlike the report and log folders, no trailing backslash is
        /// enforced on a stored value.
        /// </summary>
        public string Invoice_ExportDirectory
        {
            get
            {
                return GetValue("Invoice_ExportDirectory", "c:\\");
            }
            set
            {
                this["Invoice_ExportDirectory"] = value;
            }
        }

        /// <summary>
        /// The car summary strings are stored verbatim and default to empty.
        /// </summary>
        public string UCCarSummary_Main
        {
            get
            {
                return GetValue("UCCarSummary_Main", string.Empty);
            }
            set
            {
                this["UCCarSummary_Main"] = value;
            }
        }
        public string UCCarSummary_Window
        {
            get
            {
                return GetValue("UCCarSummary_Window", string.Empty);
            }
            set
            {
                this["UCCarSummary_Window"] = value;
            }
        }
        public string UCCarSummary_ColumnsCar
        {
            get
            {
                return GetValue("UCCarSummary_ColumnsCar", string.Empty);
            }
            set
            {
                this["UCCarSummary_ColumnsCar"] = value;
            }
        }
        public string UCCarSummary_ColumnsOB
        {
            get
            {
                return GetValue("UCCarSummary_ColumnsOB", string.Empty);
            }
            set
            {
                this["UCCarSummary_ColumnsOB"] = value;
            }
        }
        public string UCCarSummary_ColumnsOrder
        {
            get
            {
                return GetValue("UCCarSummary_ColumnsOrder", string.Empty);
            }
            set
            {
                this["UCCarSummary_ColumnsOrder"] = value;
            }
        }
        public string UCCarSummary_ColumnsIti
        {
            get
            {
                return GetValue("UCCarSummary_ColumnsIti", string.Empty);
            }
            set
            {
                this["UCCarSummary_ColumnsIti"] = value;
            }
        }
        public string UCCarSummary_ColumnsTerm
        {
            get
            {
                return GetValue("UCCarSummary_ColumnsTerm", string.Empty);
            }
            set
            {
                this["UCCarSummary_ColumnsTerm"] = value;
            }
        }
        public string UCCarSummary_ColumnsZpvnd
        {
            get
            {
                return GetValue("UCCarSummary_ColumnsZpvnd", string.Empty);
            }
            set
            {
                this["UCCarSummary_ColumnsZpvnd"] = value;
            }
        }

        /// <summary>
        /// Defaults to a cell height of 33 and a day period of 7.
        /// </summary>
        public int Route_CellHeight
        {
            get
            {
                return int.Parse(GetValue("Route_CellHeight", "33"));
            }
            set
            {
                this["Route_CellHeight"] = value.ToString();
            }
        }
        public int Route_DayPeriod
        {
            get
            {
                return int.Parse(GetValue("Route_DayPeriod", "7"));
            }
            set
            {
                this["Route_DayPeriod"] = value.ToString();
            }
        }
        /// <summary>
        /// Uses the same "X|Y" form as the Sped position. The Route window defaults to 1000 by 700
        /// in Normal state, and its state getter, unlike Sped's, returns a stored Minimized
        /// unchanged.
        /// </summary>
        public Point Route_WindowPosition
        {
            get
            {
                string[] str = GetValue("Route_WindowPosition", "10|10").Split('|');
                return new Point(int.Parse(str[0]), int.Parse(str[1]));
            }
            set
            {
                this["Route_WindowPosition"] = String.Format("{0}|{1}", value.X, value.Y);
            }
        }
        public Size Route_WindowSize
        {
            get
            {
                string[] str = GetValue("Route_WindowSize", "1000|700").Split('|');
                return new Size(int.Parse(str[0]), int.Parse(str[1]));
            }
            set
            {
                this["Route_WindowSize"] = string.Format("{0}|{1}", value.Width, value.Height);
            }
        }
        public FormWindowState Route_WindowState
        {
            get
            {
                return (FormWindowState)int.Parse(GetValue("Route_WindowState", ((int)FormWindowState.Normal).ToString()));
            }
            set
            {
                this["Route_WindowState"] = ((int)value).ToString();
            }
        }
        /// <summary>
        /// The default begins with a "v1.0" token followed by '|'-separated items, and is returned
        /// verbatim.
        /// </summary>
        public string Route_Columns
        {
            get
            {
                return GetValue("Route_Columns", "v1.0|CarName|87");
            }
            set
            {
                this["Route_Columns"] = value;
            }
        }

        public string MapRoute_Window
        {
            get
            {
                return GetValue("MapRoute_Window", string.Empty);
            }
            set
            {
                this["MapRoute_Window"] = value;
            }
        }
        public string MapRoute_Settings
        {
            get
            {
                return GetValue("MapRoute_Settings", string.Empty);
            }
            set
            {
                this["MapRoute_Settings"] = value;
            }
        }
        public string MapRoute_Main
        {
            get
            {
                return GetValue("MapRoute_Main", string.Empty);
            }
            set
            {
                this["MapRoute_Main"] = value;
            }
        }

        /// <summary>
        /// The UCATR values are not part of the ETSettingsOld migration, so they hold their
        /// defaults until set and saved.
        /// </summary>
        public string UCATR_Main
        {
            get
            {
                return GetValue("UCATR_Main", string.Empty);
            }
            set
            {
                this["UCATR_Main"] = value;
            }
        }
        public string UCATR_ColumnsCars
        {
            get
            {
                return GetValue("UCATR_ColumnsCars", string.Empty);
            }
            set
            {
                this["UCATR_ColumnsCars"] = value;
            }
        }
        public string UCATR_Window
        {
            get
            {
                return GetValue("UCATR_Window", string.Empty);
            }
            set
            {
                this["UCATR_Window"] = value;
            }
        }
        public string UCATR_FolderDDD
        {
            get
            {
                return GetValue("UCATR_FolderDDD", string.Empty);
            }
            set
            {
                this["UCATR_FolderDDD"] = value;
            }
        }
        // move to WIN regystry
        public string UCATR_SmartCardReader
        {
            // Stored in the database blob under its own key, separate from
            // Jalveren_SmartCardReader, which lives in the XML file.
            get
            {
                return GetValue("UCATR_SmartCardReader", string.Empty);
            }
            set
            {
                this["UCATR_SmartCardReader"] = value;
            }
        }

        /// <summary>
        /// Reads and writes the UCATR_Main key, so it shares its value with UCATR_Main;
        /// UCETT_Window likewise shares the UCATR_Window key.
        /// </summary>
        public string UCETT_Main
        {
            get
            {
                return GetValue("UCATR_Main", string.Empty);
            }
            set
            {
                this["UCATR_Main"] = value;
            }
        }
        public string UCETT_Window
        {
            get
            {
                return GetValue("UCATR_Window", string.Empty);
            }
            set
            {
                this["UCATR_Window"] = value;
            }
        }

        /// <summary>
        /// The map service strings default to empty and are returned verbatim.
        /// </summary>
        public string Map_MGURL
        {
            get
            {
                return GetValue("Map_MGURL", string.Empty);
            }
            set
            {
                this["Map_MGURL"] = value;
            }
        }

        public string Map_MGLocate
        {
            get
            {
                return GetValue("Map_MGLocate", string.Empty);
            }
            set
            {
                this["Map_MGLocate"] = value;
            }
        }

        public string Map_MGRoute
        {
            get
            {
                return GetValue("Map_MGRoute", string.Empty);
            }
            set
            {
                this["Map_MGRoute"] = value;
            }
        }

        /// <summary>
        /// Defaults to 50; Map_MGDefault and Map_MGEnable below default to true.
        /// </summary>
        public int Map_MGQuality
        {
            get
            {
                return int.Parse(GetValue("Map_MGQuality", "50"));
            }
            set
            {
                this["Map_MGQuality"] = value.ToString();
            }
        }

        public bool Map_MGDefault
        {
            get
            {
                return GetValue("Map_MGDefault", "1") == "1";
            }
            set
            {
                this["Map_MGDefault"] = (value) ? "1" : "0";
            }
        }

        public bool Map_MGEnable
        {
            get
            {
                return GetValue("Map_MGEnable", "1") == "1";
            }
            set
            {
                this["Map_MGEnable"] = (value) ? "1" : "0";
            }
        }

        public string MapAll_ColumnsOverview
        {
            get
            {
                return GetValue("MapAll_ColumnsOverview", string.Empty);
            }
            set
            {
                this["MapAll_ColumnsOverview"] = value;
            }
        }
        public string MapAll_ColumnsHistory
        {
            get
            {
                return GetValue("MapAll_ColumnsHistory", string.Empty);
            }
            set
            {
                this["MapAll_ColumnsHistory"] = value;
            }
        }
        public string MapAll_ColumnsMappoints
        {
            get
            {
                return GetValue("MapAll_ColumnsMappoints", string.Empty);
            }
            set
            {
                this["MapAll_ColumnsMappoints"] = value;
            }
        }
        public string MapAll_ColumnsRoute
        {
            get
            {
                return GetValue("MapAll_ColumnsRoute", string.Empty);
            }
            set
            {
                this["MapAll_ColumnsRoute"] = value;
            }
        }
        public string MapAll_HistoryAnalogs
        {
            get
            {
                return GetValue("MapAll_HistoryAnalogs", string.Empty);
            }
            set
            {
                this["MapAll_HistoryAnalogs"] = value;
            }
        }
        /// <summary>
        /// Defaults to 2 and is parsed on every read.
        /// </summary>
        public int MapAll_HistoryPointsView
        {
            get
            {
                return int.Parse(GetValue("MapAll_HistoryPointsView", "2"));
            }
            set
            {
                this["MapAll_HistoryPointsView"] = value.ToString();
            }
        }
        public string MapAll_Window
        {
            get
            {
                return GetValue("MapAll_Window", string.Empty);
            }
            set
            {
                this["MapAll_Window"] = value;
            }
        }
        /// <summary>
        /// Parsed as an unsigned integer, so a stored negative number throws OverflowException; the
        /// default is 0.
        /// </summary>
        public uint MapAll_Flag
        {
            get
            {
                return uint.Parse(GetValue("MapAll_Flag", "0"));
            }
            set
            {
                this["MapAll_Flag"] = value.ToString();
            }
        }

        /// <summary>
        /// Uses the same "X|Y" storage as the other window positions. The state below defaults to
        /// Maximized but, unlike Sped_WindowState, does not remap a stored Minimized.
        /// </summary>
        public Point MapOnePoint_WindowPosition
        {
            get
            {
                string[] str = GetValue("MapOnePoint_WindowPosition", "10|10").Split('|');
                return new Point(int.Parse(str[0]), int.Parse(str[1]));
            }
            set
            {
                this["MapOnePoint_WindowPosition"] = String.Format("{0}|{1}", value.X, value.Y);
            }
        }
        public Size MapOnePoint_WindowSize
        {
            get
            {
                string[] str = GetValue("MapOnePoint_WindowSize", "700|500").Split('|');
                return new Size(int.Parse(str[0]), int.Parse(str[1]));
            }
            set
            {
                this["MapOnePoint_WindowSize"] = string.Format("{0}|{1}", value.Width, value.Height);
            }
        }
        public FormWindowState MapOnePoint_WindowState
        {
            get
            {
                return (FormWindowState)int.Parse(GetValue("MapOnePoint_WindowState", ((int)FormWindowState.Maximized).ToString()));
            }
            set
            {
                this["MapOnePoint_WindowState"] = ((int)value).ToString();
            }
        }

        /// <summary>
        /// Defaults to 60. The highlight flag defaults to false and the close-export flag to true.
        /// </summary>
        public int Zpvnd_HighligtLoadUnloadTime
        {
            get
            {
                return int.Parse(GetValue("Zpvnd_HighligtLoadUnloadTime", "60"));
            }
            set
            {
                this["Zpvnd_HighligtLoadUnloadTime"] = value.ToString();
            }
        }
        public bool Zpvnd_HighligtLoadUnloadChecked
        {
            get
            {
                return GetValue("Zpvnd_HighligtLoadUnloadChecked", "0") == "1";
            }
            set
            {
                this["Zpvnd_HighligtLoadUnloadChecked"] = (value) ? "1" : "0";
            }
        }
        public bool Zpvnd_CloseExportChecked
        {
            get
            {
                return GetValue("Zpvnd_CloseExportChecked", "1") == "1";
            }
            set
            {
                this["Zpvnd_CloseExportChecked"] = (value) ? "1" : "0";
            }
        }

        /// <summary>
        /// The default "CZ,SK" is a comma-separated string returned verbatim; splitting it is left
        /// to the caller.
        /// </summary>
        public string Reports_CountriesCross
        {
            get
            {
                return GetValue("Reports_CountriesCross", "CZ,SK");
            }
            set
            {
                this["Reports_CountriesCross"] = value;
            }
        }

        public string Reports_LongStopsValues
        {
            get
            {
                return GetValue("Reports_LongStopsValues", "24");
            }
            set
            {
                this["Reports_LongStopsValues"] = value;
            }
        }

        /// <summary>
        /// These report limits are kept as text and not parsed here, so the commas and '|'
        /// separators in "10,5|16|24,5" are handled only by whatever code reads them.
        /// </summary>
        public string Reports_LongStopsLimits
        {
            get
            {
                return GetValue("Reports_LongStopsLimits", "10,5|16|24,5");
            }
            set
            {
                this["Reports_LongStopsLimits"] = value;
            }
        }

        public string Reports_SmartRunsLimits
        {
            get
            {
                return GetValue("Reports_SmartRunsLimits", "56");
            }
            set
            {
                this["Reports_SmartRunsLimits"] = value;
            }
        }

        public bool Reports_MultipleSheetsOnlyMessage
        {
            get
            {
                return GetValue("Reports_MultipleSheetsOnlyMessage", "1") == "1";
            }
            set
            {
                this["Reports_MultipleSheetsOnlyMessage"] = (value) ? "1" : "0";
            }
        }
        /// <summary>
        /// Not copied from ETSettingsOld during migration, so it reads "DE" until set and saved.
        /// </summary>
        public string Reports_WorkCountries
        {
            get
            {
                return GetValue("Reports_WorkCountries", "DE");
            }
            set
            {
                this["Reports_WorkCountries"] = value;
            }
        }

        #endregion save
    }
}
