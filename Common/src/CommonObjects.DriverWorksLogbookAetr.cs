/*
 * Holds the records that are read from and written to the database through stored procedures:
 * driver work intervals, day and night time totals, logbook entries with their encoded terminal
 * and signal lists, and AETR details, durations and messages. Loaders build a query with the date
 * bounds converted to UTC, leaving out the upper bound when it is DateTime.MaxValue. They read
 * rows into list subclasses and convert each row date back to local time. CLBTerminals and
 * CLBSignals round-trip a "|"-separated string whose first segment names the format version handed
 * to every item's parser. CAetrDetailes.Save compares new details and durations with previously
 * loaded ones, queues delete, update and insert commands only for what differs, and flushes the
 * queue.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;

namespace Common
{
    public partial class CommonObjects
    {
        #region Driver works
        public partial class DriverWork : WorkBasic
        {
            /// <summary>
            /// Builds an interval in memory: Id is -1, unlike rows from the reader constructor,
            /// which take their id from the "id" column. Car name and plate start empty rather than
            /// null.
            /// </summary>
            public DriverWork(int idcar, Flags flag, Types type, DateTime from, DateTime to) {
                Id = -1;
                IdCar = idcar;
                Flag = flag;
                Type = type;
                From = from;
                To = to;
                CarName = CarSpz = string.Empty;
            }

            public DriverWork(ETDataReader rd)
            {
                Id = rd.GetInt32("id");
                IdCar = rd.GetInt32("id_car");
                // Flag and type arrive as bytes and are cast straight to the enums, so a byte with
                // no matching member becomes an unnamed enum value and no error is raised.
                Flag = (Flags)rd.GetByte("flag");
                Type = (Types)rd.GetByte("type");
                // Load sends its bounds to the procedure in UTC, so row dates are treated as UTC
                // and turned into local time here, matching the local DateTimes callers work with.
                From = rd.GetDateTime("date_from").ToLocalTime();
                To = rd.GetDateTime("date_to").ToLocalTime();
                CarName = rd.GetString("car_name");
                CarSpz = rd.GetString("car_spz");
            }

        }
        /// <summary>
        /// List of one driver's work intervals that is also reachable through IWorks by index (Get,
        /// Insert). InsertStops and Last rely on the list being ordered by From, which MySort
        /// provides.
        /// </summary>
        public class DriverWorks : List<DriverWork>, IWorks
        {
            /// <summary>
            /// Set only through AddLastStand; stays null until then.
            /// </summary>
            public DriverWork m_dwLast;
            /// <summary>
            /// These record the range last passed to Load and stay DateTime.MinValue before any
            /// load.
            /// </summary>
            public DateTime m_dtFrom;
            public DateTime m_dtTo;
            public DriverWorks() {
                m_dwLast = null;
                m_dtFrom = m_dtTo = DateTime.MinValue;
            }
            public void AddLastStand(DriverWork dw) {
                m_dwLast = dw;
            }

            /// <summary>
            /// Rows are appended to whatever the list already holds. After the reader is closed,
            /// the whole list goes to WorksRepair together with the boAetr flag.
            /// </summary>
            public void Load(DB_CP DBCP, int IdDriver, DateTime dtFrom, DateTime dtTo, bool boAetr)
            {
                m_dtFrom = dtFrom;
                m_dtTo = dtTo;
                ETSQLClass sql = new ETSQLClass();
                string query = string.Format("execute etuser.Driver_GetWorks @id_driver = {0}, @from = '{1:yyyyMMdd HH:mm:ss}'",
                    IdDriver, dtFrom.ToUniversalTime());
                // DateTime.MaxValue means no upper bound: the @to parameter is then left out of
                // the call.
                if (dtTo != DateTime.MaxValue)
                    query += string.Format(", @to = '{0:yyyyMMdd HH:mm:ss}'", dtTo.ToUniversalTime());
                ETDataReader rd = sql.GetDr(DBCP, query, ProcType.OutputTable);
                while (rd.Read())
                {
                    Add(new DriverWork(rd));
                }
                rd.Close();
                WorksRepair(this, boAetr);
            }// end of Load
            /// <summary>
            /// Returns the final element, or null for an empty list; after MySort this is the
            /// interval that starts latest.
            /// </summary>
            public DriverWork Last
            {
                get
                {
                    if (Count > 0)
                        return this[Count - 1];
                    return null;
                }
            }
            /// <summary>
            /// Orders by start time only. List.Sort is not stable, so intervals with equal From may
            /// end up in either order.
            /// </summary>
            private static int Compare(DriverWork a, DriverWork b)
            {
                return a.From.CompareTo(b.From);
            }
            public void MySort() {
                Sort(Compare);
            }
            public WorkBasic Get(int i)
            {
                return this[i];
            }
            /// <summary>
            /// Passes -1 as the car id, so items added through IWorks have no car.
            /// </summary>
            public void Insert(int i, WorkBasic wb) {
                Insert(i, wb, -1);
            }
            public void Insert(int i, WorkBasic wb, int IdCar) {
                // A new DriverWork is stored rather than wb itself. It carries over only flag,
                // type, From, To and the given car id; its Id is -1 and its car name and plate are
                // empty.
                DriverWork dw = new DriverWork(IdCar, wb.Flag, wb.Type, wb.From, wb.To);
                base.Insert(i, dw);
            }

            // Vlozi Stop type v mezirohu - musi byt serazen.
            public void InsertStops() {
                // Walks from the end towards the start so that an insert at i only shifts items
                // that have already been visited.
                if (Count == 0) return;
                for (int i = Count - 1; i > 0; i--) {
                    // Only a gap between two consecutive Go items produces a Stand. Touching or
                    // overlapping items (From <= previous To) get nothing.
                    if (this[i].Type == WorkBasic.Types.Go && this[i-1].Type == WorkBasic.Types.Go && this[i].From > this[i-1].To)
                        Insert(i, new DriverWork(this[i].IdCar, this[i-1].Flag, WorkBasic.Types.Stand, this[i-1].To, this[i].From), this[i].IdCar);
                }
            }
        }
        #endregion Driver works

        #region time structures
        /// <summary>
        /// Time totals split into day and night by kind of day. The fields are public and are
        /// filled by callers; this class only resets and sums them.
        /// </summary>
        public class DayNight
        {
            public TimeSpan Day;    //was between FromShiftTime and ToShiftTime
            public TimeSpan Night;  //was outside of FromShiftTime and ToShiftTime
            /// <summary>
            /// The pairs below repeat the day/night split for each kind of day named in the field
            /// names (Everyday, Saturday, Sunday, Holiday, SatHol, SunHol).
            /// </summary>
            public TimeSpan DayEveryday;
            public TimeSpan NightEveryday;
            public TimeSpan DaySaturday;
            public TimeSpan NightSaturday;
            public TimeSpan DaySunday;
            public TimeSpan NightSunday;
            public TimeSpan DayHoliday;
            public TimeSpan NightHoliday;
            public TimeSpan DaySatHol;
            public TimeSpan NightSatHol;
            public TimeSpan DaySunHol;
            public TimeSpan NightSunHol;

            public DayNight()
            {
                Zero();
            }

            /// <summary>
            /// Resets all fourteen fields; the constructor calls it, so a new instance starts at
            /// zero.
            /// </summary>
            public void Zero()
            {
                Day = Night = DayEveryday = NightEveryday = DaySaturday = NightSaturday = DaySunday = NightSunday = DayHoliday = NightHoliday
                    = DaySatHol = NightSatHol = DaySunHol = NightSunHol = TimeSpan.Zero;
            }

            /// <summary>
            /// Sums field by field into this instance. DN must not be null, and TimeSpan addition
            /// throws OverflowException if a total exceeds TimeSpan.MaxValue.
            /// </summary>
            public void Add(DayNight DN)
            {
                Day += DN.Day;
                Night += DN.Night;
                DayEveryday += DN.DayEveryday;
                NightEveryday += DN.NightEveryday;
                DaySaturday += DN.DaySaturday;
                NightSaturday += DN.NightSaturday;
                DaySunday += DN.DaySunday;
                NightSunday += DN.NightSunday;
                DayHoliday += DN.DayHoliday;
                NightHoliday += DN.NightHoliday;
                DaySatHol += DN.DaySatHol;
                NightSatHol += DN.NightSatHol;
                DaySunHol += DN.DaySunHol;
                NightSunHol += DN.NightSunHol;
            }
        } // end of class DayNight
        #endregion time structures

        #region CLogBook Items

        /// <summary>
        /// One terminal entry of a logbook item: a type character, a duration and an amount.
        /// </summary>
        public class CLBTerminal
        {
            public char TType;
            public TimeSpan Duration;
            public double Amount;
            public CLBTerminal(char ttype, TimeSpan duration, double amount) {
                TType = ttype;
                Duration = duration;
                Amount = amount;
            }
            // string = "ttype:secs:amount" for version "v1.0"
            public CLBTerminal(string Version, string s) {
                // Only "v1.0" is parsed; any other version leaves TType as '\0', Duration as zero
                // and Amount as 0.
                switch (Version) {
                    case "v1.0":
                        string[] ss = s.Split(':');
                        // An empty first part makes ss[0][0] throw IndexOutOfRangeException, and a
                        // missing or non-numeric seconds part makes the next line throw.
                        TType = ss[0][0];
                        Duration = TimeSpan.FromSeconds(Convert.ToInt32(ss[1]));
                        // Example: "T:600:0.0" gives type 'T' and a 10-minute duration, with the
                        // amount parsed by StringToDouble; "T:600" has no third part and gets
                        // Amount -1.
                        Amount = (ss.Length > 2) ? CommonMethods.ETConvert.StringToDouble(ss[2]) : -1;
                        break;
                }
            }
        }// end of CLBTerminal

        public class CLBTerminals : List<CLBTerminal>
        {
            // "v1.0|ttype:secs:amount|T:600:0.0|X:300:0.0"
            public string Output {
                // Always writes "v1.0" first, then one segment per item. Durations are cast to
                // whole seconds, so fractions of a second are lost on a round trip, and an empty
                // list yields just "v1.0".
                get {
                    string s = "v1.0";
                    foreach (CLBTerminal ct in this) {
                        s += string.Format("|{0}:{1}:{2}", ct.TType, ((int)ct.Duration.TotalSeconds), 
                            CommonMethods.ETConvert.DoubleToString(ct.Amount));
                    }
                    return s;
                }
            }
            public CLBTerminals() : base() { }
            /// <summary>
            /// The first segment is the version used for every item. A string without "|", such as
            /// "v1.0" alone or an empty string, yields an empty list, and a null string throws
            /// NullReferenceException.
            /// </summary>
            public CLBTerminals(string s) : this() {
                string[] ss = s.Split('|');
                if (ss.Length > 1) {
                    for (int i = 1; i < ss.Length; i++)
                        Add(new CLBTerminal(ss[0], ss[i]));
                }
            }
            /// <summary>
            /// Lists the type characters, for example "T, X". Substring(2) removes the leading ",
            /// ", and an empty list gives an empty string.
            /// </summary>
            public override string ToString()
            {
                string s = string.Empty;
                foreach (CLBTerminal ct in this)
                    s += ", " + ct.TType;
                if (s.Length != 0) s = s.Substring(2);
                return s;
            }
        }// end of CLBTerminals

        /// <summary>
        /// One signal entry of a logbook item: an identifier with two durations, two int values and
        /// two long values.
        /// </summary>
        public class CLBSignal
        {
            public string Cid;
            public TimeSpan tsOn;
            public TimeSpan tsOff;
            public int iOn;
            public int iOff;
            public long dOn;
            public long dOff;
            public CLBSignal(string cid, TimeSpan ton, TimeSpan tof, int ion, int iof, long don, long dof) { 
                Cid = cid; 
                tsOn = ton; 
                tsOff = tof;
                iOn = ion;
                iOff = iof;
                dOn = don;
                dOff = dof;
            }
            // string = "cid:son:soff:ion:ioff" for "v1.0", "cid:son:soff:ion:ioff:don:dof" for "v2.0"
            public CLBSignal(string Version, string s) {
                string[] ss;
                switch (Version) {
                    case "v1.0":
                        ss = s.Split(':');
                        Cid = ss[0];
                        tsOn = TimeSpan.FromSeconds(Convert.ToInt32(ss[1]));
                        tsOff = TimeSpan.FromSeconds(Convert.ToInt32(ss[2]));
                        iOn = Convert.ToInt32(ss[3]);
                        iOff = Convert.ToInt32(ss[4]);
                        break;
                    case "v2.0":
                        ss = s.Split(':');
                        Cid = ss[0];
                        tsOn = TimeSpan.FromSeconds(Convert.ToInt32(ss[1]));
                        tsOff = TimeSpan.FromSeconds(Convert.ToInt32(ss[2]));
                        iOn = Convert.ToInt32(ss[3]);
                        iOff = Convert.ToInt32(ss[4]);
                        dOn = Convert.ToInt64(ss[5]);
                        dOff = Convert.ToInt64(ss[6]);
                        break;
                }
            }
        }// end of CLBSignal

        public class CLBSignals : List<CLBSignal>
        {
            // "v2.0|cid:son:soff:ion:ioff:don:dof|..."
            public string Output {
                // Always writes "v2.0" with all seven fields, so a signal read from a "v1.0"
                // string is written back as "v2.0" with dOn and dOff set to 0.
                get {
                    string s = "v2.0";
                    foreach (CLBSignal cs in this) {
                        s += string.Format("|{0}:{1}:{2}:{3}:{4}:{5}:{6}", cs.Cid, 
                            ((int)cs.tsOn.TotalSeconds), ((int)cs.tsOff.TotalSeconds),
                            cs.iOn, cs.iOff, cs.dOn, cs.dOff);
                    }
                    return s;
                }
            }
            public CLBSignals() : base() { }
            /// <summary>
            /// Parsed like CLBTerminals: ss[0] is the version passed to each item, and a string
            /// without "|" yields an empty list.
            /// </summary>
            public CLBSignals(string s) : this() {
                string[] ss = s.Split('|');
                if (ss.Length > 1) {
                    for (int i = 1; i < ss.Length; i++)
                        Add(new CLBSignal(ss[0], ss[i]));
                }
            }
            public override string ToString()
            {
                string s = string.Empty;
                foreach (CLBSignal cs in this) {
                    // Skips these two identifiers and any signal with zero on-time. The others
                    // appear as "cid:tsOn" in TimeSpan's default format, for example "A:01:30:00".
                    if (cs.Cid == "ENGINE WORK" || cs.Cid == "KEY" || cs.tsOn == TimeSpan.Zero)    // technology identifiers
                        continue;
                    s += string.Format(", {0}:{1}", cs.Cid, cs.tsOn);
                }
                if (s.Length != 0) s = s.Substring(2);
                return s;
            }
        }

        /// <summary>
        /// One logbook row for a car. Its end location and distance are not read from the row but
        /// filled in by CLBItems.Load.
        /// </summary>
        public class CLBItem
        {
            /// <summary>
            /// Stored as an int in the "purpose" column and cast back on load; a value that matches
            /// no member is kept without error.
            /// </summary>
            public enum PURPOSE : int {
                None = 10392,
                Private = 31201,
                Official = 31202,
            }

            public WorkBasic.Types TType;
            public int Id;
            public int IdCar;
            public DateTime From;
            public DateTime To;
            /// <summary>
            /// From2 and To2 are not read from the row and keep DateTime.MinValue unless a caller
            /// sets them.
            /// </summary>
            public DateTime From2;
            public DateTime To2;
            public double DistanceFrom;
            public double DistanceTo;
            public double ConsumptionFlow;
            public double ConsumptionTank;
            public double Fuel;
            public string LocationFrom;
            public string LocationTo;
            public string Trailers;
            public string OrderNumber;
            public string Note;
            public string Fuelling;
            public Simples Drivers;
            public Simples Codrivers;
            public Simples AllDrivers;
            public CLBTerminals TerminalData;
            public CLBSignals Signals;
            public PURPOSE Purpose;
            public DayNight DN;
            public bool DriverChange;
            public bool PrivateDriveChange;

            /// <summary>
            /// Duration and Distance are derived on every read. Distance is 0 until DistanceTo has
            /// been filled from the next item.
            /// </summary>
            public TimeSpan Duration {
                get { return To - From; }
            }
            public double Distance {
                get{ return DistanceTo - DistanceFrom; }
            }
            public CLBItem() {
                Id = -1;
                TType = WorkBasic.Types.None;
                Id = IdCar = -1;
                From = To = From2 = To2 = DateTime.MinValue;
                DistanceFrom = DistanceTo = ConsumptionFlow = ConsumptionTank = Fuel = 0;
                LocationFrom = LocationTo = Trailers = OrderNumber = Note = string.Empty;
                // Fuelling starts null while the other strings start empty.
                Fuelling = null;
                Drivers = new Simples();
                Codrivers = new Simples();
                AllDrivers = new Simples();
                TerminalData = new CLBTerminals();
                Signals = new CLBSignals();
                Purpose = PURPOSE.None;
                DriverChange = PrivateDriveChange = false;
                DN = new DayNight();
            }
            // construct from datareader
            public CLBItem(ETDataReader rd) : this() {
                Id = rd.GetInt32("id");
                IdCar = rd.GetInt32("id_car");
                TType = (WorkBasic.Types)rd.GetInt32("ttype");
                From = rd.GetDateTime("date_from").ToLocalTime();
                To = rd.GetDateTime("date_to").ToLocalTime();
                LocationFrom = rd.GetString("location");
                DistanceFrom = rd.GetDouble("distance");
                ConsumptionFlow = rd.GetDouble("consumption_flow");
                ConsumptionTank = rd.GetDouble("consumption_tank");
                Fuel = rd.GetDouble("fuel");
                Drivers = new Simples(rd.GetString("drivers"));
                Codrivers = new Simples(rd.GetString("codrivers"));
                AllDrivers = new Simples(rd.GetString("alldrivers"));
                Trailers = rd.GetString("trailers");
                OrderNumber = rd.GetString("order_number");
                TerminalData = new CLBTerminals(rd.GetString("terminal_data"));
                Signals = new CLBSignals(rd.GetString("signals"));
                Purpose = (PURPOSE)rd.GetInt32("purpose");
                Note = rd.GetString("note");
                Fuelling = rd.GetString("fuelling");
            }
            // cids from driverciplist and drivers
            public static string Cids(Drivers aDrivers, Simples aDCA) {
                string s = string.Empty;
                DriverInfo di;
                foreach (Simple si in aDCA) {
                    di = aDrivers.ByID(si.Id);
                    if (di != null)
                        s += ", " + di.CID;
                }
                if (s.Length != 0) s = s.Substring(2);
                return s;
            }
        }// end of CLBItem

        public class CLBItems : List<CLBItem>
        {
            /// <summary>
            /// Appends rows to the existing list, and the upper bound is optional in the same way
            /// as in DriverWorks.Load.
            /// </summary>
            public void Load(DB_CP DBCP, int iCarID, DateTime dtFrom, DateTime dtTo) {
                ETSQLClass sql = new ETSQLClass();
                string query = string.Format("execute etuser.Logbook_Get @id_car = {0}, @date_from = '{1:yyyyMMdd HH:mm:ss}'",
                    iCarID, dtFrom.ToUniversalTime());
                if (dtTo != DateTime.MaxValue)
                    query += string.Format(", @date_to = '{0:yyyyMMdd HH:mm:ss}'", dtTo.ToUniversalTime());
                ETDataReader rd = sql.GetDr(DBCP, query, ProcType.OutputTable);
                while (rd.Read()) {
                    Add(new CLBItem(rd));
                }
                rd.Close();
                // Each item ends where the next one starts, so the rows are taken in the order the
                // procedure returns them. Example: items starting at 100 and 130 give the first
                // one DistanceTo 130 and Distance 30. If the list held items before this load, the
                // chain also links the last old item to the first new one.
                for (int i = 1; i < Count; i++) {
                    this[i-1].LocationTo = this[i].LocationFrom;
                    this[i-1].DistanceTo = this[i].DistanceFrom;
                }
                if (Count > 0) {
                    // The last item has no successor, so its end is set to its own start and its
                    // Distance is 0.
                    this[Count-1].LocationTo = this[Count-1].LocationFrom;
                    this[Count-1].DistanceTo = this[Count-1].DistanceFrom;
                }
            }
        }

        #endregion CLogBook Items Items

        #region AETR Definitions Items
        /// <summary>
        /// One AETR duration interval with a type and a rest type. FromReal is set only by the
        /// first constructor and stays DateTime.MinValue for rows from the reader.
        /// </summary>
        public class CAetrDuration {
            public DateTime From;
            public DateTime To;
            public DateTime FromReal;
            public TimeSpan Duration {
                get {
                    return To - From;
                }
            }
            /// <summary>
            /// Stored in the "order" column. Value 0 (None) is what CAetrDetailes uses to tell
            /// detail rows apart from duration rows.
            /// </summary>
            public enum TYPE : int {
                None = 0,
                Run = 1,
                Break = 2,
                Rest = 3,
                Run2 = 4,
                NoWeekFlag = 5,
                WeekRun1 = 6,
                WeekRun2 = 7,
                WeekRest = 8,
            }
            /// <summary>
            /// Stored in the "code" column.
            /// </summary>
            public enum REST_TYPE : int {
                Error = 0,
                Short = 2,
                Long = 3,
                Work = 4,
            }
            private REST_TYPE m_RestType;
            public REST_TYPE RestType {
                get { return m_RestType; }
                // Setting Short when the current value is Work or Short gives Long. In every other
                // case the larger numeric value wins. Examples: Error then Short gives Short (2);
                // Short then Short gives Long (3); Work then Short gives Long, although Work is
                // numerically larger; Long then Short stays Long.
                set {
                    if ((m_RestType == REST_TYPE.Work || m_RestType == REST_TYPE.Short) && value == REST_TYPE.Short)
                        m_RestType = REST_TYPE.Long;
                    else
                        m_RestType = (REST_TYPE)Math.Max((int)m_RestType, (int)value);
                }
            }
            public TYPE Type;
            public CAetrDuration(DateTime from, DateTime to, TYPE type, DateTime fromreal) {
                From = from;
                To = to;
                Type = type;
                FromReal = fromreal;
                // m_RestType starts at its default 0 (Error), so going through the setter leaves
                // it at Error.
                RestType = REST_TYPE.Error;
            }
            public CAetrDuration(ETDataReader rd) {
                Type = (TYPE)rd.GetInt32("order");
                From = rd.GetDateTime("date_from").ToLocalTime();
                To = rd.GetDateTime("date_to").ToLocalTime();
                // Writes the field directly, so the value from the row is kept as is and the
                // setter's rules are bypassed.
                m_RestType = (REST_TYPE)rd.GetInt32("code");
            }
            public override string ToString() {
                return string.Format("{0:dd.MM HH:mm}-{1:dd.MM HH:mm}({2}) - {3}({4})",
                    From, FromReal, CommonMethods.TimeSpanToString2(Duration), Type.ToString(), RestType.ToString());
            }
        }
        public class CAetrDurations : List<CAetrDuration> {
            public void Load(ETDataReader rd) {
                Add(new CAetrDuration(rd));
            }
            // sorting by date
            private static int CompareDate(CAetrDuration a, CAetrDuration b) {
                return (a.From.ToString("yyyyMMddHHmmss") + ((int)a.Type).ToString() + ((int)a.RestType).ToString()).CompareTo
                    (b.From.ToString("yyyyMMddHHmmss") + ((int)b.Type).ToString() + ((int)b.RestType).ToString());
            }
            public void SortDate() {
                Sort(CompareDate);
            }
        }
        /// <summary>
        /// One coded interval belonging to an AETR id, stored as a row with order 0.
        /// </summary>
        public class CAetrDetail {
            public int IdAetr;
            public TerminalData.Types Code;
            public DateTime From;
            public DateTime To;
            public TimeSpan Duration { get { return To - From; } }
            public CAetrDetail(ETDataReader rd) {
                IdAetr = rd.GetInt32("id_aetr");
                Code = (TerminalData.Types)rd.GetInt32("code");
                From = rd.GetDateTime("date_from").ToLocalTime();
                To = rd.GetDateTime("date_to").ToLocalTime();
            }
            public CAetrDetail(int idaetr, TerminalData.Types code, DateTime from, DateTime to) {
                IdAetr = idaetr;
                Code = code;
                From = from;
                To = to;
            }
            /// <summary>
            /// Every field is a value type, so the copy shares no state with the original.
            /// </summary>
            public CAetrDetail Clone() {
                return new CAetrDetail(IdAetr, Code, From, To);
            }
        }
        /// <summary>
        /// Holds the details and, separately, duration rows: Durations are filled by the
        /// constructor that takes iDet, and DuraCars by the constructor that takes a date.
        /// </summary>
        public class CAetrDetailes : List<CAetrDetail>
        {
            public CAetrDurations Durations;
            public CAetrDurations DuraCars;
            public CAetrDetailes() {
                Durations = new CAetrDurations();
                DuraCars = new CAetrDurations();
            }
            /// <summary>
            /// A negative id leaves all three lists empty. Otherwise rows with order 0 become
            /// details and all other rows go to DuraCars.
            /// </summary>
            public CAetrDetailes(DB_CP DBCP, int iIdAetr, DateTime dt) : this() {
                ETSQLClass sql = new ETSQLClass();
                if (iIdAetr < 0) return;

                ETDataReader rd;
                string query = string.Format(
                    "execute ETUser.Aetr_GetDetaCars @id_aetr={0}, @date_from='{1:yyyyMMdd HH:mm:ss}'",
                    iIdAetr, dt.ToUniversalTime());
                rd = sql.GetDr(DBCP, query, ProcType.OutputTable);
                while (rd.Read()) {
                    if (rd.GetInt32("order") == 0)
                        Add(new CAetrDetail(rd));
                    else
                        DuraCars.Load(rd);
                }
                rd.Close();
            }
            public CAetrDetailes(DB_CP DBCP, int iIdAetr, int iDet) : this() {
                ETSQLClass sql = new ETSQLClass();
                Durations.Clear();
                if (iIdAetr < 0) return;

                ETDataReader rd;
                string query = string.Format("execute ETUser.Aetr_GetDetailes @id_aetr={0}, @type=1{1}", iIdAetr,
                    (iDet == 1) ? string.Empty : ", @iDet=2");
                rd = sql.GetDr(DBCP, query, ProcType.OutputTable);
                while (rd.Read()) {
                    if (rd.GetInt32("order") == 0)
                        Add(new CAetrDetail(rd));
                    else
                        Durations.Load(rd);
                }
                rd.Close();
            }
            /// <summary>
            /// Only queues commands; nothing is sent until the queue is flushed. Unless dt is
            /// DateTime.MaxValue, rows from dt on are deleted first, then every item from index j
            /// on is inserted with order 0.
            /// </summary>
            public void Save(CSqlCmdQueue SqlCmds, int IdAetr, DateTime dt, int j) {
                if (dt != DateTime.MaxValue)
                    SqlCmds.Add(ProcType.None,
                        "execute ETUser.Aetr_DeleteDetaCars @id_aetr = {0}, @date_from = '{1:yyyyMMdd HH:mm:ss}'",
                        IdAetr, dt.ToUniversalTime());
                for (int i = j; i < Count; i++) {
                    SqlCmds.Add(ProcType.None,
                        "execute ETUser.Aetr_InsertDetaCar @id_aetr = {0}, @order = {1}, @code = {2}, @date_from = '{3:yyyyMMdd HH:mm:ss}', @date_to = '{4:yyyyMMdd HH:mm:ss}'",
                        IdAetr, 0, (int)this[i].Code, this[i].From.ToUniversalTime(), this[i].To.ToUniversalTime());
               }
            }

            /// <summary>
            /// Writes the changes from OldDets to this list into the queue, first for the details
            /// and then for Durations against OldDets.Durations. It always returns true.
            /// </summary>
            public bool Save(CSqlCmdQueue SqlCmds, int IdAetr, CAetrDetailes OldDets, CarMJParams.WORK_SOURCE WorkSource, int iDet) {
                int i = 0, j;
                string sErr;
                ETSQLClass sql;

                // An empty list queues nothing and returns before Flush.
                if (Count == 0) return true;
                // Skips new details that start before the first old one; they are not written. If
                // OldDets is empty, i stays 0 and everything is inserted.
                if (OldDets.Count > 0) {
                    for (; i < Count; i++) {
                        if (this[i].From >= OldDets[0].From)
                            break;
                    }
                }
                if (i == Count) return true;

                // j becomes the first old detail that starts at or after the first new detail
                // being compared.
                for (j = 0; j < OldDets.Count; j++) {
                    if (OldDets[j].From >= this[i].From)
                        break;
                }
                // Advances both lists while From, To and Code agree and stops at the first
                // difference. Example: new [A, B, C2] against old [A, B, C], where C2 has a later
                // To, stops at i = j = 2.
                while (i < Count && j < OldDets.Count) {
                    if (this[i].From == OldDets[j].From && this[i].To == OldDets[j].To && this[i].Code == OldDets[j].Code)
                        ++i;
                    else
                        break;
                    ++j;
                }
                // If the only difference is the final item of both lists, with the same From and
                // Code, one update replaces a delete and insert. In the example this updates C2
                // and leaves i = j = 3.
                if (j+1 == OldDets.Count && i + 1 == Count && OldDets[j].From == this[i].From && OldDets[j].Code == this[i].Code) {
                    SqlCmds.Add(ProcType.None, "execute etuser.Aetr_UpdateDetail @id_aetr = {0}, @date_from = '{1:yyyyMMdd HH:mm:ss}', @date_to = '{2:yyyyMMdd HH:mm:ss}', @order = {3}, @code = {4}, @iDet = {5}",
                        IdAetr, this[i].From.ToUniversalTime(), this[i].To.ToUniversalTime(), 0, (int)this[i].Code, iDet);
                    ++i;
                    ++j;
                }
                // Old rows from the first unmatched old detail onwards are deleted, and the loop
                // below inserts every remaining new detail.
                if (j < OldDets.Count)
                    SqlCmds.Add(ProcType.None, "execute ETUser.Aetr_DeleteDetailes @id_aetr = {0}, @date_to = '20000101 00:00:00', @date_from = '{1:yyyyMMdd HH:mm:ss}'{2}",
                        IdAetr, OldDets[j].From.ToUniversalTime(), (iDet == 1) ? string.Empty : ", @iDet=2");
                sErr = string.Format("Err {0}|", IdAetr);
                if (j < OldDets.Count)
                    sErr += string.Format("Delete1|{0:dd.MM.yyyy HH:mm:ss}|", OldDets[j].From);
                while (i < Count) {
                    SqlCmds.Add(ProcType.None,
                        "execute ETUser.Aetr_InsertDetail @id_aetr = {0}, @order = {1}, @code = {2}, @date_from = '{3:yyyyMMdd HH:mm:ss}', @date_to = '{4:yyyyMMdd HH:mm:ss}', @iDet = {5}",
                        IdAetr, 0, (int)this[i].Code, this[i].From.ToUniversalTime(), this[i].To.ToUniversalTime(), iDet);
                    ++i;
                }

                // Without durations the method returns here, so the detail commands above stay
                // queued and are not flushed.
                if (Durations.Count == 0) return true;

                // Both lists are sorted so that the front removal below can stop at the first
                // duration that starts less than 28 days before now (UTC).
                Durations.SortDate();
                OldDets.Durations.SortDate();
                while (Durations.Count > 0) {
                    if (Durations[0].From.ToUniversalTime() > DateTime.UtcNow.AddDays(-28))
                        break;
                    Durations.RemoveAt(0);
                }
                // Used as sets of indexes into Durations. BaseBreak marks durations identical to
                // an old one, which are skipped; BaseRun marks those that differ only in To, which
                // are updated. If two old durations match the same new index, Add throws
                // ArgumentException.
                Dictionary<int, Object> BaseBreak = new Dictionary<int,Object>();
                Dictionary<int, Object> BaseRun = new Dictionary<int,Object>();
                bool boLoad = false;
                // If any old duration has no match among the new ones, boLoad stays true, the loop
                // stops and every duration is reloaded. With no old durations boLoad stays false.
                for (i = 0; i < OldDets.Durations.Count; i++) {
                    boLoad = true;
                    for (j = 0; j < Durations.Count; j++) {
                        if (Durations[j].From == OldDets.Durations[i].From && Durations[j].To == OldDets.Durations[i].To
                            && Durations[j].Type == OldDets.Durations[i].Type && Durations[j].RestType == OldDets.Durations[i].RestType) {
                            boLoad = false;
                            BaseBreak.Add(j, null);
                            break;
                        } else if (Durations[j].From == OldDets.Durations[i].From 
                            && Durations[j].Type == OldDets.Durations[i].Type && Durations[j].RestType == OldDets.Durations[i].RestType) {
                            boLoad = false;
                            BaseRun.Add(j, null);
                            break;
                        }
                    }
                    if (boLoad) break;
                }
                // An unmatched duration followed by a matched one also forces a full reload.
                // Unmatched ones only at the end let i reach Count and clear boLoad. Example:
                // matched, matched, new, new ends with i = Count, so they are inserted one by one;
                // new, matched breaks at i = 1 and forces a full reload.
                if (!boLoad) {
                    for (i = 0; i < Durations.Count; i++) {
                        if (!(BaseRun.ContainsKey(i) || BaseBreak.ContainsKey(i)))
                            boLoad = true;
                        else if (boLoad) break;
                    }
                    if (boLoad && i == Durations.Count)
                        boLoad = false;
                }

                sql = new ETSQLClass();
                if (boLoad) {
                    // The full reload deletes duration rows (order 1) from 28 days ago on and
                    // inserts every remaining duration, writing rest type Work as the Error code.
                    SqlCmds.Add(ProcType.None, "execute ETUser.Aetr_DeleteDetailes @id_aetr = {0}, @date_to = '20000101 00:00:00', @date_from = '{1:yyyyMMdd HH:mm:ss}', @order = 1{2}", IdAetr, DateTime.UtcNow.AddDays(-28),
                        iDet == 1 ? string.Empty : ", @iDet=2");
                    for (i = 0; i < Durations.Count; i++) {
                        CAetrDuration adur;
                        adur = Durations[i];
                        SqlCmds.Add(ProcType.None, "execute ETUser.Aetr_InsertDetail @id_aetr = {0}, @order = {1}, @code = {2}, @date_from = '{3:yyyyMMdd HH:mm:ss}', @date_to = '{4:yyyyMMdd HH:mm:ss}', @iDet = {5}",
                            IdAetr, (int)adur.Type, adur.RestType == CAetrDuration.REST_TYPE.Work ? (int)CAetrDuration.REST_TYPE.Error : (int)adur.RestType,
                            adur.From.ToUniversalTime(), adur.To.ToUniversalTime(), iDet);
                    }
                } else {
                    // The incremental path skips identical durations, updates those whose To
                    // changed, keeping their RestType even when it is Work, and inserts the rest
                    // with Work written as Error.
                    for (i = 0; i < Durations.Count; i++) {
                        CAetrDuration adur;
                        if (BaseBreak.ContainsKey(i)) continue;
                        adur = Durations[i];
                        if (BaseRun.ContainsKey(i)) {
                            SqlCmds.Add(ProcType.None, "execute etuser.Aetr_UpdateDetail @id_aetr = {0}, @date_from = '{1:yyyyMMdd HH:mm:ss}', @date_to = '{2:yyyyMMdd HH:mm:ss}', @order = {3}, @code = {4}, @iDet = {5}",
                                IdAetr, adur.From.ToUniversalTime(), adur.To.ToUniversalTime(), (int)adur.Type, (int)adur.RestType, iDet);
                        } else {
                            SqlCmds.Add(ProcType.None, "execute ETUser.Aetr_InsertDetail @id_aetr = {0}, @order = {1}, @code = {2}, @date_from = '{3:yyyyMMdd HH:mm:ss}', @date_to = '{4:yyyyMMdd HH:mm:ss}', @iDet = {5}",
                                IdAetr, (int)adur.Type,
                                adur.RestType == CAetrDuration.REST_TYPE.Work ? (int)CAetrDuration.REST_TYPE.Error : (int)adur.RestType,
                                adur.From.ToUniversalTime(), adur.To.ToUniversalTime(), iDet);
                        }
                    }
                }
                // Sends every queued command, including the detail commands queued earlier in this
                // call.
                SqlCmds.Flush();

                return true;
            }
        }
        #endregion AETR Definitions Items

        #region AETR MESSAGES
        /// <summary>
        /// One AETR message row with a code, a formatted text and a date.
        /// </summary>
        public class CAetrMessage {
            /// <summary>
            /// Values are read from the "code" column and cast without checking; names are used as
            /// they stand.
            /// </summary>
            public enum CODES : int {
                Pause = 1,
                Run1D = 2,
                Run7D = 3,
                Run14D = 4,
                Relax1D = 5,
                Relax7D = 6,
                Relax14D = 7,
                Relax21D = 8,
                KratkyOdpocinekVicNez3KratZaTyden = 101,
                NedostatecnyDenniOdpocinek = 102,
                NedodrzeniBezpecnostniPrestavky = 103,
                DobaRizeniZaTydenVicNez56 = 104,
                DobaRizeniZa2TydnyVicNez90 = 105,
                DelsiJizdaVicNez2KratZaTyden = 106,
                DobaRizeniVicNez10Hodin = 107,
                DobaMeziTydennimiOdpocinkyVicNez144 = 108,
                NenalezenTydenniOdpocinek = 109,
                DvaZkraceneTydenniOdpocinkyZaSebou = 110,
                NenalezenaNahradaOdpocinku = 111,
            }
            public int IdAetr;
            public int IdMsg;
            public CODES Code;
            public string Msg;
            public DateTime Date;
            public string Pars;
            public CAetrMessage(ETDataReader rd) {
                IdAetr = rd.GetInt32("id_aetr");
                Code = (CODES)rd.GetInt32("code");
                IdMsg = rd.GetInt32("id_msg");
                // If reading "pars" throws, seven "a" placeholders are used so that the format
                // below still gets seven arguments.
                try {
                    Pars = rd.GetString("pars");
                } catch (Exception) {
                    Pars = "a|a|a|a|a|a|a";
                }
                // The string[] from Split is passed as the params array of string.Format. Example:
                // pars "5|10" with msg "{0} of {1}" gives "5 of 10"; a placeholder index beyond
                // the parts throws FormatException.
                Msg = string.Format(rd.GetString("msg"), Pars.Split('|'));
                Date = rd.GetDateTime("date").ToLocalTime();
            }
            /// <summary>
            /// Msg stays null here; only the reader constructor builds it.
            /// </summary>
            public CAetrMessage(int idaetr, int order, CODES code, int idmsg, DateTime date, string pars) {
                IdAetr = idaetr;
                Code = code;
                IdMsg = idmsg;
                Date = date;
                Pars = pars;
            }
        }// end of CAETRMessage
        public partial class CAetrMessages : List<CAetrMessage>
        {
            public CAetrMessages() { }
            /// <summary>
            /// The two colour arrays stay null until a caller assigns them.
            /// </summary>
            public Color[] BC;
            public Color[] FC;
        }
        #endregion AETR MESSAGES
    }
}
