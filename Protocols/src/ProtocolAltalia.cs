namespace Protocols
{
  public partial class ProtocolAltalia
  {
    #region Rámec
    /// <summary>Where a sample came from: the unit's memory or GPRS (0) or an SMS (1).</summary>
    public enum SampleSrc : byte { Memory = 0, SMS = 1 }

    /// <summary>
    /// Record type ids as read from the one-byte IdRecord of a record header;
    /// RecordHeader.RecordType casts that byte straight to this enum, so an id not listed here
    /// still casts to an unnamed value rather than Unknown.
    /// </summary>
    public enum DRType
    {
      Unknown = 0,
      DR_NAVES_ID = 0x02, //výběr vozidla po SN SMS z MJ
      DR_MJ = 0x04, //last data z MJ
      DR_NEW_TIME = 0x05, //nastavení času
      DR_IP = 0x06, //nastavení IP adresy MJ
      DR_TCO = 0x0C, //data z VDO
      DR_BASE28 = 0x0D, //Základní data MJ Taskomat 2.8
      DR_BASE28_TERM = 0x0E, //Základní data MJ Taskomat 2.8
      DR_STATISTIC = 0x0F, //statistika spotřeby paliva
      DR_CARD = 0x10, //data z karty řidiče
      DR_BASE29 = 0x11, //Základní data MJ Taskomat 2.9
      DR_BASE29_TERM = 0x12, //Základní data MJ Taskomat 2.9
      DR_STATISTIC29 = 0x13, //Statistika spotřeby
      DR_CARINFO = 0x14, //Informace o vozidle
      DR_TAB2D = 0x15, //Data z pole 2D
      DR_TAB1D = 0x16, //Data z pole 1D

      DR_DIAG = 0x7F, //test a diagnostika
      DR_END = 0xFF
    }
    /// <summary>
    /// Contract shared by every decoded record: GetSp builds the stored-procedure call text, Save
    /// runs it, and Save2Log writes the sample and optionally that call text to the trace log.
    /// </summary>
    public interface IDR
    {
      string GetSp();
      bool Save();
      bool Save2Log(bool boLogStoredProcedure);
    };
    #endregion
    #region Others
    /// <summary>
    /// Commands offered in the unit's popup menu, grouped as SMS configuration, normal commands and
    /// post-testing commands.
    /// </summary>
    public enum BlackBoxPopupMenuCommand
    {
      Unknown,

      // send SMS
      ConfigureMj,
      ImportCfg,
      WriteCfg,
      ActivateMj,
      DeactivateMj,
      ActivateTerminal, // v6
      MUDescription, // v7
      // normal commands
      SendSMS,
      SendStatusRequest,
      LoadMemoryMj,
      ClearMemoryMj,

      // post-testing commands
      GprsRoamingOn,
      SleepMj,
      ActiveGPRS,
    };
    /// <summary>
    /// Command kinds queued for a unit; SendCommand stores the upper-cased enum name as the command
    /// type, so renaming a member changes what reaches the database.
    /// </summary>
    public enum CommandType
    {
      UNKNOWN = 0,
      /// <summary>
      /// SMS odeslaná jako text
      /// </summary>
      SMS_TEXT = 1,
      /// <summary>
      /// SMS odeslaná binárně
      /// </summary>
      SMS_BIN = 2,
      /// <summary>
      /// Ponožky prvního typu - cokoliv kromě Borderu
      /// </summary>
      DATA_READ_BUFFER = 3,
      /// <summary>
      /// Ponožky - vyčtení Bufferu a výmaz kromě Bordeu
      /// </summary>
      DATA_READ_BUFFER_CLEAR = 4,
      /// <summary>
      /// Zpráva z terminálu
      /// </summary>
      TERMINAL_MESSAGE = 5,
      /// <summary>
      /// Obsahuje informaci o tom, že se jedná o aktualizaci firmware v MJ
      /// </summary>
      DATA_UPGRADE_FIRMWARE = 7,
      /// <summary>
      /// Data o Borderu - obsahuje celý první buffer
      /// </summary>
      DATA_WRITE_BORDER = 8,
      /// <summary>
      /// Obsahuje celý buffer konfigurace
      /// </summary>
      DATA_READ_CONFIG = 9,
      /// <summary>
      /// Příkaz k odeslání nového příkazového listu do MJ.
      /// Verze prytanisu
      /// </summary>
      DATA_WRITE_PRYT_ORDER = 10,
      /// <summary>
      /// Obsahuje informaci o tom, že se jedná o aktualizaci terminálu v MJ
      /// </summary>
      DATA_UPGRADE_TERMINAL = 11,
      /// <summary>
      /// Příkaz k zapsání konfigurace do MJ
      /// </summary>
      DATA_WRITE_CONFIG = 14,
      /// <summary>
      /// Příkaz k odeslání nového příkazového listu do MJ.
      /// Verze noris verze
      /// </summary>
      DATA_WRITE_NORIS_ORDER = 15,
      /// <summary>
      /// Příkaz k odeslání nového příkazového listu do MJ.
      /// </summary>
      DATA_WRITE_FTL_ORDER = 16,
      /// <summary>
      /// Příkaz k odeslání nového příkazového listu do MJ.
      /// Verze Apollo
      /// </summary>
      DATA_WRITE_APOLLO_ORDER = 17,
      /// <summary>
      /// Příkaz k zápisu do paměti MJ.
      /// </summary>
      DATA_WRITE = 18,
      /// <summary>
      /// SMS odeslaná jako text na toto doručení je bráno jakou ACK
      /// </summary>
      SMS_TEXT_DELIVER = 19,
      /// <summary>
      /// Příkaz k odeslání nového příkazového listu do MJ.
      /// </summary>
      DATA_WRITE_ORDER = 20,
      SMS_SAP_ALERT = 21,
      /// <summary>
      /// Příkaz k odeslání nového příkazového listu do MJ.
      /// Verze noris verze
      /// </summary>
      DATA_WRITE_NORIS_ORDER2 = 22,
      /// <summary>
      /// Příkaz k odeslání nového příkazového listu do MJ.
      /// </summary>
      DATA_WRITE_PRYTANIS_ORDER2 = 23,
      /// <summary>
      /// Obsahuje informaci tachografu
      /// </summary>
      TACHOGRAPH = 24,
      /// <summary>
      /// Příkaz k odeslání nového příkazového listu do MJ.
      /// </summary>
      DATA_WRITE_ORDER_TP1 = 25,
    };
    /// <summary>
    /// Binary SMS commands; SendSMSBinary handles only StateRequest, ClearMemory, SleepMj and
    /// GPRSRoamingON and throws for every other member.
    /// </summary>
    public enum CommandSMS
    {
      Unknown,

      // SMS typu SMS_BIN

      SetOutBin,
      CancelAlarm,
      ClearMemory,
      StateRequest,
      PrinterMessage,
      StateRequestUDP,
      EchoUDP,
      GPRSRoamingON,
      SleepMj,
    };
    /// <summary>
    /// Unit types; HandlePopupMenuData maps only the "smartlite" setting, and any other value stays
    /// Unknwn.
    /// </summary>
    public enum MobileUnitTypes
    {
      Unknwn = 0,
      Lite = 1,
      Full = 2,
      TachoTel = 3,
      SmartLite = 4,
    };
    #endregion
  }
}
