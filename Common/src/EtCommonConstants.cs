using System;

namespace Common
{
    public static class EtCommonConstants
    {
        public enum EXTRA_SIGNAL : int
        {
            ///<summary>náhlý pokles paliva</summary>
            SUDDEN_LOSS_FUEL = 40580,
            /// <summary>hláen ifika rychlosti</summary>
            SPEED = 10330,
        }

        /// <summary>
        /// Port values must stay within short range, up to 32767.
        /// </summary>
        public const short DefaultMJ_SMS_Port = 12000; 
        /// <summary>
        /// TCP/IP port pro přijmu dat z MJ pro  technologie SMS a Ident2
        /// </summary>
        public const short DefaultMJ_Data_Port = 12004;
        public const short DefaultMJ_DT_Port = 12008;
        /// <summary>
        /// Expirations are in seconds: 2*60*60 = 7200 (2 hours) and 8*60*60 = 28800 (8 hours).
        /// </summary>
        public const int SMSExpiration = 2*60*60;                                        
        public const int DataExpiration = 8*60*60;      
        /// <summary>
        /// Response prefixes end in %, the SQL LIKE wildcard, so each matches any text starting
        /// with the prefix.
        /// </summary>
        public const string VER__ResponsePrefix = "hw%";
        public const string TSTS_ResponsePrefix = "iTerm%";
        public const string STS__ResponsePrefix = "STATUS time%";
        public const string STS__EroroResponsePrefix = "Zpravu nelze%";
        public const string STAV__ResponsePrefix = "0x%";
        public const string GPRS__ResponsePrefix = "GPRS %";
        public const string MEM__ResponsePrefix = "MEM %";
        public const string ACK__ResponsePrefix = "ACK Out=%";
        public const string WIRE__ResponsePrefix = "WIRE in1=%";
        public const string DATA__ResponsePrefix = "DATA %";
        
        public enum GROUP_TYPE : int { Users = 1, Cars = 2, Drivers = 3, Alarms = 4, Sms = 5, Reports = 6, DtGroups = 7, DtCars = 8,
                                        DtDrivers = 9, Trailers = 10};
        /// <summary>
        /// default COMMAND_TIMEOUT pouívaný pro připojení na SQL Server.
        /// </summary>
        /// <remarks>
        /// Bez tohoto nastavení systém vracel při některých DB operacích chybu komunikace mezi Server a Clientem EtBrowser:
        /// EtBrowser.exe Error: 19 „A transport-level error has occurred when receiving results from the server. (provider: Shared Memory Provider, error: 0 – The pipe has been ended.)“
        /// </remarks>
        public const int SQL_CommandTimeOut = 300;

        public enum TRASY_POINT_TYPE : byte { SIMPLE = 1, MAP_POINT = 2 };
        public static class TRASY_TYPE
        {
            public const string Path = "PATH";
            public const string Border = "BORDER";
        };

        public const string Reg_Echotrack               = @"SOFTWARE\ALTALIA\EchoTrack";
        public const string Reg_Echotrack64             = @"SOFTWARE\Wow6432Node\ALTALIA\EchoTrack";
        public const string Reg_EchotrackVirtual        = @"Software\Classes\VirtualStore\MACHINE\SOFTWARE\ALTALIA\EchoTrack";
        public const string Reg_Echotrack_Folders       = @"Folders";
        public const string Reg_Dir_DBConnection        = @"DBConnection";
        public const string Reg_Dir_Settings            = @"Settings";
        public const string Reg_GSM                     = @"GSM";
        public const string Reg_Expired                 = @"SOFTWARE\Microsoft\Windows\CurrentVersion\ET Settings";
        public const string Reg_Expired64               = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\ET Settings";
        public const string Reg_Echotrack_LogsFolders   = @"Logs";
        public const string Reg_Echotrack_DddsFolders   = @"DDDs";
        public const string Reg_Echotrack_ReportFolders = @"Reports";
        public const string Reg_Language = @"Language";
        public const string Reg_GSM_UID = @"UID";
        public const string Reg_GSM_PWD = @"PWD";
        /// <summary>
        /// Format pattern for the line subkey; with index 3, {0:00} gives "\Line_03".
        /// </summary>
        public const string REG_GSM_LineName = "\\Line_{0:00}";
        public const string Reg_DBUser = @"UID";
        public const string Reg_DBPassword = @"LoginUserName";
        public const string REG_IP = @"\IP";
        public const string REG_IP_LineName = "\\Line_{0:00}";

        /// <summary>
        /// RR_ values are bit flags except RR_All, which has the low 16 bits set, so it covers
        /// every flag; value 8 is not used.
        /// </summary>
        public const int RR_Nothing  = 0;
        public const int RR_Plan     = 1;
        public const int RR_Calc     = 2;
        public const int RR_Working  = 4;
        public const int RR_Delay    = 16;
        public const int RR_All      = 65535;

        // pouitelností profilù uivatelù (opr_uzivatel.pravauzivatele)
        public const int usrViewDok      = 1;    //pravauzivatele zobrazit pojem CIZÍ zásilky
        /// <summary>
        /// User-rights values are single bits combined in pravauzivatele; test them with a bitwise
        /// AND.
        /// </summary>
        public const int usrEditDok      = 2;    //pravauzivatele pojem EDITOVAT karty zásilek
        public const int usrEditCis      = 4;    //pravauzivatele pojem VYTVØIT KARTU [CIS®ek]
        public const int usrReports      = 8;    //pravauzivatele pojem PRACOVAT se sestavami
        public const int usrLogistic     = 16;   //pravauzivatele pojem LOGISTIKA
        public const int usrOperator     = 32;   //pravauzivatele pojem vidí jen v¹e své
        public const int usrBaseReports  = 64;   //pravauzivatele pojem pracuje se základními sestavami
        public const int usrMaps         = 128;  //pravauzivatele zobrazí mapu (pro obsluhu)
        public const int usrDeleteRecord = 256;  //pravauzivatele povoluje mazání záznamù dokumentù
        public const int usrDistanceCounter = 512; //pravauzivatele povolení pro pr?znak "Poèítat vzdálenost" v pøepravních rozkazech
        public const int usrMJBase       = 1024;  //pravauzivatele pøipojení k MJB souborùm (ESL_info, MEM, DAT)
        public const int usrMJAdvanced   = 2048;  //pravauzivatele pøipojení k MJ zaøízení (Aktuální stav)
        /// <summary>
        /// Values are not in ascending order; 4096 is usrAdmin below, so each bit is used only
        /// once.
        /// </summary>
        public const int usrMJCommDriver   = 8192; //pou zavolat MJio.dll

        public const int usrPrivateDrive = 16384; // pou zavolat soukrom disk

        public const int usrAdmin        = 4096;  //pravauzivatele administrátora
        public const int usrDeveloper    = 32768; //pravauzivatele vývojáø

        public enum EditMode : int { New = 2, Edit = 1, View = 0 };
    }
    /// <summary>
    /// Flag-style values; None is 0 and the others are separate bits.
    /// </summary>
    public enum WorkEnum : int
    {
        None = 0, forOrder = 2, forZpvnd = 4, forIti = 8
    };
    /// <summary>
    /// Message type codes are consecutive integers, not bit flags.
    /// </summary>
    public enum OBTypes : int
    {
        Alarm = 0,
        User = 1, 
        Order = 2, 
        Data = 3, 
        SMS = 4, 
        SMS_Text = 5, 
        SMS_Spec = 6,
        SMS_Deliver = 7,
        SMS_SAP = 8,
        Info = 9
    };
    /// <summary>
    /// Status values other than CAR_STATUS_OK are separate bits and may be combined; OK is 0, so it
    /// can only be tested by equality.
    /// </summary>
    public enum OBStatus : int
    {
        CAR_STATUS_OK = 0,
        CAR_STATUS_ANSWER_OK = 1, 	// odpovìï na data v poøádku	
        CAR_STATUS_WAITING = 2,	    // èeká se na odpovìï
        CAR_STATUS_NO_ANSWER = 4,	// vypr¹el timeout na odpovìï
        CAR_STATUS_BAD_GPS = 8,	    // neplatné GPS údaje
        CAR_STATUS_LOW_BATT = 16,	// nízké napìtí
        CAR_STATUS_NO_COMM = 32,	// chyby komunikace
        CAR_STATUS_ALARM = 64,       // alarm
        CAR_STATUS_CMD_WAIT = 128,   // cmdLOG not yet executed
        CAR_STATUS_NOT_ACTIVE = 256 // oznaèen jako neaktivní
    };
    /// <summary>
    /// Each flag is one bit; Unknown is 0 and cannot be tested with AND. Bit 0x80000000 is not
    /// used, which keeps every value positive as an int.
    /// </summary>
    public enum OBFlags : int
    {
        Unknown		        = 0x00000000,
        Login		        = 0x00000001,
        ReadMU 	            = 0x00000002,
        WriteConfigMU       = 0x00000004,
        OrderOut	        = 0x00000008,
        QuestionState       = 0x00000010,
        ClearMemMU		    = 0x00000020,
        Order               = 0x00000040,
        SetBinOut           = 0x00000080,
        AlarmEnd 	        = 0x00000100,
        GPRSRoamingON		= 0x00000200,
        SpecialSMSOut       = 0x00000400,
        UpgradeFWTachotel   = 0x00000800,
        Printer 	        = 0x00001000,
        SMSTextOut 		    = 0x00002000,
        State 		        = 0x00004000,
        BadGPS 			    = 0x00008000,
        Alarm 			    = 0x00010000,
        SMSText 	        = 0x00020000,
        OrderTermAccept     = 0x00040000,
        OrderDriverAccept   = 0x00080000,
        OrderDriverReject   = 0x00100000,
        OrderBianco         = 0x00200000,
        SpecialSMS	        = 0x00400000,
        NoAnswer		    = 0x00800000,
        SMSDeliver		    = 0x01000000,
        ReadConfigMU        = 0x02000000,
        UpgradeFWMU         = 0x04000000,
        UpgradeFWTerm       = 0x08000000,
        Info                = 0x10000000,
        Sap                 = 0x20000000,
        Failed              = 0x40000000
    };
    /// <summary>
    /// These values are message ids, not ordinal positions.
    /// </summary>
    public enum ITIType { Simple = 43194, Joined = 43195, Divided = 43196, Combined = 43359, Unknown = 43360 };
    /// <summary>Flags of a file in the update list.</summary>
    public enum ATR_FILE_FLAG : uint { ALWAYS_REPLACE = 0x01 }
    public enum GridColumnTypes
    {
        colString,          //sloupec obsahuje øetìzce
        colCheckBox,        //sloupec obsahuje checkbox        
        colImage            //grafický prvek, obrázky        
    }
    //@DataBase manipulation
    /// <summary>
    /// definuje typ SQL dotazu sestaveho v definici dat bublinové nápovdy
    /// </summary>
    public enum ProcType : int { None = 0, OutputReturn = 1, OutputTable = 2, OutputReturnTable = 3 }
    /// <summary>
    /// definuje stav stránky dat - záznamu databáze v zákaloce bubliny
    /// </summary>
    public enum DBStatus : int { None = 0, Update = 1, Insert = 2, Delete = 3, DeleteUpdate = 4 };
    public enum WindSetType
    {
        Window = 1, Panel = 2
    }
    public interface IWindSet
    {
        string Export(string sTag);
    }
    /// <summary>
    /// enumerátor základních DBMS systémù, které je program schopen rozpoznat
    /// </summary>
    public enum DatabaseType {
        /// <summary>
        /// Unknown = 0 is the default for an uninitialized field.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Aplikace je spuštìna nad jádry SQLServer 2000, 2005 a 2008 s SQL autentifikací
        /// </summary>
        SQLServer = 1, 
        /// <summary>
        /// Aplikace je spuštìna nad jádrem Oracle nad ODAC 10
        /// </summary>
        Oracle = 2,
        /// <summary>
        /// Aplikace je spuštìna nad jádry SQLServer 2000, 2005 a 2008 ale s Windows autentifikací
        /// </summary>
        SqlServerWindowsAuthentication = 3,
        SqlServerNoVB = 4
    };
}
