/*
 * Downloads tachograph data remotely for one or more vehicles, with a local smart-card reader
 * answering the card requests that arrive over UDP. StartReading goes through the vehicle list.
 * For each vehicle, Start connects the card, queues a command in the database, waits until a line
 * locks it, points the UDP client at the address the database returns, and starts a background
 * worker that polls the remote side. Received packets reach ProcessIncomingPacket, which forwards
 * APDU and ATR requests to the card and ends the vehicle through Stop when a stop packet arrives.
 * Stop sets one of two static events, which tells StartReading whether to go on to the next
 * vehicle or end the whole run.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Common;
using GemCard;
using Protocols;

namespace ATR
{
    public class TachoReading : Form
    {
        /// <summary>
        /// Upper bound, in characters, on the log text kept in m_Info. AddInfo cuts off the oldest
        /// lines beyond it.
        /// </summary>
        const int InfoMaxLength = 32000;

        private SmartCardReader m_Card2;
        /// <summary>
        /// Id returned by CommCommands_Add for the queued command. It is used to poll the lock
        /// state and to read the command row.
        /// </summary>
        private int m_IdCmd;
        /// <summary>
        /// Set by Stop and cleared at the start of each vehicle. Start checks it after queuing the
        /// command, so a Stop that ran meanwhile aborts with StopException.
        /// </summary>
        private Boolean boStopped;

        private Boolean m_boSilent;
        public Boolean m_boDebug;
        /// <summary>
        /// Ok argument of the last Stop call. RemoteTachoDownload returns it, so the result is true
        /// only when the last Stop came from a StopOK packet.
        /// </summary>
        private Boolean m_boTransferOk;

        /// <summary>
        /// Previous message passed to AddInfo. It is compared with the next message so that repeats
        /// become trailing dots instead of new lines.
        /// </summary>
        private String m_OldMessage;
        /// <summary>
        /// Log text with the newest line first, each line prefixed with HH:mm:ss. AddInfo copies it
        /// into txtInfo after every change.
        /// </summary>
        public String m_Info = String.Empty;
        private readonly object m_InfoLock = new object();

        /// <summary>
        /// Static guard for RemoteTachoDownload. It is true while a download runs, so a second call
        /// throws and returns false.
        /// </summary>
        public static Boolean Working;

        private MyUdpClient m_Udp;
        private CommonObjects.DB_CP m_DBCP;
        private ETSQLClass SQL;
        private EtTraceListener Info_Listner;
        private ETSettings m_Settings;
        private Localizer m_L;

        private UC_ATR.CCar[] m_Cars = new UC_ATR.CCar[0];
        /// <summary>
        /// Id of the vehicle being downloaded, or -1 when none. Every SetServiceState call for the
        /// vehicle passes it.
        /// </summary>
        private int m_IdCar = -1;

        /// <summary>
        /// Set by Stop when a vehicle ends successfully; StartReading then moves on to the next
        /// vehicle. It is recreated for each vehicle.
        /// </summary>
        private static ManualResetEvent mreCarDownloaded;
        /// <summary>
        /// Set by Stop on any unsuccessful end; StartReading then leaves the vehicle loop. Being
        /// static, it is shared by all instances.
        /// </summary>
        private static ManualResetEvent mreAllDownloaded;

        private IContainer components;
        private GroupBox gbConfig;
        private Label lblDateTo;
        private CheckBox chbTechnicalData;
        private CheckBox chbDetailedSpeed;
        private CheckBox chbEventsAndFaults;
        private CheckBox chbOverview;
        private DateTimePicker dtpDateTo;
        private CheckBox chbCardCodriver;
        private CheckBox chbCardDriver;
        private CheckBox chbActivities;
        private DateTimePicker dtpDateFrom;
        private RadioButton rbDateFromDate;
        private RadioButton rbDateFromLast;
        private CheckBox chbDebug;
        private Label lblPort;
        private Label lblIP;
        private ComboBox cmbIP;
        private TextBox txtInfo;
        private StatusBar statusBar;
        private StatusBarPanel statusBarPanel_Sw;
        private StatusBarPanel statusBarPanel_Reader;
        private StatusBarPanel statusBarPanel_Info;
        private GroupBox gbReader;
        private ComboBox cmbReader;
        private Button btnStopReading;
        private Button btnStartReading;
        private Label lblDateFromLast;
        private DateTimePicker dtpDate;
        private BackgroundWorker bgw;
        private System.Windows.Forms.Timer timer;

        /// <summary>
        /// Init replaces a null dbcp, loc or settings. cars is used as given and must not be null,
        /// because StartReading enumerates it.
        /// </summary>
        public TachoReading(UC_ATR.CCar[] cars, Boolean silent, ETSettings settings, CommonObjects.DB_CP dbcp, Localizer loc)
        {
            InitializeComponent();
            m_Cars = cars;
            m_boSilent = silent;
            m_Settings = settings;
            m_DBCP = dbcp;
            m_L = loc;
            // Init fills designer controls, so it has to run after InitializeComponent.
            Init();
        }

        private void Init()
        {
            try
            {
                // Collaborators the caller did not supply are created here, and m_DBCP first,
                // because the Localizer is built from it.
                if (m_DBCP == null)
                {
                    m_DBCP = new CommonObjects.DB_CP(true);
                }

                if (m_L == null)
                {
                    m_L = new Localizer(m_DBCP);
                }

                if (m_Settings == null)
                {
                    m_Settings = new ETSettings(true);
                }

                SQL = new ETSQLClass();

                // pripraveni UDP serveru
                m_Udp = new MyUdpClient();
                // The UDP client gets this form, a delegate for logging into it, and
                // ProcessIncomingPacket as its handler for received packets.
                m_Udp.MyForm = this;
                m_Udp.AddInfo = new MyDelegateAddInfo(AddInfo);
                m_Udp.IncomingPacket += new MyUdpClient.IncomingPacketHandler(ProcessIncomingPacket);
                // The form logs through the same listener the UDP client owns. RemoteTachoDownload
                // closes it when the download finishes.
                Info_Listner = m_Udp.Info_Listner;

                // pocatecni stavy
                btnStartReading.Enabled = false;
                btnStopReading.Enabled = false;

                // cteni informaci o ctece, naplneni obrazovky a settings
                m_Card2 = new SmartCardReader();
                // When Readers is null, the combo stays empty and Start stays disabled.
                String[] allReaders = m_Card2.Readers;
                if (allReaders != null)
                {
                    cmbReader.Items.AddRange(allReaders);
                    // A non-null Jalveren_SmartCardReader setting (the service's reader) takes
                    // precedence, even when empty. Only a null one falls back to the UCATR setting.
                    if (m_Settings.Jalveren_SmartCardReader != null)
                    {
                        if (m_Settings.Jalveren_SmartCardReader.Length > 0)
                        {
                            cmbReader.SelectedItem = m_Settings.Jalveren_SmartCardReader;
                        }
                    }
                    else if (m_Settings.UCATR_SmartCardReader.Length > 0)
                    {
                        cmbReader.SelectedItem = m_Settings.UCATR_SmartCardReader;
                    }
                    // If the saved reader name is not among the listed readers, setting
                    // SelectedItem leaves the index at -1, so the first reader is picked. With an
                    // empty list, index 0 throws, and the catch below closes the form.
                    if (cmbReader.SelectedIndex == -1)
                    {
                        cmbReader.SelectedIndex = 0;
                    }
                    btnStartReading.Enabled = true;
                }
                // Default period: from yesterday's midnight. dtpDate and dtpDateTo get today's
                // midnight minus one second, which is 23:59:59 of yesterday. Both override the
                // values set in InitializeComponent.
                dtpDateFrom.Value = DateTime.Now.Date.AddDays(-1);
                dtpDate.Value = dtpDateTo.Value = DateTime.Now.Date.AddSeconds(-1);
                if (!m_boSilent)
                {
                    // Any UserCID other than this one hides the debug checkbox and turns debug
                    // output off.
                    if (m_DBCP.UserCID != "DVL")
                    {
                        chbDebug.Visible = false;
                        chbDebug.Checked = m_boDebug = false;
                    }
                    else
                    {
                        chbDebug.Checked = m_boDebug = true;
                    }
                    Localize();
                }
                else
                {
                    // Silent runs skip localization and always log in debug form, which adds the
                    // car id to the start line of each vehicle.
                    m_boDebug = true;
                }
            }
            catch (Exception ex)
            {
                // A setup failure is traced to a file, shown only when not silent, and closes the
                // form.
                Common.VTrace.TraceTimeMain("Exceptions_ATR.txt", ex.Message + Environment.NewLine + ex.StackTrace);
                if (!m_boSilent)
                {
                    m_L.ShowException(ex);
                }
                Close();
            }
        }

        private void Localize()
        {
            // Each caption is looked up by a number together with its designer text. The title
            // also gets the version appended.
            Text = m_L.GetString(43677, Text) + " - " + ATRCommon.Version(false);
            gbReader.Text = m_L.GetString(43678, gbReader.Text);
            btnStartReading.Text = m_L.GetString(43679, btnStartReading.Text);
            btnStopReading.Text = m_L.GetString(43680, btnStopReading.Text);

            gbConfig.Text = m_L.GetString(43681, gbConfig.Text);
            chbOverview.Text = m_L.GetString(43682, chbOverview.Text);
            chbActivities.Text = m_L.GetString(43683, chbActivities.Text);
            chbEventsAndFaults.Text = m_L.GetString(43684, chbEventsAndFaults.Text);
            chbDetailedSpeed.Text = m_L.GetString(43685, chbDetailedSpeed.Text);
            chbTechnicalData.Text = m_L.GetString(43686, chbTechnicalData.Text);
            chbCardDriver.Text = m_L.GetString(43687, chbCardDriver.Text);
            chbCardCodriver.Text = m_L.GetString(43688, chbCardCodriver.Text);
            chbDebug.Text = m_L.GetString(43689, chbDebug.Text);

            rbDateFromLast.Text = m_L.GetString(43691, rbDateFromLast.Text);
            rbDateFromDate.Text = m_L.GetString(43692, rbDateFromDate.Text);
            lblDateFromLast.Text = m_L.GetString(43693, lblDateFromLast.Text);
            lblDateTo.Text = m_L.GetString(43694, lblDateTo.Text);

            lblIP.Text = m_L.GetString(43690, lblIP.Text);
        }

        /// <summary>
        /// Invoke target that Stop uses to change buttons when it runs off the UI thread.
        /// </summary>
        protected void EnableButton(Button btn, Boolean enable)
        {
            btn.Enabled = enable;
        }

        private void btnStartReading_Click(Object sender, EventArgs e)
        {
            StartReading();
        }

        private void btnStopReading_Click(Object sender, EventArgs e)
        {
            StopReading();
        }

        /// <summary>
        /// Runs one download per vehicle, in list order, and blocks until each one ends. While it
        /// waits, DoEvents keeps the message pump running, so button clicks and calls invoked from
        /// the UDP side are handled.
        /// </summary>
        private void StartReading()
        {
            // A new all-done event is made for each run. Stop checks it for null because Stop can
            // run before any run has created it, for example from FormClosed.
            mreAllDownloaded = new ManualResetEvent(false);
            Boolean boAllDownloaded;
            foreach (UC_ATR.CCar car in m_Cars)
            {
                boAllDownloaded = false;
                // A new event for each vehicle, so a Set left over from the previous vehicle
                // cannot release this wait at once.
                mreCarDownloaded = new ManualResetEvent(false);
                Start(car);
                while (true)
                {
                    // Both events are polled about every millisecond. An unsuccessful Stop sets
                    // the all-done event, which skips the remaining vehicles; a successful Stop
                    // sets only the per-vehicle event.
                    if (mreAllDownloaded.WaitOne(1, false))
                    {
                        boAllDownloaded = true;
                        break;
                    }
                    if (mreCarDownloaded.WaitOne(1, false))
                    {
                        break;
                    }
                    Application.DoEvents();
                }
                if (boAllDownloaded)
                {
                    break;
                }
            }
            // The chosen reader is saved back to the UCATR setting only when no
            // Jalveren_SmartCardReader setting exists.
            if (m_Settings.Jalveren_SmartCardReader == null)
            {
                // ActualReader is read after the loop, so the reader the last Start activated is
                // the one saved.
                m_Settings.UCATR_SmartCardReader = m_Card2.ActualReader;
                m_Settings.Save();
            }
        }

        private void StopReading()
        {
            // User cancel: Stop with send-stop so the remote side is told, and with Ok false so
            // the remaining vehicles are skipped.
            AddInfo("Načítání ukončeno uživatelem");
            // neposle se ack na gateway, gateway ceka na timeout
            Stop(true, false);
        }

        /// <summary>
        /// Each setup step throws on failure, and the single catch logs the message, records ERROR,
        /// calls Stop unless already stopped, and re-enables Start. On success Start returns right
        /// after launching the worker. The vehicle then ends later, through a stop packet or the
        /// user.
        /// </summary>
        private void Start(UC_ATR.CCar car)
        {
            String reader = "unknown";
            int retryCmd;
            String strSQL = "";
            UDP_OnePacket.Command_Info ci = new UDP_OnePacket.Command_Info();

            String cmdText = string.Empty;
            Byte[] cmdData = null;

            // Reset first, so a failure before the car id is assigned records the service state
            // against -1.
            m_IdCar = -1;

            this.btnStartReading.Enabled = false;
            this.btnStopReading.Enabled = true;
            boStopped = false;

            try
            {
                AddInfo("----------------------------------------------------------------------------------------------------------------------------------------");
                AddInfo("Start");
                AddInfo(m_L.GetString(43723, "Stahování vozidla") + " " + car.Spz + ((m_boDebug) ? "(id_car = " + car.IdCar + ")" : string.Empty) + ((m_boSilent) ? " " + m_L.GetString(43724, "v tichém režimu") : string.Empty));
               

                // detekce ctecek
                try
                {
                    if (m_Card2 != null)
                    {
                        // The card is unpowered before the insert and remove handlers are
                        // attached, so each vehicle starts from an unconnected card.
                        m_Card2.Disconnect(DISCONNECT.SCARD_UNPOWER_CARD);
                    }

                    if (m_Card2 == null)
                    {
                        m_Card2 = new SmartCardReader();
                    }

                    m_Card2.OnSmartCardInserted += new SmartCardReader.InsertedEventHandler(this.OnCardInserted);
                    m_Card2.OnSmartCardRemoved += new SmartCardReader.RemovedEventHandler(this.OnCardRemoved);

                }
                catch (Exception ex)
                {
                    throw new Exception(m_L.GetString(43748, "Nepodařilo se inicializovat ovladač čtečky - " + ex.Message));
                }


                try
                {
                    String[] allReaders = m_Card2.Readers;
                    AddInfo(m_L.GetString(43725, "Dostupné čtečky karet:"));
                    int i = 1;
                    foreach (String str in allReaders)
                    {
                        AddInfo("\t" + i++.ToString() + ". " + str);
                    }
                    // The readers are logged first and an empty list is rejected after that. The
                    // outer catch prefixes the inner message.
                    if (allReaders.Length == 0)
                    {
                        throw new Exception(m_L.GetString(43726, "Nenalezena žádná připojená čtečka"));
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(m_L.GetString(43727, "Selhala detekce čteček - " + ex.Message));
                }

                // inicializace ctecky
                reader = (String)cmbReader.SelectedItem;
                // Activation uses the combo selection. boRunning reports whether it worked, and
                // ActualReader is what is logged and connected afterwards.
                m_Card2.Start(reader);
                if (!m_Card2.boRunning)
                {
                    throw new Exception(String.Format(m_L.GetString(43728, "Čtečku '{0}' se nepodařilo aktivovat"), reader));
                }
                AddInfo(m_L.GetString(43729, "Aktuálně připojená čtečka") + " " + m_Card2.ActualReader);
                // CardState is a set of flags; when the EMPTY bit is set, no card is present, and
                // the check runs before Connect.
                if ((m_Card2.CardState & STATE.EMPTY) > 0)
                {
                    throw new Exception(m_L.GetString(43730, "Ve čtečce není vložena karta"));
                }

                //	Connect
                try
                {
                    m_Card2.Connect(m_Card2.ActualReader);
                    AddInfo(m_L.GetString(43731, "Navázáno spojení s kartou"));
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }

                // Zjisteni ATR
                Byte[] ATR;
                try
                {
                    ATR = m_Card2.GetATR();
                    // The ATR is logged as one hex string without separators: bytes 3B 9F become
                    // "0x3B9F".
                    AddInfo("ATR = 0x" + BitConverter.ToString(ATR).Replace("-", String.Empty));
                }
                catch (Exception)
                {
                    throw new Exception(m_L.GetString(43732, "Chyba komunikace s kartou, nelze získat ATR, konec načítání"));
                }

                // inicializace server UDP
                if (m_Udp.Start())
                {
                    AddInfo(m_L.GetString(43733, "UDP klient inicializován"));
                }
                else
                {
                    throw new Exception(m_L.GetString(43734, "Nepodařilo se inicializovat UDP klienta"));
                }

                // pripraveni dat pro prikaz
                m_IdCar = car.IdCar;
                
                // Silent runs build the request from the car's DownloadConfig. Interactive runs
                // build it from the checkboxes and dates, which throws when the date range is
                // inverted.
                if (m_boSilent)
                {
                    cmdText = ATRCommon.GetTachoCommandText(car.DownloadConfig);
                    cmdData = ATRCommon.GetTachoCommand(car.DownloadConfig);
                }
                else
                {
                    cmdText = GetTachoCommand(car, out cmdData); 
                }
                

                // The request is rejected when there is no car id, no command text, or fewer than
                // 6 command bytes.
                if (m_IdCar == -1 || cmdText.Length == 0 || cmdData.Length < 6)
                {
                    throw new Exception(m_L.GetString(43735, "Neplatné požadavky na stažení dat (vozidlo, typy záznamů, období)"));
                }

                // zalozeni prikazu
                try
                {
                    // The command bytes go into the SQL as a 0x hex literal, and single quotes in
                    // the text are doubled to fit inside the N'...' literal. The expiration is
                    // passed as 1800.
                    strSQL = String.Format("exec etuser.CommCommands_Add @id_car = {0}, @cmd_order = 0, @command_type = N'{1}', @command_data = {2}, @command_text = N'{3}', @command_label = N'{4}', @expiration = {5}, @single = 0, @denied = 0, @phone_number = '{6}', @id_user = {7}, @id_master = 0, @id_msg = {8}",
                        m_IdCar,
                        "TACHOGRAPH",
                        "0x" + BitConverter.ToString(cmdData).Replace("-", ""),
                        cmdText.Replace("'", "''"),
                        "Stažení dat z tachografu",
                        1800, // (60s * 30)
                        String.Empty,
                        m_DBCP.UserID,
                        132
                        );

                    m_IdCmd = SQL.GetScalar(m_DBCP, strSQL, ProcType.OutputTable).ToInt32();
                    // -1 is mapped to 0 on the UDP client. Only ids above 0 go on; anything else
                    // throws, and the catch wraps the message.
                    if (m_IdCmd == -1)
                    {
                        m_Udp.IdCmd = 0;
                    }
                    else
                    {
                        m_Udp.IdCmd = (UInt32)m_IdCmd;
                    }
                    if (m_IdCmd > 0)
                    {
                        AddInfo(String.Format(m_L.GetString(43736, "Příkaz na stažení tachografu vložen do fronty příkazů (id = {0}), čekání na odpověď..."), m_IdCmd));
                    }
                    else
                    {
                        throw new Exception("id_cmd = 0");
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(m_L.GetString(43737, "Nepodařilo se vložit příkaz do fronty příkazů") + ", error = " + ex.Message);
                }

                // AddInfo pumps messages, so a Stop click may already have run. StopException is
                // then handled quietly by the catch, which records RUNNING.
                if (boStopped)
                {
                    throw new StopException();
                }

                // ceka se na linku
                retryCmd = 0;
                ATRCommon.SetServiceState(m_DBCP, m_IdCar, ATRCommon.SERVICE_STATUS.WAIT_LINE, String.Empty);
                // Each round waits 5 s while checking the static StopService event every 2 ms,
                // then asks whether the command is locked. The loop allows 481 rounds, so the wait
                // gives up after about 481 × 5 s ≈ 40 minutes.
                do
                {
                    DateTime now;

                    now = DateTime.Now;
                    while ((DateTime.Now - now).TotalMilliseconds < 5000)
                    {
                        if (MyUdpClient.StopService.WaitOne(2, false))
                        {
                            throw new Exception(m_L.GetString(43738, "Stornován časový limit k nalezení volné linky"));
                        }
                        Application.DoEvents();
                    }

                    retryCmd++;

                    strSQL = String.Format("exec etuser.CommCommands_IsLocked @id_cmd = {0}", m_IdCmd);
                    // A positive result means a line has locked the command, so communication can
                    // begin.
                    int IsLockedIdCmd = SQL.GetScalar(m_DBCP, strSQL, ProcType.OutputTable).ToInt32();
                    if (IsLockedIdCmd > 0)
                    {
                        AddInfo(m_L.GetString(43739, "Nalezena volná linka, zahájena komunikace"));
                        break;
                    }
                    else
                    {
                        AddInfo("\t" + retryCmd.ToString() + ". " + m_L.GetString(43740, "čekání na volnou linku") + " ...");
                    }
                }
                while (retryCmd <= 480);
                    
                if (retryCmd > 480)
                {
                    throw new Exception(m_L.GetString(43741, "Vypršel časový limit k nalezení volné linky"));
                }

                // nacteni dat
                strSQL = String.Format("exec etuser.CommCommands_GetInfo @id_log = {0}", m_IdCmd);
                // Reads the queued command back. When the group name is not empty, CarFullName
                // joins it to the car name with a dot, as "group.car".
                ETDataReader dr = SQL.GetDr(m_DBCP, strSQL, ProcType.OutputTable);
                if (dr.Read())
                {
                    ci.IdCmd = dr.GetInt32("id_log");
                    ci.IdCar = dr.GetInt32("ID_CAR");
                    ci.SPZ = dr.GetString("SPZ");
                    ci.CarName = dr.GetString("nazev");
                    ci.Skupina = dr.GetString("sk_nazev");
                    ci.CommandLabel = dr.GetString("COMMAND_LABEL");
                    ci.PhoneNumber = dr.GetString("PHONE_NUMBER");
                    ci.CommandType = dr.GetString("CID");
                    ci.CommandText = dr.GetString("COMMAND_TEXT");
                    ci.CommandData = dr.GetByteArray(dr.RD.GetOrdinal("COMMAND_DATA"));
                    ci.Attempts = dr.GetByte("ATTEMPTS");
                    ci.userID = dr.GetInt32("ID_USER");
                    ci.msgID = dr.GetInt32("ID_MSG");
                    ci.eventID = dr.GetInt32("ID_EVENT");
                    ci.udalostID = dr.GetInt32("ID_UDALOST");
                    ci.IdProtocol = dr.GetInt32("ID_PROTOCOL");
                    ci.Info = dr.GetString("info");
                    ci.LockLine = dr.GetInt32("lock_line"); // id linky, kterou je komunikace zablokovana
                    ci.CarFullName = ((ci.Skupina.Length > 0) ? ci.Skupina + "." : String.Empty) + ci.CarName;
                    // info holds the host and port separated by '|' or ':'. For example, "gw|5000"
                    // gives host gw and port 5000. The host is resolved through DNS and its first
                    // address is used.
                    String[] info = ci.Info.Split(new char[] { '|', ':' });
                    if (info.Length > 1)
                    {
                        ci.IP = Dns.GetHostAddresses(info[0])[0].ToString();
                        ci.Port = int.Parse(info[1]);
                    }
                    // An unparsable address or a port of 0 or less aborts the vehicle before the
                    // UDP client is activated.
                    if (!CommonMethods.IsValidIp(ci.IP) || ci.Port <= 0)
                    {
                        throw new Exception(m_L.GetString(43742, "Nepodařilo se získat platnou IP adresu pro spojení s komunikačním automatem"));
                    }
                }

                // The UDP client takes the remote address, drops old ACKs and becomes active.
                // boActive also decides in Stop whether a stop is sent and whether the command is
                // deleted.
                m_Udp.m_RemoteIP = ci.IP;
                m_Udp.m_RemotePort = ci.Port;
                m_Udp.ACKList.Clear();
                m_Udp.boActive = true;
                AddInfo(m_L.GetString(43743, "Navázáno spojení s linkou") + " " + ci.LockLine);

                // Polling continues on the worker thread. Start returns, and StartReading keeps
                // waiting on the events.
                bgw.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                // StopException means the user stopped the download, so the state goes back to
                // RUNNING. Any other exception is logged and recorded as ERROR with its message.
                if (ex.GetType() != typeof(StopException))
                {
                    AddInfo(ex.Message);
                    ATRCommon.SetServiceState(m_DBCP, m_IdCar, ATRCommon.SERVICE_STATUS.ERROR, ex.Message);
                }
                else
                {
                    ATRCommon.SetServiceState(m_DBCP, m_IdCar, ATRCommon.SERVICE_STATUS.RUNNING, String.Empty);
                }

                if (!boStopped)
                {
                    // Stop with Ok false sets the all-done event, so StartReading leaves its loop
                    // after a failed vehicle.
                    Stop(true, false);
                }

                AddInfo(m_L.GetString(43744, "Konec načítání"));
                AddInfo("----------------------------------------------------------------------------------------------------------------------------------------");
                this.btnStartReading.Enabled = true;
                this.btnStopReading.Enabled = false;

                return;
            }

            // If a Stop ran while the worker was being started, the vehicle id is cleared.
            if (boStopped)
            {
                m_IdCar = -1;
            }
        }

        /// <summary>
        /// boSendStop asks the remote side to stop before the UDP client shuts down, and Ok chooses
        /// which event is set at the end. Stop can run off the UI thread, as when
        /// ProcessIncomingPacket calls it, so the button changes go through Invoke when required.
        /// </summary>
        private void Stop(Boolean boSendStop, Boolean Ok)
        {
            boStopped = true;
            
            m_boTransferOk = Ok;

            if (btnStopReading.InvokeRequired)
            {
                btnStopReading.Invoke(new EnableButtonDelegate(this.EnableButton), btnStopReading, false);
            }
            else
            {
                btnStopReading.Enabled = false;
            }
            Application.DoEvents();

            // smazani prikazu (nemohlo byt provedeno po timeoutu)
            if (m_Udp.IdCmd > 0 && !m_Udp.boActive)
            {
                // A command that is still queued while the UDP client is inactive is deleted.
                // IdCmd is reset so a later Stop does not delete it again.
                String strSQL = String.Format("exec etuser.CommCommands_Delete @id = {0}", m_Udp.IdCmd);
                SQL.Exec(m_DBCP, strSQL, ProcType.None);
                m_Udp.IdCmd = 0;
            }

            // posleme stop na komunikacni automat (jen pokud je stahovani ukonceno kliknutim na Stornovat cteni, jinak stop posila gateway)
            if (boSendStop && m_Udp.boActive)
            {
                m_Udp.SendStop();
                // Two-second pause between SendStop and stopping the UDP client.
                Thread.Sleep(2000);
            }
            m_Udp.Stop();

            // zapis do listboxu jen pokud probehlo cele cteni, nehlasi se mezistavy, ktere zpravidel pokracuji dalsim cteni nebo timeoutem
            if (!boSendStop)
            {
                MyAddInfo(m_L.GetString(43717, "Konec načítání"));
                MyAddInfo("----------------------------------------------------------------------------------------------------------------------------------------");
            }

            // odpojeni od ctecky
            if (m_Card2 != null)
            {
                try
                {
                    m_Card2.Disconnect(DISCONNECT.SCARD_UNPOWER_CARD);
                    m_Card2.Stop();
                }
                catch (Exception ex)
                {
                    AddInfo(ex.Message);
                }
            }

            if (btnStartReading.InvokeRequired)
            {
                btnStartReading.Invoke(new EnableButtonDelegate(this.EnableButton), btnStartReading, true);
            }
            else
            {
                btnStartReading.Enabled = true;
            }

            // Ok true releases StartReading to the next vehicle. Otherwise the all-done event is
            // set, if a run has created it.
            if (Ok)
            {
                mreCarDownloaded.Set();
            }
            else
            {
                if (mreAllDownloaded != null)
                {
                    mreAllDownloaded.Set();
                }
            }
        }

        /// <summary>
        /// Routes a message to AddInfo on the UI thread. Invoke waits until AddInfo has run there.
        /// </summary>
        private void MyAddInfo(String Message)
        {
            if (txtInfo.InvokeRequired)
            {
                Invoke(new MyDelegateAddInfo(AddInfo), Message);
                return;
            }

            AddInfo(Message);
        }

        /// <summary>
        /// A packet can carry several type flags, and each is handled in turn: APDU, ATR, Info,
        /// Error, Reset, StopOK, StopError. Exceptions are logged rather than rethrown, so one bad
        /// packet does not break the receive path.
        /// </summary>
        private void ProcessIncomingPacket(ATRPacket packet, EventArgs e)
        {
            Object obj = new Object();

            try
            {
                // kdyz je cislo ACK mensi nez posledni pouzite cislo ACK, znamena to, ze se jedna o duplicitu (zpozdene zavrstveni), kterou je treba zahodit
                if (packet.Ack > 0 && packet.Ack < m_Udp.LastSendingAck)
                {
                    // For example, with LastSendingAck 7, a packet with Ack 5 is dropped, while
                    // Ack 0 always passes.
                    m_Udp.Trace_Listner.WriteLine("Duplicita, zahozen paket " + packet.PacketString);
                    return;
                }

                if (packet.TypeAPDU)
                {
                    ATRCommon.SetServiceState(m_DBCP, m_IdCar, ATRCommon.SERVICE_STATUS.AUTHORIZE, String.Empty);

                    // The APDU bytes go to the card unchanged, and the card's reply is sent back
                    // over UDP.
                    Byte[] Result = m_Card2.SendCommand(packet.Messages_Byte);
                    m_Udp.SendAPDU(Result);
                }

                if (packet.TypeATR)
                {
                    Byte[] ATR = m_Card2.GetATR();
                    m_Udp.SendATR(ATR);
                }

                if (packet.TypeInfo) // prijat Information
                {
                    MyAddInfo("Info ->" + m_L.GetString(packet.Messages_String));

                    // A length above 4 guarantees the 5-character prefix that Substring reads.
                    // Either of the two prefixes sets the DOWNLOAD state.
                    if (packet.Messages_String.Length > 4) // muze prijit prazdny retezec
                    {
                        if (packet.Messages_String.Substring(0, 5) == "43703" || packet.Messages_String.Substring(0, 5) == "43755") // stahovani dat
                        {
                            ATRCommon.SetServiceState(m_DBCP, m_IdCar, ATRCommon.SERVICE_STATUS.DOWNLOAD, String.Empty);
                        }
                    }
                }

                if (packet.TypeError) // prijat Error
                {
                    MyAddInfo("KA error ->" + packet.Messages_String);
                    ATRCommon.SetServiceState(m_DBCP, m_IdCar, ATRCommon.SERVICE_STATUS.ERROR, packet.Messages_String);
                }

                if (packet.TypeReset) // prijat ResetRequest
                {
                    String strReadername = m_Card2.ActualReader;
                    // The reset is a disconnect with SCARD_RESET_CARD, followed by a reconnect to
                    // the reader name taken just before.
                    lock (obj)
                    {
                        m_Card2.Disconnect(DISCONNECT.SCARD_RESET_CARD);
                        m_Card2.Connect(strReadername);
                    }
                    MyAddInfo(m_L.GetString(43718, "Žádost o reset karty"));
                }

                if (packet.TypeStopOk) // prijat StopOK
                {
                    MyAddInfo(m_L.GetString(43719, "Data z tachografu stažena"));
                    // StopOK calls Stop with Ok true, so the next vehicle follows. StopError below
                    // uses Ok false, which ends the run. Neither sends a stop, and both log the
                    // end lines.
                    Stop(false, true);
                    ATRCommon.SetServiceState(m_DBCP, m_IdCar, ATRCommon.SERVICE_STATUS.RUNNING, String.Empty);
                }

                if (packet.TypeStopError) // prijat StopError
                {
                    MyAddInfo(m_L.GetString(43720, "Nastala chyba při stažení dat"));
                    Stop(false, false);
                    ATRCommon.SetServiceState(m_DBCP, m_IdCar, ATRCommon.SERVICE_STATUS.RUNNING, String.Empty);
                }
            }
            catch (Exception ex)
            {
                MyAddInfo("Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Records WAIT_COMM with car id -1. Then, while no ACKs are pending, it sends a question
        /// and waits up to 5 s on StopService, whose signal ends the loop. Exceptions go to the
        /// info listener and to the trace file.
        /// </summary>
        private void bgw_DoWork(Object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                ATRCommon.SetServiceState(m_DBCP, -1, ATRCommon.SERVICE_STATUS.WAIT_COMM, String.Empty);

                while (true)
                {
                    if (m_Udp.ACKList.Count == 0)
                    {
                        m_Udp.SendQuestion();

                        if (MyUdpClient.StopService.WaitOne(5000, false))
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (Info_Listner != null)
                {
                    Info_Listner.WriteLineError(ex.Message + Environment.NewLine + ex.StackTrace);
                }
                VTrace.TraceTimeMain("Exceptions_ATR.txt", ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Writes every message, timestamped, to the listener, then prepends it to m_Info. A repeat
        /// of the previous message adds a dot to the first line instead: "10:00:01 waiting" becomes
        /// "10:00:01 waiting.". Remove keeps the first 32000 characters, so the oldest text is
        /// dropped.
        /// </summary>
        public void AddInfo(String message)
        {
            // In a silent download (no window handle) the UDP client's send and receive threads call it at once
            lock (m_InfoLock)
            {
                if (Info_Listner != null)
                {
                    Info_Listner.WriteLine(String.Format("{0:HH:mm:ss} {1}", DateTime.Now, message));
                }

                if (message == m_OldMessage)
                {
                    int i = m_Info.IndexOf(Environment.NewLine);
                    if (i == -1)
                    {
                        m_Info += ".";
                    }
                    else
                    {
                        m_Info = m_Info.Substring(0, i) + "." + m_Info.Substring(i);
                    }
                }
                else
                {
                    m_Info = String.Format("{0:HH:mm:ss} {1}", DateTime.Now, message) + Environment.NewLine + m_Info;
                }
                m_OldMessage = message;
                if (m_Info.Length > InfoMaxLength)
                {
                    m_Info = m_Info.Remove(InfoMaxLength);
                }
                txtInfo.Text = m_Info;
                Application.DoEvents();
            }
        }

        private void OnCardRemoved(String reader)
        {
            // Goes through MyAddInfo, which marshals to the UI thread when the reader raises the
            // event from another thread.
            MyAddInfo(m_L.GetString(43721, "Pozor - karta byla vyjmuta"));
        }

        private void OnCardInserted(String reader)
        {
            MyAddInfo(m_L.GetString(43722, "Karta vložena do čtečky"));
        }

        /// <summary>
        /// Any selected reader enables Start. An exception shows in the status panel and disables
        /// Start.
        /// </summary>
        private void cmbReader_SelectedIndexChanged(Object sender, EventArgs e)
        {
            try
            {
                int index = cmbReader.SelectedIndex;
                if (index != -1)
                {
                    String selection = (String)cmbReader.SelectedItem;
                    btnStartReading.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                statusBarPanel_Info.Text = statusBarPanel_Info.ToolTipText = ex.Message;
                btnStartReading.Enabled = false;
            }
        }

        /// <summary>
        /// Checking activities, technical data, events or detailed speed forces Overview on and
        /// locks it. The driver card boxes do not.
        /// </summary>
        private void chb_CheckedChanged(Object sender, EventArgs e)
        {
            if (chbActivities.Checked || chbTechnicalData.Checked || chbEventsAndFaults.Checked || chbDetailedSpeed.Checked)
            {
                if (!chbOverview.Checked)
                {
                    chbOverview.Checked = true;
                }
                chbOverview.Enabled = false;
            }
            else
            {
                chbOverview.Enabled = true;
            }
        }

        /// <summary>
        /// Both radios share this handler; the sender picks which date pickers follow its Checked
        /// state.
        /// </summary>
        private void RB_CheckedChanged(Object sender, EventArgs e)
        {
            if (sender == rbDateFromLast)
            {
                dtpDate.Enabled = rbDateFromLast.Checked;
            }
            if (sender == rbDateFromDate)
            {
                dtpDateTo.Enabled = dtpDateFrom.Enabled = rbDateFromDate.Checked;
            }
        }

        /// <summary>
        /// The timer runs at the default 100 ms interval. The card state is shown only in debug
        /// mode.
        /// </summary>
        private void timer_Tick(Object sender, EventArgs e)
        {
            if (m_Card2 != null && m_boDebug)
            {
                statusBarPanel_Reader.Text = m_Card2.CardStateInfo;
            }
            else
            {
                statusBarPanel_Reader.Text = String.Empty;
            }
        }

        private void TachoReading_FormClosed(Object sender, FormClosedEventArgs e)
        {
            // neposle se ack na gateway, gateway ceka na timeout a poslani chyby
            Stop(true, false);
        }

        /// <summary>
        /// Turns the checkbox choices into a flag set, plus a date range that is used only for
        /// activities. from and to stay MinValue when activities are not checked. The bytes and the
        /// text are built from the same values.
        /// </summary>
        private String GetTachoCommand(UC_ATR.CCar car, out Byte[] data)
        {
            TachoDataTypes types = TachoDataTypes.T0_None;
            DateTime from = DateTime.MinValue, to = DateTime.MinValue;

            if (chbOverview.Checked)
            {
                types |= TachoDataTypes.T1_Overview;
            }
            if (chbActivities.Checked)
            {
                if (rbDateFromLast.Checked)
                {
                    // real poradi
                    from = (car.DateTo == DateTime.MinValue) ? dtpDate.Value.Date.AddDays(-10) : car.DateTo.Date.AddDays(1);
                    to = dtpDate.Value.Date.AddDays(1).AddSeconds(-1);
                    types |= TachoDataTypes.T2_Activities;
                }
                else if (rbDateFromDate.Checked)
                {
                    // Full values, time included, are compared before they are truncated to whole
                    // days.
                    if (dtpDateFrom.Value > dtpDateTo.Value)
                    {
                        throw new Exception("Invalid dates");
                    }
                    from = dtpDateFrom.Value.Date;
                    to = dtpDateTo.Value.Date.AddDays(1).AddSeconds(-1);
                    types |= TachoDataTypes.T2_Activities;
                }
            }
            if (chbEventsAndFaults.Checked)
            {
                types |= TachoDataTypes.T3_EventsAndFaults;
            }
            if (chbDetailedSpeed.Checked)
            {
                types |= TachoDataTypes.T4_DetailedSpeed;
            }
            if (chbTechnicalData.Checked)
            {
                types |= TachoDataTypes.T5_TechnicalData;
            }
            if (chbCardDriver.Checked)
            {
                types |= TachoDataTypes.T61_CardDriver;
            }
            if (chbCardCodriver.Checked)
            {
                types |= TachoDataTypes.T62_CardCodriver;
            }
            data = ATRCommon.GetTachoCommand(types, from, to, null);
            return ATRCommon.GetTachoCommandText(types, from, to, null);
        }

        private void chbDebug_CheckedChanged(Object sender, EventArgs e)
        {
            m_boDebug = chbDebug.Checked;
        }

        /// <summary>
        /// Static entry point. Silent runs call StartReading on the caller's thread without showing
        /// the form; otherwise the form is shown modally. Any exception is traced and gives false.
        /// </summary>
        public static Boolean RemoteTachoDownload(UC_ATR.CCar[] cars, Boolean silent, ETSettings settings, CommonObjects.DB_CP dbcp, Localizer loc)
        {
            TachoReading TR = null;
            try
            {
                if (Working)
                {
                    throw new Exception("34775 - prave probiha nacitani, nelze spustit znovu");
                }
                Working = true;
                TR = new TachoReading(cars, silent, settings, dbcp, loc);
                if (silent)
                {
                    TR.StartReading();
                }
                else
                {
                    TR.ShowDialog();
                }

                return TR.m_boTransferOk;
            }
            catch (Exception ex)
            {
                VTrace.TraceTimeMain("Exceptions_ATR.txt", ex.Message + Environment.NewLine + ex.StackTrace);
                return false;
            }
            finally
            {
                // v nasledujicim kanalu muze byt dalsi vozidlo
                if (silent)
                {
                    // A 10-second pause in silent mode before Working is cleared.
                    Thread.Sleep(10000);
                }

                Working = false;
                if (TR != null && TR.m_Udp != null)
                {
                    // The UDP client's three listeners are closed here, after Working is cleared.
                    TR.m_Udp.Info_Listner.Close();
                    TR.m_Udp.Trace_Listner.Close();
                    TR.m_Udp.Packet_Listner.Close();
                }
            }
        }

        protected override void Dispose(Boolean disposing)
        {
            // Frees only the designer container, which holds the timer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Every data checkbox goes to chb_CheckedChanged, both radios go to
        /// RB_CheckedChanged, the timer starts enabled, and FormClosed goes to the handler that
        /// calls Stop.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.gbConfig = new GroupBox();
            this.lblDateFromLast = new Label();
            this.dtpDate = new DateTimePicker();
            this.lblDateTo = new Label();
            this.lblPort = new Label();
            this.chbTechnicalData = new CheckBox();
            this.lblIP = new Label();
            this.chbDetailedSpeed = new CheckBox();
            this.cmbIP = new ComboBox();
            this.chbEventsAndFaults = new CheckBox();
            this.chbOverview = new CheckBox();
            this.dtpDateTo = new DateTimePicker();
            this.chbCardCodriver = new CheckBox();
            this.chbCardDriver = new CheckBox();
            this.chbActivities = new CheckBox();
            this.dtpDateFrom = new DateTimePicker();
            this.rbDateFromDate = new RadioButton();
            this.rbDateFromLast = new RadioButton();
            this.chbDebug = new CheckBox();
            this.txtInfo = new TextBox();
            this.statusBar = new StatusBar();
            this.statusBarPanel_Sw = new StatusBarPanel();
            this.statusBarPanel_Reader = new StatusBarPanel();
            this.statusBarPanel_Info = new StatusBarPanel();
            this.gbReader = new GroupBox();
            this.cmbReader = new ComboBox();
            this.btnStopReading = new Button();
            this.btnStartReading = new Button();
            this.bgw = new BackgroundWorker();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.gbConfig.SuspendLayout();
            ((ISupportInitialize)(this.statusBarPanel_Sw)).BeginInit();
            ((ISupportInitialize)(this.statusBarPanel_Reader)).BeginInit();
            ((ISupportInitialize)(this.statusBarPanel_Info)).BeginInit();
            this.gbReader.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbConfig
            // 
            this.gbConfig.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.gbConfig.Controls.Add(this.lblDateFromLast);
            this.gbConfig.Controls.Add(this.dtpDate);
            this.gbConfig.Controls.Add(this.lblDateTo);
            this.gbConfig.Controls.Add(this.lblPort);
            this.gbConfig.Controls.Add(this.chbTechnicalData);
            this.gbConfig.Controls.Add(this.lblIP);
            this.gbConfig.Controls.Add(this.chbDetailedSpeed);
            this.gbConfig.Controls.Add(this.cmbIP);
            this.gbConfig.Controls.Add(this.chbEventsAndFaults);
            this.gbConfig.Controls.Add(this.chbOverview);
            this.gbConfig.Controls.Add(this.dtpDateTo);
            this.gbConfig.Controls.Add(this.chbCardCodriver);
            this.gbConfig.Controls.Add(this.chbCardDriver);
            this.gbConfig.Controls.Add(this.chbActivities);
            this.gbConfig.Controls.Add(this.dtpDateFrom);
            this.gbConfig.Controls.Add(this.rbDateFromDate);
            this.gbConfig.Controls.Add(this.rbDateFromLast);
            this.gbConfig.Location = new Point(12, 69);
            this.gbConfig.Name = "gbConfig";
            this.gbConfig.Size = new Size(578, 217);
            this.gbConfig.TabIndex = 1;
            this.gbConfig.TabStop = false;
            this.gbConfig.Text = "nastaveni stahovani";
            // 
            // lblDateFromLast
            // 
            this.lblDateFromLast.AutoSize = true;
            this.lblDateFromLast.Location = new Point(181, 67);
            this.lblDateFromLast.Name = "lblDateFromLast";
            this.lblDateFromLast.Size = new Size(19, 13);
            this.lblDateFromLast.TabIndex = 3;
            this.lblDateFromLast.Text = "do";
            // 
            // dtpDate
            // 
            this.dtpDate.CustomFormat = "dd.MM.yyyy";
            this.dtpDate.Format = DateTimePickerFormat.Custom;
            this.dtpDate.Location = new Point(218, 65);
            this.dtpDate.MaxDate = new DateTime(2106, 2, 7, 0, 0, 0, 0);
            this.dtpDate.MinDate = new DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.Size = new Size(96, 20);
            this.dtpDate.TabIndex = 4;
            this.dtpDate.Value = new DateTime(2106, 1, 1, 0, 0, 0, 0);
            // 
            // lblDateTo
            // 
            this.lblDateTo.AutoSize = true;
            this.lblDateTo.Location = new Point(181, 90);
            this.lblDateTo.Name = "lblDateTo";
            this.lblDateTo.Size = new Size(19, 13);
            this.lblDateTo.TabIndex = 7;
            this.lblDateTo.Text = "do";
            // 
            // lblPort
            // 
            this.lblPort.Location = new Point(504, 22);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new Size(60, 23);
            this.lblPort.TabIndex = 16;
            this.lblPort.Text = "port";
            this.lblPort.Visible = false;
            // 
            // chbTechnicalData
            // 
            this.chbTechnicalData.AutoSize = true;
            this.chbTechnicalData.Location = new Point(6, 153);
            this.chbTechnicalData.Name = "chbTechnicalData";
            this.chbTechnicalData.Size = new Size(97, 17);
            this.chbTechnicalData.TabIndex = 11;
            this.chbTechnicalData.Text = "technicka data";
            this.chbTechnicalData.UseVisualStyleBackColor = true;
            this.chbTechnicalData.CheckedChanged += new EventHandler(this.chb_CheckedChanged);
            // 
            // lblIP
            // 
            this.lblIP.Location = new Point(355, 22);
            this.lblIP.Name = "lblIP";
            this.lblIP.Size = new Size(24, 23);
            this.lblIP.TabIndex = 14;
            this.lblIP.Text = "IP";
            this.lblIP.Visible = false;
            // 
            // chbDetailedSpeed
            // 
            this.chbDetailedSpeed.AutoSize = true;
            this.chbDetailedSpeed.Location = new Point(6, 132);
            this.chbDetailedSpeed.Name = "chbDetailedSpeed";
            this.chbDetailedSpeed.Size = new Size(131, 17);
            this.chbDetailedSpeed.TabIndex = 10;
            this.chbDetailedSpeed.Text = "podrobnosti o rychlosti";
            this.chbDetailedSpeed.UseVisualStyleBackColor = true;
            this.chbDetailedSpeed.CheckedChanged += new EventHandler(this.chb_CheckedChanged);
            // 
            // cmbIP
            // 
            this.cmbIP.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbIP.FormattingEnabled = true;
            this.cmbIP.Location = new Point(380, 19);
            this.cmbIP.Name = "cmbIP";
            this.cmbIP.Size = new Size(118, 21);
            this.cmbIP.TabIndex = 15;
            this.cmbIP.Visible = false;
            // 
            // chbEventsAndFaults
            // 
            this.chbEventsAndFaults.AutoSize = true;
            this.chbEventsAndFaults.Location = new Point(6, 111);
            this.chbEventsAndFaults.Name = "chbEventsAndFaults";
            this.chbEventsAndFaults.Size = new Size(102, 17);
            this.chbEventsAndFaults.TabIndex = 9;
            this.chbEventsAndFaults.Text = "udalosti a chyby";
            this.chbEventsAndFaults.UseVisualStyleBackColor = true;
            this.chbEventsAndFaults.CheckedChanged += new EventHandler(this.chb_CheckedChanged);
            // 
            // chbOverview
            // 
            this.chbOverview.AutoSize = true;
            this.chbOverview.Location = new Point(6, 21);
            this.chbOverview.Name = "chbOverview";
            this.chbOverview.Size = new Size(61, 17);
            this.chbOverview.TabIndex = 0;
            this.chbOverview.Text = "prehled";
            this.chbOverview.UseVisualStyleBackColor = true;
            this.chbOverview.CheckedChanged += new EventHandler(this.chb_CheckedChanged);
            // 
            // dtpDateTo
            // 
            this.dtpDateTo.CustomFormat = "dd.MM.yyyy";
            this.dtpDateTo.Format = DateTimePickerFormat.Custom;
            this.dtpDateTo.Location = new Point(218, 88);
            this.dtpDateTo.MaxDate = new DateTime(2106, 2, 7, 0, 0, 0, 0);
            this.dtpDateTo.MinDate = new DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dtpDateTo.Name = "dtpDateTo";
            this.dtpDateTo.Size = new Size(96, 20);
            this.dtpDateTo.TabIndex = 8;
            this.dtpDateTo.Value = new DateTime(2106, 1, 1, 0, 0, 0, 0);
            // 
            // chbCardCodriver
            // 
            this.chbCardCodriver.AutoSize = true;
            this.chbCardCodriver.Location = new Point(6, 195);
            this.chbCardCodriver.Name = "chbCardCodriver";
            this.chbCardCodriver.Size = new Size(140, 17);
            this.chbCardCodriver.TabIndex = 13;
            this.chbCardCodriver.Text = "data z karty spolujezdce";
            this.chbCardCodriver.UseVisualStyleBackColor = true;
            this.chbCardCodriver.CheckedChanged += new EventHandler(this.chb_CheckedChanged);
            // 
            // chbCardDriver
            // 
            this.chbCardDriver.AutoSize = true;
            this.chbCardDriver.Location = new Point(6, 174);
            this.chbCardDriver.Name = "chbCardDriver";
            this.chbCardDriver.Size = new Size(109, 17);
            this.chbCardDriver.TabIndex = 12;
            this.chbCardDriver.Text = "data z karty ridice";
            this.chbCardDriver.UseVisualStyleBackColor = true;
            this.chbCardDriver.CheckedChanged += new EventHandler(this.chb_CheckedChanged);
            // 
            // chbActivities
            // 
            this.chbActivities.AutoSize = true;
            this.chbActivities.Location = new Point(6, 42);
            this.chbActivities.Name = "chbActivities";
            this.chbActivities.Size = new Size(130, 17);
            this.chbActivities.TabIndex = 1;
            this.chbActivities.Text = "cinnnosti z tachogarfu";
            this.chbActivities.UseVisualStyleBackColor = true;
            this.chbActivities.CheckedChanged += new EventHandler(this.chb_CheckedChanged);
            // 
            // dtpDateFrom
            // 
            this.dtpDateFrom.CustomFormat = "dd.MM.yyyy";
            this.dtpDateFrom.Format = DateTimePickerFormat.Custom;
            this.dtpDateFrom.Location = new Point(74, 85);
            this.dtpDateFrom.MinDate = new DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dtpDateFrom.Name = "dtpDateFrom";
            this.dtpDateFrom.Size = new Size(100, 20);
            this.dtpDateFrom.TabIndex = 6;
            // 
            // rbDateFromDate
            // 
            this.rbDateFromDate.AutoSize = true;
            this.rbDateFromDate.Location = new Point(31, 88);
            this.rbDateFromDate.Name = "rbDateFromDate";
            this.rbDateFromDate.Size = new Size(37, 17);
            this.rbDateFromDate.TabIndex = 5;
            this.rbDateFromDate.Text = "od";
            this.rbDateFromDate.UseVisualStyleBackColor = true;
            this.rbDateFromDate.CheckedChanged += new EventHandler(this.RB_CheckedChanged);
            // 
            // rbDateFromLast
            // 
            this.rbDateFromLast.AutoSize = true;
            this.rbDateFromLast.Checked = true;
            this.rbDateFromLast.Location = new Point(31, 65);
            this.rbDateFromLast.Name = "rbDateFromLast";
            this.rbDateFromLast.Size = new Size(136, 17);
            this.rbDateFromLast.TabIndex = 2;
            this.rbDateFromLast.TabStop = true;
            this.rbDateFromLast.Text = "od posledniho zaznamu";
            this.rbDateFromLast.UseVisualStyleBackColor = true;
            this.rbDateFromLast.CheckedChanged += new EventHandler(this.RB_CheckedChanged);
            // 
            // chbDebug
            // 
            this.chbDebug.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.chbDebug.AutoSize = true;
            this.chbDebug.Location = new Point(499, 262);
            this.chbDebug.Name = "chbDebug";
            this.chbDebug.Size = new Size(77, 17);
            this.chbDebug.TabIndex = 2;
            this.chbDebug.Text = "ladici rezim";
            this.chbDebug.UseVisualStyleBackColor = true;
            this.chbDebug.CheckedChanged += new EventHandler(this.chbDebug_CheckedChanged);
            // 
            // txtInfo
            // 
            this.txtInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtInfo.Location = new Point(12, 295);
            this.txtInfo.Multiline = true;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.ReadOnly = true;
            this.txtInfo.ScrollBars = ScrollBars.Both;
            this.txtInfo.Size = new Size(578, 325);
            this.txtInfo.TabIndex = 3;
            this.txtInfo.WordWrap = false;
            // 
            // statusBar
            // 
            this.statusBar.Location = new Point(0, 631);
            this.statusBar.Name = "statusBar";
            this.statusBar.Panels.AddRange(new StatusBarPanel[] { this.statusBarPanel_Sw, this.statusBarPanel_Reader, this.statusBarPanel_Info });
            this.statusBar.ShowPanels = true;
            this.statusBar.Size = new Size(598, 24);
            this.statusBar.TabIndex = 4;
            // 
            // statusBarPanel_Sw
            // 
            this.statusBarPanel_Sw.Name = "statusBarPanel_Sw";
            this.statusBarPanel_Sw.Width = 60;
            // 
            // statusBarPanel_Reader
            // 
            this.statusBarPanel_Reader.Name = "statusBarPanel_Reader";
            this.statusBarPanel_Reader.Width = 220;
            // 
            // statusBarPanel_Info
            // 
            this.statusBarPanel_Info.Name = "statusBarPanel_Info";
            this.statusBarPanel_Info.Width = 300;
            // 
            // gbReader
            // 
            this.gbReader.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.gbReader.Controls.Add(this.cmbReader);
            this.gbReader.Controls.Add(this.btnStopReading);
            this.gbReader.Controls.Add(this.btnStartReading);
            this.gbReader.Location = new Point(12, 12);
            this.gbReader.Name = "gbReader";
            this.gbReader.Size = new Size(578, 49);
            this.gbReader.TabIndex = 0;
            this.gbReader.TabStop = false;
            this.gbReader.Text = "ctecka";
            // 
            // cmbReader
            // 
            this.cmbReader.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cmbReader.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbReader.FormattingEnabled = true;
            this.cmbReader.Location = new Point(6, 17);
            this.cmbReader.Name = "cmbReader";
            this.cmbReader.Size = new Size(355, 21);
            this.cmbReader.TabIndex = 0;
            this.cmbReader.SelectedIndexChanged += new EventHandler(this.cmbReader_SelectedIndexChanged);
            // 
            // btnStopReading
            // 
            this.btnStopReading.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnStopReading.Location = new Point(475, 17);
            this.btnStopReading.Name = "btnStopReading";
            this.btnStopReading.Size = new Size(89, 23);
            this.btnStopReading.TabIndex = 2;
            this.btnStopReading.Text = "stornovat cteni";
            this.btnStopReading.Click += new EventHandler(this.btnStopReading_Click);
            // 
            // btnStartReading
            // 
            this.btnStartReading.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnStartReading.Location = new Point(380, 17);
            this.btnStartReading.Name = "btnStartReading";
            this.btnStartReading.Size = new Size(89, 23);
            this.btnStartReading.TabIndex = 1;
            this.btnStartReading.Text = "zahajit cteni";
            this.btnStartReading.Click += new EventHandler(this.btnStartReading_Click);
            // 
            // bgw
            // 
            this.bgw.DoWork += new DoWorkEventHandler(this.bgw_DoWork);
            // 
            // timer
            // 
            this.timer.Enabled = true;
            this.timer.Tick += new EventHandler(this.timer_Tick);
            // 
            // TachoReading
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(598, 655);
            this.Controls.Add(this.chbDebug);
            this.Controls.Add(this.txtInfo);
            this.Controls.Add(this.gbReader);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.gbConfig);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TachoReading";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "rucni stazeni dat";
            this.FormClosed += new FormClosedEventHandler(this.TachoReading_FormClosed);
            this.gbConfig.ResumeLayout(false);
            this.gbConfig.PerformLayout();
            ((ISupportInitialize)(this.statusBarPanel_Sw)).EndInit();
            ((ISupportInitialize)(this.statusBarPanel_Reader)).EndInit();
            ((ISupportInitialize)(this.statusBarPanel_Info)).EndInit();
            this.gbReader.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
