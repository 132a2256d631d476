/*
 * Shared base for a binary unit protocol. It declares abstract decode, encode and message-handling
 * hooks, static readers and writers that walk a byte array through a ref cursor, a packed
 * six-field time codec, and static helpers that queue commands by formatting stored-procedure
 * calls. The plain Get/Set helpers use big-endian order, while the Sharp variants put the least
 * significant byte first. Each helper advances the cursor by the bytes it handles, so successive
 * calls walk consecutive fields. SendSMSBinary bumps a per-car rolling sequence number, queues the
 * command through SendCommand, then records it with PrikazyAdd, which in turn runs
 * CarHandleStatus.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Common;
using CommonObjects = Common.CommonObjects;

namespace Protocols
{
  public abstract partial class ProtocolAltalia
  {
    #region Konstanty a Proměnné

    public readonly int m_GPSValid = 900;
    /// <summary>
    /// Maximální délka uložení pole dat eg. tabulka2D
    /// </summary>
    public readonly int maxArrayLength = 65535;
    string m_DataCommandLabel = String.Empty;
    #endregion

    public string DataCommandLabel
    {
      get { return m_DataCommandLabel; }
      set { m_DataCommandLabel = value; }
    }

    /// <summary>
    /// m_DBCP serves the instance database helpers below (CarSetCommunication, CarSetStatus,
    /// CommCommandsAnswered), and m_Events is built from it in the constructor.
    /// </summary>
    public Common.CommonObjects.DB_CP m_DBCP;
    public EtTraceListener m_Log;
    public Common.Events m_Events;
    public Common.Localizer m_L;

    #region Deklarace virtualnich funkci
    /// <summary>
    /// Each Decode hook fills rec from data starting at cursor i and moves i forward by reference,
    /// as the Get helpers do; the bool result reports whether the record decoded. si carries the
    /// sample context and rh the record header.
    /// </summary>
    public abstract bool DecodeDRGeneral(DRGeneral rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i);
    public abstract bool DecodeDRTCO(DRTCO rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i);
    public abstract bool DecodeDRBase(DRBase rec, SampleInfo si, ProtocolAltalia.RecordHeader rh, byte[] data, ref int i);
    public abstract bool DecodeDRStatistic(DRStatistic rec, SampleInfo si, ProtocolAltalia.RecordHeader rh, byte[] data, ref int i);
    public abstract bool DecodeDRCard(DRCard rec, SampleInfo si, ProtocolAltalia.RecordHeader rh, byte[] data, ref int i);
    public abstract bool DecodeDRDiag(DRDiag rec, SampleInfo si, ProtocolAltalia.RecordHeader rh, byte[] data, ref int i);
    public abstract bool DecodeDRTerminal(DRTerminal rec, SampleInfo si, ProtocolAltalia.RecordHeader rh, byte[] data, ref int i);
    public abstract bool DecodeDRTab1D(DRTab1D rec, SampleInfo si, ProtocolAltalia.RecordHeader rh, byte[] data, ref int i);
    public abstract bool DecodeDRTab2D(DRTab2D rec, SampleInfo si, ProtocolAltalia.RecordHeader rh, byte[] data, ref int i);
    public abstract bool DecodeDRCarInfo(DRCarInfo rec, SampleInfo si, ProtocolAltalia.RecordHeader rh, byte[] data, ref int i);

    /// <summary>
    /// The encoders take the buffer by ref, so an implementation may replace the whole array rather
    /// than only fill it.
    /// </summary>
    public abstract bool EncodeMJConfig(ref byte[] Data, BBParams bbp);

    public abstract bool EncodePrytanisOrder(ref byte[] Data, int IdOrder);
    public abstract bool EncodePrytanisOrder2(ref byte[] Data, int IdOrder);
    public abstract bool EncodeNorisOrder2(ref byte[] Data, int IdOrder);

    public abstract bool EncodeOrderTP1(ref byte[] Data, int IdOrder);

    public abstract bool HandleIncomingSMSText(int IdCar, DateTime Time, string Phone, string Data);
    public abstract bool HandleIncomingTerminalSMSBinary(UDP_OnePacket.Command_Info CI, DateTime Time, string Phone, byte[] Data, int Length);
    public abstract bool HandleIncomingSMSBinary(UDP_OnePacket.Command_Info CI, DateTime Time, string Phone, byte[] Data, int Length, BBParams Params);
    public abstract bool HandleIncomingData(UDP_OnePacket.Command_Info CI, byte[] Data, CommandType CT, bool AllDataTransfered);
    public abstract bool HandleOutgoingData(CommandType CT, string Command, ref byte[] Data, BBParams Params);

    /// <summary>
    /// Vrací položky menu pro BlackBox treba podle protokolu 
    /// </summary>
    /// <param name="IdCar">Čís. vozu</param>
    /// <param name="IdMj">Čís. MJ</param>
    /// <returns>Popisky menu</returns>
    public abstract ToolStripItem[] CreatePopupMenu(int IdCar, int IdMj);
    public abstract ToolStripItem[] CreatePopupMenuSend(int IdCar, int IdMj);
    /// <summary>
    /// Zpracuje menu pro jednotlivý protokol BlackBoxu
    /// </summary>
    /// <param name="sender">Id menu položky</param>
    /// <param name="e"></param>
    public abstract void HandlePopupMenuCommand(object sender, EventArgs e);
    #endregion

    /// <summary>
    /// m_DBCP is assigned before Events is constructed from it; reversing those two steps would
    /// pass the field's default null to Events.
    /// </summary>
    public ProtocolAltalia(CommonObjects.DB_CP DBCP, Localizer L, EtTraceListener Log)
    {
      this.m_DBCP = DBCP;
      this.m_L = L;
      this.m_Log = Log;
      this.m_Events = new Events(m_DBCP);
    }

    /// <summary>
    /// Doubles every single quote so the value can sit inside a quoted literal of a formatted
    /// statement; null stays null, which String.Format then renders as an empty string.
    /// </summary>
    static private string SqlEscape(string value)
    {
      return value == null ? null : value.Replace("'", "''");
    }

    #region Morfování Bytu, Intu a shorta
    /// <summary>
    /// Vraci typ synchronizační SMS
    /// Je očekáváno, že <paramref name="bytes">bytes</paramref> jsou validní data synchronizační SMS
    /// </summary>
    /// <param name="bytes">Data SMS</param>
    /// <returns>Číslo protokolu</returns>
    static public byte BinarySMS_GetProtocolNumber(byte[] bytes)
    {
      // Major and minor bytes combine as bytes[0]*10 + bytes[1], e.g. 2 and 9 give 29. A sum above
      // 255 (30 and 0 give 300) makes Convert.ToByte throw, and a null or one-byte array throws on
      // indexing; both cases return 0.
      byte protocolnumber = 0;
      try
      {
        protocolnumber = Convert.ToByte(bytes[0] * 10 + bytes[1]);
      }
      catch { }
      return protocolnumber;
    }
    /// <summary>
    /// Only protocols 27, 28 and 29 carry a serial number, in bytes 3 to 6 with the most
    /// significant byte first, which is the same position SMSHeader.Decode reads; any other
    /// protocol or a short array gives 0.
    /// </summary>
    static public uint BinarySms_GetSerialNumber(byte[] data)
    {
      uint sn = 0;
      try
      {
        byte protIko = BinarySMS_GetProtocolNumber(data);
        switch (protIko)
        {
          case 27:
          case 28:
          case 29:
            {
              // The bytes are reversed before BitConverter so that a little-endian host reads them
              // big-endian, e.g. bytes 3..6 = 00 00 01 02 give 258.
              byte[] snBytes = { data[6], data[5], data[4], data[3] };
              sn = BitConverter.ToUInt32(snBytes, 0);
            }
            break;
        }
        return sn;
      }
      catch
      { return 0; }
    }
    /// <summary>
    /// Returns byte 8 of the SMS, the same position SMSHeader.Decode stores in Icp, for protocols
    /// 27 to 29; any other protocol or a short array gives 0.
    /// </summary>
    static public uint BinarySms_GetIcp(byte[] data)
    {
      byte Icp = 0;
      try
      {
        byte protIko = BinarySMS_GetProtocolNumber(data);
        switch (protIko)
        {
          case 27:
          case 28:
          case 29:
            {
              Icp = data[8];
              break;
            }
        }
        return Icp;
      }
      catch
      { return 0; }
    }
    static public byte GetByte(byte[] data, ref int i)
    {
      byte b = data[i];
      i++;
      return b;
    }
    /// <summary>
    /// Big-endian: bytes 0x01, 0x02 give 258. The cursor moves only after both bytes have been
    /// read, so a read past the end throws without advancing i.
    /// </summary>
    static public ushort GetUShort(byte[] data, ref int i)
    {
      ushort u = (ushort)(data[i] * 256 + data[i + 1]);
      i += 2;
      return u;
    }
    /// <summary>
    /// Same as GetUShort with the byte order reversed: 0x01, 0x02 give 513.
    /// </summary>
    static public ushort GetSharpUShort(byte[] data, ref int i)
    {
      ushort u = (ushort)(data[i + 1] * 256 + data[i]);
      i += 2;
      return u;
    }
    /// <summary>
    /// The unsigned sum is cast to short, so a first byte of 0x80 or more yields a negative value:
    /// 0xFF, 0xFE give 65534, which becomes -2.
    /// </summary>
    static public short GetShort(byte[] data, ref int i)
    {
      short s = (short)(data[i] * 256 + data[i + 1]);
      i += 2;
      return s;
    }
    static public short GetSharpShort(byte[] data, ref int i)
    {
      short s = (short)(data[i + 1] * 256 + data[i]);
      i += 2;
      return s;
    }
    /// <summary>
    /// In the default unchecked context the int sum wraps for a first byte of 0x80 or more, and the
    /// cast to uint restores the bit pattern: 0x80 00 00 01 gives 2147483649.
    /// </summary>
    static public uint GetUInt(byte[] data, ref int i)
    {
      uint u = (uint)(data[i] * 16777216 + data[i + 1] * 65536 + data[i + 2] * 256 + data[i + 3]);
      i += 4;
      return u;
    }
    static public uint GetSharpUInt(byte[] data, ref int i)
    {
      uint u = (uint)(data[i + 3] * 16777216 + data[i + 2] * 65536 + data[i + 1] * 256 + data[i]);
      i += 4;
      return u;
    }
    /// <summary>
    /// Same sum as GetUInt kept as int, so 0x80 00 00 01 yields -2147483647.
    /// </summary>
    static public int GetInt(byte[] data, ref int i)
    {
      int a = (data[i] * 16777216 + data[i + 1] * 65536 + data[i + 2] * 256 + data[i + 3]);
      i += 4;
      return a;
    }
    static public int GetSharpInt(byte[] data, ref int i)
    {
      int a = (data[i + 3] * 16777216 + data[i + 2] * 65536 + data[i + 1] * 256 + data[i]);
      i += 4;
      return a;
    }
    /// <summary>
    /// Eight bytes with the least significant first. The top term is a long product that wraps for
    /// a last byte of 0x80 or more, and the ulong cast restores the bit pattern.
    /// </summary>
    static public ulong GetSharpULong(byte[] data, ref int i)
    {
      ulong u = (ulong)(data[i + 7] * 72057594037927936 + data[i + 6] * 281474976710656 + data[i + 5] * 1099511627776 + data[i + 4] * 4294967296 + data[i + 3] * 16777216L + data[i + 2] * 65536 + data[i + 1] * 256 + data[i]);
      i += 8;
      return u;
    }
    /// <summary>
    /// Reads up to the first zero byte, decodes with code page 1250 and leaves i just past the
    /// terminator. If no zero byte follows i, the scan runs off the array and throws.
    /// </summary>
    static public string GetString(byte[] data, ref int i)
    {
      int j = i;
      while (data[j] > 0)
        j++;
      string s = Encoding.GetEncoding(1250).GetString(data, i, j - i);
      i = j + 1;
      return s;
    }
    /// <summary>
    /// Fixed-width field: only the text before the first NUL is kept and then trimmed, but i always
    /// advances by the full length, e.g. 8 bytes "AB" plus six zeros give "AB" with i+8. A length
    /// of zero or less returns empty and leaves i unchanged.
    /// </summary>
    static public string GetString(byte[] data, ref int i, int length)
    {
      if (length <= 0)
        return string.Empty;
      string s = Encoding.GetEncoding(1250).GetString(data, i, length);
      string retVal = s.Split('\0')[0].Trim();
      i += length;
      return retVal;
    }
    /// <summary>
    /// Same as the fixed-width GetString but i is taken by value, so the caller's position is not
    /// moved.
    /// </summary>
    static public string GetStringManual(byte[] data, int i, int length)
    {
      if (length <= 0)
        return string.Empty;
      string s = Encoding.GetEncoding(1250).GetString(data, i, length);
      string retVal = s.Split('\0')[0].Trim();
      return retVal;
    }
    /// <summary>
    /// Bit layout from high to low: 6 bits year offset from 2000, 4 bits month, 5 bits day, 5 bits
    /// hour, 6 bits minute, 6 bits second. A combination DateTime rejects, such as month 0 when
    /// TimeMJ is 0 or second 60, returns DateTime.MinValue.
    /// </summary>
    static public DateTime GetTime(uint TimeMJ)
    {
      DateTime Time = DateTime.MinValue;
      try
      {
        Time = new DateTime(2000 + (int)((TimeMJ >> 26) & 63),
          (int)((TimeMJ >> 22) & 15),
          (int)((TimeMJ >> 17) & 31),
          (int)((TimeMJ >> 12) & 31),
          (int)((TimeMJ >> 6) & 63),
          (int)((TimeMJ) & 63));
      }
      catch (Exception)
      { }
      return Time;
    }
    /// <summary>
    /// Reads a big-endian uint of seconds and converts it through ETConvert. Any failure returns
    /// MinValue, and since GetUInt throws before moving i, a short buffer leaves the cursor where
    /// it was.
    /// </summary>
    static public DateTime GetUnixTime(byte[] data, ref int i)
    {
      DateTime Time = DateTime.MinValue;
      try
      {
        uint uixTime = GetUInt(data, ref i);
        Time = Common.CommonMethods.ETConvert.UnixTimeStampToDatetime((double)uixTime);
      }
      catch (Exception)
      { }
      return Time;
    }
    /// <summary>
    /// Little-endian counterpart of GetUnixTime, with the same MinValue fallback.
    /// </summary>
    static public DateTime GetSharpUnixTime(byte[] data, ref int i)
    {
      DateTime Time = DateTime.MinValue;
      try
      {
        uint uixTime = GetSharpUInt(data, ref i);
        Time = Common.CommonMethods.ETConvert.UnixTimeStampToDatetime((double)uixTime);
      }
      catch (Exception)
      { }
      return Time;
    }
    /// <summary>
    /// Formats bytes as "0x" followed by uppercase hex without separators, e.g. {0x0A, 0xFF} gives
    /// "0x0AFF"; this is the form stored in RecordHeader.DataHex.
    /// </summary>
    static public string GetHexData(byte[] data)
    {
      return "0x" + BitConverter.ToString(data, 0).Replace("-", "");
    }
    /// <summary>
    /// An unparseable address leaves the preset four zero bytes; an IPv6 string yields 16 bytes, so
    /// callers expecting four must not assume the length.
    /// </summary>
    static public byte[] GetIP(string IP)
    {
      byte[] returnValue = new byte[4];
      try
      { returnValue = System.Net.IPAddress.Parse(IP).GetAddressBytes(); }
      catch
      { }
      return returnValue;
    }

    static public void SetByte(byte[] data, ref int i, byte value)
    {
      data[i] = value;
      i++;
    }
    static public void SetSByte(byte[] data, ref int i, sbyte value)
    {
      data[i] = (byte)value;
      i++;
    }
    /// <summary>
    /// Big-endian write mirroring GetUShort: 0x1234 is stored as 0x12, 0x34; SetSharpUShort stores
    /// 0x34, 0x12.
    /// </summary>
    static public void SetUShort(byte[] data, ref int i, ushort value)
    {
      data[i] = (byte)(value >> 8);
      data[i + 1] = (byte)((value) & 0xFF);
      i += 2;
    }
    static public void SetSharpUShort(byte[] data, ref int i, ushort value)
    {
      data[i + 1] = (byte)(value >> 8);
      data[i] = (byte)((value) & 0xFF);
      i += 2;
    }
    static public void SetUInt(byte[] data, ref int i, uint value)
    {
      data[i] = (byte)(value >> 24);
      data[i + 1] = (byte)((value >> 16) & 0xFF);
      data[i + 2] = (byte)((value >> 8) & 0xFF);
      data[i + 3] = (byte)((value) & 0xFF);
      i += 4;
    }
    static public void SetSharpUInt(byte[] data, ref int i, uint value)
    {
      data[i + 3] = (byte)(value >> 24);
      data[i + 2] = (byte)((value >> 16) & 0xFF);
      data[i + 1] = (byte)((value >> 8) & 0xFF);
      data[i] = (byte)((value) & 0xFF);
      i += 4;
    }
    static public void SetInt(byte[] data, ref int i, int value)
    {
      data[i] = (byte)(value >> 24);
      data[i + 1] = (byte)((value >> 16) & 0xFF);
      data[i + 2] = (byte)((value >> 8) & 0xFF);
      data[i + 3] = (byte)((value) & 0xFF);
      i += 4;
    }
    static public void SetSharpInt(byte[] data, ref int i, int value)
    {
      data[i + 3] = (byte)(value >> 24);
      data[i + 2] = (byte)((value >> 16) & 0xFF);
      data[i + 1] = (byte)((value >> 8) & 0xFF);
      data[i] = (byte)((value) & 0xFF);
      i += 4;
    }
    /// <summary>
    /// Copies value.Length bytes of the code page 1250 encoding, which is single-byte, then writes
    /// a zero terminator, so the buffer needs value.Length + 1 free bytes from i. The cursor ends
    /// past the terminator, matching what the terminated GetString expects.
    /// </summary>
    static public void SetString(byte[] data, ref int i, string value)
    {
      Buffer.BlockCopy(Encoding.GetEncoding(1250).GetBytes(value), 0, data, i, value.Length);
      i += value.Length;
      data[i] = 0;
      i++;
    }
    /// <summary>
    /// Same layout as SetString without moving the caller's cursor.
    /// </summary>
    static public void SetStringManual(byte[] data, int i, string value)
    {
      Buffer.BlockCopy(Encoding.GetEncoding(1250).GetBytes(value), 0, data, i, value.Length);
      data[i + value.Length] = 0;
    }
    static public uint GetTimeMJ(System.DateTime Time)
    {
      uint TimeMJ = 0;
      try
      {
        // Inverse of GetTime; a year of 2000 or earlier is not offset and overflows the 6-bit
        // field, and 500 ms or more rounds the second up, capped at 59.
        TimeMJ = (uint)(((Time.Year > 2000 ? Time.Year - 2000 : Time.Year) << 26)
         | (Time.Month << 22)
         | (Time.Day << 17)
         | (Time.Hour << 12)
         | (Time.Minute << 6)
         | Math.Min(Time.Second + (Time.Millisecond > 499 ? 1 : 0), 59));
      }
      catch
      { }
      return TimeMJ;
    }
    /// <summary>
    /// Copies all of bytes and advances i by bytes.Length; the destination must have that much
    /// room.
    /// </summary>
    static public void SetArray(byte[] data, ref int i, byte[] bytes)
    {
      for (int j = 0; j < bytes.Length; j++)
      {
        data[i] = bytes[j];
        i++;
      }
    }
    #endregion
    #region Metody pro SMS a data

    /// <summary>
    /// Odesle jednoduchy pripravek
    /// </summary>
    /// <param name="DBCP">databazovy handler</param>
    /// <param name="L">Local</param>
    /// <param name="IdCar">Id auta</param>
    /// <param name="CommandText">Prikaz</param>
    /// <returns>Odeslano</returns>
    static public bool SendSMS(CommonObjects.DB_CP DBCP, Localizer L, int IdCar, string CommandText)
    {
      return SendSMS(DBCP, L, IdCar, CommandText, 0);
    }
    static public bool SendSMS(CommonObjects.DB_CP DBCP, Localizer L, int IdCar, string CommandText, int CommType)
    {
      // Text SMS are queued with data "0x0" and the localized label text 33146, whose number is
      // also passed as the message id.
      return ProtocolAltalia.SendCommand(DBCP, L, IdCar, "", CommandType.SMS_TEXT, CommandText,
        "0x0", L.GetString(33146, "textova sms"), 33146, CommType);
    }

    static public bool SendSMSBinary(CommonObjects.DB_CP DBCP, Localizer L, int IdCar, CommandSMS command)
    {
      int smsNumber = 1;
      string commandString = "";
      bool ret = false;

      try
      {
        // číslo příkazu
        BBParam param = new BBParam(DBCP, IdCar, "SMS_NUMBER_NORMAL");
        // With no stored counter yet, the record is prepared with SetDefault and the sequence
        // starts at 1.
        if (param.IsNew)      // novej
        {
          param = new BBParam(DBCP, IdCar, "COMM_PROTOCOL");
          // pokud zaznam neexistuje tak ho vytvorime
          param.Id = -1;
          param.RealTime = param.EditTime = DateTime.MinValue;
          param.SetDefault("SMS_NUMBER_NORMAL", "SMS", 0, "1", "1");
          smsNumber = 1; // transakce
        }
        else                  // uplnej
        {
          // transakce
          smsNumber = 0;
          try { smsNumber = Convert.ToInt32(param.RealValue); }
          catch { }
          // The sequence runs 1 to 255 and wraps back to 1: a stored 254 becomes 255, 255 becomes
          // 1, and an unparseable value is read as 0 and becomes 1.
          if (smsNumber >= 255)
            smsNumber = 1;
          else
            smsNumber++;
        }
        // The counter is saved before the command is queued, so a later failure still uses up this
        // number.
        param.RealValue = smsNumber.ToString();
        param.Save();

        // Each payload is one opcode byte followed by the sequence number as two lowercase hex
        // digits, e.g. StateRequest with number 10 gives "0x250a"; the same string is sent as both
        // text and data. Any other CommandSMS throws, which the catch turns into a shown exception
        // and false.
        switch (command)
        {
          case CommandSMS.StateRequest:
            commandString = string.Format("0x25{0:x2}", smsNumber);
            ret = ProtocolAltalia.SendCommand(DBCP, L, IdCar, "", CommandType.SMS_BIN, commandString,
              commandString, "zadost o stav", 30027, 0);
            break;

          case CommandSMS.ClearMemory:
            commandString = string.Format("0x24{0:x2}", smsNumber);
            ret = ProtocolAltalia.SendCommand(DBCP, L, IdCar, "", CommandType.SMS_BIN, commandString,
              commandString, "smazani pameti", 30029, 0);
            break;

          case CommandSMS.SleepMj:
            commandString = string.Format("0x23{0:x2}", smsNumber);
            ret = ProtocolAltalia.SendCommand(DBCP, L, IdCar, "", CommandType.SMS_BIN, commandString,
              commandString, "uspani mj", 30030, 0);
            break;

          case CommandSMS.GPRSRoamingON:
            commandString = string.Format("0x29{0:x2}", smsNumber);
            ret = ProtocolAltalia.SendCommand(DBCP, L, IdCar, "", CommandType.SMS_BIN, commandString,
              commandString, "zapnuti GPRS v roamingu", 30207, 0);
            break;

          default:
            throw new Exception("Neznámý typ příkazové SMS (" + command.ToString() + ")");
        }

        // Runs whatever ret is, storing the number under the same '0x{n:x2}' ident that
        // PrikazyGetUser and PrikazyDelete use to find it.
        ProtocolAltalia.PrikazyAdd(DBCP, IdCar, smsNumber);
        return ret;
      }
      catch (Exception ex)
      {
        L.ShowException(ex);
        return false;
      }
    }
    static public bool SendCommand(CommonObjects.DB_CP DBCP, Localizer L, int IdCar, string PhoneNumber, CommandType CT, string CommandText, string CommandData, string CommandLabel, int IdMsg, int CommType)
    {
      ETSQLClass sql = new ETSQLClass();
      string strCommand;
      try
      {
        // The statement fixes cmd_order 0 and expiration 1800. command_data is inserted without
        // quotes, so it must already be a hex literal; an empty value becomes "0x".
        strCommand = "exec etuser.CommCommands_Add @id_car = {0}, @cmd_order = 0, @command_type = N'{1}', @command_data = {2}, @command_text = N'{3}', "
            + "@command_label = N'{4}', @expiration = 1800, @single = 0, @denied = 0, @phone_number = '{5}', @id_user = {6}, @id_master = 0, @id_msg = {7}, @comm_type = {8}";
        // The enum name is upper-cased for command_type, and single quotes are doubled in text,
        // label and phone number.
        object[] args = {
            IdCar, ((CommandType)CT).ToString().ToUpper(), CommandData.Length > 0 ? CommandData : "0x", CommandText.Replace("'", "''"), CommandLabel.Replace("'", "''"), SqlEscape(PhoneNumber), DBCP.UserID,
            IdMsg, CommType };
        strCommand = string.Format(strCommand, args);
        sql.Exec(DBCP, strCommand, ProcType.None);
        return true;
      }
      catch (Exception ex)
      {
        L.ShowException(ex);
        return false;
      }
    }
    /// <summary>
    /// Nastaveni, ze vuz komunikoval
    /// </summary>
    /// <param name="IdCar">IdCar</param>
    public void CarSetCommunication(int IdCar)
    {
      // Vypiseme do tabulky car stav komunikace
      ETSQLClass sql = new ETSQLClass();
      // Instance helpers such as this one run through m_DBCP from the constructor, whereas the
      // static helpers take the database handle as an argument.
      string strCommand = "execute etuser.Car_SetComm @car_id = {0}";
      strCommand = string.Format(strCommand, IdCar);
      sql.Exec(m_DBCP, strCommand, ProcType.None);
    }
    /// <summary>
    /// Runs Car_HandleStatus with the car id alone; PrikazyAdd and PrikazyDelete call it after
    /// every change to the pending commands.
    /// </summary>
    static public void CarHandleStatus(CommonObjects.DB_CP DBCP, int IdCar, int SMSNumber)
    {
      ETSQLClass sql = new ETSQLClass();
      string strCommand = "execute etuser.Car_HandleStatus @car_id = {0}";
      strCommand = string.Format(strCommand, IdCar);
      sql.Exec(DBCP, strCommand, ProcType.None);
    }
    /// <summary>
    /// boSet is passed to Car_SetStatus as 1 or 0 together with the bit mask.
    /// </summary>
    public void CarSetStatus(int IdCar, int Mask, bool boSet)
    {
      ETSQLClass sql = new ETSQLClass();
      string strCommand = "execute etuser.Car_SetStatus @id_car = {0}, @mask = {1}, @set = {2}";
      strCommand = string.Format(strCommand, IdCar, Mask, boSet ? 1 : 0);
      sql.Exec(m_DBCP, strCommand, ProcType.None);
    }
    /// <summary>
    /// Kcp is passed as the command order that Car's pending command is matched on.
    /// </summary>
    public void CommCommandsAnswered(int IdCar, int Kcp)
    {
      ETSQLClass sql = new ETSQLClass();
      string strCommand = "execute etuser.CommCommands_Answered @id_car = {0}, @cmd_order = {1}";
      strCommand = string.Format(strCommand, IdCar, Kcp);
      sql.Exec(m_DBCP, strCommand, ProcType.None);
    }
    static public void PrikazyAdd(CommonObjects.DB_CP DBCP, int IdCar, int SMSNumber)
    {
      ETSQLClass sql = new ETSQLClass();
      string strCommand = "execute etuser.Prikazy_Add @id_car = {0}, @id_user = {1}, @cas_udalosti = {2}, @cas_expirace = {3}, @typ = N'', @popis = N'', @sms_ident = '0x{4:x2}'";
      // Times are UTC OLE Automation numbers with any decimal comma turned into a dot, so the
      // statement parses whatever the current culture is; the expiry is 30 minutes after now, and
      // SMSNumber 10 becomes '0x0a'.
      strCommand = string.Format(strCommand, IdCar, DBCP.UserID, DateTime.UtcNow.ToOADate().ToString().Replace(',', '.'), DateTime.UtcNow.AddMinutes(30).ToOADate().ToString().Replace(',', '.'), SMSNumber);
      sql.Exec(DBCP, strCommand, ProcType.None);
      CarHandleStatus(DBCP, IdCar, SMSNumber);
    }
    static public void PrikazyDelete(CommonObjects.DB_CP DBCP, int IdCar, int SMSNumber)
    {
      ETSQLClass sql = new ETSQLClass();
      string strCommand = "execute etuser.Prikazy_Delete @id_car = {0}, @sms_ident = '0x{1:x2}'";
      strCommand = string.Format(strCommand, IdCar, SMSNumber);
      sql.Exec(DBCP, strCommand, ProcType.None);
      CarHandleStatus(DBCP, IdCar, SMSNumber);
    }
    /// <summary>
    /// Returns id_user from the first row of Prikazy_GetInfo, or -1 when no command with that ident
    /// exists; the reader is closed before returning.
    /// </summary>
    static public int PrikazyGetUser(CommonObjects.DB_CP DBCP, int IdCar, int SMSNumber)
    {
      ETSQLClass sql = new ETSQLClass();
      string strCommand;
      int userid = -1;
      strCommand = "execute etuser.Prikazy_GetInfo @id_car = {0}, @sms_ident = '0x{1:x2}'";
      strCommand = string.Format(strCommand, IdCar, SMSNumber);
      ETDataReader dr = sql.GetDr(DBCP, strCommand, ProcType.OutputTable);
      if (dr.Read())
      {
        userid = dr.GetInt32("id_user");
      }
      dr.Close();
      return userid;
    }
    /// <summary>
    /// Returns true for every car and command type; IsDataActual likewise returns false for every
    /// car.
    /// </summary>
    static public bool DataTransferAllowed(CommonObjects.DB_CP DBCP, int IdCar, CommandType ct)
    {
      return true;
    }
    static public bool IsDataActual(CommonObjects.DB_CP DBCP, int IdCar)
    {
      return false;
    }
    #endregion
    #region MaskyBitu
    /// <summary>
    /// The string is parsed as a decimal number, and non-numeric text counts as 0. Bit n is tested
    /// against 2^n, e.g. "5" has bit 2 set (5 &amp; 4) but not bit 1.
    /// </summary>
    static public bool GetBitStatus(string sValue, int bit)
    {
      uint Value;
      try
      { Value = Convert.ToUInt32(sValue); }
      catch
      { Value = 0; }
      if (((Value & (uint)Math.Pow(2, bit)) > 0))
        return true;
      return false;
    }
    #endregion
    /// <summary>Vrací true jestli je SMS systémová</summary>
    /// <param name="sms">Obsah SMS (jen velká písmena)</param>
    static public bool IsSpecialSMS(string sms)
    {
      // Some entries are exact matches while others match as prefixes. "MJID " and "TDELO " need a
      // trailing space, but "MONR" also accepts "MONRX". A null argument passes the equality tests
      // and then throws at the first StartsWith.
      if (   sms == "VER"
          || sms == "TSTS"
          || sms == "STS"
          || sms == "GPRS"
          || sms == "GPRS ON"
          || sms == "GPRS OFF"
          || sms.StartsWith("GPRS APN")
          || sms == "KILL"
          || sms == "DATA"
          || sms == "ALM"
          || sms == "MEM"
          || sms == "INFO"
          || sms == "RESET"
          || sms == "PLO"
          || sms == "ACK"
          || sms == "WIRE"
          || sms.StartsWith("MJID ")
          || sms == "TDG"
          || sms.StartsWith("TDELO ") // tachodelo
          || sms.StartsWith("MONR") // monit reset
          || sms.StartsWith("MONA") // monit auto
          || sms.StartsWith("MONW") // monit workmode
          || sms.StartsWith("MONC") // monit checking
          || sms.StartsWith("MONS") // monit running
          || sms == "ID"
        )
        return true;
      return false;
    }
  }
}
