/*
 * Loads vehicle signal, terminal event, tachograph, report-type, driver-group and driver records
 * from stored procedures through ETSQLClass and ETDataReader. It also shapes those records for
 * reports. Each loader builds an execute string, reads rows one by one and hands each row to a
 * class constructor or Load method, then closes the reader. Date bounds are sent to the database
 * in UTC, and dates read back are converted to local time. Signals gather per-input totals through
 * Calc and merge through Add, while TachoDataCollection turns raw tachograph points into timed
 * intervals before ToWorks maps them to driver works.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Text;
using System.Collections.Generic;
using System.IO.Compression;
using Common.Forms;
using Oracle.DataAccess.Client;


namespace Common
{
  public partial class CommonObjects
  {
    public partial class Signals : Dictionary<string, SignalInfo>
    {
      public enum TYPE
      { 
        BI,
        AI
      }
      /// <summary>
      /// Merges another set into this one. Unknown keys take the other set's SignalInfo object
      /// itself. Known keys add up their durations, counts, distances and consumption totals.
      /// </summary>
      public void Add(Signals s)
      {
        foreach (var si in s)
        {
          if (!ContainsKey(si.Key))
          {
            // The entry is stored as the same object, so later merges into this set also change
            // the SignalInfo that s still holds.
            Add(si.Value);
          }
          else
          {
            // Only the numeric totals are summed; the existing entry keeps its own SignalCID and
            // SignalName.
            this[si.Key].DurationOn        += si.Value.DurationOn;
            this[si.Key].DurationOff       += si.Value.DurationOff;
            this[si.Key].DurationStayOn    += si.Value.DurationStayOn;
            this[si.Key].DurationStayOff   += si.Value.DurationStayOff;
            this[si.Key].DurationRunOn     += si.Value.DurationRunOn;
            this[si.Key].DurationRunOff    += si.Value.DurationRunOff;
            this[si.Key].CountOn           += si.Value.CountOn;
            this[si.Key].CountOff          += si.Value.CountOff;
            this[si.Key].CountStayOn       += si.Value.CountStayOn;
            this[si.Key].CountStayOff      += si.Value.CountStayOff;
            this[si.Key].CountRunOn        += si.Value.CountRunOn;
            this[si.Key].CountRunOff       += si.Value.CountRunOff;
            this[si.Key].DistanceOn        += si.Value.DistanceOn;
            this[si.Key].DistanceOff       += si.Value.DistanceOff;
            this[si.Key].ConsumptionOn     += si.Value.ConsumptionOn;
            this[si.Key].ConsumptionOff    += si.Value.ConsumptionOff;
          }
        }
      }

      public Signals() : base() { }
      /// <summary>
      /// Pre-creates all twelve entries, then fills in their CID and display name from the car's
      /// signal configuration; entries with no matching row keep only their key.
      /// </summary>
      public Signals(DB_CP DBCP, int iCarID)
        : base()
      {
        // Keys come out as BI_01..BI_08 and AI_01..AI_04, and Calc looks these exact strings up,
        // so the formatting must match.
        for (int i = 1; i <= 8; i++)
        {
          Add(new SignalInfo("BI_0" + i.ToString()));
        }
        for (int i = 1; i <= 4; i++)
        { 
          Add(new SignalInfo("AI_0" + i.ToString()));
        }

        ETSQLClass SQ = new ETSQLClass();
        string sSql = string.Format("execute etuser.Car_GetSignals " + 
          "@id_car = {0}, @id_lang = {1}", iCarID, DBCP.LangID);
        
        ETDataReader rd = SQ.GetDr(DBCP, sSql, ProcType.OutputReturnTable);
        while (rd.Read())
        {
          // Rows whose cid is not one of the preset keys are ignored rather than added.
          if (ContainsKey(rd.GetString("cid")))
          {
            SignalInfo si = this[rd.GetString("cid")];
            si.SignalCID = rd.GetString("cid2");
            si.SignalName = rd.GetString("nazev");
          }
        }
        rd.Close();
      }

      /// <summary>
      /// Walks the low eight bits of bi1 and bi2, one bit per BI_0n entry, and shifts both right
      /// after each step. Time, distance and consumption go to the On or Off side by the bi1 bit. A
      /// bit clear in bi1 and set in bi2 counts CountOn, and the reverse counts CountOff. Example:
      /// bi1 = 5 (101), bi2 = 6 (110) gives BI_01 DurationOn plus CountOff, BI_02 DurationOff plus
      /// CountOn, and BI_03 DurationOn with no count. Bits above the eighth are ignored. Every BI
      /// key must exist, so a set built with the empty constructor throws KeyNotFoundException
      /// here.
      /// </summary>
      public void Calc(int bi1, int bi2, TimeSpan ts, long dist, double cons)
      {
        for (int i = 1; i <= 8; i++)
        {
          SignalInfo si = this["BI_0" + i.ToString()];

          if ((bi1 & 1) == 1)
          {
            si.DurationOn += ts;
          }
          else
          {
            si.DurationOff += ts;
          }

          if ((bi1 & 1) == 0 && (bi2 & 1) == 1)
          {
            si.CountOn++;
          }
          else if ((bi1 & 1) == 1 && (bi2 & 1) == 0)
          {
            si.CountOff++;
          }

          if ((bi1 & 1) == 1)
          {
            si.DistanceOn += dist;
          }
          else
          {
            si.DistanceOff += dist;
          }
          
          if ((bi1 & 1) == 1)
          {
            si.ConsumptionOn += cons;
          }
          else
          {
            si.ConsumptionOff += cons;
          }
          
          // Shifting moves the next input's bit into position 0 for the following entry.
          bi1 >>= 1;
          bi2 >>= 1;
        }
      }

      /// <summary>
      /// Same bit walk as the other overload, but time and edge counts go only to the Run fields
      /// when boRun is true and to the Stay fields otherwise. DurationOn/Off and CountOn/Off are
      /// left untouched here, while distance and consumption are split by the bi1 bit exactly as in
      /// the other overload.
      /// </summary>
      public void Calc(int bi1, int bi2, TimeSpan ts, long dist, 
        double cons, bool boRun)
      {
        for (int i = 1; i <= 8; i++)
        {
          SignalInfo si = this["BI_0" + i.ToString()];

          if (boRun)
          {
            if ((bi1 & 1) == 1)
            {
              si.DurationRunOn += ts;
            }
            else
            {
              si.DurationRunOff += ts;
            }

            if ((bi1 & 1) == 0 && (bi2 & 1) == 1)
            {
              si.CountRunOn++;
            }
            else if ((bi1 & 1) == 1 && (bi2 & 1) == 0)
            {
              si.CountRunOff++;
            }
          }
          else
          {
            if ((bi1 & 1) == 1)
            {
              si.DurationStayOn += ts;
            }
            else
            {
              si.DurationStayOff += ts;
            }

            if ((bi1 & 1) == 0 && (bi2 & 1) == 1)
            {
              si.CountStayOn++;
            }
            else if ((bi1 & 1) == 1 && (bi2 & 1) == 0)
            {
              si.CountStayOff++;
            }
          }

          if ((bi1 & 1) == 1)
          {
            si.DistanceOn += dist;
          }
          else
          {
            si.DistanceOff += dist;
          }
          
          if ((bi1 & 1) == 1)
          {
            si.ConsumptionOn += cons;
          }
          else
          {
            si.ConsumptionOff += cons;
          }
          
          bi1 >>= 1;
          bi2 >>= 1;
        }
      }
    }

    /// <summary>
    /// One terminal record read from the TerminalData_Get2 result. WorkCode and WorkCode2 are
    /// parsed from two separate code columns, and type, subtype and Params are kept raw.
    /// </summary>
    public class TerminalData
    {
      public enum Types
      { 
        NotDetected,
        Load,       
        Unload,     
        Sabr,       
        Fuel,       
        Start,      
        Stop,       
        Dare,       
        Were,       
        Driver,     
        TaDr,       
        TaWo,       
        TaBr,       
        TaAv,       
        LoadBegin,  
        UnloadBegin,
        Otac,       
        OtacBegin,  
        Reset,
        LoadEnd,
        UnloadEnd,
        OtacEnd,
        
        Start2,
        Tam,
        Tadm,
        Service,
        TrailerFuel,
        TrailerOn,
        TrailerOff,
        LoadArrival,
        UnloadArrival,
        TrailerChange,
        AdBlue,
        Frigo,
        FuelSN,
        FuelB100
      }

      /// <summary>
      /// Number of parameter columns read, param_1 through param_6.
      /// </summary>
      public const int PCOUNT = 6;
      public DateTime  Date;
      public Types     WorkCode;
      public Types     WorkCode2;
      public int       type;
      public int       subtype;
      public int       IdHistory;
      public string [] Params;

      /// <summary>
      /// Returns text only for type 133. There, subtypes 3 and 4 carry the amount in the second
      /// parameter and every other subtype carries it in the first.
      /// </summary>
      public string FuelAmountString
      {
        get
        {
          if (type != 133)
            return string.Empty;
          switch (subtype)
          {
            case 3:
            case 4:
              return Params[1];
            default:
              return Params[0];
          }
        }
      }

      /// <summary>
      /// Joins the non-empty parameters with ", " and strips the leading separator. Example: {"5",
      /// "", "x", "", "", ""} builds ", 5, x" and returns "5, x". All parameters empty gives an
      /// empty string.
      /// </summary>
      public string Params2
      {
        get
        {
          string s = string.Empty;
          foreach (string p in Params)
            s += p.Length > 0 ? ", " + p : string.Empty;
          return s.Length > 0 ? s.Substring(2) : s;
        }
      }
      
      /// <summary>
      /// Returns a typed value that depends on WorkCode: a double for the fuel-like codes, an int
      /// for the load and unload families, and null for any other code.
      /// </summary>
      public object Params3
      {
        get
        {
          switch (WorkCode)
          {
            case Types.Fuel:
            case Types.TrailerFuel:
            case Types.AdBlue:
            case Types.Frigo:
            case Types.FuelSN:
            case Types.FuelB100:
              // type and subtype are packed into one number, so type 133 with subtype 3 becomes
              // 13303. Those two cases read Params[1], matching FuelAmountString.
              switch (type * 100 + subtype)
              {
                case 13303:
                case 13304:
                  return CommonMethods.ETConvert.StringToDouble(Params[1]);
                default :
                  return CommonMethods.ETConvert.StringToDouble(Params[0]);
              }

            case Types.Load:
            case Types.LoadBegin:
            case Types.LoadEnd:
            case Types.LoadArrival:
              switch (type * 100 + subtype)
              { 
                // For type 142 with these subtypes, the value is fixed at 0 instead of being
                // parsed from Params[0].
                case 14204:
                case 14206:
                case 14207:
                case 14208:
                case 14209:
                case 14210:
                case 14211:
                case 14212:
                  return 0;
                default:
                  // Int32.Parse throws FormatException when Params[0] is empty or not an integer,
                  // and the exception leaves the getter.
                  return Int32.Parse(Params[0]);
              }
            case Types.Unload:
            case Types.UnloadBegin:
            case Types.UnloadEnd:
            case Types.UnloadArrival:
              switch (type * 100 + subtype)
              { 
                // The same fixed zero applies to type 143 with subtypes 4 and 6 to 8.
                case 14304:
                case 14306:
                case 14307:
                case 14308:
                  return 0;
                default:
                  return Int32.Parse(Params[0]);
              }
          }
          return null;
        }
      }

      /// <summary>
      /// Reads one row; the reader must already be positioned on it.
      /// </summary>
      public TerminalData(ETDataReader rd)
      {
        // The value is rounded by CommonMethods.Round before it is converted to local time.
        Date       = CommonMethods.Round(rd.GetDateTime("date")).ToLocalTime();
        WorkCode   = GetType(rd.GetString("work_code"));
        WorkCode2  = GetType(rd.GetString("work_code2"));
        type       = rd.GetByte("type");
        subtype    = rd.GetByte("sub_type");
        IdHistory  = rd.GetInt32("id_history");
        Params     = new string[PCOUNT];
        for (int i = 0; i < PCOUNT; i++)
        {
          Params[i] = rd.GetString("param_" + (i + 1).ToString());
        }
      }

      /// <summary>
      /// Exact, case-sensitive match on the code text. Any unlisted code, including null, yields
      /// NotDetected, and no text maps to NotDetected or Start2.
      /// </summary>
      public static Types GetType(string sType)
      {
        switch (sType)
        {
          case "SABR"        : return Types.Sabr;
          case "LOAD"        : return Types.Load;
          case "LOADA"       : return Types.LoadArrival;
          case "LOADB"       : return Types.LoadBegin;
          case "LOADE"       : return Types.LoadEnd;
          case "UNLOAD"      : return Types.Unload;
          case "UNLOADA"     : return Types.UnloadArrival;
          case "UNLOADB"     : return Types.UnloadBegin;
          case "UNLOADE"     : return Types.UnloadEnd;
          case "OTAC"        : return Types.Otac;
          case "OTACB"       : return Types.OtacBegin;
          case "OTACE"       : return Types.OtacEnd;
          case "RESET"       : return Types.Reset;
          case "FUEL"        : return Types.Fuel;
          case "START"       : return Types.Start;
          case "STOP"        : return Types.Stop;
          case "DARE"        : return Types.Dare;
          case "WERE"        : return Types.Were;
          case "DRIVER"      : return Types.Driver;
          case "TABR"        : return Types.TaBr;
          case "TAAV"        : return Types.TaAv;
          case "TAWO"        : return Types.TaWo;
          case "TADR"        : return Types.TaDr;

          case "TAM"         : return Types.Tam;
          case "TADM"        : return Types.Tadm;
          case "SERVICE"     : return Types.Service;
          case "TRAFUEL"     : return Types.TrailerFuel;
          case "TRAILERON"   : return Types.TrailerOn;
          case "TRAILEROFF"  : return Types.TrailerOff;
          case "TRCH"        : return Types.TrailerChange;
          case "ADBLUE"      : return Types.AdBlue;
          case "FRIGO"       : return Types.Frigo;
          case "FUELSN"      : return Types.FuelSN;
          case "FUELB100"    : return Types.FuelB100;
        }

        return Types.NotDetected;
      }

      /// <summary>
      /// Maps a type to the localizer message id used by Name. Types without a case, such as
      /// NotDetected and Start2, fall to the same id as Otac.
      /// </summary>
      public static int GetMessageId(Types iType)
      {
        switch (iType)
        {
          case Types.Sabr         : return 372;
          case Types.Load         : return 368;
          case Types.LoadArrival  : return 405;
          case Types.LoadBegin    : return 396;
          case Types.LoadEnd      : return 398;
          case Types.Unload       : return 369;
          case Types.UnloadArrival: return 406;
          case Types.UnloadBegin  : return 397;
          case Types.UnloadEnd    : return 399;
          case Types.Otac         : return 376;
          case Types.OtacBegin    : return 400;
          case Types.OtacEnd      : return 401;
          case Types.Reset        : return 405;
          case Types.Fuel         : return 364;
          case Types.Start        : return 377;
          case Types.Stop         : return 378;
          case Types.Dare         : return 373;
          case Types.Were         : return 374;
          case Types.Driver       : return 362;
          case Types.TaBr         : return 379;
          case Types.TaAv         : return 380;
          case Types.TaWo         : return 381;
          case Types.TaDr         : return 382;          

          case Types.Tam          : return 403;
          case Types.Tadm         : return 404;
          case Types.Service      : return 363;
          case Types.TrailerFuel  : return 407;
          case Types.TrailerOn    : return 408;
          case Types.TrailerOff   : return 409;
          case Types.TrailerChange: return 415;
          case Types.AdBlue       : return 410;
          case Types.Frigo        : return 443;
          case Types.FuelSN       : return 445;
          case Types.FuelB100     : return 446;
          default                 : return 376;
        }
      }

      /// <summary>
      /// Labels the record by WorkCode2, not WorkCode, and passes the enum name to the localizer
      /// along with the message id.
      /// </summary>
      public string Name(Localizer L)
      {
        return L.GetString(GetMessageId(WorkCode2), WorkCode2.ToString());
      }
    }
    /// <summary>
    /// Keeps the connection settings so Load can be called again after construction.
    /// </summary>
    public class TerminalDataCollection : List<TerminalData>
    {
      DB_CP m_DBCP;
      public TerminalDataCollection(DB_CP DBCP)
        : base()
      {
        m_DBCP = DBCP;
      }
      public TerminalDataCollection(DB_CP DBCP, int IdCar, DateTime From, DateTime To)
        : this(DBCP)
      {
        Load(IdCar, From, To);
      }
      /// <summary>
      /// Appends to the existing items without clearing them, so repeated calls accumulate rows.
      /// </summary>
      public void Load(int IdCar, DateTime From, DateTime To)
      {
        ETSQLClass SQ = new ETSQLClass();
        // Both bounds are converted to UTC and formatted as yyyyMMdd HH:mm:ss text inside the
        // command.
        string s = string.Format("execute ETUser.TerminalData_Get2 " +
          "@id_car = {0}, @date_from = '{1:yyyyMMdd HH:mm:ss}', " +
          "@date_to = '{2:yyyyMMdd HH:mm:ss}', @language = {3}",
          IdCar, From.ToUniversalTime(), To.ToUniversalTime(), m_DBCP.LangID);
        ETDataReader rd = SQ.GetDr(m_DBCP, s, ProcType.OutputReturnTable);
        while (rd.Read())
        {
          Add(new TerminalData(rd));
        }
        rd.Close();
      }
    }

    /// <summary>
    /// One tachograph point. It holds only a start time until TachoDataCollection.CalcTo sets
    /// DateTo from the next point.
    /// </summary>
    public class TachoData
    {
      public enum Types
      { 
        Rest,
        Avail,
        Work,
        Drive,
        Reserved,
        Error,
        NotAvaible,
        MotionYes,
        MotionNo
      }

      public DateTime DateFrom;
      public DateTime DateTo;
      public int      WorkStates;
      public int      DriverNumber;
      public int      IdCar;

      /// <summary>
      /// WorkStates packs driver one's state in bits 0-2, driver two's in bits 3-5 and the car
      /// state in bits 6-7. Any DriverNumber other than 1 reads the second field. Example: 91 (01
      /// 011 011) gives driver one Drive, driver two Reserved (value 3 is Drive only for driver
      /// one) and car MotionYes.
      /// </summary>
      public Types DriverState
      {
        get
        {
          int i;
          if (DriverNumber == 1)
            i = WorkStates & 7;
          else
            i = (WorkStates >> 3) & 7;
          switch (i)
          {
            case 0: return Types.Rest;
            case 1: return Types.Avail;
            case 2: return Types.Work;
            case 3: return DriverNumber == 1 ? Types.Drive : Types.Reserved;
            case 4: case 5: return Types.Reserved;
            case 6: return Types.Error;
            default: return Types.NotAvaible;
          }
        }
      }
      /// <summary>
      /// Uses bits 6 and 7: 0 means MotionNo, 1 means MotionYes, 2 means Error and 3 means
      /// NotAvaible.
      /// </summary>
      public Types CarState
      {
        get
        {
          int i = (WorkStates >> 6) & 3;
          switch (i)
          {
            case 0: return Types.MotionNo;
            case 1: return Types.MotionYes;
            case 2: return Types.Error;
            default: return Types.NotAvaible;
          }
        }
      }
      /// <summary>
      /// Negative while DateTo is still DateTime.MinValue.
      /// </summary>
      public TimeSpan Duration
      {
        get { return this.DateTo - this.DateFrom; }
      }

      public TachoData(ETDataReader rd)
      {
        // Adding 500 ms and then truncating to whole seconds rounds to the nearest second.
        // Example: 10:00:05.600 becomes 10:00:06. The rebuilt DateTime has Kind Unspecified.
        this.DateFrom     = rd.GetDateTime("date").ToLocalTime().AddMilliseconds(500);
        this.DateFrom     = new DateTime(DateFrom.Year, DateFrom.Month, DateFrom.Day, DateFrom.Hour, DateFrom.Minute, DateFrom.Second);
        this.DateTo       = DateTime.MinValue;
        this.WorkStates   = rd.GetInt32("work_states");
        this.DriverNumber = rd.GetByte("driver_number");
        this.IdCar        = rd.GetInt32("id_car");
      }
    }
    public class TachoDataCollection : List<TachoData>
    {
      /// <summary>
      /// Loads the points, turns them into intervals ending at dtTo, and runs the Join smoothing
      /// only when IdCar is -1.
      /// </summary>
      public TachoDataCollection(DB_CP DBCP, int IdCar, int IdDriver, DateTime dtFrom, DateTime dtTo)
        : base()
      {
        ETSQLClass SQ = new ETSQLClass();
        string sSql = string.Format("execute etuser.TachoData_Get @id_car = {0}, @id_driver = {1}, @date_from = '{2:yyyyMMdd HH:mm:ss}', @date_to = '{3:yyyyMMdd HH:mm:ss}'",
          IdCar, IdDriver, dtFrom.ToUniversalTime(), dtTo.ToUniversalTime());

        ETDataReader rd = SQ.GetDr(DBCP, sSql, ProcType.OutputTable);
        while (rd.Read())
        {
          Add(new TachoData(rd));
        }
        rd.Close();

        CalcTo(dtTo); 
        if (IdCar == -1)
        {
          Join();
        }
      }

      /// <summary>
      /// Ends each point where the next one starts. This relies on rows arriving in ascending date
      /// order. The last point always ends at DateTo and is not checked for length.
      /// </summary>
      private void CalcTo(DateTime DateTo)
      {
        if (this.Count == 0)
        {
          return;
        }

        for (int i = 1; i < this.Count; i++)
        {
          this[i - 1].DateTo = this[i].DateFrom;
          if (this[i - 1].Duration <= new TimeSpan())
          {
            // Removes the interval that has zero or negative length and steps back, so the same
            // position is checked again against its new successor.
            this.RemoveAt(--i);
          }
        }
        this[this.Count - 1].DateTo = DateTo;
      }

      /// <summary>
      /// Works in three passes. The first drops short leading noise, the second folds short
      /// intervals into the block before them, and the third merges neighbours with equal driver
      /// state. A merged block keeps its first record's WorkStates and only its DateTo grows.
      /// </summary>
      private void Join()
      {
        if (this.Count == 0)
        {
          return;
        }

        // A non-Drive interval of at least 90 s, or a Drive interval of at least 45 s, counts as
        // significant in the passes below.
        TimeSpan tsBegin = new TimeSpan(0, 0, 90);
        TimeSpan tsEnd   = new TimeSpan(0, 0, 45);
        
        // Nehýbal se ani nepracoval jendu dlouhou dobu na zacatku -> vymazat
        int pom, i;
        // Drops records from the front until one is Drive or lasts at least 90 s. Removing at pom
        // and decrementing keeps the index at 0.
        for (pom = 0; pom < this.Count; pom++)
        {
          if (this[pom].DriverState == TachoData.Types.Drive || this[pom].Duration >= tsBegin)
          {
            break;
          }
          this.RemoveAt(pom--);
        }

        // Spojovani v poradi -> jestlize dojde(1) prisla jizda pred konecem klidu + trychtyr, (2) jakykoliv stav po dlouhem klidu
        for (pom = 0, i = 1; i < this.Count; i++)
        {
          // pom marks the start of the current block. A new block starts at i when i is a Drive of
          // at least 45 s after a non-Drive block start, or any non-Drive of at least 90 s.
          if ((this[i].DriverState == TachoData.Types.Drive && this[i].Duration >= tsEnd && this[pom].DriverState != TachoData.Types.Drive) ||
              (this[i].DriverState != TachoData.Types.Drive && this[i].Duration >= tsBegin))
          {
            // i now points at the last record before the boundary. If that is pom itself, there is
            // nothing to fold in.
            if (--i != pom)
            {
              this[pom].DateTo = this[i].DateTo;
              // Removes from the top down, so lower indexes stay valid while deleting.
              for (; i > pom; i--)
              {
                this.RemoveAt(i);
              }
            }
            // The boundary record now sits at pom + 1, which becomes the new block start. Example:
            // [Drive 600 s, Rest 20 s, Drive 30 s, Rest 120 s] becomes [Drive 650 s, Rest 120 s].
            pom = ++i;
          }
        }
        // Posledni blok
        if (pom < --i)
        {
          // After the loop, i equals Count, so --i is the last index. Any records after the final
          // block start are folded into it.
          this[pom].DateTo = this[i].DateTo;
          for (; i > pom; i--)
          {
            this.RemoveAt(i);
          }
        }

        // Spojovani za sebou jdoucich stejnych
        for (i = 1; i < this.Count; i++)
        {
          if (this[i - 1].DriverState == this[i].DriverState)
          {
            this[i - 1].DateTo = this[i].DateTo;
            // Stepping back re-checks the merged interval against its new successor, so runs of
            // three or more equal states collapse into one.
            this.RemoveAt(i--);
          }
        }
      }

      /// <summary>
      /// Produces one DriverWork per interval with the Driver flag. Drive maps to Go, Avail to Sabr
      /// and Rest to Stand; Work, Reserved, Error and NotAvaible all map to Otac.
      /// </summary>
      public DriverWorks ToWorks()
      {
        DriverWorks DW = new DriverWorks();
        WorkBasic.Types WBT;
        foreach (TachoData TD in this)
        {
          switch (TD.DriverState)
          { 
            case TachoData.Types.Drive:
              WBT = WorkBasic.Types.Go;
              break;
            case TachoData.Types.Avail:
              WBT = WorkBasic.Types.Sabr;
              break;
            case TachoData.Types.Rest:
              WBT = WorkBasic.Types.Stand;
              break;
            default:
              WBT = WorkBasic.Types.Otac;
              break;
          }
          DW.Add(new DriverWork(TD.IdCar, WorkBasic.Flags.Driver, WBT, TD.DateFrom, TD.DateTo));
        }
        return DW;
      }
    }

    public class ResultEntry
    {
      public int CarID;
      public string CarSPZ;
      public string CarName;
      public string ServiceName;
      public string GroupName;
      public int RemainingDays;
      public int RemainingDistance;
      public int AlarmDistance;
      public DateTime DateNext;
      public double DistanceNext;
      public double DistanceAct;
    }

    public class CReport
    {    
      public int ID;
      public string Name;
      public string CID;

      /// <summary>
      /// With iReportID -1, looks the report up by CID, and otherwise by numeric id. Only the first
      /// returned row is loaded.
      /// </summary>
      public CReport(DB_CP DBCP, int iReportID, string sCID)
      {
        ETSQLClass SQ = new ETSQLClass();
        this.ID = iReportID;
        if (iReportID == -1)
        {
          // These preset values remain only if no row is found, because Load overwrites Name, CID
          // and ID.
          this.Name = sCID;
          this.CID  = sCID;
        }
        else
        {
          this.Name = iReportID.ToString();
          this.CID  = string.Empty;
        }

        string sSql;
        if (iReportID == -1)
        {
          // Single quotes in the CID are doubled so the value stays inside the quoted literal, and
          // a null CID is sent as empty text.
          sSql = string.Format("execute ETUser.GetReportTypes " + 
            "@id_lang={0}, @cid='{1}'", DBCP.LangID, (sCID ?? string.Empty).Replace("'", "''"));
        }
        else
        {
          sSql = string.Format("execute ETUser.GetReportTypes " + 
            "@id={0}, @id_lang={1}", iReportID, DBCP.LangID);
        }
        ETDataReader rd = SQ.GetDr(DBCP, sSql, ProcType.OutputTable);
        if (rd.Read())
        {
          this.Load(rd);
        }
        rd.Close();
      }

      public CReport(ETDataReader rd)
      {
        this.Load(rd);
      }

      private void Load(ETDataReader rd)
      {
        Name    = rd.GetString("name");
        CID     = rd.GetString("cid");
        ID      = rd.GetInt32("id");
      }
    }

    public class CReports : List<CReport>
    {
      /// <summary>
      /// Lists the report types matching the given flags for the current language and user, one
      /// CReport per row.
      /// </summary>
      public CReports(DB_CP DBCP, int Flags)
      {
        ETSQLClass SQ = new ETSQLClass();
        string sSql = string.Format("execute ETUser.GetReportTypes " +
          "@flags={0}, @id_lang={1}, @id_user={2}", Flags, DBCP.LangID, DBCP.UserID);

        ETDataReader rd = SQ.GetDr(DBCP, sSql, ProcType.OutputTable);
        while (rd.Read())
        {
          Add(new CReport(rd));
        }
        rd.Close();
      }
    }

    /// <summary>
    /// Shared progress state for a running report. Callers push updates through Set and read the
    /// returned status to see whether the run was cancelled.
    /// </summary>
    public class CReportProgress
    {
      public enum STATUS
      { 
        None,
        Working,
        Cancel
      }

      public DateTime From;     
      public string Name;
      public int Value;
      public int Count;
      public STATUS Status;

      /// <summary>
      /// Measured from From, which only Set with a count other than -1 assigns. Before that it
      /// counts from DateTime.MinValue.
      /// </summary>
      public TimeSpan Duration
      { 
        get
        { 
          return DateTime.Now - From;
        }
      }
      public string DurationString
      { 
        get
        { 
          return CommonMethods.TimeSpanToString(Duration);
        }
      }

      public CReportProgress()
      {
        Status = STATUS.None;
      }

      /// <summary>
      /// Passes no count and a null name, so Name is cleared, Value becomes -1 and the timer is not
      /// restarted.
      /// </summary>
      public STATUS Set(STATUS status)
      { 
        return Set(status, -1, -1, null);
      }
      /// <summary>
      /// Keeps the current Name and Count and does not restart the timer.
      /// </summary>
      public STATUS Set(int value)
      { 
        return Set(STATUS.Working, value, -1, Name);
      }
      public STATUS Set(int value, int count, string name)
      { 
        return Set(STATUS.Working, value, count, name);
      }
      private STATUS Set(STATUS status, int value, int count, string name)
      {
        // Once cancelled, every Working update is refused and returns Cancel, so a worker stops on
        // its next progress call. Setting None or Cancel explicitly still goes through.
        if (Status == STATUS.Cancel && status == STATUS.Working)
          return Status;
        // A real count marks the start of a new phase, so the timer restarts for Duration.
        if (count != -1)
        { 
          From = DateTime.Now;
          Count = count;
        }
        Status = status;
        Value = value;
        Name = name;
        return Status;
      }
    }

    public class DriverGroup
    {
      public int Id;
      public string Name;
      public bool Visible = true;

      public DriverGroup()
      {
      }

      /// <summary>
      /// Throws when no group has the given id.
      /// </summary>
      public DriverGroup(DB_CP DBCP, int Id)
      {
        ETSQLClass SQ = new ETSQLClass();
        string sSql = string.Format("exec etuser.DriverGroup_Get @id = {0}", Id);
        ETDataReader rd = SQ.GetDr(DBCP, sSql, ProcType.OutputReturnTable);
        if (rd.Read())
        {
          this.Load(rd);
        }
        else
        {
          throw new Exception("DriverGroup: Record not found");
        }
        rd.Close();
      }

      public DriverGroup(ETDataReader rd)
      {
        this.Load(rd);
      }

      public void Load(ETDataReader rd)
      {
        this.Id       = rd.GetInt32("id");
        this.Name     = rd.GetString("name");
      }

      public override string ToString()
      {
        return this.Name;
      }
    }
    /// <summary>
    /// Exposes the groups to a grid filter as rows with an order column and a name column, and
    /// tracks the selected row index.
    /// </summary>
    public class DriverGroups : List<DriverGroup>, GridFilter.IColumnDefinition
    {
      /// <summary>
      /// -1 means no row is selected. Load and RemoveById reset it because old indexes no longer
      /// match the list.
      /// </summary>
      int m_iSelected;

      public DriverGroups(DB_CP DBCP)
      {
        Load(DBCP);
      }

      /// <summary>
      /// Clears the list before reading, so calling it again replaces the groups instead of
      /// duplicating them.
      /// </summary>
      public void Load(DB_CP DBCP)
      {
        ETSQLClass SQ = new ETSQLClass();
        m_iSelected = -1;
        this.Clear();
        string sSql = string.Format("exec etuser.DriverGroup_Get");
        ETDataReader rd = SQ.GetDr(DBCP, sSql, ProcType.OutputReturnTable);
        while (rd.Read())
        {
          Add(new DriverGroup(rd));
        }
        rd.Close();
      }

      public DriverGroup Find(int Id)
      {
        foreach (DriverGroup dg in this)
        {
          if (dg.Id == Id)
          {
            return dg;
          }
        }
        // An unknown id returns a new empty group (Id 0, Name null), never null.
        return new DriverGroup();
      }

      public int GetIndexById(int id)
      {
        for (int i = 0; i < Count; i++)
        {
          if (this[i].Id == id)
          {
            return i;
          }
        }
        return -1;
      }

      public void RemoveById(int id)
      {
        for (int i = 0; i < Count; i++)
        {
          if (this[i].Id == id)
          {
            m_iSelected = -1;
            RemoveAt(i);
            return;
          }
        }
      }

      /// <summary>
      /// A new list is built on every read. "order" shows the 1-based row position returned by
      /// Rows.
      /// </summary>
      public List<GridFilter.CColumnDefinition> Columns
      {
        get
        {
          return new List<GridFilter.CColumnDefinition>(new GridFilter.CColumnDefinition[] 
          {
            new GridFilter.CColumnDefinition("order", null, 10301, 40, typeof(int)),
            new GridFilter.CColumnDefinition("name",  null, 10304, 150, typeof(string))
          });
        }
      }
      /// <summary>
      /// A null name returns the DriverGroup object itself. Unknown column names return null.
      /// </summary>
      public object Rows(int i, string name)
      {
        if (name == null)
        {
          return this[i];
        }
        switch (name)
        {
          case "name": return this[i].Name;
          case "order": return i + 1;
          default: return null;
        }
      }
      public int RowCountAll
      {
        get { return Count; }
      }
      public int SelectedRow
      {
        get
        {
          return m_iSelected;
        }
        set
        {
          m_iSelected = value;
        }
      }
      /// <summary>
      /// A non-null b must be a bool and sets the row's visibility. The current value is returned
      /// either way.
      /// </summary>
      public bool RowVisible(int i, object b)
      {
        if (b != null)
        {
          this[i].Visible = (bool)b;
        }
        return this[i].Visible;
      }
      public int Id(int i)
      {
        return this[i].Id;
      }
    }
 
    public partial class DriverInfo : IId
    { 
      public int ID;
      public int IdGroup;
      public int Flag;
      public string Firstname;
      public string Lastname;
      public string CID;
      public string Card;
      public int Dallas;
      public DateTime CardExpiration;
      public string HomeCountry;
      public double ExpenseCoeff;
      public string Phone;
      public string Group;
      public int IdSettingsGroup2;
      public string NameSettingsGroup2;
      public bool Visible = true;
      
      /// <summary>
      /// ID -1 marks a driver not loaded from the database. Card and NameSettingsGroup2 stay null.
      /// </summary>
      public DriverInfo()
      {
        ID = -1;
        Group = Firstname = Lastname = CID = HomeCountry = Phone =
          string.Empty;
      }
      
      public DriverInfo(ETDataReader rd)
        : this()
      {
        Load(rd);
      }

      public DriverInfo(string cid)
        : this()
      {
        // The CID doubles as the last name, so such a placeholder driver still shows a name.
        Lastname = CID = cid;
      }

      public DriverInfo(DB_CP DBCP, int iDriverID)
        : this()
      {
        ETSQLClass SQ = new ETSQLClass();
        // Set before the query, so if no row is found the object keeps the requested id with the
        // default empty fields.
        this.ID = iDriverID;
        string sSql = string.Format("execute etuser.Driver_Get " + 
          "@id = {0}", iDriverID);
        ETDataReader rd = SQ.GetDr(DBCP, sSql, ProcType.OutputReturnTable);
        if (rd.Read())
        {
          Load(rd);
        }
        rd.Close();
      }

    }
  }
}
