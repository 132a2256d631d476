/*
 * Loads one car's or one driver's sample history from the database into a list of entries, then
 * repairs the values so later code sees continuous, plausible data. History.ReadData runs a stored
 * procedure and turns each row into a HistoryEntry, whose Load reads a column set chosen by
 * LOAD_TYPE. While reading, it inserts DataSkip separator entries at car changes and time gaps,
 * and collects drivers, codrivers, trailers, cars and driver periods. After reading, repair passes
 * fill invalid readings from the previous real entry and keep odometer and consumption from
 * falling; for a single car they also rescale weights through CRecalcSet and smooth consumption.
 * Gap findings are reported as bit flags in m_iMissingData, and HistoryDriverPeriods can be saved
 * to and restored from a pipe-separated string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using static Common.CommonMethods;
using System.Drawing;

namespace Common
{
    public partial class CommonObjects
    {
        public partial class CRecalcSet : List<CRecalcSetItem>
        {
            /// <summary>
            /// Maps a raw value through the first item whose SrcMax is at or above it, so items
            /// must be ordered by rising SrcMax for each value to land in its own band. With items
            /// (SrcMax 100, a 2, b 0) and (SrcMax 1000, a 1, b 100), 50 gives 100, 500 gives 600,
            /// and 2000 throws.
            /// </summary>
            public double Calc(double src)
            {
                // An empty set returns the value unchanged.
                if (Count == 0) return src;
                int iId = 0;
                for (; iId < Count; iId++)
                {
                    if (src <= this[iId].SrcMax)
                    {
                        break;
                    }
                }
                // Reached when the loop ran past the end, meaning the value is above every band;
                // the exception goes to the caller, e.g. out of RepairWeight during ReadData.
                if (iId >= Count) throw new Exception("Bad recalc set, value is greater than max - " + src.ToString("0.0"));
                return src * this[iId].a + this[iId].b;
            }
        }

        /// <summary>
        /// A span of time with one driver; ReadData builds these from changes in DriverID, and
        /// Import rebuilds them from Export's string.
        /// </summary>
        public class HistoryDriverPeriod
        {
            public DateTime From;
            public DateTime To;
            public String Name;
            public int Id;

            /// <summary>
            /// To starts equal to From; ReadData sets it when the next driver appears or the
            /// history ends.
            /// </summary>
            public HistoryDriverPeriod(int id, DateTime from, String name)
            {
                Id = id;
                From = To = from;
                Name = name;
            }

            public HistoryDriverPeriod(int id, DateTime from, DateTime to, String name)
                : this(id, from, name)
            {
                To = to;
            }
        }

        public class HistoryDriverPeriods : List<HistoryDriverPeriod>
        {
            /// <summary>
            /// Writes the header "v1.0" followed by four pipe-separated fields per period, in the
            /// order id, name, From ticks, To ticks, so two periods give the header and eight
            /// fields.
            /// </summary>
            public String Export()
            {
                String s = "v1.0";
                foreach (HistoryDriverPeriod d in this)
                {
                    s += String.Format("|{0}|{1}|{2}|{3}", d.Id, d.Name, d.From.Ticks, d.To.Ticks);
                }
                return s;
            }

            /// <summary>
            /// Replaces the contents with the periods parsed from a string made by Export. Any
            /// other header leaves the list empty. A trailing group of fewer than four fields makes
            /// an index run past the array and throw, and unparsable numbers throw from Parse.
            /// </summary>
            public void Import(String s)
            {
                Clear();
                String[] v = s.Split('|');
                switch (v[0])
                {
                    case "v1.0":
                        for (int ix = 1; ix < v.Length; ix += 4)
                        {
                            // The field order here must match Export: the name sits at offset 1,
                            // ahead of the two tick values.
                            Add(new HistoryDriverPeriod(Int32.Parse(v[ix]), new DateTime(Int64.Parse(v[ix + 2])), new DateTime(Int64.Parse(v[ix + 3])), v[ix + 1]));
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// One sample of the history. It is either filled from a data reader row or, through the
        /// bool constructor, created as an empty separator whose DataSkip flag makes the repair
        /// passes in History skip it.
        /// </summary>
        public class HistoryEntry : IId
        {
            /// <summary>
            /// Visible, Selected, FC, BC and Pixels are not read from the database; Load resets the
            /// last four to defaults.
            /// </summary>
            public bool Visible = true;
            public bool Selected = false;
            public Color FC;
            public Color BC;
            public Point Pixels;
            public bool DataSkip;
            public bool IsFuel;
            public bool IsPoint;
            public DateTime SampleTime;
            public DateTime GpsTime;
            public byte GpsValid;
            public byte Speed = 0;
            /// <summary>
            /// Raw value as loaded. The SpeedCan property substitutes Speed when this is 0xFF or an
            /// implausible zero. ReadData zeroes it when the restrictions exclude DriveQ, and
            /// replaces 255 with the previous real entry's value.
            /// </summary>
            public byte m_SpeedCan;
            public byte EngineLoad = 0;
            /// <summary>
            /// Two counters packed in one byte: CriticalBraking reads the low nibble and SmartStops
            /// reads the high nibble.
            /// </summary>
            public byte CriticalBrakingAndSmartStops = 0;
            public byte BrakingCount = 0;
            public byte EngineBrakingCount = 0;
            /// <summary>
            /// Signed so that Load can store -1 when the raw byte is 128.
            /// </summary>
            public short Transmission = 0;
            public short EngineTemperature = 0;
            public String CountryCode;
            public String Country;
            public String Locality;
            public String Driver;
            public String DriverCid;
            public String Codriver;
            public String CodriverCid;
            public String Trailer;
            public String ExtraInfo;
            public String Street;
            public String City;
            public String MapPointTypeIdExternal;
            public int Id = 0;
            public int BinIn = 0;
            public int BinOut = 0;
            public int PointID = 0;
            public int CarID = 0;
            public int DriverID = 0;
            public int CodriverID = 0;
            public int TrailerID = 0;
            public int Revolutions = 0;
            public int Weight = 0;
            /// <summary>
            /// Keeps the weight as loaded. Only Weight is rescaled by RepairWeight or zeroed by the
            /// restriction check, so the two values can be compared afterwards.
            /// </summary>
            public int Weight0 = 0;
            /// <summary>
            /// Packed two-bit fields. The accessors below read bits 2-3, 4-5, 6-7 and 8-9. ReadData
            /// treats any two-bit field with both bits set as invalid and refills it from the
            /// previous real entry.
            /// </summary>
            public int EngineStatus = 0;
            public Int64 Distance = 0;
            public Int64 DistanceGPS = 0;
            public Int64 DistanceTach = 0;
            public Int64 DistanceCan = 0;
            /// <summary>
            /// Four byte values packed into the low 32 bits, read by Accelerator1 to Accelerator4.
            /// </summary>
            public Int64 Accelerator = 0;
            public Int64 PtoTime = 0;
            public double Consumption = 0;
            public double Fuel = 0;
            public double Temperature = 0;
            public double Elevation = 0;
            public double PowerMain = 0;
            public double PowerBak = 0;
            public double Azimuth = 0;
            public float AdBlue;
            /// <summary>
            /// Four analog inputs, allocated only for LOAD_TYPE.All; other load types leave it
            /// null.
            /// </summary>
            public double[] Ana;
            public WGS Wgs;
            /// <summary>
            /// Passing true creates a separator entry; ReadData inserts these between cars and
            /// across time gaps in driver mode.
            /// </summary>
            public HistoryEntry(bool boDataSkip)
            {
                DataSkip = boDataSkip;
            }

            public HistoryEntry(ETDataReader rd, History.LOAD_TYPE LoadType)
            {
                Load(rd, LoadType);
            }

            public int GetId { get { return Id; } }
            public byte SpeedCan
            {
                get
                {
                    // Falls back to Speed when m_SpeedCan is 0xFF, or when it is 0 while both
                    // Speed and Revolutions are positive. For example, m_SpeedCan 0, Speed 40 and
                    // Revolutions 1200 yield 40.
                    if (m_SpeedCan == 0xFF || (m_SpeedCan == 0 && Speed > 0 && Revolutions > 0))
                        return Speed;
                    else
                        return m_SpeedCan;
                }
            }
            public byte CriticalBraking { get { return (byte)(CriticalBrakingAndSmartStops & 0x0F); } }
            /// <summary>
            /// For example, a stored byte 0x35 gives CriticalBraking 5 and SmartStops 3.
            /// </summary>
            public byte SmartStops { get { return (byte)(CriticalBrakingAndSmartStops >> 4); } }
            public String CountryLocality { get { return String.Format("{0}, {1}", Country, Locality); } }
            public String CountryCodeLocality { get { return String.Format("{0}, {1}", CountryCode, Locality); } }
            public int EngineStatus_Limiter { get { return (EngineStatus >> 8) & 0x03; } }
            /// <summary>
            /// The setter first sets both bits 2 and 3, then ANDs with a mask that keeps them only
            /// where the new value has ones. For example, with EngineStatus 0x0004 and value 2:
            /// 0x0004 | 0x0C = 0x000C, mask 0xFFF3 | 0x8 = 0xFFFB, result 0x0008, which reads back
            /// as 2.
            /// </summary>
            public int EngineStatus_SpeedControl { get { return (EngineStatus >> 2) & 0x03; } set { EngineStatus = (EngineStatus | 0x0C) & (0xFFF3 | ((value & 0x03) << 2)); } }
            public int EngineStatus_PermanentBrake { get { return (EngineStatus >> 4) & 0x03; } }
            public int EngineStatus_PTO { get { return (EngineStatus >> 6) & 0x03; } }
            /// <summary>
            /// For example, Accelerator 0x04030201 gives 1, 2, 3 and 4 for Accelerator1 to
            /// Accelerator4.
            /// </summary>
            public int Accelerator1 { get { return (int)(Accelerator & 0xFF); } }
            public int Accelerator2 { get { return (int)((Accelerator >> 8) & 0xFF); } }
            public int Accelerator3 { get { return (int)((Accelerator >> 16) & 0xFF); } }
            public int Accelerator4 { get { return (int)((Accelerator >> 24) & 0xFF); } }

            /// <summary>
            /// Reads the columns every load type shares, then the extra columns for LoadType. Each
            /// switch arm must match the columns that the corresponding stored procedure returns,
            /// since the reader is asked for them by name.
            /// </summary>
            private void Load(ETDataReader rd, History.LOAD_TYPE LoadType)
            {
                DataSkip = false;
                Selected = false;
                FC = Color.White;
                BC = Color.Black;
                Pixels = Point.Empty;
                ExtraInfo = String.Empty;

                Id = rd.GetInt32("id");
                Speed = rd.GetByte("speed");
                // Adding half a second and then dropping the fraction rounds to the nearest
                // second: 10:15:20.600 becomes 10:15:21, and 10:15:20.400 becomes 10:15:20.
                SampleTime = rd.GetDateTime("sample_time").ToLocalTime().AddMilliseconds(500);
                SampleTime = new DateTime(SampleTime.Year, SampleTime.Month, SampleTime.Day, SampleTime.Hour, SampleTime.Minute, SampleTime.Second);
                CountryCode = rd.GetString("loc_country_code");
                BinIn = rd.GetInt32("bin_in");
                Distance = rd.GetInt64("distance");
                Consumption = rd.GetDouble("consumption");
                m_SpeedCan = rd.GetByte("speed_can");
                // Weight0 keeps this raw value after Weight is later rescaled.
                Weight0 = Weight = rd.GetInt32("weight");

                switch (LoadType)
                {
                    case History.LOAD_TYPE.All:
                        // The column holds an OLE Automation date, which is converted to local
                        // time like SampleTime.
                        GpsTime = DateTime.FromOADate(rd.GetDouble("gps_time")).ToLocalTime();
                        GpsValid = rd.GetByte("gps_valid");
                        Country = rd.GetString("loc_country");
                        Locality = rd.GetString("locality");
                        BinOut = rd.GetInt32("bin_out");
                        PointID = rd.GetInt32("loc_point_id");
                        Street = rd.GetString("loc_street");
                        City = rd.GetString("loc_city");
                        DistanceGPS = rd.GetInt64("distance_gps");
                        DistanceTach = rd.GetInt64("distance_tach");
                        DistanceCan = rd.GetInt64("tachograph");
                        Wgs = new WGS(rd, null);
                        Fuel = rd.GetDouble("fuel");
                        // Both flags are true when the stored byte is zero.
                        IsFuel = rd.GetByte("convert_fuel") == 0;
                        IsPoint = rd.GetByte("recalc_point") == 0;
                        CarID = rd.GetInt32("id_car");
                        Driver = rd.GetString("driver_name");
                        Codriver = rd.GetString("codriver_name");
                        Trailer = rd.GetString("trailer_name");
                        DriverID = rd.GetInt32("id_driver");
                        CodriverID = rd.GetInt32("id_codriver");
                        TrailerID = rd.GetInt32("id_trailer");
                        DriverCid = rd.GetString("driver_cid");
                        CodriverCid = rd.GetString("codriver_cid");
                        Revolutions = rd.GetInt32("revolutions");
                        Temperature = rd.GetFloat("temperature");
                        Elevation = rd.GetDouble("elevation");
                        Azimuth = rd.GetDouble("azimuth");
                        PowerMain = rd.GetDouble("power_main");
                        PowerBak = rd.GetDouble("power_bak");
                        EngineStatus = rd.GetInt32("engine_status");
                        EngineLoad = rd.GetByte("engine_load");
                        // The raw value 128 is stored as -1.
                        Transmission = rd.GetByte("transmission"); if (Transmission == 128) Transmission = -1;
                        CriticalBrakingAndSmartStops = rd.GetByte("critical_braking");
                        Accelerator = rd.GetInt64("accelerator");
                        PtoTime = rd.GetInt64("pto_time");
                        BrakingCount = rd.GetByte("braking_count");
                        EngineBrakingCount = rd.GetByte("engine_brake_counter");
                        EngineTemperature = rd.GetInt16("engine_temperature");
                        AdBlue = rd.GetFloat("adblue");
                        MapPointTypeIdExternal = rd.GetString("MAP_POINT_TYPE_ID_EXTERNAL");
                        // An empty value is replaced by "0", so consumers get "0" instead of an
                        // empty string.
                        if (MapPointTypeIdExternal.Length == 0)
                            MapPointTypeIdExternal = "0";
                        Ana = new double[4];
                        // A failed read stops the loop. Inputs read before the failure keep their
                        // values, and the rest stay 0 from the new array.
                        try
                        {
                            for (int ix = 0; ix < 4; ix++)
                            {
                                Ana[ix] = rd.GetDouble("ana_in_" + (ix + 1).ToString());
                            }
                        }
                        catch (Exception)
                        {
                        }
                        break;

                    // Score and DriveQ read the same driving-behaviour columns; DriveQ adds the
                    // codriver ID and the driver, codriver and trailer names.
                    case History.LOAD_TYPE.Score:
                        GpsValid = rd.GetByte("gps_valid");
                        Locality = rd.GetString("locality");
                        PointID = rd.GetInt32("loc_point_id");
                        DistanceGPS = rd.GetInt64("distance_gps");
                        DistanceCan = rd.GetInt64("tachograph");
                        Fuel = rd.GetDouble("fuel");
                        CarID = rd.GetInt32("id_car");
                        DriverID = rd.GetInt32("id_driver");
                        Revolutions = rd.GetInt32("revolutions");
                        EngineStatus = rd.GetInt32("engine_status");
                        EngineLoad = rd.GetByte("engine_load");
                        Transmission = rd.GetByte("transmission"); if (Transmission == 128) Transmission = -1;
                        CriticalBrakingAndSmartStops = rd.GetByte("critical_braking");
                        Accelerator = rd.GetInt64("accelerator");
                        BrakingCount = rd.GetByte("braking_count");
                        EngineBrakingCount = rd.GetByte("engine_brake_counter");
                        AdBlue = rd.GetFloat("adblue");
                        break;

                    case History.LOAD_TYPE.DriveQ:
                        GpsValid = rd.GetByte("gps_valid");
                        Locality = rd.GetString("locality");
                        PointID = rd.GetInt32("loc_point_id");
                        DistanceGPS = rd.GetInt64("distance_gps");
                        DistanceCan = rd.GetInt64("tachograph");
                        Fuel = rd.GetDouble("fuel");
                        CarID = rd.GetInt32("id_car");
                        DriverID = rd.GetInt32("id_driver");
                        CodriverID = rd.GetInt32("id_codriver");
                        Driver = rd.GetString("driver_name");
                        Codriver = rd.GetString("codriver_name");
                        Trailer = rd.GetString("trailer_name");
                        Revolutions = rd.GetInt32("revolutions");
                        EngineStatus = rd.GetInt32("engine_status");
                        EngineLoad = rd.GetByte("engine_load");
                        Transmission = rd.GetByte("transmission"); if (Transmission == 128) Transmission = -1;
                        CriticalBrakingAndSmartStops = rd.GetByte("critical_braking");
                        Accelerator = rd.GetInt64("accelerator");
                        BrakingCount = rd.GetByte("braking_count");
                        EngineBrakingCount = rd.GetByte("engine_brake_counter");
                        AdBlue = rd.GetFloat("adblue");
                        break;

                    // Fuel and FuelEntries read only locality and fuel; FuelEntries also reads the
                    // point ID.
                    case History.LOAD_TYPE.Fuel:
                        Locality = rd.GetString("locality");
                        Fuel = rd.GetDouble("fuel");
                        break;

                    case History.LOAD_TYPE.FuelEntries:
                        Locality = rd.GetString("locality");
                        Fuel = rd.GetDouble("fuel");
                        PointID = rd.GetInt32("loc_point_id");
                        break;
                }
            }
        }

        public partial class History : List<HistoryEntry>
        {
            /// <summary>
            /// Bit flags set by ReadData. Flag 1 means the data starts more than delta after
            /// dtFrom, flag 2 means it ends more than delta before dtTo, and flag 4 means a gap
            /// inside the range was found, with m_dtStartLeak and m_dtEndLeak holding its bounds.
            /// Flags 1 and 2 are also both set when the car's last sample is older than dtFrom.
            /// </summary>
            public int m_iMissingData = 0;
            public DateTime m_dtStartLeak;
            public DateTime m_dtEndLeak;
            /// <summary>
            /// Highest Speed among the entries added by ReadData.
            /// </summary>
            public byte MaxSpeed = 0;
            /// <summary>
            /// Sets filled while reading in trace mode. m_aAllDrivers merges drivers and codrivers
            /// by ID. m_aCars and m_aTrailers use only their keys, with null values.
            /// </summary>
            public Dictionary<int, String> m_aDrivers = new Dictionary<int, String>();
            public Dictionary<int, String> m_aCodrivers = new Dictionary<int, String>();
            public Dictionary<int, String> m_aAllDrivers = new Dictionary<int, String>();
            public Dictionary<int, object> m_aCars = new Dictionary<int, object>();
            public Dictionary<String, object> m_aTrailers = new Dictionary<string, object>();
            public HistoryDriverPeriods DriverPeriods = new HistoryDriverPeriods();
            public CarMJParams MjParams = null;
            public CarStatus CS = null;

            public String Drivers
            {
                // Joins the names in m_aAllDrivers with ", ", leaving out the entry with ID -1.
                // Substring(2) removes the leading separator, and an empty set gives an empty
                // string.
                get {
                    String s = String.Empty;
                    foreach (KeyValuePair<int, String> Pair in m_aAllDrivers)
                        if (Pair.Key != -1)
                            s += ", "+Pair.Value;
                    if (s.Length > 0) return s.Substring(2);
                    return s; 
                }
            }
            public Cars m_Cars = new Cars();
            /// <summary>
            /// Returns two comma-separated lists in the order of m_aCars: names at index 0 and SPZ
            /// values at index 1. Each key is looked up in m_Cars, so this relies on ReadData
            /// having reloaded m_Cars for the cars it saw.
            /// </summary>
            public String[] Cars(DB_CP DBCP)
            {
                String[] s=new string[2];
                s[0] = String.Empty;
                s[1] = String.Empty;
                foreach (KeyValuePair<int, object> Pair in m_aCars)
                {
                    s[0] += ", " + m_Cars.ByID(Pair.Key).Name.Trim();
                    s[1] += ", " + m_Cars.ByID(Pair.Key).SPZ.Trim();
                }
                if (s[0].Length > 0) s[0] = s[0].Substring(2);
                if (s[1].Length > 0) s[1] = s[1].Substring(2);
                return s;
            }

            private Dictionary<int, int> m_MaskPrivateDrive = new Dictionary<int, int>();
            /// <summary>
            /// Same as the full overload with boCanCallItself set to true, so
            /// CalcFuelLinearTransposed runs in car mode.
            /// </summary>
            public void ReadData(int iCarID, int iDriverID, DateTime dtFrom, DateTime dtTo, CommonObjects.DB_CP DBCP, LOAD_TYPE LoadType, CCarsDriveQ carsdriveq, bool boWithoutPrivateDrive)
            {
                ReadData(iCarID, iDriverID, dtFrom, dtTo, DBCP, LoadType, carsdriveq, boWithoutPrivateDrive, true);
            }

            public IntDateStringCollection Messages = new IntDateStringCollection();
            public List<int> Logoffs = new List<int>(); 

            /// <summary>
            /// Rebuilds the list from scratch, either for one car (iCarID not -1) or, when iCarID
            /// is -1, for one driver across the cars they drove. With both IDs -1 it returns with
            /// everything cleared. Rows are read in order and turned into entries plus separators
            /// and trace data, then repaired in several passes. The stored procedure name is built
            /// from LoadType, so each load type needs a matching procedure.
            /// </summary>
            public void ReadData(int iCarID, int iDriverID, DateTime dtFrom, DateTime dtTo, CommonObjects.DB_CP DBCP, LOAD_TYPE LoadType, CCarsDriveQ carsdriveq, bool boWithoutPrivateDrive, bool boCanCallItself)
            {
                ETDataReader rd;
                HistoryEntry he;
                HistoryDriverPeriod dp = null;
                ETSQLClass SQLClass = new ETSQLClass();
                int IdCarPrev = -1, IdCarLast = -1, IdDriverPrev = -1, IdCodriverPrev = -1;
                DateTime SampleTime, SampleTimePrev, dtFact;
                // Default gap threshold. For a car it becomes twice the configured PeriodOff plus
                // ten minutes, so 5 minutes gives 20. In driver mode it is recomputed for each car
                // met.
                TimeSpan delta = TimeSpan.FromMinutes(60);
                // Driver, codriver, trailer and driver-period tracking runs only for the load
                // types whose Load reads those columns.
                bool AllowTrace = LoadType == LOAD_TYPE.All || LoadType == LOAD_TYPE.DriveQ;
                CRestrictions h2 = new CRestrictions(DBCP, carsdriveq);

                // The gap check starts from dtFrom, so a first row far after dtFrom also counts as
                // a gap.
                SampleTimePrev = dtFrom; m_iMissingData = 0;
                String tempStr, Trailer = String.Empty;

                // All state from a previous call is reset here, before any early return, so an
                // aborted or empty read leaves an empty history.
                MaxSpeed = 0;
                Clear();
                m_aCars.Clear();
                m_aDrivers.Clear();
                m_aCodrivers.Clear();
                m_aAllDrivers.Clear();
                m_aTrailers.Clear();
                DriverPeriods.Clear();
                Messages.Clear();
                Logoffs.Clear();
                m_Cars.Clear();
                MjParams = null;
                CS = null;

                if (iCarID != -1)
                {
                    // If the car has no sample at or after dtFrom there is nothing to read: both
                    // edge flags are set and no query runs.
                    dtFact = CarStatus.LastCarHistorySample(iCarID, DBCP);
                    if (dtFact < dtFrom)
                    {
                        m_iMissingData |= 1 | 2;
                        return;
                    }

                    // The All procedures take UTC dates as OLE Automation numbers, while the other
                    // load types take UTC dates as quoted text.
                    if (LoadType == LOAD_TYPE.All)
                        tempStr = String.Format("execute CarData_GetHistory @id_car = {0}, @date_from = {1}, @date_to = {2}, @id_lang = {3}", iCarID, ETConvert.DoubleToString(dtFrom.ToUniversalTime().ToOADate()), ETConvert.DoubleToString(dtTo.ToUniversalTime().ToOADate()), DBCP.LangID);
                    else
                        tempStr = String.Format("execute CarData_History{0} @id_car = {1}, @date_from = '{2:yyyyMMdd HH:mm:ss}', @date_to = '{3:yyyyMMdd HH:mm:ss}'", LoadType.ToString(), iCarID, dtFrom.ToUniversalTime(), dtTo.ToUniversalTime());
                }
                else
                    if (iDriverID != -1)
                    {
                        if (LoadType == LOAD_TYPE.All)
                            tempStr = String.Format("execute CarData_GetHistoryByDriver @id_driver = {0}, @date_from = {1}, @date_to = {2}, @language = {3}", iDriverID, ETConvert.DoubleToString(dtFrom.ToUniversalTime().ToOADate()), ETConvert.DoubleToString(dtTo.ToUniversalTime().ToOADate()), DBCP.LangID.ToString());
                        else
                            tempStr = String.Format("execute CarData_HistoryDriver{0} @id_driver = {1}, @date_from = '{2:yyyyMMdd HH:mm:ss}', @date_to = '{3:yyyyMMdd HH:mm:ss}'", LoadType.ToString(), iDriverID, dtFrom.ToUniversalTime(), dtTo.ToUniversalTime());
                    }
                    else tempStr = String.Empty;
                // Neither a car nor a driver was given.
                if (tempStr.Length == 0) return;

                if (iCarID != -1)
                {
                    MjParams = new CarMJParams(DBCP, iCarID, null);
                    delta = MjParams.PeriodOff + MjParams.PeriodOff + TimeSpan.FromMinutes(10);
                    CS = new CarStatus(DBCP, iCarID);
                }

                // Reloaded so that Cars() can resolve every car ID gathered in m_aCars.
                m_Cars = new Cars(DBCP, 0);

                rd = SQLClass.GetDr(DBCP, tempStr, ProcType.OutputReturnTable);
                while (rd.Read())
                {
                    // Despite its name, this holds the current row's car; IdCarLast keeps the car
                    // of the previous row in driver mode.
                    IdCarPrev = rd.GetInt32("id_car");
                    SampleTime = CommonMethods.Round(rd.GetDateTime("sample_time")).ToLocalTime();

                    // Only the first inner gap longer than delta is recorded, because flag 4
                    // blocks later ones. A gap is ignored when the previous sample falls outside
                    // daylight saving time and the current one inside it, so the clock jump at the
                    // switch is not reported as missing data.
                    if (iCarID != -1)
                        if (SampleTime - SampleTimePrev > delta)
                            if (SampleTimePrev.IsDaylightSavingTime() || SampleTime.IsDaylightSavingTime() == false)
                                if ((m_iMissingData & 4) != 4)
                                {
                                    m_iMissingData |= 4;
                                    m_dtStartLeak = SampleTimePrev;
                                    m_dtEndLeak = SampleTime;
                                }
                    // When requested, rows whose bin_in shares a bit with the car's private-drive
                    // mask are dropped. SampleTimePrev is not advanced for them, so the next gap
                    // check measures from the last kept row.
                    if ((boWithoutPrivateDrive) && ((MaskPrivateDrive(DBCP, IdCarPrev) & rd.GetInt32("bin_in")) != 0)) continue;

                    if (iCarID == -1 && iDriverID != -1)
                    {
                        // On a change of car, the new car's delta is loaded and a separator is
                        // added; for the first car, the separator is added only when its first row
                        // is more than delta after dtFrom. Within the same car, a separator marks
                        // each gap longer than delta.
                        if (IdCarPrev != IdCarLast)
                        {
                            m_aCars[IdCarPrev] = null;
                            CarMJParams mjp = new CarMJParams(DBCP, IdCarPrev, "SAVE_DATA_PERIOD_OFF");
                            delta = mjp.PeriodOff + mjp.PeriodOff +  TimeSpan.FromMinutes(10);
                            if ((IdCarLast != -1) || ((IdCarLast == -1) && (SampleTime - SampleTimePrev > delta)))
                                Add(new HistoryEntry(true));
                            IdCarLast = IdCarPrev;
                        }
                        else
                            if ((SampleTime - SampleTimePrev) > delta)
                                Add(new HistoryEntry(true));
                    }

                    he = new HistoryEntry(rd, LoadType);

                    // When the restrictions for this entry do not include DriveQ, these values are
                    // zeroed before the entry is stored, so nothing downstream sees them.
                    if ((h2.GetResult(he) & CRestrictions.TYPE.DriveQ) != CRestrictions.TYPE.DriveQ)
                    {
                        he.Weight = 0;
                        he.m_SpeedCan = 0;
                        he.EngineStatus = 0;
                        he.Accelerator = 0;
                        he.EngineLoad = 0;
                        he.Transmission = 0;
                        he.CriticalBrakingAndSmartStops = 0;
                        he.BrakingCount = 0;
                        he.AdBlue = 0f;
                        he.EngineBrakingCount = 0;
                    }
                    Add(he);
                    if (he.Speed > MaxSpeed)
                        MaxSpeed = he.Speed;
                    if (AllowTrace)
                    {
                        if (iCarID != -1)
                        {
                            // Each driver change closes the open period at the new entry's time
                            // and opens a new one. A new ID of -1 opens no period, leaving that
                            // span uncovered. The name is still stored under -1 in m_aDrivers and
                            // m_aAllDrivers, and Drivers skips that key.
                            if (IdDriverPrev != he.DriverID)
                            {
                                m_aDrivers[he.DriverID] = he.Driver;
                                m_aAllDrivers[he.DriverID] = he.Driver;
                                IdDriverPrev = he.DriverID;
                                if (dp != null)
                                {
                                    dp.To = he.SampleTime;
                                    DriverPeriods.Add(dp);
                                }
                                if (IdDriverPrev != -1)
                                    dp = new HistoryDriverPeriod(he.DriverID, he.SampleTime, he.Driver);
                                else
                                    dp = null;
                            }
                            // Codrivers only feed the name sets and open no periods.
                            if (IdCodriverPrev != he.CodriverID)
                            {
                                m_aCodrivers[he.CodriverID] = he.Codriver;
                                m_aAllDrivers[he.CodriverID] = he.Codriver;
                                IdCodriverPrev = he.CodriverID;
                            }
                            if (Trailer != he.Trailer)
                            {
                                m_aTrailers[he.Trailer] = null;
                                Trailer = he.Trailer;
                            }

                        }
                        else if (iDriverID != -1)
                        {
                            // In driver mode, anyone who appears with the requested driver, in
                            // either column, is collected as a codriver. IdCodriverPrev only
                            // suppresses consecutive repeats of the same ID; the dictionary key
                            // prevents duplicates anyway.
                            if (he.DriverID != iDriverID && he.DriverID != IdCodriverPrev)
                            {
                                m_aCodrivers[he.DriverID] = he.Driver;
                                IdCodriverPrev = he.DriverID;
                            }
                            if (he.CodriverID != iDriverID && he.CodriverID != IdCodriverPrev)
                            {
                                m_aCodrivers[he.CodriverID] = he.Codriver;
                                IdCodriverPrev = he.CodriverID;
                            }
                        }
                    }
                    // Updated only for kept rows; it is used by the next gap check and by the
                    // trailing separator test after the loop.
                    SampleTimePrev = SampleTime;
                }
                rd.Close();
                if (AllowTrace)
                    if (dp != null)
                    {
                        // The last open period ends at the last entry's time. dp is non-null only
                        // after an entry was added, so Count is above zero here.
                        dp.To = this[Count - 1].SampleTime;
                        DriverPeriods.Add(dp);
                    }
                // If the first entry's odometer or consumption holds an invalid marker or zero, it
                // takes the first valid later value, so the forward fill below starts from a real
                // value.
                if (Count > 0)
                {
                    // Initial values fix
                    if ((base[0].Distance / 0x0A == 0xFFFFFFFF) || (base[0].Distance == 0))
                    {
                        for (int iSearch = 1; iSearch < Count; iSearch++)
                            if ((base[iSearch].Distance / 0x0A != 0xFFFFFFFF) && (base[iSearch].Distance != 0))
                            {
                                base[0].Distance = base[iSearch].Distance;
                                break;
                            }
                    }

                    if (((long)(base[0].Consumption * 2) == 0xFFFFFFFF) || (base[0].Consumption == 0))
                    {
                        for (int iSearch = 1; iSearch < Count; iSearch++)
                            if (((long)(base[iSearch].Consumption * 2) != 0xFFFFFFFF) && (base[iSearch].Consumption != 0))
                            {
                                base[0].Consumption = base[iSearch].Consumption;
                                break;
                            }
                    }
                }
                // Lowers each entry's distance and consumption to the following entry's value when
                // higher, so a single backwards step does not show up: distances 100, 120, 110
                // become 100, 110, 110. Separators at index i are skipped.
                for (int i = 1; i < Count; i++)
                {
                    if (base[i].DataSkip)
                        continue;
                    if (base[i - 1].Distance > base[i].Distance)
                        base[i - 1].Distance = base[i].Distance;
                    if (base[i - 1].Consumption > base[i].Consumption)
                        base[i - 1].Consumption = base[i].Consumption;
                }
                // Forward fill. k is the last real entry, and each later real entry with an
                // invalid marker takes k's already repaired value, so a run of bad samples carries
                // the last good value forward. Index 0 is not refilled here, which is why the
                // first-entry fix above runs first.
                int j = 1, k = 0;
                for (; j < Count; j++)
                    if (!base[j].DataSkip)
                    {
                        if (base[j].Distance/0x0A == 0xFFFFFFFF)
                            base[j].Distance = base[k].Distance;
                        if (base[j].Distance == 0)
                            base[j].Distance = base[k].Distance;
                        if ((long)(base[j].Consumption * 2) == 0xFFFFFFFF)
                            base[j].Consumption = base[k].Consumption;
                        if (base[j].Consumption == 0)
                            base[j].Consumption = base[k].Consumption;
                        if (base[j].m_SpeedCan == 255)
                            base[j].m_SpeedCan = base[k].m_SpeedCan;
                        if (base[j].Weight == 65535)
                            base[j].Weight = base[k].Weight;
                        // Each pair of EngineStatus bits equal to 3 is replaced by the same pair
                        // from entry k, since ANDing 11 with the mask leaves k's bits. For
                        // example, a current value 0x0003 with previous pair 01 gives 0x0003 &
                        // (0xFFFC | 0x01) = 0x0001.
                        if ((base[j].EngineStatus & 3) == 3)
                            base[j].EngineStatus &= 0xFFFC | (0x03 & base[k].EngineStatus);
                        if ((base[j].EngineStatus & 12) == 12)
                            base[j].EngineStatus &= 0xFFF3 | (0x0C & base[k].EngineStatus);
                        if ((base[j].EngineStatus & 48) == 48)
                            base[j].EngineStatus &= 0xFFCF | (0x30 & base[k].EngineStatus);
                        if ((base[j].EngineStatus & 192) == 192)
                            base[j].EngineStatus &= 0xFF3F | (0xC0 & base[k].EngineStatus);
                        if ((base[j].EngineStatus & 768) == 768)
                            base[j].EngineStatus &= 0xFCFF | (0x300 & base[k].EngineStatus);
                        if ((base[j].EngineStatus & 3072) == 3072)
                            base[j].EngineStatus &= 0xF3FF | (0xC00 & base[k].EngineStatus);
                        if ((base[j].EngineStatus & 12288) == 12288)
                            base[j].EngineStatus &= 0xCFFF | (0x3000 & base[k].EngineStatus);
                        if ((base[j].EngineStatus & 49152) == 49152)
                            base[j].EngineStatus &= 0x3FFF | (0xC000 & base[k].EngineStatus);
                        if (base[j].Accelerator == 0xFFFFFFFF)
                            base[j].Accelerator = base[k].Accelerator;
                        if (base[j].EngineLoad == 255)
                            base[j].EngineLoad = base[k].EngineLoad;
                        if (base[j].Transmission == 255)
                            base[j].Transmission = base[k].Transmission;

                        // An elevation rising faster than 5000 per hour against the last real
                        // entry is replaced by that entry's elevation, floored at 0. With equal
                        // sample times, a rise divides to infinity and is replaced, while no
                        // change gives NaN and is kept.
                        if ((base[j].Elevation - base[k].Elevation) / (base[j].SampleTime - base[k].SampleTime).TotalHours > 5000)
                            base[j].Elevation = Math.Max(0, base[k].Elevation);
                        k = j;
                    }
                if (Count > 0)
                {
                    if (iCarID != -1 || iDriverID != -1)
                    {
                        // The edge flags compare the first and last entries with the requested
                        // range, using the last delta in force.
                        if ((base[0].SampleTime - dtFrom) > delta)
                            m_iMissingData |= 1;
                        if ((dtTo - base[Count - 1].SampleTime) > delta)
                            m_iMissingData |= 2;
                    }
                }
                // In driver mode, a closing separator marks a gap between the last kept row and
                // dtTo.
                if (Count > 0 && iCarID == -1 && iDriverID != -1)
                    if ((dtTo - SampleTimePrev) > delta)
                        Add(new HistoryEntry(true));

                // Weight rescaling and consumption smoothing run only for a single car. A weight
                // above the last band of the recalculation set throws out of ReadData.
                if (iCarID != -1) RepairWeight(DBCP, iCarID);
                if (iCarID != -1) RepairConsumption();

                // The shorter overload passes true here; a caller passing false skips this step.
                if (boCanCallItself && iDriverID == -1)
                {
                    CalcFuelLinearTransposed(DBCP);
                }
            }
            /// <summary>
            /// Appends every entry of another history, with no separator and no repair pass.
            /// </summary>
            public void Add(History his)
            {
                foreach (HistoryEntry h in his)
                    base.Add(h);
            }

            /// <summary>
            /// Collects index pairs framing spans of at least 15 minutes where bit 0 of BinIn is
            /// clear. It then traces weight and speed for the entries between the end of one such
            /// span and the start of the next. A span still open at the end of the list is not
            /// recorded.
            /// </summary>
            private void TestDataWeight()
            {
                if (Count < 2) return;
                int ix, jx, tmpStartBreak;
                List<int> predictionOfDataProcessing = new List<int>();

                tmpStartBreak = -1;
                for (ix=0; ix<Count; ix++)
                {
                    if ((this[ix].BinIn & 0x01)==0x00)
                    {
                        if (tmpStartBreak == -1) tmpStartBreak = ix;
                    }
                    else
                    {
                        if (tmpStartBreak != -1)
                        {
                            if ((this[ix].SampleTime - this[tmpStartBreak].SampleTime) >= TimeSpan.FromMinutes(15))
                            {
                                predictionOfDataProcessing.Add(tmpStartBreak);
                                predictionOfDataProcessing.Add(ix);
                            }
                            tmpStartBreak = -1;
                        }
                    }
                }
                // Starting at index 1 and stepping by two pairs each span's end with the next
                // span's start; the bound keeps jx + 1 in range.
                for (jx = 1; jx < predictionOfDataProcessing.Count - 1; jx += 2)
                {
                    VTrace.TraceX("------------------------------------------------------------------------------------\r\n");
                    ix = predictionOfDataProcessing[jx];
                    for (; ix < predictionOfDataProcessing[jx + 1]; ix++)
                    {
                        VTrace.TraceX("{0:dd-HH:mm:ss} - {1} - {2}\r\n", this[ix].SampleTime, this[ix].Weight, this[ix].Speed);
                    }
                    VTrace.TraceX("------------------------------------------------------------------------------------\r\n");
                }
            }

            /// <summary>
            /// Clears the speed-control field on any entry followed by a speed drop of more than 5.
            /// The bytes are compared as ints, so a rise gives a negative difference and changes
            /// nothing.
            /// </summary>
            private void RepairTempomat()
            {
                if (Count == 0) return;

                for (int i = 1; i < Count; i++)
                {
                    if (this[i - 1].Speed - this[i].Speed > 5)
                    {
                        this[i - 1].EngineStatus_SpeedControl = 0;
                    }
                }            
            }

            /// <summary>
            /// Makes consumption non-decreasing by adding an offset m whenever a reading falls
            /// below its already adjusted predecessor, and drops isolated jumps. For example, 100,
            /// 101, 50, 51 becomes 100, 101, 101, 102: at 50 the offset becomes 51, and at 51 it is
            /// kept because 51 is still below 101, giving 102.
            /// </summary>
            private void RepairConsumption()
            {
                if (Count == 0) return;
                double m = 0d;
                for (int i = 1; i < Count; i++)
                {
                    // The offset resets once a raw reading is no longer below the adjusted
                    // predecessor.
                    if (this[i].Consumption - this[i - 1].Consumption >= 0d)
                        m = 0d;
                    // A rise faster than 4000 per day counts as a jump. It is replaced by the
                    // previous value unless both of the next two readings stay within 0 to 5 above
                    // it. With fewer than two following entries, a jump is always replaced.
                    if ((this[i].Consumption - this[i - 1].Consumption) / (this[i].SampleTime - this[i - 1].SampleTime).TotalDays > 4000)
                    {
                        if ((i + 2 >= Count) ||
                            (this[i + 2].Consumption - this[i].Consumption > 5) || (this[i + 2].Consumption - this[i].Consumption < 0) ||
                            (this[i + 1].Consumption - this[i].Consumption > 5) || (this[i + 1].Consumption - this[i].Consumption < 0)
                            )
                            this[i].Consumption = this[i - 1].Consumption;
                    }
                    if ((this[i].Consumption + m - this[i - 1].Consumption) < 0d)
                    {
                        m = (this[i - 1].Consumption - this[i].Consumption);
                    }
                    if (m > 0d)
                        this[i].Consumption += m;
                }
            }

            /// <summary>
            /// Passes every Weight through the car's recalculation set and truncates the result to
            /// int; Weight0 keeps the value from before rescaling. An empty set leaves the weights
            /// unchanged.
            /// </summary>
            private void RepairWeight(DB_CP DBCP, int IdCar)
            {
                if (Count == 0) return;
                ETSQLClass SQLClass = new ETSQLClass();
                int i;

                CRecalcSet cr;

                cr = new CRecalcSet(DBCP, IdCar, 5, 0);
                for (i = 0; i < Count; i++)
                {
                    this[i].Weight = (int)cr.Calc(this[i].Weight);
                }
            }

            /// <summary>
            /// Appends light entries for the car's run and stop data between dtFrom and dtTo,
            /// without clearing the list first; no repair passes run on them.
            /// </summary>
            public void ReadDataRunStop(int iCarID, DateTime dtFrom, DateTime dtTo, CommonObjects.DB_CP DBCP)
            {
                ETDataReader rd;
                ETSQLClass SQLClass = new ETSQLClass();
                HistoryEntry he;
                string SQL;

                int i = -1;
                SQL = string.Format("execute etuser.CarData_GetHistoryRunStop @id_car = {0}, @date_from = '{1:yyyyMMdd HH:mm:ss}', @date_to = '{2:yyyyMMdd HH:mm:ss}'", iCarID, dtFrom.ToUniversalTime(), dtTo.ToUniversalTime());

                rd = SQLClass.GetDr(DBCP, SQL, ProcType.OutputReturnTable);

                while (rd.Read())
                {
                    he = new HistoryEntry(false);
                    he.SampleTime = CommonMethods.Round(rd.GetDateTime("sample_time")).ToLocalTime();
                    he.DriverID = rd.GetInt32("id_driver");
                    he.CodriverID = rd.GetInt32("id_codriver");
                    he.BinIn = rd.GetInt32("bin_in");
                    he.PointID = rd.GetInt32("loc_point_id");
                    he.Distance = rd.GetInt64("distance");
                    // While i is negative, speed is read as a double and converted to a byte,
                    // which rounds. If that throws, the row is read as a byte and i is made
                    // non-negative, so every later row reads the byte directly.
                    try
                    {
                        if (i<0)
                            he.Speed = Convert.ToByte(rd.GetDouble("speed"));
                        else
                            he.Speed = rd.GetByte("speed");
                    }
                    catch (Exception)
                    {
                        he.Speed = rd.GetByte("speed");
                        i = 12800 + 8000;
                    }
                    Add(he);
                }
                rd.Close();
            }

        }
    }
}
