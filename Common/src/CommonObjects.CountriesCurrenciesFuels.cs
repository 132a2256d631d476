/*
 * Models reference data read from a database through ETSQLClass readers: countries, fuel cards,
 * expense types, exchange-rate sources, exchange-rate tables and fuel purchases. It also holds a
 * WGS coordinate type, a decoder for a unit's binary and analog input configuration, and a grid
 * adapter over alarms. Exchange rates flow from a per-country URL setting (CCurrencyURLs) into
 * CCURRENCIES, which downloads and parses one of four formats, appends the home currency at rate 1
 * and can write every rate to an archive procedure. CDateCurrencies caches one such table per
 * calendar day. CFuels loads fuel records for a car and lazily sums quantities and prices,
 * converting foreign currencies through a rate table read from the database.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using static Common.Forms.GridFilter;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using static Common.CommonMethods;
using System.Xml;
using System.Net;
using MelnoVo;
using Oracle.DataAccess.Client;

namespace Common {
    public partial class CommonObjects {
        public partial class CAlarms : List<CAlarm>, IColumnDefinition {
            /// <summary>
            /// Builds a new list on every read, so each caller gets its own definitions; the keys
            /// "order", "name" and "point" must match the cases handled in Rows.
            /// </summary>
            public List<CColumnDefinition> Columns {
                get {
                    return new List<CColumnDefinition>() {
                        new CColumnDefinition("order", null, 10301, 100, typeof(int)),
                        new CColumnDefinition("name", null, 10304, 300, typeof(string)),
                        new CColumnDefinition("point", null, 32045, 200, typeof(string))
                    };
                }
            }
            /// <summary>
            /// A null column name returns the whole alarm object. "order" is a 1-based position
            /// derived from the index (row 0 shows 1) rather than a stored value. Unknown names
            /// give null.
            /// </summary>
            public object Rows(int i, string name) {
                if (name == null) { return this[i]; }
                switch (name) {
                    case "order": return i + 1;
                    case "name": return this[i].Name;
                    case "point": return this[i].NamePoint;
                    default: return null;
                }
            }
            public int RowCountAll { get { return this.Count; } }
            /// <summary>
            /// The setter stores any value as given; no check against Count is made here.
            /// </summary>
            public int SelectedRow { get { return m_iSelected; } set { m_iSelected = value; } }
            /// <summary>
            /// Serves as both setter and getter. A non-null b must be a boxed bool and is written
            /// to the alarm's Visible flag before the flag is returned. Passing null only reads.
            /// </summary>
            public bool RowVisible(int i, object b) {
                if (b != null) { this[i].Visible = (bool)b; }
                return this[i].Visible;
            }
            public int Id(int i) { return this[i].Id; }
        }

        /// <summary>
        /// Holds a geographic position with x as longitude and y as latitude, as the E/W and N/S
        /// letters chosen in StringX and StringY show.
        /// </summary>
        public class WGS {

            public double x;
            public double y;

            public WGS(PointF p) {
                x = p.X;
                y = p.Y;
            }

            public WGS(double x, double y) {
                this.x = x;
                this.y = y;
            }

            /// <summary>
            /// Reads the columns "wgs_x" and "wgs_y" plus an optional suffix, so one row can carry
            /// several positions; for example postfix "2" reads "wgs_x2" and "wgs_y2". A null
            /// postfix means no suffix.
            /// </summary>
            public WGS(ETDataReader rd, string postfix) {
                if(postfix == null) postfix = string.Empty;
                x = rd.GetDouble("wgs_x" + postfix);
                y = rd.GetDouble("wgs_y" + postfix);
            }

            public WGS Clone() {
                return new WGS(x, y);
            }

            /// <summary>
            /// Metres divided by 1000, so 2500 m gives 2.5 km.
            /// </summary>
            public double DistanceKm(WGS p) {
                return DistanceM(p) / 1000.0;
            }

            public double DistanceM(WGS p) {
                return DistanceM(this, p);
            }

            /// <summary>
            /// Projects both points to UTM through Souradnice.Wgs2Utm and measures the straight
            /// line in that plane, not along the sphere.
            /// </summary>
            public static double DistanceM(WGS a, WGS b) {
                Souradnice.udtPoint pa = Souradnice.Wgs2Utm(a);
                Souradnice.udtPoint pb = Souradnice.Wgs2Utm(b);
                return DistanceM(pa, pb);
            }

            /// <summary>
            /// Plain Pythagoras on projected coordinates: points (0, 0) and (3000, 4000) give 5000.
            /// </summary>
            public static double DistanceM(Souradnice.udtPoint p1, Souradnice.udtPoint p2) {
                return Math.Sqrt(((p1.x - p2.x) * (p1.x - p2.x)) + ((p1.y - p2.y) * (p1.y - p2.y)));
            }

            /// <summary>
            /// Narrows both values to float, keeping only about seven significant digits.
            /// </summary>
            public PointF ToPointF() {
                return new PointF((float)x, (float)y);
            }

            public override string ToString() {
                return string.Format("{0}, {1}", StringX, StringY);
            }

            /// <summary>
            /// Splits x into degrees, minutes and seconds with Souradnice.udtDeg3.FromDouble and
            /// prints two-digit fields with char 176 as the degree sign. If FromDouble yields 14,
            /// 25 and 30, the text is 14°25'30"E. Zero and positive values get E, negative values
            /// W.
            /// </summary>
            public string StringX {
                get {
                    Souradnice.udtDeg3 d = Souradnice.udtDeg3.FromDouble(x);
                    string card = x >= 0 ? "E" : "W";
                    return string.Format("{0:00}{1}{2:00}'{3:00}\"{4}", d.Deg, Convert.ToChar(176), d.Min, d.Sec, card);
                }
            }

            /// <summary>
            /// Same layout as StringX, applied to y; zero and positive values get N, negative
            /// values S.
            /// </summary>
            public string StringY {
                get {
                    Souradnice.udtDeg3 d = Souradnice.udtDeg3.FromDouble(y);
                    string card = y >= 0 ? "N" : "S";
                    return string.Format("{0:00}{1}{2:00}'{3:00}\"{4}", d.Deg, Convert.ToChar(176), d.Min, d.Sec, card);
                }
            }
        }
        /// <summary>
        /// Decodes a unit's input configuration: bit masks of binary inputs and outputs, four
        /// analog readings, and two pipe-separated strings that map signal names to binary bit
        /// masks and analog channel indexes.
        /// </summary>
        public class INPUTS {
            public double[] Ana;
            public int BinIn;
            public int BinOut;
            /// <summary>
            /// Zero-based analog channel used for the second temperature. It falls back to the
            /// "TEMPERATURE 1" channel, or is -1 when neither name is configured.
            /// </summary>
            public int iTemp2;
            public Dictionary<string, int> Signals;
            public Dictionary<string, int> SignalsAna;
            public string signals;
            public string signals_ana;   // 1|TEMPERATURE 1|2|OIL PRESSURE|3|COLANT TEMPERATURE|4|-|12|BATERY VOLTAGE|
            /// <summary>
            /// Reads bin_in, bin_out, ana_in_1 to ana_in_4 and both signal strings from the current
            /// row and passes them to the main constructor.
            /// </summary>
            public INPUTS(ETDataReader rd)
                : this(rd.GetInt32("bin_in"), rd.GetInt32("bin_out"),
                                    new double[] { 
                                        rd.GetDouble("ana_in_1"), rd.GetDouble("ana_in_2"), 
                                        rd.GetDouble("ana_in_3"), rd.GetDouble("ana_in_4") 
                                    },
                                    rd.GetString("signals"), rd.GetString("signals_ana")) {
            }
            /// <summary>
            /// Both signal strings must be non-null, because Split is called on them directly.
            /// </summary>
            public INPUTS(int binin, int binout, double[] ana, string signals, string signals_ana) {
                Ana = ana;
                BinIn = binin;
                BinOut = binout;
                this.signals = signals;
                this.signals_ana = signals_ana;

                // The text is read as number|name pairs. "1|KEY|3|DOOR|" splits into "1", "KEY",
                // "3", "DOOR", "", and the unpaired trailing element ends the loop. KEY gets mask
                // 1 << 0 = 1 and DOOR gets 1 << 2 = 4. A repeated name keeps its first mask, and a
                // non-numeric number makes Convert.ToInt32 throw.
                string[] sSigs = signals.Split('|');
                this.Signals = new Dictionary<string, int>();
                for (int i = 0; i < sSigs.Length; i += 2) {
                    if (i + 1 >= sSigs.Length) {
                        break;
                    }
                    if (!Signals.ContainsKey(sSigs[i + 1])) {
                        Signals.Add(sSigs[i + 1], 1 << (Convert.ToInt32(sSigs[i]) - 1));
                    }
                }

                // Analog pairs store a zero-based channel index instead of a mask, so "3|PRESSURE"
                // maps PRESSURE to 2.
                sSigs = signals_ana.Split('|');
                SignalsAna = new Dictionary<string, int>();
                for (int i = 0; i < sSigs.Length; i += 2) {
                    if (i + 1 >= sSigs.Length) {
                        break;
                    }
                    if (!SignalsAna.ContainsKey(sSigs[i + 1])) {
                        SignalsAna.Add(sSigs[i + 1], Convert.ToInt32(sSigs[i]) - 1);
                    }
                }

                // Prefers the channel named "TEMPERATURE 2" and falls back to "TEMPERATURE 1", so
                // iTemp2 may point at the first sensor.
                if (SignalsAna.ContainsKey("TEMPERATURE 2")) {
                    iTemp2 = SignalsAna["TEMPERATURE 2"];
                } else if (SignalsAna.ContainsKey("TEMPERATURE 1")) {
                    iTemp2 = SignalsAna["TEMPERATURE 1"];
                } else {
                    iTemp2 = -1;
                }
            }
            public bool IsBinIn(int i) { return IsBin(i, BinIn); }
            public bool IsBinOut(int i) { return IsBin(i, BinOut); }
            /// <summary>
            /// i is a zero-based bit position: Input 5 (binary 101) is true for i = 0 and i = 2 and
            /// false for i = 1.
            /// </summary>
            public bool IsBin(int i, int Input) {
                return (((Input & (1 << i)) != 0));
            }
            /// <summary>
            /// "ENGINE WORK" and "KEY" always test mask 1, whatever the configuration says. Other
            /// names must exist in Signals, or the result is -1. A BinIn of -1 means the instance's
            /// own BinIn is used. The result is 1 when any masked bit is set, otherwise 0.
            /// </summary>
            public int Signal(string Cid, int BinIn) {
                int iSignal;
                if (Cid == "ENGINE WORK" || Cid == "KEY") {
                    iSignal = 0x1; // z nejakeho zvlastniho duvodu je ignition na vystupu 1, i kdyz na vstupu 0
                } else {
                    if (!Signals.ContainsKey(Cid))
                        return -1;
                    iSignal = Signals[Cid];
                }
                int iBin = BinIn == -1 ? this.BinIn : BinIn;

                if ((iBin & iSignal) != 0) {
                    return 1;
                } else {
                    return 0;
                }
            }
            /// <summary>
            /// Names configured as binary signals are tested against the history entry's BinIn and
            /// give 1 or 0. The remaining handled names read values from HistoryEntry, and
            /// "TEMPERATURE 2" indexes HE.Ana with its configured channel. Anything else, including
            /// an unconfigured second temperature, gives NaN.
            /// </summary>
            public double Signal(string Cid, HistoryEntry HE) {
                if (Signals.ContainsKey(Cid)) {
                    return Signal(Cid, HE.BinIn);
                }
                switch (Cid) {
                    case "TEMPERATURE 1": return HE.Temperature;
                    case "TEMPERATURE 2": if (!SignalsAna.ContainsKey("TEMPERATURE 2")) return double.NaN;
                        return HE.Ana[this.SignalsAna["TEMPERATURE 2"]];
                    case "FUEL": return HE.Fuel;
                    case "SPEED": return HE.SpeedCan;
                }
                return double.NaN;
            }
            /// <summary>
            /// Reverse lookup by channel index. It scans the dictionary and returns the first name
            /// found, or null when no name uses that channel.
            /// </summary>
            public string SignalCidAna(int i) {
                foreach (KeyValuePair<string, int> pair in SignalsAna) {
                    if (pair.Value == i) {
                        return pair.Key;
                    }
                }
                return null;
            }
            public string sBinIn() {
                return sBinIn(BinIn);
            }
            /// <summary>
            /// Left-pads the binary text with zeros and keeps the last eight digits. 5 gives
            /// "00000101". 256 gives "00000000", because only the low eight digits survive. -1
            /// gives "11111111" from its 32-bit two's complement text.
            /// </summary>
            public static string sBinIn(int BinIn) {
                string suffix = "00000000" + Convert.ToString(BinIn, 2);
                return suffix.Substring(suffix.Length - 8);
            }
        }
        /// <summary>
        /// One country row. cf only changes how ToString renders it.
        /// </summary>
        public class Country {
            public int ID;
            public short Codenum;
            public string Code;
            public string Name;
            public double TimeZone;
            public bool SummerTime;
            public CountryFormat cf;
            public Country() { }
            public Country(ETDataReader rd, CountryFormat _cf) {
                ID = rd.GetInt32("id");
                Code = rd.GetString("cid");
                Name = rd.GetString("name");
                Codenum = rd.GetInt16("codenum");
                TimeZone = rd.GetDouble("time_zone");
                // Only a stored byte value of 1 counts as summer time; any other value gives
                // false.
                SummerTime = rd.GetByte("summer_time") == 1;
                cf = _cf;
            }
            /// <summary>
            /// Copies the fields one by one into a new instance; the format cf is carried over
            /// unchanged.
            /// </summary>
            public Country Copy() {
                return new Country() { ID = ID, Code = Code, Name = Name, Codenum = Codenum, TimeZone = TimeZone, SummerTime = SummerTime, cf = cf };
            }
            /// <summary>
            /// CountryCode format shows just the code; every other format shows "Code - Name".
            /// </summary>
            public override string ToString() {
                switch (cf) {
                    case CountryFormat.CountryCode: return Code;
                    default: return Code + " - " + Name;
                }
            }
        }
        /// <summary>
        /// List of countries paired with a hashtable that maps each trimmed cid to the item's list
        /// position, for fast lookup by code.
        /// </summary>
        public class Countries : List<Country> {
            /// <summary>
            /// Only the loading constructor and Copy fill this table. The parameterless constructor
            /// leaves it null, so Contains and the string indexer need an instance built by one of
            /// those two.
            /// </summary>
            Hashtable datah;
            public Countries() { }
            public Countries(DB_CP DBCP)
                : this(DBCP, CountryFormat.CountryCodeName) {
            }
            public Countries(DB_CP DBCP, CountryFormat cf) {
                ETDataReader rd;
                string sql;
                ETSQLClass o = new ETSQLClass();
                datah = new Hashtable();
                // DBCP.LangID is passed to the procedure to pick the language of the names.
                sql = string.Format("execute etuser.GetCountries @language = {0}", DBCP.LangID);
                rd = o.GetDr(DBCP, sql, ProcType.OutputTable);
                int i = 0;
                while (rd.Read()) {
                    Add(new Country(rd, cf));
                    // The key is the trimmed cid, while Country.Code keeps the raw value, so the
                    // string indexer and Find(string) compare different texts when cid has
                    // padding. A repeated trimmed cid makes Hashtable.Add throw ArgumentException.
                    datah.Add(rd.GetString("cid").Trim(), i);
                    i++;
                }
                rd.Close();
            }

            public Countries Copy() {
                return Copy(CountryFormat.Default);
            }

            /// <summary>
            /// Copies every country with the requested format. The cloned hashtable's positions
            /// stay valid because the copies are added in the same order.
            /// </summary>
            public Countries Copy(CountryFormat cf) {
                Countries countries;
                countries = new Countries();
                Country country = new Country();
                foreach (Country cOld in this) {
                    country = cOld.Copy();
                    country.cf = cf;
                    countries.Add(country);
                }
                countries.datah = (Hashtable)this.datah.Clone();
                return countries;
            }
            /// <summary>
            /// Looks the code up in the hashtable, so the comparison is exact and case-sensitive on
            /// the trimmed key.
            /// </summary>
            public bool Contains(string Code) {
                return datah.Contains(Code);
            }
            /// <summary>
            /// Returns null when the code is absent, unlike Find(string), which returns an empty
            /// Country.
            /// </summary>
            public Country this[string Code] {
                get {
                    if (!datah.ContainsKey(Code)) {
                        return null;
                    }
                    return base[(int)datah[Code]];
                }
            }
            /// <summary>
            /// Linear scan for the first country with that numeric code; null if none matches.
            /// </summary>
            public Country this[short Codenum] {
                get {
                    foreach (Country c in this) {
                        if (c.Codenum == Codenum) {
                            return c;
                        }
                    }
                    return null;
                }
            }
            /// <summary>
            /// When nothing matches, a new empty Country (ID 0, null strings) is returned instead
            /// of null, so callers cannot test for null to detect a miss.
            /// </summary>
            public Country Find(int Id) {
                foreach (Country c in this) {
                    if (c.ID == Id) {
                        return c;
                    }
                }
                return new Country();
            }
            /// <summary>
            /// Exact, case-sensitive comparison against the raw Code; a miss again returns an empty
            /// Country.
            /// </summary>
            public Country Find(string CountryCode) {
                foreach (Country c in this) {
                    if (c.Code == CountryCode) {
                        return c;
                    }
                }
                return new Country();
            }
        }
        /// <summary>
        /// ToString returns Desc, so lists and combo boxes display the description, and
        /// CFuelCards.Find also matches on it.
        /// </summary>
        public class CFuelCard {
            public string Name;
            public string Desc;
            public string IdExternal;
            public CFuelCard() {
                Name = Desc = IdExternal = string.Empty;
            }
            public CFuelCard(ETDataReader rd) {
                Name = rd.GetString("name");
                Desc = rd.GetString("desc");
                IdExternal = rd.GetString("id_external");
            }
            public override string ToString() {
                return Desc;
            }
        }
        /// <summary>
        /// Filled once from the procedure Sped_FuelCard_Get when constructed.
        /// </summary>
        public class CFuelCards : List<CFuelCard> {
            public CFuelCards(DB_CP DBCP) {
                ETSQLClass o = new ETSQLClass();
                string sql = "execute etuser.Sped_FuelCard_Get";
                ETDataReader rd = o.GetDr(DBCP, sql, ProcType.OutputReturnTable);
                Clear();
                while (rd.Read()) {
                    Add(new CFuelCard(rd));
                }
                rd.Close();
            }
            /// <summary>
            /// Matches Desc without regard to case, using ToLower on both sides. A null desc
            /// throws, and a miss returns an empty card whose fields are all empty strings.
            /// </summary>
            public CFuelCard Find(string desc) {
                foreach (CFuelCard o in this) {
                    if (o.Desc.ToLower() == desc.ToLower()) {
                        return o;
                    }
                }
                return new CFuelCard();
            }
        }
        /// <summary>
        /// The default constructor sets Id to -1, which is what CExpansesTypes.Find returns for an
        /// unknown description.
        /// </summary>
        public class CExpansesType {
            public int Id;
            public string Name;
            public string Desc;
            public string IdExternal;
            public CExpansesType() {
                Id = -1;
                Name = Desc = IdExternal = string.Empty;
            }
            public CExpansesType(ETDataReader rd) {
                Id = rd.GetInt32("id");
                Name = rd.GetString("name");
                Desc = rd.GetString("desc");
                IdExternal = rd.GetString("id_external");
            }
            public override string ToString() {
                return Desc;
            }
        }
        public class CExpansesTypes : List<CExpansesType> {
            public CExpansesTypes(DB_CP DBCP) {
                ETSQLClass o = new ETSQLClass();
                string sql = "execute etuser.Sped_ExpansesType_Get";
                ETDataReader rd = o.GetDr(DBCP, sql, ProcType.OutputReturnTable);
                Clear();
                while (rd.Read()) {
                    Add(new CExpansesType(rd));
                }
                rd.Close();
            }
            /// <summary>
            /// Matches Desc without regard to case. A miss returns an item with Id -1, and a null
            /// desc throws.
            /// </summary>
            public CExpansesType Find(string desc) {
                foreach (CExpansesType o in this) {
                    if (o.Desc.ToLower() == desc.ToLower()) {
                        return o;
                    }
                }
                return new CExpansesType();
            }
        }
        public class CCurrencyURL {
            public enum TYPES { CNB, NBS, Norway, ECB }
            public TYPES Type;
            public string URL;
            public string CountryCode;
            public CCurrencyURL(ETDataReader rd) {
                // value_float is rounded to an integer and cast to TYPES: 0 CNB, 1 NBS, 2 Norway,
                // 3 ECB. Other numbers give an undefined enum value, which no branch of the
                // CCURRENCIES parser handles, so no rates are read for it.
                Type = (TYPES)(int)Math.Round(rd.GetDouble("value_float"), 0);
                URL = rd.GetString("value_text");
                CountryCode = rd.GetString("name");
                // The country code is the last two characters of the setting name, so a name
                // ending in "_SK" gives "SK"; a name shorter than two characters throws.
                CountryCode = CountryCode.Substring(CountryCode.Length - 2);
            }
            public CCurrencyURL(TYPES type, string url, string countrycode) {
                Type = type;
                URL = url;
                CountryCode = countrycode;
            }
        }
        /// <summary>
        /// Rate sources keyed by two-letter country code.
        /// </summary>
        public class CCurrencyURLs : Dictionary<string, CommonObjects.CCurrencyURL> {
            /// <summary>
            /// Keeps the first entry for each country code; later entries with the same code are
            /// ignored instead of throwing.
            /// </summary>
            public void Add(CCurrencyURL url) {
                if (!ContainsKey(url.CountryCode))
                    base.Add(url.CountryCode, url);
            }
            public CCurrencyURLs(CommonObjects.DB_CP DBCP)
                : base() {
                string sql;
                ETDataReader rd;
                ETSQLClass o = new ETSQLClass();

                sql = string.Format("execute etuser.System_Get @name = N'{0}%'", "CourseListURL_");
                rd = o.GetDr(DBCP, sql, ProcType.OutputTable);
                while (rd.Read()) {
                    Add(new CCurrencyURL(rd));
                }
                rd.Close();
                // Built-in sources are added only when the settings supply none for CZ or SK. The
                // CZ address contains a {0:d.M.yyyy} placeholder that CDateCurrencies.Get fills
                // with the day; the SK address has no placeholder, so the requested date does not
                // change it.
                if (!ContainsKey("CZ")) {
                    Add(new CCurrencyURL(CCurrencyURL.TYPES.CNB, "http://www.cnb.cz/cs/financni_trhy/devizovy_trh/kurzy_devizoveho_trhu/denni_kurz.txt?date={0:d.M.yyyy}", "CZ"));
                }
                if (!ContainsKey("SK")) {
                    Add(new CCurrencyURL(CCurrencyURL.TYPES.ECB, "http://www.ecb.europa.eu/stats/eurofxref/eurofxref-daily.xml", "SK"));
                }
            }
        }
        /// <summary>
        /// Exchange is the rate for one unit, already divided by Amount, the quantity the source
        /// quotes. Date is not set by the constructor.
        /// </summary>
        public class CCURRENCY_ITEM {
            public string Name;
            public string Abbrev;
            public string Code;
            public double Exchange;
            public int Amount;
            public DateTime Date;
            public CCURRENCY_ITEM(string name, string abbrev, string code, double exchange, int amount) {
                Name = name;
                Abbrev = abbrev;
                Code = code;
                Exchange = exchange;
                Amount = amount;
            }
            public override string ToString() {
                return Name;
            }
        }
        /// <summary>
        /// Exchange-rate table keyed by currency code, with the date the rates are valid from and
        /// the home country they refer to.
        /// </summary>
        public class CCURRENCIES : Dictionary<string, CCURRENCY_ITEM> {
            public DateTime ValidFrom;
            public string HomeCountry;
            /// <summary>
            /// Doubles single quotes so the value can sit inside a quoted SQL literal; null stays
            /// null and prints as empty text in string.Format.
            /// </summary>
            static string SqlText(string s) {
                return s == null ? null : s.Replace("'", "''");
            }
            /// <summary>
            /// Loads stored rates for a home country. A database NULL exchange becomes 1. A
            /// repeated currency_code makes Dictionary.Add throw. ValidFrom is not set here.
            /// </summary>
            public CCURRENCIES(DB_CP DBCP, string sHomeCountry) {
                string sql;
                ETDataReader rd;
                ETSQLClass o = new ETSQLClass();
                double dExchange;

                HomeCountry = sHomeCountry;

                sql = string.Format("execute etuser.Expense_CurrencyGet @home_country = '{0}'", SqlText(sHomeCountry));
                rd = o.GetDr(DBCP, sql, ProcType.OutputReturnTable);

                while (rd.Read()) {
                    if (rd.IsDBNull("exchange")) {
                        dExchange = 1;
                    } else {
                        dExchange = rd.GetDouble("exchange");
                    }

                    Add(rd.GetString("currency_code"),
                        new CCURRENCY_ITEM(
                            rd.GetString("currency_text"),
                            rd.GetString("abbrev"),
                            rd.GetString("currency_code"),
                            dExchange,
                            rd.GetInt32("amount")));
                }
                rd.Close();
            }
            /// <summary>
            /// Short display forms for three codes; any other code is returned unchanged.
            /// </summary>
            static string CurrencyAbbrev(string CurrencyCode) {
                switch (CurrencyCode) {
                    case "CZK": return "Kč";
                    case "SKK": return "SK";
                    case "EUR": return "Eur";
                }
                return CurrencyCode;
            }
            /// <summary>
            /// Downloads a rate sheet and parses it by format type. Afterwards it adds the home
            /// currency, using a code looked up for ValidFrom. Any failure is rethrown as a new
            /// exception with a localized message.
            /// </summary>
            public CCURRENCIES(string URL, CCurrencyURL.TYPES iTypeFileImport, Localizer L, string sHomeCountry, DB_CP DBCP) {
                HttpWebResponse oHWeb = null;
                Stream oSData = null;
                StreamReader readStream = null;
                try {
                    WebRequest request = WebRequest.Create(URL);
                    request.Credentials = CredentialCache.DefaultCredentials;
                    oHWeb = (HttpWebResponse)request.GetResponse();
                    // GetResponse usually throws WebException itself for error statuses. Its
                    // message text then carries the status code, and the catch below checks that
                    // text for "404".
                    if (oHWeb.StatusCode != HttpStatusCode.OK) {
                        throw new Exception("Error connect to '" + URL + "' - " + oHWeb.StatusDescription);
                    }

                    oSData = oHWeb.GetResponseStream();
                    // The response body is decoded with code page 1250.
                    readStream = new StreamReader(oSData, System.Text.Encoding.GetEncoding(1250));
                    string sLine;
                    string sCode;
                    string[] sSplit;
                    int iOriginal = 0;
                    int i;
                    double dHodnota = 0;

                    switch (iTypeFileImport) {
                        case CCurrencyURL.TYPES.CNB:
                            // Datum je na prvni radce
                            sLine = readStream.ReadLine();
                            // CNB layout: the date is the first ten characters of line one. Each
                            // data line has five pipe-separated fields: name, abbreviation,
                            // amount, code and rate. Lines with another field count are skipped.
                            ValidFrom = ETConvert.ToDateTime(sLine.Substring(0, 10) + " 00:00:00");
                            // preskocime druhou radku s NOTHING
                            readStream.ReadLine();

                            while ((sLine = readStream.ReadLine()) != null) {
                                sSplit = sLine.Split('|');
                                if (sSplit.Length == 5) {
                                    iOriginal = Convert.ToInt32(sSplit[2]);
                                    dHodnota = ETConvert.StringToDouble(sSplit[4]);
                                    // The quoted rate is divided by the amount: amount 100 with
                                    // rate 15.5 stores Exchange 0.155. An amount of 0 gives an
                                    // infinite value because the division is done in double.
                                    this.Add(sSplit[3], new CCURRENCY_ITEM(sSplit[0], sSplit[1], sSplit[3], dHodnota / iOriginal, iOriginal));
                                }
                            }
                            break;
                        case CCurrencyURL.TYPES.ECB:
                            // With XmlResolver set to null, no external resources are fetched
                            // while the document loads.
                            XmlDocument doc = new XmlDocument();
                            doc.XmlResolver = null;
                            doc.Load(readStream);
                            // The date is read from the "time" attribute of the first child of the
                            // root's third child node. Both this and the rate list below need that
                            // exact node layout, and any other layout throws into the catch.
                            ValidFrom = ETConvert.ToDateTime(doc.DocumentElement.ChildNodes[2].ChildNodes[0].Attributes["time"].Value);
                            XmlNodeList nodes = doc.DocumentElement.ChildNodes[2].ChildNodes[0].ChildNodes;
                            foreach (XmlNode node in nodes) {
                                // Only nodes whose first two attributes are "currency" and "rate",
                                // in that order, become entries.
                                if((node.Attributes[0].Name != "currency") || (node.Attributes[1].Name != "rate")) continue;
                                sCode = node.Attributes[0].Value;
                                iOriginal = 1;
                                // The quoted rate is inverted: a rate of 25 stores Exchange 0.04
                                // with Amount 1. Name, Abbrev and Code all take the currency code.
                                dHodnota = 1 / ETConvert.StringToDoubleEx(node.Attributes[1].Value);
                                this.Add(sCode, new CCURRENCY_ITEM(sCode, sCode, sCode, dHodnota / iOriginal, iOriginal));
                            }
                            break;

                        // NBS layout is fixed-width. Each non-empty line must start with "11".
                        // Then come the name at index 3 (15 chars), the abbreviation at 19 (10
                        // chars), the amount at 30 (4 chars), the code at 35 (3 chars) and the
                        // rate at 40 (7 chars). Error messages report the 1-based line and column
                        // 1, 31 or 41 of the failing field. Empty lines are counted but skipped.
                        // ValidFrom is not assigned in this branch.
                        case CCurrencyURL.TYPES.NBS:
                            i = 0;
                            while ((sLine = readStream.ReadLine()) != null) {
                                i++;
                                if (sLine == string.Empty) continue;
                                if (sLine.Substring(0, 2) != "11") {
                                    throw new Exception(string.Format(L.GetString(40156, "vadna data radek {0}, sloupec {1}"), i, 1));
                                }
                                sCode = sLine.Substring(35, 3);
                                try {
                                    iOriginal = Convert.ToInt32(sLine.Substring(30, 4));
                                } catch (Exception) {
                                    throw new Exception(string.Format(L.GetString(40156, "vadna data radek {0}, sloupec {1}"), i, 31));
                                }
                                try {
                                    dHodnota = ETConvert.StringToDoubleEx(sLine.Substring(40, 7));
                                } catch (Exception) {
                                    throw new Exception(string.Format(L.GetString(40156, "vadna data radek {0}, sloupec {1}"), i, 41));
                                }
                                Add(sCode, new CCURRENCY_ITEM(sLine.Substring(3, 15), sLine.Substring(19, 10), sCode, dHodnota / iOriginal, iOriginal));
                            }
                            break;
                        case CCurrencyURL.TYPES.Norway:

                            // The first line gives ValidFrom from its leading date; the header
                            // line after it is skipped.
                            sLine = readStream.ReadLine(); // obsahuje datum ve tvaru "01.06.2010"
                            ValidFrom = DateTime.ParseExact(sLine.Substring(0, 10), "dd.MM.yyyy", System.Globalization.CultureInfo.InvariantCulture);
                            sLine = readStream.ReadLine(); // hlavicka
                            while ((sLine = readStream.ReadLine()) != null) {
                                sSplit = sLine.Split(',');
                                // Lines must have exactly ten comma-separated fields. The name
                                // comes from field 0, the amount from 1, the code from 2 and the
                                // rate from 9. When the rate is 0, field 5 is used instead. Amount
                                // 100 with rate 80 stores Exchange 0.8.
                                if (sSplit.Length == 10) {
                                    iOriginal = Convert.ToInt32(sSplit[1]);
                                    dHodnota = ETConvert.StringToDouble(sSplit[9]);
                                    if (dHodnota == 0) {
                                        dHodnota = ETConvert.StringToDouble(sSplit[5]); // sell
                                    }
                                    this.Add(sSplit[2], new CCURRENCY_ITEM(sSplit[0], sSplit[0], sSplit[2], dHodnota / iOriginal, iOriginal));
                                }
                            }
                            break;
                    }
                    // Domaci mena neni v seznamu. Pridame si ji
                    {

                        // Only CZ and SK get a home-currency entry at Exchange 1 and Amount 1. Its
                        // code is what CurrencyCountry_Get returns for ValidFrom, or CZK or EUR
                        // when the result is null. If the sheet already contains that code, Add
                        // throws and the load fails through the catch.
                        ETSQLClass o = new ETSQLClass();
                        ETScalarObject sc;
                        sc = o.GetScalar(DBCP, string.Format("execute ETUser.CurrencyCountry_Get @country = '{0}', @date = '{1:yyyyMMdd HH:mm:ss}'", SqlText(sHomeCountry), ValidFrom), ProcType.OutputTable);
                        this.HomeCountry = sHomeCountry;
                        switch (sHomeCountry) {
                            case "CZ":
                                if (!sc.IsNull) sCode = sc.ToString();
                                else sCode = "CZK";
                                Add(sCode, new CCURRENCY_ITEM("Česko", CurrencyAbbrev(sCode), sCode, 1, 1));
                                break;
                            case "SK":
                                if (!sc.IsNull) sCode = sc.ToString();
                                else sCode = "EUR";
                                Add(sCode, new CCURRENCY_ITEM("Slovensko", CurrencyAbbrev(sCode), sCode, 1, 1));
                                break;
                        }
                    }


                } catch (Exception x) {
                    // Any exception whose message contains "404" is reported as a missing rate
                    // sheet. Others are reported as a load error with the original message
                    // appended. Only the message text is kept, not the original exception object.
                    if (x.Message.IndexOf("404") != -1) {
                        throw new Exception(L.GetString(40155, "kurzovni listek nenalezen, zkontrolujte datum"));
                    }
                    throw new Exception(L.GetString(40131, "chyba nacitani") + ": " + x.Message);
                }
                if (readStream != null) {
                    readStream.Close();
                }
                if (oSData != null) {
                    oSData.Close();
                }
                if (oHWeb != null) {
                    oHWeb.Close();
                }
            }
            /// <summary>
            /// Calls the archive procedure once per entry, home currency included, all with the
            /// same ValidFrom and HomeCountry. It returns the sum of the scalar results.
            /// </summary>
            public int SaveArchive(DB_CP DBCP) {
                ETSQLClass o = new ETSQLClass();
                string sql;
                int i = 0;
                foreach (KeyValuePair<string, CCURRENCY_ITEM> pair in this) {
                    sql = string.Format("execute ETUser.CurrencyArchive_Save @date_from='{0:yyyyMMdd HH:mm:ss}', @exchange={1}, @currency_code = '{2}', @home_country='{3}'", ValidFrom, ETConvert.DoubleToString(pair.Value.Exchange), SqlText(pair.Key), SqlText(HomeCountry));
                    i += o.GetScalar(DBCP, sql, ProcType.OutputReturnTable).ToInt32();
                }
                return i;
            }
            /// <summary>
            /// Downloads the rates for one source and archives them. It returns their ValidFrom
            /// when the archive calls return a non-zero total, otherwise DateTime.MinValue.
            /// </summary>
            public static DateTime SaveArchive(DB_CP DBCP, Localizer L, CCurrencyURL CurrencyUrl) {
                CCURRENCIES c = new CCURRENCIES(CurrencyUrl.URL, CurrencyUrl.Type, L, CurrencyUrl.CountryCode, DBCP);
                int i = c.SaveArchive(DBCP);
                if (i != 0) { return c.ValidFrom; }
                return DateTime.MinValue;
            }
        }
        /// <summary>
        /// Per-day cache of downloaded rate tables, keyed by date only.
        /// </summary>
        public class CDateCurrencies : Dictionary<DateTime, CCURRENCIES> {
            Localizer m_L;
            public CDateCurrencies(Localizer L) {
                m_L = L;
            }
            public CCURRENCIES Get(DateTime dt, CCurrencyURL CurrencyURL, DB_CP DBCP) {
                // Dropping the time makes every moment of a day share one entry. The key ignores
                // the source, so a second call for the same day with a different CurrencyURL
                // returns the table cached first. A failed download throws from the constructor
                // and nothing is cached.
                dt = dt.Date;
                if (!ContainsKey(dt))
                    Add(dt, new CCURRENCIES(string.Format(CurrencyURL.URL, dt), CurrencyURL.Type, m_L, CurrencyURL.CountryCode, DBCP));
                return this[dt];
            }
        }
        /// <summary>
        /// The enum values match the byte stored in the "type" column, which the reader constructor
        /// casts directly.
        /// </summary>
        public class CFuel {
            public enum FuelTypes {
                None = 0,
                Diesel = 1,
                Ekodiesel = 2,
                Benzin = 3,
                Lpg = 4,
                Cng = 5,
                Adblue = 6,
                AdBlueCan = 7,
                Ethanol = 8
            }
            public FuelTypes FuelType;
            public DateTime Date;
            public string Locality;
            public string Currency;
            public string IdCard;
            public string CarName;
            public string CarSpz;
            public string CountryCode;
            public string Provider;
            public int Id;
            public int IdCountry;
            public int IdCar;
            public float Amount;
            public float Price;
            public float PriceVat;
            /// <summary>
            /// Country code and locality joined by a comma, e.g. "DE, Berlin".
            /// </summary>
            public string Location {
                get { return string.Format("{0}, {1}", CountryCode, Locality); }
            }
            public CFuel() {
                FuelType = FuelTypes.None;
                Date = DateTime.MinValue;
                Locality = Currency = IdCard = CarName = CarSpz = CountryCode = string.Empty;
                IdCar = IdCountry;
                Amount = Price = PriceVat = 0;
            }
            public CFuel(ETDataReader rd) {
                Id = rd.GetInt32("id");
                IdCar = rd.GetInt32("id_car");
                FuelType = (FuelTypes)rd.GetByte("type");
                // ToLocalTime treats a DateTime of unspecified kind as UTC. This matches Load,
                // which sends its range to the database in UTC.
                Date = rd.GetDateTime("date").ToLocalTime();
                Locality = rd.GetString("locality");
                IdCountry = rd.GetInt32("id_country");
                Currency = rd.GetString("currency");
                IdCard = rd.GetString("id_card");
                Amount = rd.GetFloat("amount");
                Price = rd.GetFloat("price");
                PriceVat = rd.GetFloat("price_vat");
                CarName = rd.GetString("car_name");
                CarSpz = rd.GetString("car_spz");
                CountryCode = rd.GetString("country_code");
                Provider = rd.GetString("provider");
            }
            /// <summary>
            /// Some fuel types share one text id: Adblue with AdBlueCan, and Diesel with Ekodiesel.
            /// The enum name is passed as fallback text, and None or an unlisted value returns just
            /// the enum name.
            /// </summary>
            public static string FuelName(Localizer L, FuelTypes FuelType) {
                switch (FuelType) {
                    case FuelTypes.Adblue:
                    case FuelTypes.AdBlueCan: return L.GetString(43757, FuelType.ToString());
                    case FuelTypes.Benzin: return L.GetString(43758, FuelType.ToString());
                    case FuelTypes.Cng: return L.GetString(43759, FuelType.ToString());
                    case FuelTypes.Diesel:
                    case FuelTypes.Ekodiesel: return L.GetString(43760, FuelType.ToString());
                    case FuelTypes.Ethanol : return L.GetString(43761, FuelType.ToString());
                    case FuelTypes.Lpg: return L.GetString(43762, FuelType.ToString());
                }
                return FuelType.ToString();
            }
        }
        /// <summary>
        /// m_Amount and m_PriceVat use NaN to mean "not yet computed". Neither Load nor List
        /// changes clear them, so totals should be read only once the list is complete.
        /// </summary>
        public class CFuels : List<CFuel> {
            float m_Amount;
            float m_PriceVat;
            public CFuels() {
                m_Amount = m_PriceVat = float.NaN;
            }
            public void Load(int IdCar, DateTime dtFrom, DateTime dtTo, DB_CP DBCP) {
                Load(IdCar, dtFrom, dtTo, DBCP, false);
            }
            public void Load(int IdCar, DateTime dtFrom, DateTime dtTo, DB_CP DBCP, bool boAll) {
                CFuel f;
                ETSQLClass o = new ETSQLClass();
                // The local date range is converted to UTC before it is written into the procedure
                // call.
                string sql = string.Format("execute ETUser.Fuel_Get @id_car = {0}, @date_from = '{1:yyyyMMdd HH:mm:ss}', @date_to = '{2:yyyyMMdd HH:mm:ss}'", IdCar, dtFrom.ToUniversalTime(), dtTo.ToUniversalTime());
                ETDataReader rd = o.GetDr(DBCP, sql, ProcType.OutputReturnTable);
                while (rd.Read()) {
                    f = new CFuel(rd);
                    // Unless boAll is true, only Benzin, Diesel and Ekodiesel rows are kept, so
                    // other types such as LPG or AdBlue stay out of the totals.
                    if (boAll || f.FuelType == CFuel.FuelTypes.Benzin || f.FuelType == CFuel.FuelTypes.Diesel || f.FuelType == CFuel.FuelTypes.Ekodiesel) {
                        Add(f);
                    }
                }
                rd.Close();
            }
            /// <summary>
            /// The first read sums all quantities and caches the result: rows of 40 and 35.5 give
            /// 75.5 on every later read.
            /// </summary>
            public float Amount {
                get {
                    if (float.IsNaN(m_Amount)) {
                        m_Amount = 0f;
                        foreach (CFuel f in this) {
                            m_Amount += f.Amount;
                        }
                    }
                    return m_Amount;
                }
            }
            /// <summary>
            /// CZK prices are added as they are. Other currencies are multiplied by Exchange from a
            /// rate table loaded from the database once, on the first foreign row, so 100 in a
            /// currency with Exchange 25 adds 2500. An unknown currency makes the lookup throw. The
            /// cache is then reset to NaN, the error is shown and 0 is returned.
            /// </summary>
            public float PriceVat(DB_CP DBCP, string sHomeCountry) {
                CCURRENCIES c = null;
                try {
                    if (float.IsNaN(m_PriceVat)) {
                        m_PriceVat = 0f;
                        foreach (CFuel f in this) {
                            if (f.Currency == "CZK") {
                                m_PriceVat += f.PriceVat;
                            } else {
                                if (c == null) {
                                    c = new CCURRENCIES(DBCP, sHomeCountry);
                                }
                                m_PriceVat += (float)(f.PriceVat * c[f.Currency].Exchange);
                            }
                        }
                    }
                    return m_PriceVat;
                } catch (Exception x) {
                    m_PriceVat = float.NaN;
                    Localizer.ShowExceptionS("CFuels.PriceVat: ", x, true);
                    return 0f;
                }
            }

        }
        public partial class CEmail {
            public string From;
            public string To;
            public string Subject;
            public string Body;
            public string Attachment;
            public int Flag;
            public int Id;
        }
    }
}
