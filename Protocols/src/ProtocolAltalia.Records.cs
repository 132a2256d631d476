/*
 * Record classes that each hold one decoded sample and write it to the database. Every IDR class
 * exposes public fields for a decoder to fill. GetSp formats those fields into an exec statement,
 * Save runs it and on an exception logs the message and returns false, and Save2Log writes the
 * sample time and raw data, plus the statement when asked, to the trace log. SMSHeader,
 * RecordHeader and SampleInfo all inherit ProtocolVersion's major/minor pair; the two headers
 * parse fixed big-endian layouts through the shared cursor helpers, and SampleInfo carries car,
 * unit, source and timing context to the decoders.
 */
using System;

using Common;
using static Common.CommonObjects;
using static Common.CommonMethods;

namespace Protocols
{
  public partial class ProtocolAltalia
  {
    /// <summary>
    /// Holds a raw sample with its protocol name, source, car and time; it carries no decoded
    /// fields of its own.
    /// </summary>
    public class DRGeneral : IDR
    {
      private DB_CP m_DBCP;
      private EtTraceListener m_Log;

      public string SampleProtocol;
      public byte SampleSource;
      public int IdCar;
      public DateTime SampleTime;
      public string SampleData;

      public DRGeneral(DB_CP DBCP, EtTraceListener Log)
      {
        m_DBCP = DBCP;
        m_Log = Log;
      }

      public string GetSp()
      { return ""; }
      /// <summary>
      /// Save uses the same pattern in every record class: a fresh ETSQLClass executes GetSp, and
      /// any exception, including one thrown while GetSp builds the string, is written as an error
      /// and reported as false.
      /// </summary>
      public bool Save()
      {
        ETSQLClass sql = new ETSQLClass();
        try
        {
          sql.Exec(m_DBCP, GetSp(), ProcType.None);
          return true;
        }
        catch (Exception e)
        {
          m_Log.WriteLineError(e.Message);
          return false;
        }
      }
      /// <summary>
      /// Writes "-&gt; dd.MM.yyyy HH:mm:ss data" from SampleTime and SampleData, and the statement
      /// as well when boLogStoredProcedure is set; an unset SampleTime prints as 01.01.0001. A
      /// failing log write returns false instead of throwing.
      /// </summary>
      public bool Save2Log(bool boLogStoredProcedure)
      {
        try
        {
          m_Log.WriteLine(String.Format("-> {0:dd.MM.yyyy HH:mm:ss}  {1}", SampleTime, SampleData));
          if (boLogStoredProcedure)
            m_Log.WriteLine(GetSp());
          return true;
        }
        catch
        { return false; }
      }
    }
    /// <summary>
    /// Tachograph sample: work, driver and codriver state bytes, status, additional info, both card
    /// numbers and Spz, written through TachoData_Add.
    /// </summary>
    public class DRTCO : IDR
    {
      private DB_CP m_DBCP;
      private EtTraceListener m_Log;

      public int SampleProtocolNumber;
      public byte SampleSource;
      public int IdCar;
      public DateTime SampleTime;
      public string SampleData;

      public byte TcoType;

      public byte WorkStates;
      public byte DriverStates;
      public byte CodriverStates;
      public byte TachographStatus;
      public uint AdditionalInfo;
      public string DriverCard;
      public string CodriverCard;
      public string Spz;

      public DRTCO(DB_CP DBCP, EtTraceListener Log)
      {
        m_DBCP = DBCP;
        m_Log = Log;
      }

      public string GetSp()
      {
        // SampleTime goes in as an OLE Automation number with any decimal comma replaced by a dot,
        // so the call parses under any culture; both cards and Spz have their quotes doubled.
        string sql = "execute etuser.TachoData_Add @id_car = {0}, @date = {1}, @data = '{2}', @source = {3}, @protocol = {4}, @type = {5}, @work_states = {6}, "
                   + "@driver1_states = {7}, @driver2_states = {8}, @tacho_states = {9}, @additional_info = {10}, @driver1 = '{11}', @driver2 = '{12}', @spz = '{13}'";
        object[] args = new object[]
                        { 
                          IdCar, SampleTime.ToOADate().ToString().Replace(',', '.'), SampleData, SampleSource, SampleProtocolNumber,
                          TcoType, WorkStates, DriverStates, CodriverStates, TachographStatus, AdditionalInfo, SqlEscape(DriverCard), SqlEscape(CodriverCard), SqlEscape(Spz) 
                        };
        return String.Format(sql, args);
      }
      public bool Save()
      {
        ETSQLClass sql = new ETSQLClass();
        try
        {
          sql.Exec(m_DBCP, GetSp(), ProcType.None);
          return true;
        }
        catch (Exception e)
        {
          m_Log.WriteLineError(e.Message);
          return false;
        }
      }
      public bool Save2Log(bool boLogStoredProcedure)
      {
        try
        {
          m_Log.WriteLine(String.Format("-> {0:dd.MM.yyyy HH:mm:ss}  {1}", SampleTime, SampleData));
          if (boLogStoredProcedure)
            m_Log.WriteLine(GetSp());
          return true;
        }
        catch
        { return false; }
      }
    }
    /// <summary>
    /// Base sample with position, inputs, counters and engine values, written through CarData_Add.
    /// Fields initialised to all-ones (0xFF, 0xFFFF, 0xFFFFFFFF) keep that value in the call unless
    /// the decoder assigns them. IdTrailer and IdDriver stay at -1 to leave their parameters out
    /// altogether.
    /// </summary>
    public class DRBase : IDR
    {
      private DB_CP m_DBCP;
      private EtTraceListener m_Log;

      public string SampleProtocol;
      public DateTime SampleSend;
      public DateTime SampleSaved;
      public byte SampleSource;
      public int IdCar;
      public int IdMj;

      public DateTime SampleTime;
      public string SampleData;

      public ushort Age;

      public double WgsY;
      public double WgsX;
      public byte Temperature = 0xFF;
      public byte SpeedGps;
      public byte BinIn;
      public byte Alarm;

      public uint Tacho;
      public ushort ItemsCfgHi;
      public uint ItemsCfg;
      public ushort Ad1;
      public ushort Ad2;
      public ushort Ad3;
      public ushort Ad4;
      public ushort AdNet;
      public ushort AdBat;
      public ushort Service = 0xFFFF;
      public ushort Revolutions;
      public uint Flowmeter;
      public ushort Weight = 0xFFFF;
      public byte InputHi;

      public byte HwSrc;
      public ushort MotoMinutes;
      public byte Azimuth;
      public short Altitude;

      public byte SpeedCan = 0xFF;
      public ushort EngineStatus = 0xFFFF;
      public uint Accelerator = 0xFFFFFFFF;
      public byte EngineLoad = 0xFF;
      public byte Transmission = 0xFF;
      public byte BrakingCritical;
      public uint PtoTime = 0xFFFFFFFF;

      public byte EngineTemperature = 0xFF;
      public byte AdBlue = 0xFF;
      public byte BrakingCount;
      public byte SpeedChangeCounter;
      public byte AcceleratorCounter;
      public byte EngineBrakeCounter;
      public uint Motootacky = 0xFFFFFFFF;
      public byte CoolingTemperature = 0xFF;
      public byte FuelTemperature = 0xFF;
      public byte OilTemperature = 0xFF;
      public byte OutsideTemperature = 0xFF;
      public byte OutsidePressure = 0xFF;
      public ushort BatteryCan = 0xFFFF;
      public ulong BrakePads = 0xFFFFFFFFFFFFFFFF;

      public double GpsTime;
      public bool GpsValid;
      public Souradnice.udtPoint Jtsk;

      public int IdTrailer = -1;
      public int IdDriver = -1;
      public int Status;

      public DRBase(DB_CP DBCP, EtTraceListener Log)
      {
        m_DBCP = DBCP;
        m_Log = Log;
      }

      public string GetSp()
      {
        // There are 60 placeholders, {0} to {59}, and the args array must keep the same order.
        // Several fields feed differently named parameters: SpeedGps to @speed, Altitude to
        // @elevation, AdNet and AdBat to @power_main and @power_bak, MotoMinutes to @engine_run,
        // InputHi to @sensors, ItemsCfg to @flag_items and HwSrc to @flag_hwd.
        string sql = "execute etuser.CarData_Add @sample_source = {0}, @sample_protocol = '{1}', @sample_data = '{2}', @sample_send = {3}, @sample_saved = {4}, @sample_time = {5}, @id_car = {6}, "
                   + "@id_blackbox = {7}, @status = {8}, "
                   + "@wgs_x = {9}, @wgs_y = {10}, @jtsk_x = {11}, @jtsk_y = {12}, @gps_valid = {13}, @gps_time = {14}, "
                   + "@bin_in = {15}, @bin_out = {16}, @ana_in_1 = {17}, @ana_in_2 = {18}, @ana_in_3 = {19}, @ana_in_4 = {20}, @power_main = {21}, @power_bak = {22}, "
                   + "@speed = {23}, @elevation = {24}, @tacho = {25}, @flowmeter = {26}, @revolutions = {27}, @weight = {28}, @service = {29}, @temperature = {30}, "
                   + "@engine_run = {31}, @sensors = {32}, @flag_items = {33}, @flag_hwd = {34}, @azimuth = {35}{36}{37}, "
                   + "@speed_can = {38}, @engine_status = {39}, @accelerator = {40}, @engine_load = {41}, @transmission = {42}, @PTO_time = {43}, "
                   + "@critical_braking = {44}, @braking_count = {45}, @engine_temperature = {46}, @adblue = {47}, @flag_items_hi = {48}, @speed_change_counter = {49}, "
                   + "@accelerator_counter = {50}, @motootacky = {51}, @cooling_temperature = {52}, @fuel_temperature = {53}, @oil_temperature = {54}, @outside_temperature = {55}, "
                   + "@outside_pressure = {56}, @battery_can = {57}, @brake_pads = {58}, @engine_brake_counter = {59}";
        // {36} and {37} become either empty or a whole ", @cid_trailer = n" fragment, e.g.
        // IdTrailer 12 adds ", @cid_trailer = 12" after @azimuth. Doubles get dots for decimal
        // commas, @bin_out is always 0, and the unchecked (long) cast sends the default BrakePads
        // as -1.
        object[] args = new object[]{ 
            SampleSource, SampleProtocol, 
            SampleData, SampleSend.ToOADate().ToString().Replace(',', '.'), SampleSaved.ToOADate().ToString().Replace(',', '.'), SampleTime.ToOADate().ToString().Replace(',', '.'), 
            IdCar, IdMj,
            Status,
            WgsX.ToString().Replace(',', '.'), WgsY.ToString().Replace(',', '.'),
            Jtsk.x.ToString().Replace(',', '.'), Jtsk.y.ToString().Replace(',', '.'), GpsValid ? 1 : 0, GpsTime.ToString().Replace(',', '.'),

            BinIn, 0, // out nevíme co to je
            Ad1, Ad2, Ad3, Ad4, AdNet, AdBat,
            SpeedGps, Altitude, Tacho, Flowmeter, Revolutions, Weight, Service, Temperature,
            MotoMinutes, InputHi, ItemsCfg,
            HwSrc,
            Azimuth,
            (IdTrailer == -1 ? String.Empty : ", @cid_trailer = " + IdTrailer.ToString()), // jen pokud je k dispozici
            (IdDriver == -1 ? String.Empty : ", @cid_driver = " + IdDriver.ToString()), // jen pokud je k dispozici
            SpeedCan, EngineStatus, Accelerator, EngineLoad, Transmission, PtoTime, BrakingCritical, BrakingCount,
            // pokud je verze 2.9 vypln, jinak vyplnime default hodnoty
            EngineTemperature, AdBlue, ItemsCfgHi, SpeedChangeCounter, AcceleratorCounter, Motootacky,
            CoolingTemperature, FuelTemperature, OilTemperature, OutsideTemperature, OutsidePressure, BatteryCan, (long)BrakePads, EngineBrakeCounter
            };
        return String.Format(sql, args);
      }
      public bool Save()
      {
        ETSQLClass sql = new ETSQLClass();
        try
        {
          sql.Exec(m_DBCP, GetSp(), ProcType.None);
          return true;
        }
        catch (Exception e)
        {
          m_Log.WriteLineError(e.Message);
          return false;
        }
      }
      public bool Save2Log(bool boLogStoredProcedure)
      {
        try
        {
          m_Log.WriteLine(String.Format("-> {0:dd.MM.yyyy HH:mm:ss}  {1}", SampleTime, SampleData));
          if (boLogStoredProcedure)
            m_Log.WriteLine(GetSp());
          return true;
        }
        catch
        { return false; }
      }
    }
    /// <summary>
    /// Fuel-use statistics for one sample: VIN, Spz, a count and fifteen time, distance and amount
    /// triples.
    /// </summary>
    public class DRStatistic : IDR
    {
      private DB_CP m_DBCP;
      private EtTraceListener m_Log;

      public int SampleProtocolNumber;
      public byte SampleSource;
      public int IdCar;
      public DateTime SampleTime;
      public string SampleData;

      public string Vin;
      public byte Count;
      public string Spz;

      /// <summary>
      /// Every triple starts as an empty DecodeStatistic, so GetSp can read all fifteen even when a
      /// decoder assigns only some and the rest go out as zeros.
      /// </summary>
      public DecodeStatistic Jizda = new DecodeStatistic();
      public DecodeStatistic Volnobeh = new DecodeStatistic();
      public DecodeStatistic Usporna = new DecodeStatistic();
      public DecodeStatistic VolnyDojezd = new DecodeStatistic();
      public DecodeStatistic VolnyNeutral = new DecodeStatistic();
      public DecodeStatistic Tempomat = new DecodeStatistic();
      public DecodeStatistic Omezovac = new DecodeStatistic();
      public DecodeStatistic Retarder = new DecodeStatistic();
      public DecodeStatistic Pto = new DecodeStatistic();
      public DecodeStatistic PrekroceniRychlosti = new DecodeStatistic();
      public DecodeStatistic PrekroceniOtacek = new DecodeStatistic();
      public DecodeStatistic VyssiPrevod = new DecodeStatistic();
      public DecodeStatistic Brzda = new DecodeStatistic();
      public DecodeStatistic Motorovka = new DecodeStatistic();
      public DecodeStatistic MotorTah = new DecodeStatistic();

      public DRStatistic(DB_CP DBCP, EtTraceListener Log)
      {
        m_DBCP = DBCP;
        m_Log = Log;
      }

      public string GetSp()
      {
        string sql = "execute etuser.CarData_AddStatistic @id_car = {0}, @sample_time = {1}, @count = {2}, @spz = '{3}', @vin = '{4}', @jizda_cas = {5}, @jizda_vzdalenost = {6}, @jizda_palivo = {7}, "
                   + "@volnobeh_cas = {8}, @volnobeh_vzdalenost = {9}, @volnobeh_palivo = {10}, @usporna_cas = {11}, @usporna_vzdalenost = {12}, @usporna_palivo = {13}, "
                   + "@volny_dojezd_cas = {14}, @volny_dojezd_vzdalenost = {15}, @volny_dojezd_palivo = {16}, @volny_neutral_cas = {17}, @volny_neutral_vzdalenost = {18}, @volny_neutral_palivo = {19}, "
                   + "@tempomat_cas = {20}, @tempomat_vzdalenost = {21}, @tempomat_palivo = {22}, @omezovac_cas = {23}, @omezovac_vzdalenost = {24}, @omezovac_palivo = {25}, "
                   + "@retarder_cas = {26}, @retarder_vzdalenost = {27}, @retarder_palivo = {28}, @pto_cas = {29}, @pto_vzdalenost = {30}, @pto_palivo = {31}, "
                   + "@prekroceni_rychlosti_cas = {32}, @prekroceni_rychlosti_vzdalenost = {33}, @prekroceni_rychlosti_palivo = {34}, "
                   + "@prekroceni_otacek_cas = {35}, @prekroceni_otacek_vzdalenost = {36}, @prekroceni_otacek_palivo = {37}, "
                   + "@vyssi_prevod_cas = {38}, @vyssi_prevod_vzdalenost = {39}, @vyssi_prevod_palivo = {40}, @brzda_cas = {41}, @brzda_vzdalenost = {42}, @brzda_palivo = {43}, "
                   + "@motorovka_cas = {44}, @motorovka_vzdalenost = {45}, @motorovka_palivo = {46}, @motor_tah_cas = {47}, @motor_tah_vzdalenost = {48}, @motor_tah_palivo = {49}, "
                   + "@sample_data = '{50}', @sample_source = {51}";
        // Each triple fills three consecutive placeholders from {5} to {49} in the order Time,
        // Distance, Amount, matching the _cas, _vzdalenost and _palivo parameters.
        object[] args = new object[]
                      { 
                        IdCar, SampleTime.ToOADate().ToString().Replace(',','.'), Count, SqlEscape(Spz), SqlEscape(Vin),
                        Jizda.Time, Jizda.Distance, Jizda.Amount, 
                        Volnobeh.Time, Volnobeh.Distance, Volnobeh.Amount, 
                        Usporna.Time, Usporna.Distance, Usporna.Amount, 
                        VolnyDojezd.Time, VolnyDojezd.Distance, VolnyDojezd.Amount, 
                        VolnyNeutral.Time, VolnyNeutral.Distance, VolnyNeutral.Amount, 
                        Tempomat.Time, Tempomat.Distance, Tempomat.Amount, 
                        Omezovac.Time, Omezovac.Distance, Omezovac.Amount, 
                        Retarder.Time, Retarder.Distance, Retarder.Amount, 
                        Pto.Time, Pto.Distance, Pto.Amount, 
                        PrekroceniRychlosti.Time, PrekroceniRychlosti.Distance, PrekroceniRychlosti.Amount, 
                        PrekroceniOtacek.Time, PrekroceniOtacek.Distance, PrekroceniOtacek.Amount, 
                        VyssiPrevod.Time, VyssiPrevod.Distance, VyssiPrevod.Amount, 
                        Brzda.Time, Brzda.Distance, Brzda.Amount, 
                        Motorovka.Time, Motorovka.Distance, Motorovka.Amount, 
                        MotorTah.Time, MotorTah.Distance, MotorTah.Amount,
                        SampleData, SampleSource
                      };
        return String.Format(sql, args);
      }
      public bool Save()
      {
        ETSQLClass sql = new ETSQLClass();
        try
        {
          sql.Exec(m_DBCP, GetSp(), ProcType.None);
          return true;
        }
        catch (Exception e)
        {
          m_Log.WriteLineError(e.Message);
          return false;
        }
      }
      public bool Save2Log(bool boLogStoredProcedure)
      {
        try
        {
          m_Log.WriteLine(String.Format("-> {0:dd.MM.yyyy HH:mm:ss}  {1}", SampleTime, SampleData));
          if (boLogStoredProcedure)
            m_Log.WriteLine(GetSp());
          return true;
        }
        catch
        { return false; }
      }
    }
    /// <summary>
    /// One chunk of card data, identified by IdCardRecord, Size and Index, with its raw bytes,
    /// written through CardData_Add.
    /// </summary>
    public class DRCard : IDR
    {
      private DB_CP m_DBCP;
      private EtTraceListener m_Log;

      public byte SampleSource;
      public int IdCar;
      public DateTime SampleTime;
      public string SampleData;

      public ushort IdCardRecord;
      public ushort Size;
      public ushort Index;
      public byte[] Data;

      public DRCard(DB_CP DBCP, EtTraceListener Log)
      {
        m_DBCP = DBCP;
        m_Log = Log;
      }

      public string GetSp()
      {
        string sql = "exec etuser.CardData_Add @id_car = {0}, @sample_time = {1}, @sample_data = '{2}', @sample_source = {3}, @id = {4}, @size = {5}, @packet = {6}, @data = {7}";
        // IdCardRecord goes to @id and Index to @packet. Data is inserted unquoted as a binary
        // literal, with "0x" for an empty array, and a null Data throws inside GetSp.
        object[] args = new object[]{ 
            IdCar, SampleTime.ToOADate().ToString().Replace(',', '.'), SampleData, SampleSource,
            IdCardRecord, Size, Index, Data.Length > 0 ? "0x" + BitConverter.ToString(Data).Replace("-", "") : "0x"
            };
        return String.Format(sql, args);
      }
      public bool Save()
      {
        ETSQLClass sql = new ETSQLClass();
        try
        {
          sql.Exec(m_DBCP, GetSp(), ProcType.None);
          return true;
        }
        catch (Exception e)
        {
          m_Log.WriteLineError(e.Message);
          return false;
        }
      }
      public bool Save2Log(bool boLogStoredProcedure)
      {
        try
        {
          m_Log.WriteLine(String.Format("-> {0:dd.MM.yyyy HH:mm:ss}  {1}", SampleTime, SampleData));
          if (boLogStoredProcedure)
            m_Log.WriteLine(GetSp());
          return true;
        }
        catch
        { return false; }
      }
    }
    /// <summary>
    /// Diagnostic sample: the major and minor protocol versions and raw data, written through
    /// CarData_AddOther.
    /// </summary>
    public class DRDiag : IDR
    {
      private DB_CP m_DBCP;
      private EtTraceListener m_Log;

      public byte ProtocolMajor;
      public byte ProtocolMinor;
      public int IdCar;
      public DateTime SampleTime;
      public string SampleData;

      public DRDiag(DB_CP DBCP, EtTraceListener Log)
      {
        m_DBCP = DBCP;
        m_Log = Log;
      }

      public string GetSp()
      {
        string sql = "execute etuser.CarData_AddOther @version1 = {0}, @version2 = {1}, @sample_time = {2}, @car_id = {3}, @car_data = '{4}', @error = '{5}'";
        // @error is always sent as an empty string.
        object[] args = new object[]{ 
            ProtocolMajor, ProtocolMinor, SampleTime.ToOADate().ToString().Replace(',', '.'), IdCar, SampleData, ""
            };
        return string.Format(sql, args);
      }
      public bool Save()
      {
        ETSQLClass sql = new ETSQLClass();
        try
        {
          sql.Exec(m_DBCP, GetSp(), ProcType.None);
          return true;
        }
        catch (Exception e)
        {
          m_Log.WriteLineError(e.Message);
          return false;
        }
      }
      public bool Save2Log(bool boLogStoredProcedure)
      {
        try
        {
          m_Log.WriteLine(String.Format("-> {0:dd.MM.yyyy HH:mm:ss}  {1}", SampleTime, SampleData));
          if (boLogStoredProcedure)
            m_Log.WriteLine(GetSp());
          return true;
        }
        catch
        { return false; }
      }
    }
    /// <summary>
    /// Terminal message with type, subtype, short order id, GPS age and integer WGS coordinates,
    /// plus six free-text parameters.
    /// </summary>
    public class DRTerminal : IDR
    {
      private DB_CP m_DBCP;
      private EtTraceListener m_Log;

      public int SampleProtocolNumber;
      public byte SampleSource;
      public int IdCar;
      public DateTime SampleTime;
      public string SampleData;

      public byte Type;
      public byte IdOrderShort;
      public byte SubType;
      public ushort GpsAge;
      public int WgsX;
      public int WgsY;

      public string[] Params = new string[6];
      public DRTerminal(DB_CP DBCP, EtTraceListener Log)
      {
        m_DBCP = DBCP;
        m_Log = Log;
      }

      public string GetSp()
      {
        string sql = "exec etuser.TerminalData_Add @sample_time = {0}, @id_car = {1}, @id_order_short = {2}, @protocol = {3}, @id_msg_type = {4}, @id_msg_subtype = {5}, "
                   + "@param_1 =  N'{6}', @param_2 = N'{7}', @param_3 = N'{8}', @param_4 = N'{9}', @param_5 = N'{10}',  @param_6 = N'{11}', @comm_type = {12}, "
                   + "@stari_polohy = {13}, @wgs_x = {14}, @wgs_y = {15}";
        // SampleSource is sent as @comm_type and GpsAge as @stari_polohy; WgsX and WgsY are ints
        // here, so no decimal-separator handling is needed.
        object[] args = new object[]{ 
            SampleTime.ToOADate().ToString().Replace(',', '.'), IdCar, IdOrderShort, SampleProtocolNumber, Type, SubType,
            SqlEscape(Params[0]), SqlEscape(Params[1]), SqlEscape(Params[2]), SqlEscape(Params[3]), SqlEscape(Params[4]), SqlEscape(Params[5]), SampleSource, GpsAge, WgsX, WgsY
            };
        return string.Format(sql, args);
      }
      public bool Save()
      {
        ETSQLClass sql = new ETSQLClass();
        try
        {
          sql.Exec(m_DBCP, GetSp(), ProcType.None);
          return true;
        }
        catch (Exception e)
        {
          m_Log.WriteLineError(e.Message);
          return false;
        }
      }
      public bool Save2Log(bool boLogStoredProcedure)
      {
        try
        {
          m_Log.WriteLine(String.Format("-> {0:dd.MM.yyyy HH:mm:ss}  {1}", SampleTime, SampleData));
          if (boLogStoredProcedure)
            m_Log.WriteLine(GetSp());
          return true;
        }
        catch
        { return false; }
      }
    }
    /// <summary>
    /// Vehicle identification, VIN and Spz, written through CarInfo_Add.
    /// </summary>
    public class DRCarInfo : IDR
    {
      private DB_CP m_DBCP;
      private EtTraceListener m_Log;

      public byte SampleSource;
      public int IdCar;
      public DateTime SampleTime;
      public string SampleData;

      public string Vin;
      public string Spz;

      public DRCarInfo(DB_CP DBCP, EtTraceListener Log)
      {
        m_DBCP = DBCP;
        m_Log = Log;
      }

      public string GetSp()
      {
        // Unlike the records that use OLE Automation numbers, the date here is a quoted 'yyyyMMdd
        // HH:mm:ss' text.
        string sql = "execute etuser.CarInfo_Add @id_car = {0}, @date = '{1:yyyyMMdd HH:mm:ss}', @sample_data = '{2}', @sample_source = {3}, @vin = '{4}', @spz = '{5}'";
        object[] args = new object[]{ 
            IdCar, SampleTime, SampleData, SampleSource, SqlEscape(Vin.Trim()), SqlEscape(Spz.Trim())
            };
        return String.Format(sql, args);
      }
      public bool Save()
      {
        ETSQLClass sql = new ETSQLClass();
        try
        {
          sql.Exec(m_DBCP, GetSp(), ProcType.None);
          return true;
        }
        catch (Exception e)
        {
          m_Log.WriteLineError(e.Message);
          return false;
        }
      }
      public bool Save2Log(bool boLogStoredProcedure)
      {
        try
        {
          m_Log.WriteLine(String.Format("-> {0:dd.MM.yyyy HH:mm:ss}  {1}", SampleTime, SampleData));
          if (boLogStoredProcedure)
            m_Log.WriteLine(GetSp());
          return true;
        }
        catch
        { return false; }
      }
    }
    /// <summary>
    /// Two-dimensional table with type, counter, column and row counts and raw cell bytes, written
    /// through Tab2D_Add.
    /// </summary>
    public class DRTab2D : IDR
    {
      private DB_CP m_DBCP;
      private EtTraceListener m_Log;

      public byte SampleSource;
      public int IdCar;
      public DateTime SampleTime;
      public string SampleData;

      public byte Type;
      public byte Counter;
      public byte Columns;
      public byte Rows;
      public byte[] Data;

      public DRTab2D(DB_CP DBCP, EtTraceListener Log)
      {
        m_DBCP = DBCP;
        m_Log = Log;
      }

      public string GetSp()
      {
        string sql = "exec etuser.Tab2D_Add @id_car = {0}, @date = '{1:yyyyMMdd HH:mm:ss}', @sample_data = '{2}', @sample_source = {3}, @type = {4}, @counter = {5}, @columns = {6}, @rows = {7}, @data = '{8}'";
        object[] args = new object[]{ 
            IdCar, SampleTime, SampleData, SampleSource,
            Type, Counter, Columns, Rows, Data.Length > 0 ? "0x" + BitConverter.ToString(Data).Replace("-", "") : ""
            };
        return String.Format(sql, args);
      }
      public bool Save()
      {
        ETSQLClass sql = new ETSQLClass();
        try
        {
          sql.Exec(m_DBCP, GetSp(), ProcType.None);
          return true;
        }
        catch (Exception e)
        {
          m_Log.WriteLineError(e.Message);
          return false;
        }
      }
      public bool Save2Log(bool boLogStoredProcedure)
      {
        try
        {
          m_Log.WriteLine(String.Format("-> {0:dd.MM.yyyy HH:mm:ss}  {1}", SampleTime, SampleData));
          if (boLogStoredProcedure)
            m_Log.WriteLine(GetSp());
          return true;
        }
        catch
        { return false; }
      }
    }
    /// <summary>
    /// One-dimensional table with type, counter, item count, duration and raw bytes, written
    /// through Tab1D_Add with the same quoted hex form as DRTab2D.
    /// </summary>
    public class DRTab1D : IDR
    {
      private DB_CP m_DBCP;
      private EtTraceListener m_Log;

      public byte SampleSource;
      public int IdCar;
      public DateTime SampleTime;
      public string SampleData;

      public byte Type;
      public byte Counter;
      public byte Count;
      public byte[] Data;
      public ushort Duration;

      public DRTab1D(DB_CP DBCP, EtTraceListener Log)
      {
        m_DBCP = DBCP;
        m_Log = Log;
      }

      public string GetSp()
      {
        string sql = "exec etuser.Tab1D_Add @id_car = {0}, @date = '{1:yyyyMMdd HH:mm:ss}', @sample_data = '{2}', @sample_source = {3}, @type = {4}, @counter = {5}, @count = {6}, @data = '{7}', @duration = {8}";
        object[] args = new object[]{ 
            IdCar, SampleTime, SampleData, SampleSource,
            Type, Counter, Count, Data.Length > 0 ? "0x" + BitConverter.ToString(Data).Replace("-", "") : "", Duration
            };
        return String.Format(sql, args);
      }
      public bool Save()
      {
        ETSQLClass sql = new ETSQLClass();
        try
        {
          sql.Exec(m_DBCP, GetSp(), ProcType.None);
          return true;
        }
        catch (Exception e)
        {
          m_Log.WriteLineError(e.Message);
          return false;
        }
      }
      public bool Save2Log(bool boLogStoredProcedure)
      {
        try
        {
          m_Log.WriteLine(String.Format("-> {0:dd.MM.yyyy HH:mm:ss}  {1}", SampleTime, SampleData));
          if (boLogStoredProcedure)
            m_Log.WriteLine(GetSp());
          return true;
        }
        catch
        { return false; }
      }
    }
    #region Popis
    /// <summary>
    /// Protocol number is major*10 + minor, e.g. 2 and 9 give 29 and the name "ALTALIA_29"; minor
    /// must stay below 10 to round-trip.
    /// </summary>
    public class ProtocolVersion
    {
      public byte VersionMajor;
      public byte VersionMinor;

      public ProtocolVersion()
      { }
      /// <summary>
      /// Splits a protocol number into its decimal digits: 29 gives major 2 and minor 9, and 300
      /// gives major 30 and minor 0.
      /// </summary>
      public ProtocolVersion(int ProtocolNumber)
      {
        VersionMajor = (byte)(ProtocolNumber / 10);
        VersionMinor = (byte)(ProtocolNumber % 10);
      }
      public ProtocolVersion(byte Major, byte Minor)
      {
        this.VersionMajor = Major;
        this.VersionMinor = Minor;
      }

      public string Protocol
      {
        get
        {
          // A major of 0, as after SMSHeader.Clear or the parameterless constructor, yields an
          // empty protocol name.
          if (VersionMajor == 0)
            return string.Empty;
          return String.Format("ALTALIA_{0}", VersionMajor * 10 + VersionMinor);
        }
      }
      /// <summary>
      /// Not guarded like Protocol: a zero major still returns the minor alone.
      /// </summary>
      public int ProtocolNumber
      {
        get { return VersionMajor * 10 + VersionMinor; }
      }
    }
    /// <summary>
    /// Header of a binary SMS; its fixed field order is the layout that Decode reads.
    /// </summary>
    public class SMSHeader : ProtocolVersion
    {
      public byte SMSId;
      public uint SerialNumber;
      public byte Kcp;
      public byte Icp;
      public byte MemFill;
      public ushort MemRecords;
      public byte OperatorStatus;
      public byte[] OperatorNumber = new byte[3];
      public ushort SMSCount;
      public byte ItemsCount;

      /// <summary>
      /// Resets every field, including the three operator-number bytes in place, so nothing from an
      /// earlier decode survives a partial one.
      /// </summary>
      private void Clear()
      {
        VersionMajor = 0;
        VersionMinor = 0;
        SMSId = 0;
        SerialNumber = 0;
        Kcp = 0;
        Icp = 0;
        MemFill = 0;
        MemRecords = 0;
        OperatorStatus = 0;
        OperatorNumber[0] = 0;
        OperatorNumber[1] = 0;
        OperatorNumber[2] = 0;
        SMSCount = 0;
        ItemsCount = 0;
      }

      /// <summary>
      /// Reads 19 bytes: major, minor, SMSId, a 4-byte serial, Kcp, Icp, MemFill, 2-byte
      /// MemRecords, OperatorStatus, 3 operator bytes, 2-byte SMSCount and ItemsCount. The serial
      /// sits at offsets 3 to 6 and Icp at 8, the positions BinarySms_GetSerialNumber and
      /// BinarySms_GetIcp read. A short buffer returns false with fields partly filled and i partly
      /// advanced.
      /// </summary>
      public bool Decode(byte[] data, ref int i)
      {
        try
        {
          Clear();
          VersionMajor = GetByte(data, ref i);
          VersionMinor = GetByte(data, ref i);
          SMSId = GetByte(data, ref i);
          SerialNumber = GetUInt(data, ref i);
          Kcp = GetByte(data, ref i);
          Icp = GetByte(data, ref i);
          MemFill = GetByte(data, ref i);
          MemRecords = GetUShort(data, ref i);
          OperatorStatus = GetByte(data, ref i);
          OperatorNumber[0] = GetByte(data, ref i);
          OperatorNumber[1] = GetByte(data, ref i);
          OperatorNumber[2] = GetByte(data, ref i);
          SMSCount = GetUShort(data, ref i);
          ItemsCount = GetByte(data, ref i);
          return true;
        }
        catch
        { return false; }
      }
    }
    public class RecordHeader : ProtocolVersion
    {
      public uint TimeMJ;
      public DateTime Time;
      public byte IdRecord;
      public ushort Length;
      public byte[] Data;
      public string DataHex;

      /// <summary>
      /// Undefined ids cast to unnamed DRType values rather than to Unknown.
      /// </summary>
      public DRType RecordType { get { return (DRType)IdRecord; } }

      public void Clear()
      {
        TimeMJ = 0;
        Time = DateTime.MinValue;
        IdRecord = 0;
        Length = 0;
        Data = new byte[0];
        DataHex = "";
      }
      /// <summary>
      /// The header is 7 bytes: TimeMJ, IdRecord and Length, all big-endian. On success i stays
      /// just after the header, so the record decoder reads the body from there.
      /// </summary>
      public bool Decode(byte[] data, ref int i)
      {
        try
        {
          Clear();
          TimeMJ = ProtocolAltalia.GetUInt(data, ref i);
          IdRecord = ProtocolAltalia.GetByte(data, ref i);
          Length = ProtocolAltalia.GetUShort(data, ref i);
          Time = ProtocolAltalia.GetTime(TimeMJ);
          Data = new byte[Length];
          // Data takes Length bytes counted from the header start (i - 7), header included, e.g.
          // Length 20 copies the 7 header bytes and 13 following ones; too few remaining bytes
          // throw and return false.
          Buffer.BlockCopy(data, i - 7, Data, 0, Length);
          DataHex = ProtocolAltalia.GetHexData(Data);
          // A zero time or zero length fails only after the fields are set and i has moved 7
          // bytes, so callers must not rely on the cursor position after a false result.
          if ((TimeMJ == 0) || (Length == 0))
            throw new Exception();
          return true;
        }
        catch
        { return false; }
      }
    }
    /// <summary>
    /// Per-batch context passed to every decoder together with the record header.
    /// </summary>
    public class SampleInfo : ProtocolVersion
    {
      public DateTime Send;
      public DateTime Saved;
      public int IdCar;
      public int IdMj;
      public byte Source;

      /// <summary>
      /// Used where no SMS header exists: Source is 0, Send is MinValue and Saved is the current
      /// UTC time.
      /// </summary>
      public SampleInfo(UDP_OnePacket.Command_Info CI, byte VersionMajor, byte VersionMinor)
      {
        this.IdCar = CI.IdCar;
        this.IdMj = CI.IdMj;
        this.Source = 0x0;
        this.VersionMajor = VersionMajor;
        this.VersionMinor = VersionMinor;
        this.Send = DateTime.MinValue;
        this.Saved = System.DateTime.UtcNow;
      }
      public SampleInfo(UDP_OnePacket.Command_Info CI, SMSHeader header, DateTime send)
      {
        this.IdCar = CI.IdCar;
        this.IdMj = CI.IdMj;
        // Source is 0 when the header's Icp is 17 and 2 for every other value.
        this.Source = (byte)(header.Icp == 17 ? 0 : 2);
        this.VersionMajor = header.VersionMajor;
        this.VersionMinor = header.VersionMinor;
        this.Send = send;
        this.Saved = System.DateTime.UtcNow;
      }
    }
    #endregion

    /// <summary>
    /// Time, distance and amount of one statistic category.
    /// </summary>
    public class DecodeStatistic
    {
      public ushort Time;
      public ushort Distance;
      public ushort Amount;

      public DecodeStatistic()
      { }
      /// <summary>
      /// Reads three big-endian ushorts, 6 bytes in all, advancing i.
      /// </summary>
      public DecodeStatistic(byte[] data, ref int i)
      {
        Time = ProtocolAltalia.GetUShort(data, ref i);
        Distance = ProtocolAltalia.GetUShort(data, ref i);
        Amount = ProtocolAltalia.GetUShort(data, ref i);
      }
    }

    /// <summary>
    /// Command context for a popup menu action; the constructor also loads the unit type from the
    /// database.
    /// </summary>
    public class HandlePopupMenuData
    {
      public BlackBoxPopupMenuCommand Cmd;
      public int IdCar;
      public int IdMj;
      public bool IsSmartLite
      {
        get { return MUT == MobileUnitTypes.SmartLite; }
      }
      MobileUnitTypes MUT;

      public HandlePopupMenuData(BlackBoxPopupMenuCommand Cmd, int IdCar, int IdMj, DB_CP DBCP)
      {
        this.Cmd = Cmd;
        this.IdCar = IdCar;
        this.IdMj = IdMj;

        string pStr = ""; ;
        string MuType = "";
        ETSQLClass sql = new ETSQLClass();
        // Only the first row's edit_value is used, and with no row MuType stays empty.
        pStr = String.Format("exec etuser.Car_GetMJParams @id_car = {0}, @name = N'{1}'", IdCar, "MOBILE_UNIT_TYPE");
        ETDataReader dr = sql.GetDr(DBCP, pStr, ProcType.OutputTable);
        if (dr.Read())
          MuType = dr.GetString("edit_value");

        // podle nastaveni MJ
        MUT = MobileUnitTypes.Unknwn;
        // The comparison ignores case, so "SmartLite" and "smartlite" both match; every other
        // value, or no value, leaves MUT at Unknwn and IsSmartLite false.
        switch (MuType.ToLower())
        {
          case "smartlite":
            MUT = MobileUnitTypes.SmartLite; break;
        }
      }
    }
  }
}
