/*
 * Loads vehicle status snapshots and vehicle records from the database through stored procedures
 * and serves them to grids as rows and columns. A CarStatus fills itself from one reader row, and
 * IdHistory decides whether actual-status or history columns are read. CarStatuses gathers such
 * rows, either all current statuses filtered by a car id set or single cars added for a past time,
 * and answers cell requests by column name in Rows, with the layout coming from Columns.
 * CarStatusColors picks the first color rule whose status bits are all set in a car's StatusCar.
 * Cars holds CarInfo records with an id-to-index dictionary that its own add, remove, clear and
 * sort methods keep in step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms; // only for checkbox type in column definitions
using Common;
using static Common.CommonMethods;
using static Common.Forms.GridFilter;

namespace Common
{
    public partial class CommonObjects
    {
        #region CarStatus ////////////////////////////////////////////////////////////////////////////

        public partial class CarStatus : CommonObjects.IId
        {
            /// <summary>
            /// The reader constructors expect a reader already on a row and read it at once. They
            /// do not assign IdHistory, so the branch in Load(rd) uses whatever value the chained
            /// constructor leaves.
            /// </summary>
            public CarStatus(Localizer L, ETDataReader rd) : this(L) { Load(rd); }
            public CarStatus(ETDataReader rd) : this((Localizer)null) { Load(rd); }

            /// <summary>
            /// Passing -1 as the history id makes Load ask for the car's actual status, not a
            /// history record.
            /// </summary>
            public CarStatus(CommonObjects.DB_CP DBCP, int CarID)
                : this((Localizer)null)
            {                
                Load(DBCP, CarID, -1);
            }
            public CarStatus(DB_CP DBCP, int IdCar, int IdHistory) : this((Localizer)null) { Load(DBCP, IdCar, IdHistory); }

            /// <summary>
            /// Load - naplneni hodnot ze serveru
            /// </summary>
            /// <param name="DBCP">Databazovy connect point</param>
            /// <param name="IdCar">Identifikator vozidla</param>
            /// <param name="IdHistory">Identifikator historie, pokud je -1, tak se bere ActualStatus!</param>
            public void Load(CommonObjects.DB_CP DBCP, int IdCar, int IdHistory)
            {
                string sql;
                ETSQLClass exec = new ETSQLClass();

                // IdHistory must be stored before Load(rd) runs, because Load(rd) branches on it
                // to decide which columns the result set holds.
                this.IdHistory = IdHistory;
                
                // With -1 the query selects by car id. Any other value selects one history record
                // by its own id, and IdCar does not reach the query at all.
                if (IdHistory == -1)
                {
                    sql = string.Format("exec etuser.CarData_GetActualStatus @iCar = {0}, @id_lang = {1}", IdCar, DBCP.LangID);
                }
                else
                    sql = string.Format("exec etuser.CarData_GetHistoryRecord @id = {0}, @id_lang = {1}", IdHistory, DBCP.LangID);

                // Only the first row is used, even if the procedure returns more.
                ETDataReader rd = exec.GetDr(DBCP, sql, ProcType.OutputReturnTable);
                // When no row comes back, CarID becomes -1 and all other fields keep their earlier
                // values, so callers can test CarID for a missing record.
                if (rd.Read()) Load(rd);
                else this.CarID = -1;
                rd.Close();
            }
            /// <summary>
            /// Every column name read here must exist in the result set. Columns used only by
            /// actual-status or only by history rows are read inside the IdHistory branch below.
            /// </summary>
            public void Load(ETDataReader rd)
            {
                this.CarID = rd.GetInt32("id_car");
                this.GroupID = rd.GetInt32("sk_id");
                this.StatusCar = rd.GetInt32("car_status");
                this.Status = rd.GetInt32("status");
                this.Revolutions = rd.GetInt32("revolutions");
                this.Weight = rd.GetInt32("weight");
                this.GpsValid = rd.GetByte("gps_valid");

                this.Phone = rd.GetString("sim_tel");
                // Only SPZ, Name and Model are trimmed. The other strings are kept exactly as the
                // reader returns them.
                this.SPZ = rd.GetString("spz").Trim();
                this.Name = rd.GetString("nazev").Trim();
                this.Model = rd.GetString("model").Trim();
                this.GroupName = rd.GetString("sk_nazev");

                this.CountryCode = rd.GetString("loc_country_code");
                this.Country = rd.GetString("loc_country");
                this.Locality = rd.GetString("locality");
                this.MapPoint = rd.GetString("loc_point");

                this.TrailerCid = rd.GetString("trailer_ident");
                this.TrailerName = rd.GetString("trailer_nazev");
                this.TrailerSPZ = rd.GetString("trailer_spz");
                this.TrailerID = rd.GetInt32("trailer_id");

                this.DriverCid = rd.GetString("driver_ident");
                this.DriverName = rd.GetString("driver_nazev");
                this.DriverID = rd.GetInt32("driver_id");

                this.CodriverCid = rd.GetString("codriver_ident");
                this.CodriverName = rd.GetString("codriver_nazev");
                this.CodriverID = rd.GetInt32("codriver_id");

                // ToLocalTime treats a value whose Kind is not Local as UTC, so these stored times
                // are shown in the machine's local zone.
                this.SampleTime = rd.GetDateTime("sample_time").ToLocalTime();
                this.SampleSend = rd.GetDateTime("sample_send").ToLocalTime();
                this.SampleSaved = rd.GetDateTime("sample_saved").ToLocalTime();
                // gps_time arrives as an OLE Automation date, a day count in which the fractional
                // part is the time of day (0.5 is noon). It is then shifted to local time like the
                // other timestamps.
                this.GpsTime = DateTime.FromOADate(rd.GetDouble("gps_time")).ToLocalTime();

                this.Elevation = rd.GetDouble("elevation");
                this.Azimuth = rd.GetDouble("azimuth");
                this.Fuel = rd.GetDouble("fuel");
                this.PowerMain = rd.GetDouble("power_main");
                this.PowerBak = rd.GetDouble("power_bak");
                this.Temperature = rd.GetFloat("temperature");
                this.Consumption = rd.GetDouble("consumption");
                // The raw tachograph integer is divided by 1000, so 1234567 becomes 1234.567. The
                // DISTANCE grid column shows it with format 0.0.
                this.DistanceCan = (double)rd.GetInt64("tachograph") / 1000.0;

                // Actual-status rows carry terminal data, and history rows carry distance instead.
                // In the history branch IdMj, IdProtocol and LastCommunication are not assigned,
                // so they keep earlier values. Terminal fields get the markers -1, MinValue and an
                // empty string.
                if (this.IdHistory == -1)
                {
                    this.IdMj = rd.GetInt32("id_mj");
                    this.IdProtocol = rd.GetInt32("id_protocol");
                    this.Distance = 0;
                    this.TerminalStatus = rd.GetInt32("terminal_info_status");
                    // Only terminal_info_time and mu_firmware are checked for DB null. A null in
                    // any other column reaches the reader's typed getter directly.
                    if (rd.IsDBNull("terminal_info_time"))
                        this.TerminalStatusTime = DateTime.MinValue;
                    else
                        this.TerminalStatusTime = rd.GetDateTime("terminal_info_time").ToLocalTime();
                    if (rd.IsDBNull("mu_firmware"))
                        this.MUFirmware = string.Empty;
                    else
                        this.MUFirmware = rd.GetString("mu_firmware");
                    this.LastCommunication = rd.GetDateTime("last_communication").ToLocalTime();
                }
                else
                {
                    this.Distance = (double)rd.GetInt64("distance") / 1000.0;
                    this.TerminalStatus = -1;
                    this.TerminalStatusTime = DateTime.MinValue;
                    this.MUFirmware = string.Empty;
                }

                this.Speed = rd.GetByte("speed");
                this.SpeedCan = rd.GetByte("speed_can");
                this.EngineStatus = rd.GetInt32("engine_status");
                this.EngineLoad = rd.GetByte("engine_load");
                this.Transmission = rd.GetByte("transmission");
                // A raw byte of 128 is stored as -1. Every other byte value 0–255 is kept as read.
                if (this.Transmission == 128) this.Transmission = -1;
                this.CriticalBrakingAndSmartStops = rd.GetByte("critical_braking");
                this.Accelerator = rd.GetInt64("accelerator");
                this.PtoTime = rd.GetInt64("pto_time");
                this.BrakingCount = rd.GetByte("braking_count");
                this.EngineTemperature = rd.GetInt16("engine_temperature");
                this.AdBlue = rd.GetFloat("adblue");
                this.ChSpeedCount = rd.GetByte("speed_change_counter");
                this.AccCount = rd.GetByte("accelerator_counter");
                this.MotoRev = rd.GetInt64("motootacky");
                this.TempCool = rd.GetInt16("cooling_temperature");
                this.TempFuel = rd.GetInt16("fuel_temperature");
                this.TempOil = rd.GetInt16("oil_temperature");
                this.TempEnv = rd.GetInt16("outside_temperature");
                this.PressEnv = rd.GetByte("outside_pressure");
                this.BatCan = rd.GetFloat("battery_can");
                this.BrakePads = rd.GetInt64("brake_pads");
                this.EngineBrakeCounter = rd.GetByte("engine_brake_counter");

                // Wgs and Inputs are built from the same row. Inputs feeds ToString and the
                // BIN_IN, TEMPERATURE2 and signal columns of CarStatuses.Rows.
                Wgs = new CommonObjects.WGS(rd, null);

                Inputs = new CommonObjects.INPUTS(rd);
            }
            public override string ToString()
            {
                // Builds multi-line text: "Group.Name (SPZ)", the sample time, country code and
                // locality, the binary inputs, and the speed. With a localizer, the speed label
                // and unit come from messages 10330 and 10112, each with a fallback text. Speed is
                // a byte but is formatted 0.0, so 85 prints as 85.0.
                if (this.m_L != null)
                    return string.Format("{0}.{1} ({2})\r\n{3:dd.MM.yyyy HH:mm:ss}\r\n{4}, {5}\r\nBinIn = {6}\r\n{7} = {8:0.0} {9}",
                        this.GroupName, this.Name, this.SPZ, this.SampleTime, this.CountryCode, this.Locality, this.Inputs.sBinIn(), m_L.GetString(10330, "rychlost"), this.Speed, m_L.GetString(10112, "kmh"));
                else
                    return string.Format("{0}.{1} ({2})\r\n{3:dd.MM.yyyy HH:mm:ss}\r\n{4}, {5}\r\nBinIn = {6}\r\n{7:0.0} kmh",
                        this.GroupName, this.Name, this.SPZ, this.SampleTime, this.CountryCode, this.Locality, this.Inputs.sBinIn(), this.Speed);
            }

            /// <summary>
            /// Runs a scalar SQL function for the car and converts its result to a local DateTime.
            /// </summary>
            public static DateTime LastCarHistorySample(int IdCar, CommonObjects.DB_CP DBCP)
            {
                ETSQLClass exec = new ETSQLClass();
                string sql = string.Format("select etuser.GetLastCarHistorySample({0})", IdCar);

                return exec.GetScalar(DBCP, sql, ProcType.OutputTable).ToDateTime().ToLocalTime();
            }
        }
        #endregion

        /// <summary>
        /// CarStatuses - collection of CCarStatus
        /// </summary>
        #region CarStatuses ////////////////////////////////////////////////////////////////////////////
        public class CarStatuses : List<CarStatus>, IColumnDefinition
        {
            /// <summary>
            /// When null, Columns returns every definition in m_ColumnsAll. When set, its entries
            /// decide the order, widths and visibility of the grid columns.
            /// </summary>
            public CColumnSettingsCollection VisibleColumns = null;
            #region LoadColors

            /// <summary>
            /// Returns the {fore, back} pair starting at index 2*c in m_acolTimeColors. For
            /// example, Newer (1) gives indices 2 and 3: black on light green.
            /// </summary>
            private Color[] ResultColor(COLORS c)
            {
                return new Color[] { m_acolTimeColors[(int)c * 2], m_acolTimeColors[(int)c * 2 + 1] };
            }
            private Dictionary<string, Common.Forms.GridFilter.CColumnDefinition> m_ColumnsAll;

            private CSignals m_Signals;
            private DB_CP m_DBCP;
            /// <summary>
            /// Only the keys are used. A null dictionary disables car filtering in Load.
            /// </summary>
            protected Dictionary<int, object> m_aCarId;

            private enum COLORS
            {
                Old,
                Newer,
                New
            }

            /// <summary>
            /// Holds a foreground/background pair for each COLORS value, in enum order. Reordering
            /// either this table or the enum changes which row color ResultColor returns.
            /// </summary>
            private Color[] m_acolTimeColors = new Color[]{Color.Black, Color.FromArgb(255, 99, 71),
                                    Color.Black, Color.FromArgb(168, 255, 168),
                                    Color.Black, Color.FromArgb(0, 255, 0)};
            #endregion

            /// <summary>
            /// CarStatuses
            /// </summary>
            /// <param name="DBCP">CommonObjects.DB_CP servet connect point</param>
            /// <param name="aCarID">Vybrane vozdila, null - nefiltrovat</param>
            /// <param name="dtPreviousTime">casove okno v kterem se udaje zobrazi, pokud je pouzito MinTime - bere se aktualni tj. NOW()</param>
            public CarStatuses(CommonObjects.DB_CP DBCP, Dictionary<int, object> aCarID, DateTime dtPreviousTime)
            {
                // Load runs before m_ColumnsAll is built, which works because Load does not touch
                // the column definitions. If dtPreviousTime is not MinValue, Load returns at once
                // and the list stays empty until LoadAdd is called.
                this.m_DBCP = DBCP;
                this.m_aCarId = aCarID;

                this.m_Signals = new CommonObjects.CSignals(DBCP);

                this.m_dtPreviousTime = dtPreviousTime;

                this.Load();

                this.m_ColumnsAll = new Dictionary<string, CColumnDefinition>();
                // Arguments are name, format, header message id, default width and value type, as
                // Columns reads them back. Each name must match a case in Rows, or the cell falls
                // through to the signal lookup.
                this.m_ColumnsAll.Add("ORDER", new CColumnDefinition("ORDER", null, 10301, 40, typeof(int)));
                this.m_ColumnsAll.Add("CAR_NAME", new CColumnDefinition("CAR_NAME", null, 10302, 200, typeof(string)));
                this.m_ColumnsAll.Add("CAR_NAME_S", new CColumnDefinition("CAR_NAME_S", null, 10302, 100, typeof(string)));
                this.m_ColumnsAll.Add("CAR_NUMBER", new CColumnDefinition("CAR_NUMBER", null, 10305, 80, typeof(string)));
                this.m_ColumnsAll.Add("CAR_MODEL", new CColumnDefinition("CAR_MODEL", null, 15005, 80, typeof(string)));
                this.m_ColumnsAll.Add("SAMPLE_TIME", new CColumnDefinition("SAMPLE_TIME", "dd.MM.yyyy HH:mm:ss", 10236, 130, typeof(DateTime)));
                this.m_ColumnsAll.Add("WGS_X", new CColumnDefinition("WGS_X", null, 10323, 90, typeof(string)));
                this.m_ColumnsAll.Add("WGS_Y", new CColumnDefinition("WGS_Y", null, 10325, 90, typeof(string)));
                this.m_ColumnsAll.Add("LOCATION", new CColumnDefinition("LOCATION", null, 10326, 300, typeof(string)));
                this.m_ColumnsAll.Add("SPEED", new CColumnDefinition("SPEED", "0.0", 10331, 60, typeof(double)));
                this.m_ColumnsAll.Add("BIN_IN", new CColumnDefinition("BIN_IN", null, 10334, 100, typeof(string)));
                this.m_ColumnsAll.Add("GPS_TIME", new CColumnDefinition("GPS_TIME", "dd.MM.yyyy HH:mm:ss", 10319, 160, typeof(DateTime)));
                this.m_ColumnsAll.Add("TRAILER_NAME", new CColumnDefinition("TRAILER_NAME", null, 15089, 160, typeof(string)));
                this.m_ColumnsAll.Add("DRIVER_NAME", new CColumnDefinition("DRIVER_NAME", null, 15124, 100, typeof(string)));
                this.m_ColumnsAll.Add("CODRIVER_NAME", new CColumnDefinition("CODRIVER_NAME", null, 40187, 100, typeof(string)));
                this.m_ColumnsAll.Add("TEMPERATURE", new CColumnDefinition("TEMPERATURE", "0", 30183, 60, typeof(double)));
                this.m_ColumnsAll.Add("TEMPERATURE2", new CColumnDefinition("TEMPERATURE2", "0", 34142, 60, typeof(double)));
                this.m_ColumnsAll.Add("FLOWMETER", new CColumnDefinition("FLOWMETER", "0.0", 30182, 50, typeof(double)));
                this.m_ColumnsAll.Add("FUEL", new CColumnDefinition("FUEL", "0", 34005, 50, typeof(double)));
                this.m_ColumnsAll.Add("DISTANCE", new CColumnDefinition("DISTANCE", "0.0", 10327, 50, typeof(double)));
                this.m_ColumnsAll.Add("WEIGHT", new CColumnDefinition("WEIGHT", "0", 40523, 60, typeof(int)));
                this.m_ColumnsAll.Add("ELEVATION", new CColumnDefinition("ELEVATION", "0", 10332, 60, typeof(double)));
            }

            /// <summary>
            /// Prida 1 vozidlo
            /// </summary>
            /// <param name="IdCar">Identifikator vozidla</param>
            public void LoadAdd(int IdCar)
            {
                ETSQLClass exec = new ETSQLClass();

                // The selection is reset because a new row changes what row indices refer to.
                m_iSelected = -1;

                // The chosen past time is sent as UTC, so the procedure returns the car's status
                // as it was before that moment. m_aCarId is not consulted and existing entries are
                // not checked, so the same car can be added twice.
                string sql = string.Format("execute CarData_GetPreviousStatus @id_car = {0}, @id_user = {1}, @date_previous = '{2:yyyyMMdd HH:mm:ss}', @id_lang = {3}",
                    IdCar, this.m_DBCP.UserID, this.m_dtPreviousTime.ToUniversalTime(), this.m_DBCP.LangID);

                ETDataReader rd = exec.GetDr(m_DBCP, sql, ProcType.OutputReturnTable);
                // At most one row is appended.
                if (rd.Read()) Add(new CarStatus(rd));
                rd.Close();
            }

            /// <summary>
            /// Nacte informace o vozidlech, ktere splnuji zadane podminky (vozidla, casovy odstup).
            /// </summary>
            public void Load()
            {
                // Works only in current mode (MinValue). For a past time, rows must be added per
                // car through LoadAdd.
                if (this.m_dtPreviousTime != DateTime.MinValue) return;

                ETSQLClass exec = new ETSQLClass();

                m_iSelected = -1;

                // The list is emptied first, so a repeated call replaces the rows instead of
                // appending to them.
                this.Clear();

                string sql = string.Format("execute CarData_GetActualStatus @id_lang = {0}, @id_user = {1}, @flag = 1", this.m_DBCP.LangID, this.m_DBCP.UserID);

                ETDataReader rd = exec.GetDr(this.m_DBCP, sql, ProcType.OutputReturnTable);
                while (rd.Read())
                {
                    // Keeps a row only when no filter is set or its id_car is a key of the filter
                    // dictionary.
                    if (this.m_aCarId == null || this.m_aCarId.ContainsKey(rd.GetInt32("id_car")))
                        Add(new CarStatus(rd));
                }
                rd.Close();
            }

            /// <summary>
            /// MinValue means current mode. The value decides whether Load does anything and which
            /// moment RowColor measures sample age against.
            /// </summary>
            public DateTime m_dtPreviousTime;
            
            
            #region IColumnDefinition
            public List<CColumnDefinition> Columns
            {
                get
                {
                    List<CColumnDefinition> a = new List<CColumnDefinition>();

                    // With saved settings, each known name takes format, message id and type from
                    // its definition. The width comes from the setting unless it is -1. The
                    // setting's IdText is overwritten with the definition's message id as a side
                    // effect. Unknown names, such as signal names, become string columns using the
                    // setting's own text id and width.
                    if (this.VisibleColumns != null)
                    {
                        CColumnDefinition d;
                        foreach (CColumnSettings column in this.VisibleColumns)
                        {
                            if (this.m_ColumnsAll.ContainsKey(column.Name))
                            {
                                d = this.m_ColumnsAll[column.Name];
                                column.IdText = d.IdMsg;
                                a.Add(new CColumnDefinition(column.Name, d.Format, d.IdMsg, (column.Width == -1 ? d.Width : column.Width), d.ValueType));
                            }
                            else
                            {
                                a.Add(new CColumnDefinition(column.Name, null, column.IdText, column.Width, typeof(string)));
                            }
                            // Hides the column just added when its setting is not visible. Without
                            // settings, every column keeps the visibility of its definition.
                            if (!column.Visible) a[a.Count - 1].Visible = false;
                        }
                    }
                    else
                    {
                        foreach (KeyValuePair<String, CColumnDefinition> key in this.m_ColumnsAll)
                        {
                            // Hands out the stored definition objects themselves, so changes a
                            // caller makes to them persist in m_ColumnsAll.
                            a.Add(key.Value);
                        }
                    }

                    return a;
                }
            }

            /// <summary>
            /// Answers one grid cell by column name, plus the pseudo-column "RowColor", which
            /// returns a {fore, back} color pair. Unmatched names return null.
            /// </summary>
            public object Rows(int i, string name)
            {
                CSignal signal;
                int iDelka;
                DateTime dt;
                switch (name)
                {
                    case "RowColor":
                        // In current mode, age is measured against the present time. Otherwise it
                        // is measured against the chosen past time.
                        dt = this.m_dtPreviousTime == DateTime.MinValue ? DateTime.Now : this.m_dtPreviousTime;
                        // The one-hour test comes before the same-day test. With a reference of
                        // 14:30, a 13:45 sample gets Newer, an 08:00 sample gets New, and a sample
                        // from the day before gets Old. Samples later than the reference also
                        // count as Newer.
                        if (this[i].SampleTime >= dt.AddHours(-1)) //1h
                            return this.ResultColor(COLORS.Newer); //COLORS.Newer
                        if (this[i].SampleTime.Date == dt.Date)
                            return this.ResultColor(COLORS.New); //COLORS.New
                        return this.ResultColor(COLORS.Old); //COLORS.Old
                    case "ORDER": ///< poradi - jen pro zobrrazeni
                        return i + 1;
                    case "CAR_NAME": ///< nazev, skupina.nazev
                        // Prefixes the group and a dot only when the group is not empty, so the
                        // result is "G.Truck" or just "Truck".
                        return string.Format("{0}{1}", (this[i].GroupName.Length > 0 ? this[i].GroupName + "." : string.Empty), this[i].Name);
                    case "CAR_NAME_S": ///< nazev
                        return this[i].Name;
                    case "CAR_NUMBER": ///< spz
                        return this[i].SPZ;
                    case "CAR_MODEL": ///< model
                        return this[i].Model;
                    case "SAMPLE_TIME": ///< casZpravy
                        return this[i].SampleTime;
                    case "WGS_X": ///< wgsX
                        return this[i].Wgs.StringX;
                    case "WGS_Y": ///< wgsY
                        return this[i].Wgs.StringY;
                    case "LOCATION": ///< loc
                        // A "? " prefix marks rows whose GpsValid is anything other than 1.
                        return (this[i].GpsValid == 1 ? string.Empty : "? ") + this[i].CountryLocality;
                    case "SPEED": ///< rychlost
                        return this[i].Speed;
                    case "BIN_IN": ///< bin_flag8 v hoxe onLineState (F008)
                        return this[i].Inputs.sBinIn();
                    case "GPS_TIME": ///< cas GPS prijmace
                        return this[i].GpsTime;
                    case "TRAILER_NAME": ///< pocitec
                        return this[i].TrailerName;
                    case "DRIVER_NAME": ///< ridic
                        return this[i].DriverName;
                    case "CODRIVER_NAME": ///< ridic2
                        return this[i].CodriverName;
                    case "TEMPERATURE": ///< teplota
                        return this[i].Temperature;
                    case "TEMPERATURE2": ///< teplota2
                        // An iTemp2 of -1 gives an empty cell. Otherwise the analog input at that
                        // index is shown.
                        return (this[i].Inputs.iTemp2 == -1 ? (object)null : (object)this[i].Inputs.Ana[this[i].Inputs.iTemp2]);
                    case "FLOWMETER": ///< spotreba
                        return this[i].Consumption;
                    case "FUEL": ///< hladina
                        return this[i].Fuel;
                    case "DISTANCE": ///< tachograf
                        return this[i].DistanceCan;
                    case "WEIGHT": ///< hmotnost
                        return this[i].Weight;
                    case "ELEVATION": ///< v vyska
                        return this[i].Elevation;
                    default:
                        // Any other column name is looked up as a signal. A value of -1 gives an
                        // empty cell, and any other value is shown as the character at that index
                        // of the hex digit string, so 10 shows as "A".
                        signal = this.m_Signals[name];
                        if (signal != null)
                        {
                            iDelka = this[i].Inputs.Signal(name, -1);
                            if (iDelka == -1) return null;
                            else return "0123456789ABCDEF"[iDelka].ToString();
                        }
                        break;
                }
                return null;
            }
            public int RowCountAll
            {
                get { return this.Count; }
            }

            private int m_iSelected;
            public int SelectedRow
            {
                get { return this.m_iSelected; }
                set { this.m_iSelected = value; }
            }
            /// <summary>
            /// A non-null b must be a bool and sets the row's visibility. A null b only reads it.
            /// </summary>
            public bool RowVisible(int i, object b)
            {
                if (b != null)
                    this[i].Visible = (bool)b;
                return this[i].Visible;
            }

            public int Id(int i)
            {
                return this[i].CarID;
            }
            #endregion
        }
        #endregion

        #region CarStatusColor ////////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// CarStatusColor - barvy pro stavy vozidla
        /// </summary>
        public class CarStatusColor : IColorSet
        {
            public int Id;

            /// <summary>
            /// Bit mask matched against CarStatus.StatusCar by CarStatusColors.GetColor.
            /// </summary>
            public int Status;
            public int IdMsg;

            private Color m_FC;
            public Color FC { get { return this.m_FC; } set { this.m_FC = value; } }
            private Color m_BC;
            public Color BC { get { return this.m_BC; } set { this.m_BC = value; } }
            public string CID;
            private string m_Name;
            public string Name { get { return this.m_Name; } }

            /// <summary>
            /// Reads one color rule row. L must not be null, since the display name comes from it,
            /// with the cid text as fallback.
            /// </summary>
            public CarStatusColor(ETDataReader rd, Localizer L)
            {
                this.Id = rd.GetInt32("id");
                this.Status = rd.GetInt32("status");
                // Colors are stored as integers and decoded with ETConvert.VBintToColor.
                // SaveColors encodes them back with ColorToVBint.
                this.FC = ETConvert.VBintToColor(rd.GetInt32("ForeColor"));
                this.BC = ETConvert.VBintToColor(rd.GetInt32("BackColor"));
                this.CID = rd.GetString("cid");
                this.IdMsg = rd.GetInt32("id_msg");
                this.m_Name = L.GetString(this.IdMsg, this.CID);
            }
        }
        #endregion

        #region CarStatusColors ////////////////////////////////////////////////////////////////////////////

        public class CarStatusColors : List<CarStatusColor>, IColorSets
        {
            private DB_CP m_DBCP;

            public CarStatusColors(DB_CP DBCP, Localizer L)
                : base()
            {
                this.m_DBCP = DBCP;

                ETSQLClass exec = new ETSQLClass();
                // The language parameter is a fixed -1 rather than DBCP.LangID, and display names
                // are resolved through L instead.
                string sql = string.Format(@"execute ColorsStatus_GetItems @id_lang = {0}", -1);
                ETDataReader rd = exec.GetDr(DBCP, sql, ProcType.OutputTable);
                while (rd.Read())
                {
                    this.Add(new CarStatusColor(rd, L));
                }
                rd.Close();
            }

            /// <summary>
            /// Returns the first rule whose Status bits are all set in StatusCar, so the order of
            /// the list decides the winner. Example: rule 0x06 matches StatusCar 0x0E because 0x06
            /// &amp; 0x0E = 0x06, but not 0x0A. A rule with Status 0 matches every car. Returns
            /// null when nothing matches.
            /// </summary>
            public CarStatusColor GetColor(CarStatus cs)
            {
                foreach (CarStatusColor key in this)
                {
                    if ((key.Status & cs.StatusCar) == key.Status)
                        return key;
                }
                return null;
            }

            public IColorSet GetItem(int i)
            {
                return this[i];
            }

            public int IdMsg { get { return 10314; } }

            /// <summary>
            /// Makes one procedure call per rule. Only the two colors are saved; Status and the
            /// names are not written.
            /// </summary>
            public void SaveColors()
            {
                ETSQLClass exec = new ETSQLClass();
                string sql;
                foreach (CarStatusColor a in this)
                {
                    sql = string.Format(@"execute ETUser.ColorsStatus_SaveItem @id = {0}, @bc = {1}, @fc = {2}",
                        a.Id, ETConvert.ColorToVBint(a.BC), ETConvert.ColorToVBint(a.FC));
                    exec.Exec(this.m_DBCP, sql, ProcType.None);
                }
            }

        #endregion
        }

        #region CarInfo

        public class CarInfo : CommonObjects.IId

        {
            public int Id;
            public int IdMj;
            public int IdProtocol;
            public int IdGroup;
            public int IdModel;
            public int IdCarSped;
            public int IdSettingsGroup;
            public int IdSettingsGroup2;
            public byte FuelSource;
            public byte DistanceMethod;
            public string Name;
            public string SPZ;
            public string Model;
            public string Brand;
            public string Group;
            public string HomeCountry;
            public string FuelSourceAnalog;
            public string Phone;
            public string CarPhone;
            public string NameSettingsGroup;
            public string NameSettingsGroup2;
            public string Note;
            public string MUName;
            public CCentreList LorlalorCentres;

            /// <summary>
            /// With a null Brand or Model, string.Format puts an empty string in its place, leaving
            /// a leading or trailing space.
            /// </summary>
            public string BrandModel { get { return string.Format("{0} {1}", this.Brand, this.Model); } }

            /// <summary>
            /// bool - Zobrazit info o vozidle?
            /// </summary>
            ///  flag is not used for 'Car_GetInfo', but you may use it

            public bool Visible = true;

            /// <summary>
            /// Id and IdCarSped of -1 mark an empty record. Cars.Find and FindBySpedId return such
            /// an object when nothing matches, and ToString then returns an empty string.
            /// </summary>
            public CarInfo()
            {
                this.Id = -1;
                this.IdCarSped = -1;
            }
            public CarInfo(CommonObjects.DB_CP DBCP, int iCarID)
            {
                ETSQLClass exec = new ETSQLClass();
                // Id is set before the query, so when no row comes back the object keeps the
                // requested id while every other field stays at its default.
                this.Id = iCarID;

                string sql = string.Format(@"execute ETUser.Car_GetInfo @id = {0}", iCarID);
                ETDataReader rd = exec.GetDr(DBCP, sql, ProcType.OutputReturnTable);
                if (rd.Read()) Load(rd);
                rd.Close();
            }
            public CarInfo(ETDataReader rd)
            {
                Load(rd);
            }
            private void Load(ETDataReader rd)
            {
                this.Id = rd.GetInt32("id");
                this.IdCarSped = rd.GetInt32("id_sped");
                this.IdMj = rd.GetInt32("id_mj");
                this.IdProtocol = rd.GetInt32("id_protocol");
                this.IdSettingsGroup = rd.GetInt32("id_settings_group");
                this.IdSettingsGroup2 = rd.GetInt32("id_settings_group2");
                this.Name = rd.GetString("nazev");
                this.SPZ = rd.GetString("spz");
                this.Model = rd.GetString("model");
                this.Brand = rd.GetString("brand");
                this.Group = rd.GetString("sk_nazev").Trim();
                this.HomeCountry = rd.GetString("home_country");
                this.IdGroup = rd.GetInt32("id_blok");
                this.IdModel = rd.GetInt32("id_model");
                this.FuelSource = rd.GetByte("fuel_source");
                this.DistanceMethod = rd.GetByte("distance_method");
                this.FuelSourceAnalog = rd.GetString("fuel_source_analog");
                this.MUName = rd.GetString("mj_nazev");
                this.Phone = rd.GetString("sim_tel");
                this.Note = rd.GetString("car_note");
                // A settings group name is read only when its id is not -1. Otherwise the name is
                // empty.
                if (this.IdSettingsGroup == -1)
                {
                    this.NameSettingsGroup = string.Empty;
                }
                else
                {
                    this.NameSettingsGroup = rd.GetString("settings_group_name");
                }
                if (this.IdSettingsGroup2 == -1)
                {
                    this.NameSettingsGroup2 = string.Empty;
                }
                else
                {
                    this.NameSettingsGroup2 = rd.GetString("settings_group_name2");
                }
                // Centres are built from the same reader row.
                this.LorlalorCentres = new CommonObjects.CCentreList(rd);
                this.CarPhone = rd.GetString("car_phone");
            }
            public override string ToString()
            {
                if (Id != -1)
                    return string.Format("{0} ({1})", Name, SPZ);
                else
                    return string.Empty;
            }

            /// <summary>
            /// Advanced method for get
            /// </summary>
            /// <returns>True - is flowmeter; False - is not flowmeter</returns>
            public bool IsFlowmeter()
            {
                // Only FuelSource values 1 and 3 count as a flowmeter.
                return (FuelSource == 1) || (FuelSource == 3);
            }

            public bool IsTankmeter()
            {
                // A car counts as having a tank meter when it names an analog fuel source.
                return FuelSourceAnalog.Length > 0;
            }

            public string SPZCompressed()
            {
                return SPZCompressed(SPZ);
            }

            /// <summary>
            /// Removes spaces and hyphens so that differently written values compare equal. For
            /// example, "AB 12-34" becomes "AB1234". Cars.GetId relies on this.
            /// </summary>
            public static string SPZCompressed(string SPZ)
            {
                return SPZ.Replace(" ", string.Empty).Replace("-", string.Empty);
            }

            public int GetId { get { return this.Id; } }
        }
        #endregion

        #region Cars ////////////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// CommonObjects.CarInfos - kolekce informaci o vozidlech - car_info
        /// </summary>
        public partial class Cars : List<CarInfo>, IColumnDefinition
        {
            /// <summary>
            /// Maps car Id to its index in the list. Add, RemoveAt, Clear, SortSpz and SortName
            /// keep it in step. Base-list Sort, Insert and base-list removal bypass it.
            /// </summary>
            private Dictionary<int, int> datah;

            /// <summary>
            /// Looks the car up through the index dictionary and returns null when the id is
            /// missing. Find scans the list instead and returns an empty CarInfo.
            /// </summary>
            public CarInfo ByID(int ID)
            {
                if (!this.datah.ContainsKey(ID)) return null;
                return this[datah[ID]];
            }

            public int GetIndexById(int Id)
            {
                if (!datah.ContainsKey(Id)) return -1;
                return datah[Id];
            }

            /// <summary>
            /// Compares compressed values in a linear scan and returns the first matching car's Id,
            /// or -1.
            /// </summary>
            public int GetId(string Spz)
            {
                string spzCompressed = CarInfo.SPZCompressed(Spz);
                foreach (CarInfo car in this)
                    if (spzCompressed == car.SPZCompressed()) return car.Id;
                return -1;
            }
            public new void Clear()
            {
                base.Clear();
                // The null check covers the case where datah has not yet been created.
                if (this.datah != null) this.datah.Clear();
            }
            public new void Add(CarInfo ci)
            {
                // Dictionary.Add throws on a duplicate Id before base.Add runs, so the list and
                // the index stay consistent. The new index equals Count before the add.
                datah.Add(ci.Id, this.Count);
                base.Add(ci);
            }
            public new void RemoveAt(int i)
            {
                datah.Remove(this[i].Id);
                base.RemoveAt(i);
                // Removing shifts every later entry down by one, so the whole index is rebuilt.
                // Removing index 1 of 4 moves the ids at 2 and 3 to 1 and 2.
                this.RebuildIndex();
            }

            private static int CompareSpz(CarInfo a, CarInfo b)
            {
                // Uses string.CompareTo, which compares culture-sensitively.
                return a.SPZ.CompareTo(b.SPZ);
            }
            private void RebuildIndex()
            {
                datah.Clear();
                for (int j = 0; j < this.Count; j++) datah[this[j].Id] = j;
            }
            public void SortSpz()
            {
                // Sorting reorders the list, so the index must be rebuilt afterwards, or ByID
                // would return the wrong cars.
                this.Sort(Cars.CompareSpz);
                this.RebuildIndex();
            }

            private static int CompareName(CarInfo a, CarInfo b)
            {
                return a.Name.CompareTo(b.Name);
            }
            public void SortName()
            {
                this.Sort(Cars.CompareName);
                this.RebuildIndex();
            }

            private int m_iSelected = -1;

            public Cars()
                : base()
            {
                // The index is created here so that Add works on a list built without Load.
                this.datah = new Dictionary<int, int>();
            }
            /// <summary>
            /// Flag 0 hides the select and both settings group columns in Columns.
            /// </summary>
            public Cars(DB_CP DBCP, int iUserID)
                : this(DBCP, iUserID, 0)
            {
            }
            public Cars(DB_CP DBCP, int iUserID, int Flag)
                : this()
            {
                this.Load(DBCP, iUserID, Flag);
            }

            private int m_Flag;

            public void Load(DB_CP DBCP, int iUserID, int Flag)
            {
                ETSQLClass exec = new ETSQLClass();

                this.m_iSelected = -1;

                this.Clear();
                // The list is cleared and given a fresh index, then refilled row by row through
                // the overriding Add, so duplicate ids in the result stop the load with an
                // exception.
                this.datah = new Dictionary<int, int>();
                // The flag is kept only for Columns, where its bits switch optional columns on.
                this.m_Flag = Flag;

                string sql = string.Format("execute ETUser.Car_GetInfo @id_user = {0}", iUserID);
                ETDataReader rd = exec.GetDr(DBCP, sql, ProcType.OutputReturnTable);
                while (rd.Read())
                {
                    this.Add(new CarInfo(rd));
                }
                rd.Close();
            }
            /// <summary>
            /// Najde vozidlo podle Id
            /// </summary>
            /// <param name="Id">Database ID</param>
            /// <returns>CarInfo</returns>
            public CarInfo Find(int Id)
            {
                foreach (CarInfo ci in this)
                    if (ci.Id == Id) return ci;
                return new CarInfo();
            }
            /// <summary>
            /// Same scan keyed on IdCarSped. A caller passing -1 gets the first car whose IdCarSped
            /// is -1, or an empty record.
            /// </summary>
            public CarInfo FindBySpedId(int Id)
            {
                foreach (CarInfo ci in this)
                {
                    if (ci.IdCarSped == Id) return ci;
                }
                return new CarInfo();
            }

            #region IColumnDefinition
            public List<CColumnDefinition> Columns
            {
                get
                {
                    List<CColumnDefinition> a = new List<CColumnDefinition>();
                    // Flag bit 0x01 shows the select checkbox column, 0x02 the first settings
                    // group column and 0x04 the second. Flag 5 shows select and settingsgroup2.
                    // The remaining columns are always visible, and both settings columns use
                    // header message 10038.
                    a.Add(new CColumnDefinition("select", null, -1, 0, typeof(System.Windows.Forms.CheckBox)));
                    a[a.Count - 1].Visible = (m_Flag & 0x01) != 0;
                    a.Add(new CColumnDefinition("settingsgroup", null, 10038, 120, typeof(string)));
                    a[a.Count - 1].Visible = (m_Flag & 0x02) != 0;
                    a.Add(new CColumnDefinition("settingsgroup2", null, 10038, 120, typeof(string)));
                    a[a.Count - 1].Visible = (m_Flag & 0x04) != 0;
                    a.Add(new CColumnDefinition("group", null, 10303, 80, typeof(string)));
                    a.Add(new CColumnDefinition("name", null, 10304, 150, typeof(string)));
                    a.Add(new CColumnDefinition("spz", null, 10305, 100, typeof(string)));
                    a.Add(new CColumnDefinition("model", null, 15005, 100, typeof(string)));
                    a.Add(new CColumnDefinition("protocol", null, 31321, 50, typeof(string)));
                    a.Add(new CColumnDefinition("muname", null, 43609, 80, typeof(string)));
                    a.Add(new CColumnDefinition("phone", null, 43610, 60, typeof(string)));
                    return a;
                }
            }
            #endregion
        }
        #endregion
    }
}
