/*
 * Loads the system settings returned by etuser.System_Get into one object of public fields. The
 * constructor first calls Default() to seed values and create the collections, then reads every
 * row returned and dispatches on the upper-cased setting name. Each case parses either the text
 * column or the numeric column into a field, a bit-mask integer or a sub-object such as Expenses,
 * Presentation, MG or the alarm collections. After the rows it copies the connection string into
 * the passed DB_CP, looks up the home currency from the country read earlier, and picks a local IP
 * address through DNS. GetString reads a single setting by name without building the whole object.
 */
using System;
using System.Net;
using System.Data;
using System.Xml.XPath;
using Oracle.DataAccess.Client;
using ICSharpCode.SharpZipLib.Zip;
using static Common.CommonMethods;
using static Common.CommonObjects;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Common
{
    /// <summary>
    /// Company-wide settings read once from etuser.System_Get. Default() seeds every field first,
    /// so a setting missing from the table keeps its default value.
    /// </summary>
    public class ETDBSettings
    {
        /// <summary>
        /// Default() does not seed this field, so it stays null until a CONNSTRING row sets it. The
        /// constructor then copies it into DBCP.ExtraConnString.
        /// </summary>
        public string ConnString;

        /// <summary>
        /// Holds -1 when no DB_VERSION row was read. Otherwise it holds the integer form scaled in
        /// the constructor, so comparisons should use that scale.
        /// </summary>
        public int DBVersion;
        /// <summary>
        /// Each of these booleans is true only when the text column is exactly "1". Text such as
        /// "true", " 1" or "01" gives false.
        /// </summary>
        public bool HistoryFromZPVND;
        public bool LoadInReport;
        public bool HidePrivateDrive;
        public bool CustomerCreditCheckEnabled;
        /// <summary>
        /// Filled together from a FUELCORR row in the form "min|max"; both stay 0 without that row.
        /// </summary>
        public int FuelCorrMin;
        public int FuelCorrMax;

        /// <summary>
        /// -1 is the default and also the value stored when the SPEDITION text is anything but "1".
        /// </summary>
        public int Spedition;

        /// <summary>
        /// The numbers are explicit, so reordering members keeps the stored meaning. The
        /// constructor maps the ORDERTYPE text, written with underscores (for example
        /// PRYTANIS_CEE), onto these members.
        /// </summary>
        public enum ORDER_TYPE { Other = 0, Prytanis = 1, MLine = 2, WhiteButterfly = 3, MLine_Hodonin = 4, HeliosGreen = 5, PrytanisIxvovio = 6, PrytanisVelvifen = 7,
            Profit = 8, PrytanisKafka = 9, Prytanis2 = 10, PrytanisCee = 11, PrytanisZdar = 12, PrytanisAlnodex = 13, PrytanisZenvovo = 14, PrytanisCee2 = 15,
            PrytanisDralaRelCZ = 16, PrytanisZalnovan = 17, Qi = 18,   };
        public ORDER_TYPE OrderType;

        /// <summary>
        /// Created in Default() and then fed every row whose name starts with one of the MG_
        /// prefixes tested in the constructor's default branch.
        /// </summary>
        public CMG MG;

        /// <summary>
        /// None of these column layouts is seeded in Default(), so each stays null when its
        /// SPED_DEFAULTCOLUMNS row is absent.
        /// </summary>
        public string SpedDefaultCarsColumns;
        public string SpedDefaultOrdersColumns;
        public string SpedDefaultOrdersInColumns;
        public string SpedDefaultDriversColumns;
        public string SpedDefaultDriversHolidayColumns;

        // Settings for country :
        public string HomeCountryCode;

        /// <summary>
        /// These start as empty strings from their initializers rather than from Default(). A
        /// matching row replaces each one with its text column as stored.
        /// </summary>
        public string ACTSCarrierNo = string.Empty;
        public string SycadaCarrierNo = string.Empty;
        public string BoschCarrierNo = string.Empty;
        public string GHTrackCarrierNo = string.Empty;
        public string s3cCarrierNo = string.Empty;

        /// <summary>
        /// Like the carrier numbers, this is empty unless a CARSERVICETYPE row exists.
        /// </summary>
        public string CarServiceType = string.Empty;

        // Shell XML input
        public string ShellProducts;

        /// <summary>
        /// Default() sets ReportName and Bridge to empty, JobNameFormat to "{0}" and StartLayout to
        /// null. TerminalType is not seeded, so it is null without a TERMINALTYPE row.
        /// </summary>
        public string ReportName;
        public string Bridge;
        public string TerminalType;
        public string JobNameFormat;
        public string StartLayout;

        // Lorlalor centres
        public string[] LorlalorCentres;

        /// <summary>
        /// Read from the numeric column as days, so a value of 7 gives a seven-day span. It is zero
        /// without a row.
        /// </summary>
        public System.TimeSpan IMS_HistoryMaxTime;

        /// <summary>
        /// Read from the numeric column as seconds, so 300 gives five minutes. The default is one
        /// minute.
        /// </summary>
        public System.TimeSpan UserActivityPeriod;

        /// <summary>
        /// Parsed from the text column with ETConvert.StringToDouble, unlike CoeffAvgConsGps, which
        /// comes straight from the numeric column. The default is 20.
        /// </summary>
        public double Tax;

        public double CoeffAvgConsGps;

        /// <summary>
        /// Only set when a ROUTEFLAG row is present. That row's numeric column supplies the
        /// distance, and values below 0.1 are raised to 10.
        /// </summary>
        public double RouteMinDistance;

        /// <summary>
        /// Read from the numeric column as minutes, so 90 gives one hour thirty minutes.
        /// </summary>
        public System.TimeSpan AetrWeekShift;
        /// <summary>
        /// The text is parsed to an integer and cast to the enum. A C# enum cast does not check the
        /// value, so a number with no named member is still stored.
        /// </summary>
        public CommonObjects.CarMJParams.WORK_SOURCE WorkSource;

        /// <summary>
        /// The REPORT_FC row fills these from a "v1|before|after" or
        /// "v2|before|after|metresBefore|metresAfter" list. Without one, they stay at 120 minutes
        /// and 2000 metres.
        /// </summary>
        public int Report_FcMinutesBefore;
        public int Report_FcMinutesAfter;
        public int Report_FcMetresBefore;
        public int Report_FcMetresAfter;

        /// <summary>
        /// Both objects exist before the row loop, because several rows write into Expenses members
        /// and PRESENTATION replaces Presentation.
        /// </summary>
        public CSettingsExpenses Expenses;
        public CSettingsPresentation Presentation;

        /// <summary>
        /// Set together from a PRIVATEDRIVEMESSAGES row; the defaults come from Default().
        /// </summary>
        public int MsgPrivateDrive;
        public int MsgOfficialDrive;

        /// <summary>
        /// Each flag is an integer bit mask, and the boolean properties below each test one bit.
        /// For example, RouteFlag = 9 sets bits 1 and 8, so Navigation and ShowToll are true and
        /// the others are false.
        /// </summary>
        public int MapFlag;
        public int RouteFlag;
        public int OrderFlag;
        public int CodebookFlag;
        public int ReportFlag;
        public int DriveQFlag;
        public int CarFlag;
        /// <summary>
        /// This field is private and unsigned. Callers see it only through the IsVisible properties
        /// and DefaultConfUser. Convert.ToUInt64 rejects negative text, which then takes the catch
        /// path.
        /// </summary>
        private UInt64 AppFlag;

        public bool Navigation { get { return ((RouteFlag & 1) != 0); } }
        public bool NavigationToCar { get { return ((RouteFlag & 2) != 0); } }
        public bool NavigationET { get { return ((RouteFlag & 4) != 0); } }
        public bool ShowToll { get { return ((RouteFlag & 8) != 0); } }
        /// <summary>
        /// Bit 16 of RouteFlag is not tested by any property here, so the masks jump from 8 to 32.
        /// </summary>
        public bool RouteOnlyToCar { get { return ((RouteFlag & 32) != 0); } }
        public bool AllowRouteAttributes { get { return ((RouteFlag & 64) != 0); } }
        public bool FullRouteToNavi { get { return ((RouteFlag & 128) != 0); } }
        public bool AllowPatternRoutes { get { return ((RouteFlag & 256) != 0); } }

        /// <summary>
        /// Only bits 1 and 4 of MapFlag are read here.
        /// </summary>
        public bool ShowGraph { get { return ((MapFlag & 1) != 0); } }
        public bool ShowGraphFuel { get { return ((MapFlag & 4) != 0); } }

        public bool OrderDeleteReason { get { return ((OrderFlag & 1) != 0); } }
        /// <summary>
        /// This test is inverted: the property is true while bit 2 is clear, so the default
        /// OrderFlag of 0 allows multiple orders and setting the bit forbids them.
        /// </summary>
        public bool OrderAllowMultipleOrders { get { return ((OrderFlag & 2) == 0); } }
        public bool ZpvndAutoWorks { get { return ((OrderFlag & 4) != 0); } }
        public bool OrdersToWeb { get { return ((OrderFlag & 8) != 0); } }

        /// <summary>
        /// This depends on the order type alone, not on any flag bit.
        /// </summary>
        public bool LoadsInWaypoints { get { return (OrderType == ORDER_TYPE.PrytanisDralaRelCZ); } }

        public bool ShowLocationCode { get { return ((CodebookFlag & 4) != 0); } }

        /// <summary>
        /// ReportFlag = 6 sets bits 2 and 4, making Report_SummaryCarWithDriver and
        /// Report_MultiFuelEntries true.
        /// </summary>
        public bool Report_SortBySpz { get { return ((ReportFlag & 1) != 0); } }
        public bool Report_SummaryCarWithDriver { get { return ((ReportFlag & 2) != 0); } }
        public bool Report_MultiFuelEntries { get { return ((ReportFlag & 4) != 0); } }
        public bool Report_ScoreAlways { get { return ((ReportFlag & 8) != 0); } }
        public bool Report_SBShort { get { return ((ReportFlag & 16) != 0); } }
        public bool Report_IlbNoSavePrivateDrive { get { return ((ReportFlag & 32) != 0); } }

        public bool DriveQ_Scoring { get { return ((DriveQFlag & 1) != 0); } }

        public bool CarColumnTimeCorrection { get { return ((CarFlag & 1) != 0); } }
        /// <summary>
        /// Inverted like OrderAllowMultipleOrders: with CarFlag 0 the average weight view is on,
        /// and bit 2 turns it off.
        /// </summary>
        public bool CarViewAvgWeight { get { return ((CarFlag & 2) == 0); } }
        public bool CarViewDualAetrEnabled { get { return ((CarFlag & 4) != 0); } }
        public bool CarViewDualAetrDefaultCorrected { get { return ((CarFlag & 8) != 0); } }

        /// <summary>
        /// Every value is null, so only the keys carry meaning. An empty DISABLECUSTOMERS text
        /// splits into one empty-string key.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, object> DisableCustomers;

        /// <summary>
        /// Both start from an empty-string source in Default(). A matching row replaces each one
        /// with a new instance built from its text column.
        /// </summary>
        public CAlarmSuccessCollection AlarmSuccess;
        public CAlarmSuccessCars AlarmSuccessCars;

        public int Stazkovac;
        /// <summary>
        /// For a single-bit mask, comparing the masked value to the bit is the same as comparing it
        /// to non-zero. Stazkovac = 5 enables the module and drivers evaluation but not the
        /// automatic export.
        /// </summary>
        public bool StazkovacEnabled { get { return ((Stazkovac & 1) == 1); } }
        public bool StazkovacZpvndAutomaticallyExported { get { return ((Stazkovac & 2) == 2); } }
        public bool StazkovacDriversEvaluationEnabled { get { return ((Stazkovac & 4) == 4); } }

        /// <summary>
        /// Only bit 1 is read; the value comes from the FAKTUROVAČ row.
        /// </summary>
        public int Fakturovac;
        public bool FakturovacEnabled { get { return ((Fakturovac & 1) == 1); } }

        /// <summary>
        /// Filled from the SALARY row; only bit 1 is read.
        /// </summary>
        public int Mzdy;
        public bool MzdyEnabled { get { return ((Mzdy & 1) == 1); } }

        /// <summary>
        /// With the default AppFlag of 0xFF, the eight properties through IsVisibleInvoice are true
        /// and the remaining five are false.
        /// </summary>
        public bool IsVisibleCars { get { return ((AppFlag & 0x01) != 0); } }
        public bool IsVisibleOrders { get { return ((AppFlag & 0x02) != 0); } }
        public bool IsVisibleDrivers { get { return ((AppFlag & 0x04) != 0); } }
        public bool IsVisibleOB { get { return ((AppFlag & 0x08) != 0); } }
        public bool IsVisibleRoutePlane { get { return ((AppFlag & 0x10) != 0); } }
        public bool IsVisibleMap { get { return ((AppFlag & 0x20) != 0); } }
        public bool IsVisibleZpvnd { get { return ((AppFlag & 0x40) != 0); } }
        public bool IsVisibleInvoice { get { return ((AppFlag & 0x80) != 0); } }
        public bool DefaultConfUser { get { return ((AppFlag & 0x100) != 0); } }
        public bool IsVisibleCarSummary { get { return ((AppFlag & 0x200) != 0); } }
        public bool IsSaveDbOnRight { get { return ((AppFlag & 0x400) != 0); } }
        public bool IsVisibleATR { get { return ((AppFlag & 0x800) != 0); } }
        public bool IsVisibleETT { get { return ((AppFlag & 0x1000) != 0); } }

        /// <summary>
        /// The constructor sets this after loading the rows, from the host's DNS addresses or a
        /// fixed fallback string.
        /// </summary>
        public string m_sLocalIp;
        /// <summary>
        /// This is the same DB_CP object whose ExtraConnString the constructor overwrites.
        /// </summary>
        public CommonObjects.DB_CP m_DBCP ;

        /// <summary>
        /// Seeded as "CZK" and replaced only when the currency lookup for HomeCountryCode returns a
        /// non-null value.
        /// </summary>
        public string HomeCurrencyCode;

        /// <summary>
        /// Reads one setting by name and returns its value_text column, or an empty string when no
        /// row comes back. Quotes in the name are doubled so the name stays a single SQL literal.
        /// </summary>
        public static string GetString(CommonObjects.DB_CP DBCP, string sName)
        {
            string ret = string.Empty;

            string sCmd = string.Format("execute etuser.System_Get @name = N'{0}'", (sName ?? string.Empty).Replace("'", "''"));
            // Only the first row is read. If the procedure returns several rows for one name, the
            // rest are ignored.
            ETDataReader rd = new ETSQLClass().GetDr(DBCP, sCmd, ProcType.OutputTable);
            // The column is read by name here, while the constructor reads the same result set by
            // position.
            if (rd.Read()) ret = rd.GetString("value_text");
            rd.Close();

            return ret;
        }

        /// <summary>
        /// Steps must run in this order: defaults, then the settings rows, then the connection
        /// string and home currency, both of which depend on values read from those rows.
        /// </summary>
        public ETDBSettings(CommonObjects.DB_CP DBCP)
        {
            // The DB_CP is stored before anything else, so the field is set even if a later step
            // throws.
            m_DBCP = DBCP;

            Default();

            // With no @name argument the procedure returns all settings, one row per name, and the
            // loop below consumes them.
            string sCmd = "execute etuser.System_Get";

            ETSQLClass sql = new ETSQLClass();
            ETDataReader rd = sql.GetDr(DBCP, sCmd, ProcType.OutputTable);
            while (rd.Read())
            {
                // Names are upper-cased before matching, so every case label must be written in
                // upper case. Column 1 holds the text value and column 2 the numeric value.
                string sName = rd.GetString(0).ToUpper();
                // Names are matched exactly after upper-casing. A name with no case and no
                // matching prefix is silently ignored.
                switch (sName)
                {
                    case "DB_VERSION":
                        // The stored version is scaled by 100 and rounded, so 4.25 becomes 425.
                        DBVersion = (int)Math.Round(rd.GetDouble(2) * 100);
                        break;
                    case "HISTORYFROMZPVND":
                        HistoryFromZPVND = (rd.GetString(1) == "1");
                        break;
                    case "LOADINREPORT":
                        LoadInReport = (rd.GetString(1) == "1");
                        break;
                    case "HIDEPRIVATEDRIVE":
                        HidePrivateDrive = (rd.GetString(1) == "1");
                        break;
                    case "SPEDITION":
                        try
                        {
                            // Spedition stays at -1 unless the text value is "1"; if so, the
                            // numeric column gives the value. A conversion failure leaves the
                            // earlier value in place.
                            Spedition = rd.GetString(1) == "1" ? Convert.ToInt32(rd.GetDouble(2)) : -1;
                        }
                        catch (Exception err) { }
                        break;
                    case "SUMMARYEXPENSES":
                        // Unlike most entries, this conversion has no try/catch, so a non-numeric
                        // value throws out of the constructor.
                        Expenses.SummaryExpenses = (CSettingsExpenses.SUMMARY_EXPENSES)Convert.ToInt32(rd.GetString(1));
                        break;
                    case "EXPENSESALGORITHMS":
#pragma warning disable 168
                        try
                        {
	                        Expenses.Alg = Convert.ToInt32(rd.GetString(1));
	                        // If the masked algorithm part is outside 1..7, bit 1 is ORed in. A
	                        // non-numeric value falls back to 1.
	                        if ((Expenses.Alg & (int)CSettingsExpenses.ALG.MASK) < 1 || (Expenses.Alg & (int)CSettingsExpenses.ALG.MASK) > 7) Expenses.Alg |= 1;
                        }
                        catch 
                        {
                        	Expenses.Alg = 1;
                        }
                        // The round and firm bits must be taken from Alg before the mask below
                        // strips them. Afterwards Alg keeps only the masked algorithm bits.
                        Expenses.RoundDay = ((Expenses.Alg & (int)CSettingsExpenses.ALG.ROUND) != 0);
                        Expenses.FirmAlg = (CSettingsExpenses.FIRM_ALG)(Expenses.Alg & (int)CSettingsExpenses.ALG.FIRM);
                        Expenses.Alg &= (int)CSettingsExpenses.ALG.MASK;
                        // This line runs whether or not the text parse failed. The numeric column
                        // is read as minutes, so 30 gives a park duration of thirty minutes.
                        Expenses.ParkDuration = TimeSpan.FromMinutes(rd.GetDouble(2));
#pragma warning restore 168
                        break;

                    case "SPED_DEFAULTCOLUMNSCARS":
                        SpedDefaultCarsColumns = rd.GetString(1);
                        break;
                    case "SPED_DEFAULTCOLUMNSORDERS":
                        SpedDefaultOrdersColumns = rd.GetString(1);
                        break;
                    case "SPED_DEFAULTCOLUMNSORDERSIN":
                        SpedDefaultOrdersInColumns = rd.GetString(1);
                        break;
                    case "SPED_DEFAULTCOLUMNSDRIVERS":
                        SpedDefaultDriversColumns = rd.GetString(1);
                        break;
                    case "SPED_DEFAULTCOLUMNSDRIVERSHOLIDAY":
                        SpedDefaultDriversHolidayColumns = rd.GetString(1);
                        break;


                    case "SHELLPRODUCTS":
                        ShellProducts = rd.GetString(1);
                        break;
                    case "REPORTNAME":
                        ReportName = rd.GetString(1);
                        break;

                    case "BRIDGE":
                        Bridge = rd.GetString(1);
                        break;
                    case "TERMINALTYPE":
                        TerminalType = rd.GetString(1);
                        break;
                    case "JOBNAMEFORMAT":
                        JobNameFormat = rd.GetString(1);
                        break;

                    case "TAX":
                        // A text value that StringToDouble cannot parse yields whatever that
                        // helper returns; no catch is applied here.
                        Tax = CommonMethods.ETConvert.StringToDouble(rd.GetString(1));
                        break;
                    case "COEFFAVGCONSGPS":
                        CoeffAvgConsGps = rd.GetDouble(2);
                        break;

                    case "ORDERTYPE":
                        {
                            // An unknown or empty order type name maps to Other. It does not keep
                            // the Prytanis default set in Default().
                            switch (rd.GetString(1).ToUpper())
                            {
                                case "MLINE":
                                    OrderType = ORDER_TYPE.MLine;
                                    break;
                                case "PRYTANIS":
                                    OrderType = ORDER_TYPE.Prytanis;
                                    break;
                                case "PRYTANIS2":
                                    OrderType = ORDER_TYPE.Prytanis2;
                                    break;
                                case "WHITEBUTTERFLY":
                                    OrderType = ORDER_TYPE.WhiteButterfly;
                                    break;
                                case "MLINE_HODONIN":
                                    OrderType = ORDER_TYPE.MLine_Hodonin;
                                    break;
                                case "HELIOSGREEN":
                                    OrderType = ORDER_TYPE.HeliosGreen;
                                    break;
                                case "PRYTANIS_IXVOVIO":
                                    OrderType = ORDER_TYPE.PrytanisIxvovio;
                                    break;
                                case "PRYTANIS_VELVIFEN":
                                    OrderType = ORDER_TYPE.PrytanisVelvifen;
                                    break;
                                case "PRYTANIS_KAFKA":
                                    OrderType = ORDER_TYPE.PrytanisKafka;
                                    break;
                                case "PROFIT":
                                    OrderType = ORDER_TYPE.Profit;
                                    break;
                                case "PRYTANIS_CEE":
                                    OrderType = ORDER_TYPE.PrytanisCee;
                                    break;
                                case "PRYTANIS_CEE2":
                                    OrderType = ORDER_TYPE.PrytanisCee2;
                                    break;
                                case "PRYTANIS_ZDAR":
                                    OrderType = ORDER_TYPE.PrytanisZdar;
                                    break;
                                case "PRYTANIS_ALNODEX":
                                    OrderType = ORDER_TYPE.PrytanisAlnodex;
                                    break;
                                case "PRYTANIS_ZENVOVO":
                                    OrderType = ORDER_TYPE.PrytanisZenvovo;
                                    break;
                                case "PRYTANIS_DRALARELCZ":
                                    OrderType = ORDER_TYPE.PrytanisDralaRelCZ;
                                    break;
                                case "PRYTANIS_ZALNOVAN":
                                    OrderType = ORDER_TYPE.PrytanisZalnovan;
                                    break;

                                case "QI":
                                    OrderType = ORDER_TYPE.Qi;
                                    break;

                                default:
                                    OrderType = ORDER_TYPE.Other;
                                    break;
                            }
                            // This break leaves the outer switch; the inner switch's breaks only
                            // end the inner one.
                            break;
                        }

                    case "PRIVATEDRIVEMESSAGES":
                        // The expected format is "private|official". If either part is missing or
                        // not a number, the catch swallows the error; a value already assigned
                        // stays, and the default is kept otherwise.
                        string[] sMsg = rd.GetString(1).Split('|');
                        try
                        {
                            MsgPrivateDrive = Convert.ToInt32(sMsg[0]);
                            MsgOfficialDrive = Convert.ToInt32(sMsg[1]);
                        }
                        catch (System.Exception err)
                        {
                        }
                        break;

                    case "IMS_HISTORYMAXTIME":
                        IMS_HistoryMaxTime = TimeSpan.FromDays(rd.GetDouble(2));
                        break;

                    case "WORK_SOURCE":
                        try { WorkSource = (CommonObjects.CarMJParams.WORK_SOURCE)Convert.ToInt32(rd.GetString(1)); }
                        catch (System.Exception err) { WorkSource = CommonObjects.CarMJParams.WORK_SOURCE.None; }
                        break;

                    case "MAPFLAG":
                        // Each flag case parses the text column as a decimal integer. Unparsable
                        // text resets the flag to 0, which clears all of its bits rather than
                        // keeping the default.
                        try { MapFlag = Convert.ToInt32(rd.GetString(1)); }
                        catch (System.Exception err) { MapFlag = 0; }
                        break;

                    case "ROUTEFLAG":
                        try { RouteFlag = Convert.ToInt32(rd.GetString(1)); }
                        catch (System.Exception err) { RouteFlag = 0; }
                        RouteMinDistance = rd.GetDouble(2);
                        // A distance below 0.1, including zero, becomes 10. Note that this branch
                        // runs only when a ROUTEFLAG row exists.
                        if (RouteMinDistance < 0.1) RouteMinDistance = 10;
                        break;

                    case "ORDERFLAG":
                        try { OrderFlag = Convert.ToInt32(rd.GetString(1)); }
                        catch (System.Exception err) { OrderFlag = 0; }
                        break;

                    case "APPFLAG":
                        // A parse failure here sets AppFlag to 0 and hides every module, whereas a
                        // missing row keeps the default of 0xFF.
                        try { AppFlag = Convert.ToUInt64(rd.GetString(1)); }
                        catch (System.Exception err) { AppFlag = 0; }
                        break;

                    case "CODEBOOKFLAG":
                        try { CodebookFlag = Convert.ToInt32(rd.GetString(1)); }
                        catch (System.Exception err) { CodebookFlag = 0; }
                        break;

                    case "REPORTFLAG":
                        try { ReportFlag = Convert.ToInt32(rd.GetString(1)); }
                        catch (System.Exception err) { ReportFlag = 0; }
                        break;
                    case "DRIVEQFLAG":
                        try { DriveQFlag = Convert.ToInt32(rd.GetString(1)); }
                        catch (System.Exception err) { DriveQFlag = 0; }
                        break;

                        case "CARFLAG":
                        try { CarFlag = Convert.ToInt32(rd.GetString(1)); }
                        catch (System.Exception err) { CarFlag = 0; }
                        break;

                    case "PRESENTATION":
                        // A constructor error on the stored text falls back to the same empty
                        // presentation that Default() creates.
                        try { Presentation = new CSettingsPresentation(rd.GetString(1)); }
                        catch (System.Exception err) { Presentation = new CSettingsPresentation(null); }
                        break;

                    case "USERACTIVITYPERIOD":
                        UserActivityPeriod = TimeSpan.FromSeconds(rd.GetDouble(2));
                        break;

                    case "AETRWEEKSHIFT":
                        // The value is in minutes and may be negative, which shifts the week start
                        // backwards.
                        AetrWeekShift = TimeSpan.FromMinutes(rd.GetDouble(2));
                        break;

                    case "DISABLECUSTOMERS":
                        // Keys come from splitting on '|'. A repeated key, or a second
                        // DISABLECUSTOMERS row, makes Dictionary.Add throw.
                        string[] disc = rd.GetString(1).Split('|');
                        foreach (string key in disc)
                        {
                            // The dictionary is created in Default(), so keys from this row are
                            // added to an empty set only once.
                            DisableCustomers.Add(key, null);
                        }
                        break;

                    // These labels contain Č, so they can only match when ToUpper maps the stored
                    // name to exactly this spelling.
                    case "STAZKOVAČ":
                        try
                        {
                            // A parse failure leaves the module value at the 0 set in Default(),
                            // which disables all of its bits.
                            Stazkovac = Convert.ToInt32(rd.GetString(1));
                        }
                        catch { }
                        break;
                    case "FAKTUROVAČ":
                        try
                        {
                            Fakturovac = Convert.ToInt32(rd.GetString(1));
                        }
                        catch { }
                        break;
                    case "SALARY":
                        try
                        {
                            Mzdy = Convert.ToInt32(rd.GetString(1));
                        }
                        catch { }
                        break;

                    // Settings for country :
                    case "HOME_COUNTRY_CODE":
                        HomeCountryCode = rd.GetString(1);
                        break;

                    case "STARTLAYOUT":
                        StartLayout = rd.GetString(1);
                        break;

                    case "LORLALORCENTRES":
                        // Empty parts are kept, so "A||B" yields three entries, the middle one
                        // empty.
                        LorlalorCentres = rd.GetString(1).Split('|');
                        break;

                    case "ACTSCARRIERNO":
                        ACTSCarrierNo = rd.GetString(1);
                        break;
                    case "SYCADACARRIERNO":
                        SycadaCarrierNo = rd.GetString(1);
                        break;
                    case "BOSCHCARRIERNO":
                        BoschCarrierNo = rd.GetString(1);
                        break;
                    case "GHTRACKCARRIERNO":
                        GHTrackCarrierNo = rd.GetString(1);
                        break;
                    case "S3CCARRIERNO":
                        s3cCarrierNo = rd.GetString(1);
                        break;

                    case "FUELCORR":
                        {
                            string[] s = rd.GetString(1).Split('|');
                            // The expected format is "min|max". Any parse failure or missing part
                            // throws, because no try/catch wraps it.
                            FuelCorrMin = int.Parse(s[0]);
                            // For example, "-5|5" gives FuelCorrMin -5 and FuelCorrMax 5. A single
                            // value with no separator throws on s[1].
                            FuelCorrMax = int.Parse(s[1]);
                            break;
                        }

                    case "REPORT_FC":
                        {
                            string[] s = rd.GetString(1).Split('|');
                            // A leading "v1" gives minutes before and after. "v2" also gives
                            // metres. Any other tag leaves the defaults of 120 minutes and 2000
                            // metres.
                            switch (s[0])
                            {
                                case "v1":
                                    Report_FcMinutesBefore = int.Parse(s[1]);
                                    Report_FcMinutesAfter = int.Parse(s[2]);
                                    break;
                                case "v2":
                                    Report_FcMinutesBefore = int.Parse(s[1]);
                                    Report_FcMinutesAfter = int.Parse(s[2]);
                                    Report_FcMetresBefore = int.Parse(s[3]);
                                    Report_FcMetresAfter = int.Parse(s[4]);
                                    break;
                            }
                            break;
                        }

                    case "ALARMSUCCESS":
                        {
                            // A second row with this name replaces the earlier collection rather
                            // than merging into it.
                            AlarmSuccess = new CAlarmSuccessCollection(rd.GetString(1));
                            break;
                        }
                    case "ALARMSUCCESSCARS":
                        {
                            AlarmSuccessCars = new CAlarmSuccessCars(rd.GetString(1));
                            break;
                        }
                    case "CUSTOMERCREDITCHECK":
                        CustomerCreditCheckEnabled = ((rd.GetString(1) == "1"));
                        break;
                    case "CONNSTRING":
                        ConnString = rd.GetString(1);
                        break;
                    case "CARSERVICETYPE":
                        CarServiceType = rd.GetString(1);
                        break; ;
                    default:
                        // Names starting MG_URL, MG_LOCATE or MG_ROUTE go to MG along with the
                        // reader, and MG reads that row itself.
                        if ((sName.Length >= 6 && sName.Substring(0, 6) == "MG_URL") ||
                            (sName.Length >= 9 && sName.Substring(0, 9) == "MG_LOCATE") ||
                            (sName.Length >= 8 && sName.Substring(0, 8) == "MG_ROUTE"))
                        {
                            MG.Load(sName, rd);
                        }
                        else
                        if (sName.Length >= 23 && sName.Substring(0, 21) == "EXPENSESMINTIMEOTHER_")
                        {
                            string sLang = sName.Substring(21, 2);
                            string sCardType = (sName.Length > 24 ? sName.Substring(24) : string.Empty);
                            if (Expenses.MinOtherTimeWithHome.ContainsKey(sCardType))
                            {
                                // The numeric column is read as hours. A repeated language for the
                                // same card type may throw, depending on
                                // CMinOtherTimeWithHome.Add.
                                Expenses.MinOtherTimeWithHome[sCardType].Add(sLang, TimeSpan.FromHours(rd.GetDouble(2)));
                            }
                            else
                            {
                                // The first row for a card type creates its per-language
                                // collection and stores it; later rows for that card type add to
                                // it.
                                CSettingsExpenses.CMinOtherTimeWithHome arr = new CSettingsExpenses.CMinOtherTimeWithHome(null);
                                arr.Add(sLang, TimeSpan.FromHours(rd.GetDouble(2)));
                                Expenses.MinOtherTimeWithHome.Add(sCardType,arr);
                            }
                        }
                        break;
                }
            }
            rd.Close();

            // This runs after the loop so that ConnString holds the stored value; if no CONNSTRING
            // row exists, it is null.
            DBCP.ExtraConnString = ConnString;

            // The home currency lookup uses the country read above. With no match,
            // HomeCurrencyCode keeps "CZK".
            ETScalarObject so = sql.GetScalar(DBCP, string.Format("execute ETUser.CurrencyCountry_Get @country = '{0}'", (HomeCountryCode ?? string.Empty).Replace("'", "''")), ProcType.OutputTable);
            // The scalar's ToString is stored as given, so the procedure's output decides the
            // code's format.
            if (!so.IsNull) HomeCurrencyCode = so.ToString();

            m_sLocalIp = "192.168.1.1";

            // The first address that is not IPv6 link-local wins, so an IPv4 address or a global
            // IPv6 address may be chosen, depending on order. If none qualifies, the fixed
            // fallback stays.
            IPHostEntry heserver = Dns.GetHostEntry(Dns.GetHostName());
            foreach (IPAddress curAdd in heserver.AddressList)
            {
                if (!curAdd.IsIPv6LinkLocal)
                {
                    m_sLocalIp = curAdd.ToString();
                    break;
                }
            }
        }

        /// <summary>
        /// These baseline values apply whenever a settings row is absent. They also create the
        /// collections that the loop adds into, so this must run before reading.
        /// </summary>
        void Default()
        {
            DBVersion = -1;
            HistoryFromZPVND = LoadInReport = HidePrivateDrive = false;
            FuelCorrMin = FuelCorrMax = 0;

            Spedition = -1;

            ShellProducts = ReportName = Bridge = string.Empty;
            // Null, rather than empty, lets callers tell a missing STARTLAYOUT row from a stored
            // empty value.
            StartLayout = null;

            // As a composite format string, "{0}" yields its single argument unchanged.
            JobNameFormat = "{0}";
            // Splitting an empty string gives a one-element array, not an empty one.
            LorlalorCentres = string.Empty.Split('|');

            IMS_HistoryMaxTime = TimeSpan.Zero;

            OrderType = ORDER_TYPE.Prytanis;

            // These numeric defaults are in place before any row is read. RouteMinDistance matches
            // the value the ROUTEFLAG case substitutes for distances below 0.1.
            Tax = 20;
            RouteMinDistance = 10;
            CoeffAvgConsGps = 1;

            Report_FcMinutesBefore =
            Report_FcMinutesAfter = 120;

            Report_FcMetresBefore =
            Report_FcMetresAfter = 2000;

            // With every flag at 0, all bit-test properties are false except the two inverted
            // ones, OrderAllowMultipleOrders and CarViewAvgWeight.
            MapFlag = RouteFlag = OrderFlag = CodebookFlag = ReportFlag = DriveQFlag = CarFlag = 0;
            // All eight low module bits are set, so Cars through Invoice are visible by default,
            // while DefaultConfUser and the higher bits are off.
            AppFlag = 0xFF;

            // A one-minute period is used unless a USERACTIVITYPERIOD row gives seconds.
            UserActivityPeriod = TimeSpan.FromMinutes(1);

            AetrWeekShift = TimeSpan.Zero;
            WorkSource = CommonObjects.CarMJParams.WORK_SOURCE.None;

            // These message numbers are kept unless a PRIVATEDRIVEMESSAGES row parses
            // successfully.
            MsgPrivateDrive = 31201;
            MsgOfficialDrive = 31202;

            // These instances must exist before the loop runs, because the expenses,
            // disable-customers and MG cases write into them instead of creating new ones.
            Expenses = new CSettingsExpenses();
            Presentation = new CSettingsPresentation(null);

            DisableCustomers = new Dictionary<string, object>();

            AlarmSuccess = new CAlarmSuccessCollection(string.Empty);
            AlarmSuccessCars = new CAlarmSuccessCars(string.Empty);

            // Zero leaves all three modules disabled until their rows supply bits.
            Stazkovac = 0;
            Fakturovac = 0;
            Mzdy = 0;

            // Settings for country :
            HomeCountryCode = "CZ";
            HomeCurrencyCode = "CZK";
            // MG has no settings of its own until MG_ rows are passed to its Load method.
            MG = new CMG();

            // This repeats the field's implicit false default, so the credit check is off unless
            // CUSTOMERCREDITCHECK is exactly "1".
            CustomerCreditCheckEnabled = false;
        }
    }
}
