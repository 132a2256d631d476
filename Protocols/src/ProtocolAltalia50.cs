/*
 * Decodes binary packets from Altalia 50 tracker units, stores their status and position data
 * through stored procedures, builds reply frames, and supplies the operator popup menu for a unit.
 * HandleIncomingSMSBinary parses the ChinaLite frame, switches on its protocol type and passes the
 * frame content to one record class (Login, Cancellation, Heartbeat, GpsData, GpsDataSleep or
 * AlarmChange). That record's Decode walks the bytes with one shared position counter, passed by
 * ref through nested parsers such as STAT_DATA, GPS_DATA and GPS_ITEM. The data records turn their
 * decoded fields into one exec string in GetSp, which Save runs and Save2Log writes to the trace
 * log. For Login, Heartbeat and AlarmChange the handler then builds a reply record whose
 * EncodeResponse stores the encoded frame in the Command_Info's baResponsePacket. The menu half
 * maps ToolStrip clicks, through the HandlePopupMenuData kept in each item's Tag, to dialogs,
 * database calls and queued commands.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using Common;
using Common.Forms;
using static Common.CommonObjects;
using System.Data;

namespace Protocols
{
    /// <summary>
    /// Decodes Altalia 50 tracker packets carried in ChinaLite framing, answers login, heartbeat and
    /// alarm packets, and adds the operator popup menu for the unit.
    /// </summary>
    class ProtocolAltalia50 : ProtocolAltalia
    {
        /// <summary>
        /// Identity of this protocol variant: the name string, protocol number 50 and major version
        /// 5, set by field initializers.
        /// </summary>
        public readonly string m_Protocol = "Altalia_50";
        public readonly int m_ProtocolNumber = 50;
        public readonly byte m_ProtocolMajor = 5;
        public readonly byte m_ProtocolMinor;
        public readonly int m_MJConfigDataLength;

        /// <summary>
        /// Forwards DBCP, L and Log unchanged to the ProtocolAltalia constructor; the m_DBCP, m_L
        /// and m_Log used below are read from there, and this class does no further setup.
        /// </summary>
        public ProtocolAltalia50(DB_CP DBCP, Localizer L, EtTraceListener Log): base(DBCP, L, Log) { }

        //==================================================
        //                         ZPRÁVY
        //==================================================
        public override bool HandleIncomingSMSBinary(UDP_OnePacket.Command_Info CI, DateTime Time, string Phone, byte[] Data, int Length, BBParams Params)
        {
            // pos is the read offset into packet.Content_Byte, not into the raw TCP bytes; it
            // starts at 0 because only the frame content is handed to the record decoders, and
            // each Decode moves it forward by the bytes it consumed.
            int pos = 0;

            Login Login;
            LoginResponse LoginResponse;

            Cancellation Cancellation;

            Heartbeat Heartbeat;
            HeartbeatResponse HeartbeatResponse;

            GpsData GpsData;
            GpsDataSleep GpsDataSleep;

            AlarmChange AlarmChange;
            AlarmChangeResponse AlarmChangeResponse;


            // Built for the unit's CI.IdMj before any decoding and saved after the switch, so it
            // is written for every frame that gets through the switch, including frames of unknown
            // type; a failure before that point skips it.
            BBGPRSParams GPRSParams = new BBGPRSParams(m_DBCP, m_L, CI.IdMj);

            // One ChinaLitePacket per call; assigning its Packet property below splits the
            // received bytes into protocol type, serial number and content.
            ChinaLitePacket packet = new ChinaLitePacket();

            try
            {
                // Frame parsing has its own try so that a malformed frame is reported with a
                // message naming the ChinaLite structure; the rethrown exception still lands in
                // the outer catch and makes the method return false.
                try
                {
                    packet.Packet = CI.baPacket.Bytes;
                }
                catch (Exception exp)
                {
                    throw new Exception("Chyba ve struktuře přijatého TCP ChinaLite paketu: " + exp.Message);
                }
                // The cast does not check the value: a type number outside Protocol50Type still
                // gets through here and ends in the default branch.
                Protocol50Type protocol_type = (Protocol50Type)packet.ProtocolType;
                switch (protocol_type)
                {
                // A login is decoded and logged together with the text of its stored-procedure
                // call, but that call is not run here; Save is not called for this record type.
                case Protocol50Type.Login:
                    Login = new Login(m_DBCP, m_Log, CI);
                    // A false return means the record's own Decode caught an exception and already
                    // logged it; throwing here sends control to the outer catch, skipping the
                    // reply, GPRSParams and CarSetCommunication.
                    if (!Login.Decode(packet.Content_Byte, ref pos))
                    {
                        throw new Exception("Záznam typu Login (0x" + Login.ProtocolType.ToString("X") + ") se nepodařilo úspešně dekódovat");
                    }
                    // Save2Log(true) builds the GetSp text, which throws when the login carried no
                    // GPS items; Save2Log catches that and returns false, and since the result is
                    // ignored the reply below is still built.
                    Login.Save2Log(true);
                    // The reply can only be returned over a live connection; without a TcpClient
                    // only an error line is logged, the frame still counts as handled and the
                    // method goes on to return true.
                    if (CI.TcpClient != null)
                    {
                        LoginResponse = new LoginResponse(m_DBCP, m_Log, CI);
                        // EncodeResponse stores the encoded frame in CI.baResponsePacket, or sets
                        // it to null on failure; a false result aborts the whole call through the
                        // outer catch.
                        if (!LoginResponse.EncodeResponse())
                        {
                            throw new Exception("Záznam typu LoginResponse (0x" + LoginResponse.ProtocolType.ToString("X") + ") se nepodařilo úspešně dekódovat");
                        }
                        // Logs the outgoing frame in hex with its send time; true only adds a
                        // fixed note line, because the reply has no database side.
                        LoginResponse.Save2LogResponse(true);
                    }
                    else
                    {
                        m_Log.WriteLineError("LoginResponse neodeslán - TCP spojení již neexistuje");
                    }
                    break;
                // A cancellation carries the same status and GPS blocks as a login; it is decoded
                // and logged with its exec text, and no reply frame is built for it.
                case Protocol50Type.Cancellation:
                    Cancellation = new Cancellation(m_DBCP, m_Log, CI);
                    if (!Cancellation.Decode(packet.Content_Byte, ref pos))
                    {
                        throw new Exception("Záznam typu Cancellation (0x" + Cancellation.ProtocolType.ToString("X") + ") se nepodařilo úspešně dekódovat");
                    }
                    Cancellation.Save2Log(true);
                    break;
                case Protocol50Type.Heartbeat:
                    // Heartbeat takes no Command_Info; its Decode reads no bytes and leaves pos at
                    // 0, so the call only ever succeeds.
                    Heartbeat = new Heartbeat(m_DBCP, m_Log);
                    if (!Heartbeat.Decode(packet.Content_Byte, ref pos))
                    {
                        throw new Exception("Záznam typu HeartbeatPacket (0x" + Heartbeat.ProtocolType.ToString("X") + ") se nepodařilo úspešně dekódovat");
                    }
                    Heartbeat.Save2Log(true);
                    if (CI.TcpClient != null)
                    {
                        // The heartbeat reply carries no content bytes, only the frame header with
                        // the unit's serial number.
                        HeartbeatResponse = new HeartbeatResponse(m_DBCP, m_Log, CI);
                        if (!HeartbeatResponse.EncodeResponse())
                        {
                            throw new Exception("Záznam typu HeartbeatPacketResponse (0x" + HeartbeatResponse.ProtocolType.ToString("X") + ") se nepodařilo úspešně dekódovat");
                        }
                        HeartbeatResponse.Save2LogResponse(true);
                    }
                    else
                    {
                        m_Log.WriteLineError("HeartbeatResponse neodeslán - TCP spojení již neexistuje");
                    }
                    break;
                // Save runs the stored procedure before Save2Log; a database failure is logged
                // inside Save and returns false, which is ignored here, so logging and the rest of
                // the handler still proceed.
                case Protocol50Type.GpsData:
                    GpsData = new GpsData(m_DBCP, m_Log, CI);
                    if (!GpsData.Decode(packet.Content_Byte, ref pos))
                    {
                        throw new Exception("Záznam typu GpsData (0x" + GpsData.ProtocolType.ToString("X") + ") se nepodařilo úspešně dekódovat");
                    }
                    GpsData.Save();
                    GpsData.Save2Log(true);
                    break;
                case Protocol50Type.GpsDataSleep:
                    // A sleep-mode packet carries a timestamp and a single GPS item rather than
                    // the status block used by the other data records.
                    GpsDataSleep = new GpsDataSleep(m_DBCP, m_Log, CI);
                    if (!GpsDataSleep.Decode(packet.Content_Byte, ref pos))
                    {
                        throw new Exception("Záznam typu GpsDataSleep (0x" + GpsDataSleep.ProtocolType.ToString("X") + ") se nepodařilo úspešně dekódovat");
                    }
                    // During Decode, the sleep record's GPS item is only decoded, with boSave
                    // false. Save then stores the record through its own GetSp.
                    GpsDataSleep.Save();
                    GpsDataSleep.Save2Log(true);
                    break;
                // AlarmChangeResponse reads alarm_num from this decoded record, so the reply must
                // be constructed only after Decode has succeeded.
                case Protocol50Type.AlarmChange:
                    AlarmChange = new AlarmChange(m_DBCP, m_Log, CI);
                    if (!AlarmChange.Decode(packet.Content_Byte, ref pos))
                    {
                        throw new Exception("Záznam typu AlarmChange (0x" + AlarmChange.ProtocolType.ToString("X") + ") se nepodařilo úspešně dekódovat");
                    }
                    AlarmChange.Save();
                    AlarmChange.Save2Log(true);
                    if (CI.TcpClient != null)
                    {
                        // The response keeps a reference to the AlarmChange object rather than a
                        // copy of its number; the value is read when EncodeResponse runs.
                        AlarmChangeResponse = new AlarmChangeResponse(m_DBCP, m_Log, CI, AlarmChange);
                        if (!AlarmChangeResponse.EncodeResponse())
                        {
                            throw new Exception("Záznam typu AlarmChangeResponse (0x" + AlarmChangeResponse.ProtocolType.ToString("X") + ") se nepodařilo úspešně dekódovat");
                        }
                        AlarmChangeResponse.Save2LogResponse(true);
                    }
                    else
                    {
                        m_Log.WriteLineError("AlarmChangeResponse neodeslán - TCP spojení již neexistuje");
                    }
                    break;
                default:
                    // Enum.GetName returns null for a value Protocol50Type does not define, and
                    // string concatenation turns that into nothing, so the hex number alone
                    // identifies the type; the method still returns true for such frames.
                    m_Log.WriteLineError("Neznámý typ paketu: " + Enum.GetName(typeof(Protocol50Type), packet.ProtocolType) + "(" + packet.ProtocolType.ToString("X") + ")");
                    break;
                }

                // Runs after every case that did not throw, including unknown types; a failing
                // save is only logged and does not change the true result.
                if (!GPRSParams.Save())
                {
                    m_Log.WriteLineError("GPRSParams: vložení do db se nezdařilo");
                }

                // Updates the car's communication state for CI.IdCar only when the whole switch
                // completed without an exception.
                CarSetCommunication(CI.IdCar);

                return true;
            }
            catch (Exception e)
            {
                // Every exception raised above, from frame parsing, a failed Decode or a failed
                // response encoding, is logged with the method name and reported to the caller as
                // false instead of propagating.
                m_Log.WriteLineError("ProtocolAltalia50.HandleIncomingSMSBinary: " + e.Message);
                return false;
            }
        }

        public override bool HandleIncomingSMSText(int IdCar, DateTime Time, string Phone, string Data)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool HandleIncomingData(UDP_OnePacket.Command_Info CI, byte[] Data, CommandType CT, bool AllDataTransfered)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool HandleOutgoingData(CommandType CT, string Command, ref byte[] Data, BBParams Params)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool HandleIncomingTerminalSMSBinary(UDP_OnePacket.Command_Info CI, DateTime Time, string Phone, byte[] Data, int Length)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        //==================================================
        //                         MENU
        //==================================================
        public override ToolStripItem[] CreatePopupMenu(int IdCar, int IdMj)
        {
            // The array is sized for exactly four entries: reactivate unit, deactivate unit, a
            // separator and the unit description. Each CreateTSMenuItem call gets
            // HandlePopupMenuCommand as its click handler and a HandlePopupMenuData holding the
            // command, car id, unit id and DBCP, which the handler later reads back from the
            // clicked item's Tag.
            ToolStripItem[] ts = new ToolStripItem[4];
            ts[0] = CommonMethods.CreateTSMenuItem(m_L.GetString(30195, "reaktivovat MJ"), "activatemj"
                , new EventHandler(this.HandlePopupMenuCommand), new HandlePopupMenuData(BlackBoxPopupMenuCommand.ActivateMj, IdCar, IdMj, m_DBCP));
            ts[1] = CommonMethods.CreateTSMenuItem(m_L.GetString(30250, "deaktivovat MJ"), "deactivatemj"
                , new EventHandler(this.HandlePopupMenuCommand), new HandlePopupMenuData(BlackBoxPopupMenuCommand.DeactivateMj, IdCar, IdMj, m_DBCP));
            // The separator gets no handler or data; it is never a click source for
            // HandlePopupMenuCommand.
            ts[2] = new ToolStripSeparator();
            ts[3] = CommonMethods.CreateTSMenuItem(m_L.GetString(31016, "popis MJ..."), "descmu"
                , new EventHandler(this.HandlePopupMenuCommand), new HandlePopupMenuData(BlackBoxPopupMenuCommand.MUDescription, IdCar, IdMj, m_DBCP));

            return ts;
        }

        public override ToolStripItem[] CreatePopupMenuSend(int IdCar, int IdMj)
        {
            // Returns null, so this protocol supplies no send submenu; callers receive null rather
            // than an empty array.
            return null;
        }

        public override void HandlePopupMenuCommand(object sender, EventArgs e)
        {
            try
            {
                // The cast requires the sender to be a ToolStripMenuItem whose Tag holds a
                // HandlePopupMenuData; another sender type throws InvalidCastException, and a null
                // Tag gives a null item whose Cmd access throws, both ending in the catch below.
                HandlePopupMenuData item = (HandlePopupMenuData)((ToolStripMenuItem)sender).Tag;

                // Dispatches on the command stored when the menu was built; the car and unit ids
                // come from that same stored data, so the action targets the unit the menu was
                // created for.
                switch (item.Cmd)
                {

                case BlackBoxPopupMenuCommand.ConfigureMj:
                    ConfigureMj(item.IdCar, item.IdMj, true);
                    break;

                case BlackBoxPopupMenuCommand.ImportCfg:
                    ImportMj();
                    break;

                case BlackBoxPopupMenuCommand.ActiveGPRS:
                    ActivateGPRS(item.IdCar, item.IdMj);
                    break;

                case BlackBoxPopupMenuCommand.WriteCfg:
                    WriteCfg(item.IdCar);
                    break;

                case BlackBoxPopupMenuCommand.ActivateMj:
                    ActivateMj(item.IdCar);
                    break;

                case BlackBoxPopupMenuCommand.DeactivateMj:
                    DeactivateMj(item.IdCar, item.IdMj);
                    break;

                case BlackBoxPopupMenuCommand.ActivateTerminal:
                    ActivateTerminal(item.IdCar);
                    break;

                case BlackBoxPopupMenuCommand.MUDescription:
                    ShowMobileUnit(item.IdMj, item.IdCar);
                    break;

                case BlackBoxPopupMenuCommand.SendSMS:
                    SendMessage(item.IdCar);
                    break;

                case BlackBoxPopupMenuCommand.SendStatusRequest:
                    // The true, true arguments ask each helper both to record an event for the car
                    // and to show message boxes to the operator.
                    SendStatusRequest(item.IdCar, true, true);
                    break;

                case BlackBoxPopupMenuCommand.LoadMemoryMj:
                    LoadMemory(item.IdCar, true, true);
                    break;

                case BlackBoxPopupMenuCommand.ClearMemoryMj:
                    ClearMemory(item.IdCar, true, true);
                    break;

                case BlackBoxPopupMenuCommand.SleepMj:
                    SleepMj(item.IdCar, true, true);
                    break;

                case BlackBoxPopupMenuCommand.GprsRoamingOn:
                    GprsRoamingOn(item.IdCar, true, true);
                    break;

                default:
                    // Any command without a case here shows a warning box and does nothing else.
                    MessageBox.Show(m_L.GetString(30297, "nepodporovany prikaz"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
                }
            }
            catch (Exception exp)
            {
                // Exceptions from the cast or from any action that does not catch its own errors
                // are shown to the operator through the localizer instead of propagating into the
                // WinForms event loop.
                m_L.ShowException(exp, true);
            }
        }

        private void ConfigureMj(int IdCar, int IdMj, bool boEdit)
        {
        }

        private void ImportMj()
        {
        }

        private void ActivateGPRS(int IdCar, int IdMj)
        {
            // ETSQL and query are set up before the try so that query is still the empty string if
            // the lookup throws.
            ETSQLClass ETSQL = new ETSQLClass();
            string query = String.Empty;

            try
            {
                // The stored procedure returns the activation text for unit IdMj as a scalar; IdMj
                // is an int, so it is formatted into the exec text as a plain number.
                query = ETSQL.GetScalar(m_DBCP, String.Format("exec etuser.GPRS_GetActivationCommand @id_mj = {0}", IdMj),
                    ProcType.OutputTable).ToString();
            }
            catch (Exception exp)
            {
                // If GetScalar throws, or returns null so that ToString throws, the error is shown
                // here and query stays empty, which leads to the not-configured message below as
                // well.
                m_L.ShowException(exp, true);
            }

            // An empty result, whether from the database or from a failed lookup, means there is
            // nothing to send to the unit.
            if (query.Length > 0)
            {
                // The activation text is sent as an ordinary text SMS to car IdCar; the box that
                // follows reports only whether SendSMS returned true.
                if (SendSMS(m_DBCP, m_L, IdCar, query, 1))
                {
                    MessageBox.Show(m_L.GetString(30009, "prikaz byl vlozen do komunikacni fronty"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(m_L.GetString(30010, "chyba odeslani prikazu"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                MessageBox.Show(m_L.GetString(30346, "gprs nelze aktivovat - nenakonfigurovano"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void WriteCfg(int IdCar)
        {
            // Button2 makes No the default, so pressing Enter on the question writes nothing.
            if (MessageBox.Show(m_L.GetString(30157, "zapsat konfiguraci do MJ?"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                // Sends CommandType.DATA_WRITE_CONFIG through the shared
                // ProtocolAltalia.SendCommand with the arguments as given; only a true result
                // records the event and shows the success box.
                if (ProtocolAltalia.SendCommand(m_DBCP, m_L, IdCar, String.Empty, CommandType.DATA_WRITE_CONFIG, String.Empty, "0x00", m_L.GetString(30151, "zapis konfigurace do MJ"), 30151, 0))
                {
                    // The event is recorded with OBFlags.WriteConfigMU so the write request
                    // appears in the car's event list.
                    m_Events.AddOB(IdCar, String.Empty, "zadan zapis konfigurace do MJ", OBFlags.WriteConfigMU, 30256);
                    MessageBox.Show(m_L.GetString(30009, "prikaz byl vlozen do komunikacni fronty"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(m_L.GetString(30255, "nepodarilo se vlozit prikaz do komunikacni fronty"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        private void ActivateMj(int IdCar)
        {
            // The whole activation workflow runs inside frmSmartLiteActivation, shown modally for
            // IdCar with false as its last argument; nothing is checked here afterwards.
            frmSmartLiteActivation activation = new frmSmartLiteActivation(m_DBCP, m_L, IdCar, false);
            activation.ShowDialog();
        }

        private void DeactivateMj(int IdCar, int IdMj)
        {
            ETSQLClass ETSQL = new ETSQLClass();

            // Anything but Yes, including closing the box, returns before the database is touched.
            if (MessageBox.Show(m_L.GetString(30251, "opravdu chcete mobilni jednotku deaktivovat?"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            // IdMj is an int, so the exec text carries a plain number for the unit to deactivate.
            string query = String.Format("exec etuser.BB_Deactivate @id_mj = {0}", IdMj);

            try
            {
                // Success and failure both end in an event for the car rather than a message box;
                // the caught exception is discarded, so its message is not logged or shown.
                ETSQL.Exec(m_DBCP, query, ProcType.None);
                m_Events.AddOB(IdCar, String.Empty, "mobilni jednotka byla deaktivovana", OBFlags.State, 30252);
            }
            catch (Exception)
            {
                m_Events.AddOB(IdCar, String.Empty, "deaktivace mobilni jednotky se nezdarila", OBFlags.State, 30253);
            }
        }

        private void ActivateTerminal(int IdCar)
        {
            // Sends the fixed text TSTS as a text SMS with no confirmation question; the result
            // box only reflects SendSMS's return value.
            if (ProtocolAltalia.SendSMS(m_DBCP, m_L, IdCar, "TSTS", 1))
            {
                MessageBox.Show(m_L.GetString(30009, "prikaz byl vlozen do komunikacni fronty"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(m_L.GetString(30010, "chyba odeslani prikazu"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void ShowMobileUnit(int IdMj, int IdCar)
        {
            // Shows the unit detail form modally for IdMj and IdCar; control returns here only
            // when it is closed.
            frmMobileUnit frmMobileUnit = new frmMobileUnit(m_DBCP, m_L, IdMj, IdCar);
            frmMobileUnit.ShowDialog();
        }

        private void SendMessage(int IdCar)
        {
            // The SMS editor opens with an empty message for IdCar; the text is composed by the
            // operator inside frmSendSMS.
            string message = String.Empty;
            frmSendSMS frmSendSMS = new frmSendSMS(m_DBCP, m_L, null, 1);
            frmSendSMS.Edit(message, IdCar, true);
        }

        private void SendStatusRequest(int IdCar, bool boWriteEvent, bool boShowMsg)
        {
            // The || short-circuits: when the car's data is not current the request is sent
            // without asking, and only current data triggers the question, whose default button is
            // No. Unlike the other helpers, this question is shown even when boShowMsg is false.
            if (!IsDataActual(m_DBCP, IdCar) ||
                MessageBox.Show(m_L.GetString(30163, "Informace o vozidle jsou aktualni, chcete presto pozadat o stav?"),
                    "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                // Sends the binary CommandSMS.StateRequest; the event and message boxes below
                // depend on its return and on the two flags.
                if (SendSMSBinary(m_DBCP, m_L, IdCar, CommandSMS.StateRequest))
                {
                    if (boWriteEvent)
                    {
                        m_Events.AddOB(IdCar, String.Empty, "zadana zadost o stav", OBFlags.QuestionState, 30011);
                    }
                    if (boShowMsg)
                    {
                        MessageBox.Show(m_L.GetString(30009, "prikaz byl vlozen do komunikacni fronty"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    if (boShowMsg)
                    {
                        MessageBox.Show(m_L.GetString(30010, "Chyba odesílání příkazu"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }

        private void LoadMemory(int IdCar, bool boWriteEvent, bool boShowMsg)
        {
            // This confirmation is asked whatever boShowMsg is, and its default is No, so nothing
            // is sent unless the operator picks Yes.
            if (MessageBox.Show(m_L.GetString(30154, "nacist data z MJ?"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                // Requests a read of the unit's buffer through CommandType.DATA_READ_BUFFER; a
                // true result records an OBFlags.ReadMU event when boWriteEvent is set.
                if (ProtocolAltalia.SendCommand(m_DBCP, m_L, IdCar, String.Empty, CommandType.DATA_READ_BUFFER, String.Empty, "0x00", m_L.GetString(30041, "cteni pameti MJ"), 30041, 0))
                {
                    if (boWriteEvent)
                    {
                        m_Events.AddOB(IdCar, String.Empty, "cteni pameti MJ", OBFlags.ReadMU, 30254);
                    }
                    if (boShowMsg)
                    {
                        MessageBox.Show(m_L.GetString(30009, "prikaz byl vlozen do komunikacni fronty"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    if (boShowMsg)
                    {
                        MessageBox.Show(m_L.GetString(30255, "nepodarilo se vlozit prikaz do komunikacni fronty"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }

        private void ClearMemory(int IdCar, bool boWriteEvent, bool boShowMsg)
        {
            // With boShowMsg false the question is skipped and the command goes out at once; with
            // true only Yes proceeds. The menu always passes true, so clearing from the menu is
            // always confirmed.
            if (!boShowMsg ||
                MessageBox.Show(m_L.GetString(30017, "opravdu si prejete smazat pamet MJ?"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                // Sends the binary CommandSMS.ClearMemory; the flags then decide whether an event
                // is recorded and whether a box is shown.
                if (SendSMSBinary(m_DBCP, m_L, IdCar, CommandSMS.ClearMemory))
                {
                    if (boWriteEvent)
                    {
                        m_Events.AddOB(IdCar, String.Empty, "Odesláno smazání archivu stavů", OBFlags.ClearMemMU, 30018);
                    }
                    if (boShowMsg)
                    {
                        MessageBox.Show(m_L.GetString(30009, "prikaz byl vlozen do komunikacni fronty"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    if (boShowMsg)
                    {
                        MessageBox.Show(m_L.GetString(30010, "Chyba odesílání příkazu"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }

        private void SleepMj(int IdCar, bool boWriteEvent, bool boShowMsg)
        {
            // Same confirm, send, record and report sequence as ClearMemory, here for
            // CommandSMS.SleepMj; boShowMsg false skips the question.
            if (!boShowMsg ||
                MessageBox.Show(m_L.GetString(30343, "opravdu si prejete uspat MJ?"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                if (SendSMSBinary(m_DBCP, m_L, IdCar, CommandSMS.SleepMj))
                {
                    if (boWriteEvent)
                    {
                        // The event is recorded with text id 30344 and the flag passed here.
                        m_Events.AddOB(IdCar, String.Empty, "zadan pozadavek na uspani Mj", OBFlags.ClearMemMU, 30344);
                    }
                    if (boShowMsg)
                    {
                        MessageBox.Show(m_L.GetString(30009, "prikaz byl vlozen do komunikacni fronty"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    if (boShowMsg)
                    {
                        MessageBox.Show(m_L.GetString(30010, "Chyba odesílání příkazu"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }

        private void GprsRoamingOn(int IdCar, bool boWriteEvent, bool boShowMsg)
        {
            // Same confirm, send, record and report sequence as ClearMemory, here for
            // CommandSMS.GPRSRoamingON.
            if (!boShowMsg ||
                MessageBox.Show(m_L.GetString(30209, "opravdu chcete zapnout gprs v roamingu"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                if (SendSMSBinary(m_DBCP, m_L, IdCar, CommandSMS.GPRSRoamingON))
                {
                    if (boWriteEvent)
                    {
                        // Unlike the other helpers, this event passes "SMS" as the second argument
                        // instead of an empty string.
                        m_Events.AddOB(IdCar, "SMS", "Příkaz na aktivaci GPRS odeslán", OBFlags.GPRSRoamingON, 30210);
                    }
                    if (boShowMsg)
                    {
                        MessageBox.Show(m_L.GetString(30210, "zapnuti GPRS v roamingu"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    if (boShowMsg)
                    {
                        MessageBox.Show(m_L.GetString(30211, "chyba zapnuti GPRS v roamingu"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }

        #region KD2008 ADR - dekodovani
        //==================================================
        //           KD2008 ADR - dekódování paketu
        //==================================================
        public override bool DecodeDRGeneral(DRGeneral rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool DecodeDRTCO(DRTCO rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool DecodeDRBase(DRBase rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool DecodeDRStatistic(DRStatistic rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool DecodeDRCard(DRCard rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool DecodeDRDiag(DRDiag rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool DecodeDRTerminal(DRTerminal rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool DecodeDRTab1D(DRTab1D rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool DecodeDRTab2D(DRTab2D rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool DecodeDRCarInfo(DRCarInfo rec, SampleInfo si, RecordHeader rh, byte[] data, ref int i)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion KD2008 ADR - dekodovani

        // ITARGIS - kódování konfiguračních dat
        public override bool EncodeMJConfig(ref byte[] Data, BBParams bbp)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        // PRYTANIS - kódování objednávky
        public override bool EncodePrytanisOrder(ref byte[] Data, int IdOrder)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        // PRYTANIS 2.0 - kódování objednávky
        public override bool EncodePrytanisOrder2(ref byte[] Data, int IdOrder)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        // NORIS 2.0 - kódování objednávky
        public override bool EncodeNorisOrder2(ref byte[] Data, int IdOrder)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        // TP1 - kódování objednávky
        public override bool EncodeOrderTP1(ref byte[] Data, int IdOrder)
        {
            throw new Exception("The method or operation is not implemented.");
        }


        /// <summary>
        /// Decodes a three-byte date laid out as day, month, year. The year byte is an offset from
        /// 2000, so a byte of n means year 2000 + n and bytes 0 to 255 cover 2000 to 2255.
        /// </summary>
        private class DATE
        {
            byte day;
            byte month;
            byte year;

            public DateTime date
            {
                get
                {
                    // Values are not range-checked while decoding; DateTime's constructor throws
                    // ArgumentOutOfRangeException only when this property is read, for example for
                    // a month byte of 0 or day 31 in a thirty-day month.
                    return new DateTime(year + 2000, month, day);
                }
            }

            /// <summary>
            /// Konstruktor, který rovnou dekóduje
            /// </summary>
            /// <param name="data">Data, které obsahují zakódovaný objekt</param>
            /// <param name="i">Pozice v Datech, na které se objekt nachází</param>
            public DATE(byte[] data, ref int i)
            {
                // zavola funkci Decode a ta objekt rovnou dekoduje
                if (!this.Decode(data, ref i))
                {
                    // Throwing from the constructor means a half-decoded DATE is never handed out;
                    // the position moved by reads that succeeded before the failure is not
                    // restored.
                    throw new Exception("error decode DATE");
                }
            }

            /// <summary>
            /// Any exception from the byte readers, such as running past the end of data, is turned
            /// into false, which the constructor converts into its own exception.
            /// </summary>
            private bool Decode(byte[] data, ref int i)
            {
                try
                {
                    day = GetByte(data, ref i);
                    month = GetByte(data, ref i);
                    year = GetByte(data, ref i);

                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Decodes three bytes as hour, minute and second of the day.
        /// </summary>
        private class TIME
        {
            byte hour;
            byte minute;
            byte second;

            public TimeSpan time
            {
                get
                {
                    // TimeSpan does not reject out-of-range parts: an hour byte of 25 gives one
                    // day and one hour, which SampleTime then adds to the date, moving the result
                    // to the next day.
                    return new TimeSpan(hour, minute, second);
                }
            }

            /// <summary>
            /// Konstruktor, který rovnou dekóduje
            /// </summary>
            /// <param name="data">Data, které obsahují zakódovaný objekt</param>
            /// <param name="i">Pozice v Datech, na které se objekt nachází</param>
            public TIME(byte[] data, ref int i)
            {
                // zavola funkci Decode a ta objekt rovnou dekoduje
                if (!this.Decode(data, ref i))
                {
                    // As for DATE, the throw keeps a failed TIME from being used, while the
                    // position keeps any advance made before the failure.
                    throw new Exception("error decode TIME");
                }
            }

            private bool Decode(byte[] data, ref int i)
            {
                try
                {
                    hour = GetByte(data, ref i);
                    minute = GetByte(data, ref i);
                    second = GetByte(data, ref i);

                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// One GPS position sample: a DATE, a TIME, latitude, longitude, speed, direction and a
        /// flag byte, read in that order. It can store itself through CHNL_GpsItem_Add, but in the
        /// code here it is decoded as part of GPS_DATA or GpsDataSleep and stored through their
        /// records.
        /// </summary>
        private class GPS_ITEM
        {
            DATE date;
            TIME time;
            public UInt32 lat;
            public UInt32 lon;
            public UInt16 speed;
            public UInt16 dir;
            /// <summary>
            /// Bit 0 gives the sign of the longitude and bit 1 the sign of the latitude, as Jtsk
            /// applies them; a cleared bit makes that coordinate negative.
            /// </summary>
            public byte valflag;

            DB_CP m_DBCP;
            EtTraceListener m_Log;
            UDP_OnePacket.Command_Info m_CI;

            string SampleData = String.Empty;

            public Souradnice.udtPoint Jtsk
            {
                get
                {
                    // Each raw value is divided by 3600000.0 and signed from valflag before
                    // Souradnice.Wgs2Jtsk. Example: lat 180000000 gives 50.0; with valflag 0x01
                    // the longitude stays positive but the latitude becomes -50.0, and with 0x03
                    // both stay positive.
                    return Souradnice.Wgs2Jtsk(lon / 3600000.0 * ((valflag & 0x01) > 0 ? 1 : -1), lat / 3600000.0 * ((valflag & 0x02) > 0 ? 1 : -1));
                }
            }

            public DateTime SampleTime
            {
                get
                {
                    // Takes the date at midnight and adds the time of day as ticks; a sample with
                    // hour 13, minute 5 and second 0 yields 13:05:00 on that date. Reading this on
                    // an instance built by the parameterless constructor throws, because date and
                    // time are still null.
                    DateTime dateTime = date.date;
                    return dateTime.AddTicks(time.time.Ticks);
                }
            }

            /// <summary>
            /// Leaves date, time, DBCP, log and CI unset; GPS_DATA.gps returns such an instance
            /// when the list is empty.
            /// </summary>
            public GPS_ITEM()
            {
            }

            public GPS_ITEM(DB_CP DBCP, EtTraceListener Log, UDP_OnePacket.Command_Info CI)
            {
                m_DBCP = DBCP;
                m_Log = Log;
                m_CI = CI;
            }

            /// <summary>
            /// Chains to the three-argument constructor first so m_Log exists before Decode can log
            /// a failure. With boSave true the sample is stored and logged right after decoding;
            /// GPS_DATA and GpsDataSleep both pass false.
            /// </summary>
            public GPS_ITEM(DB_CP DBCP, EtTraceListener Log, UDP_OnePacket.Command_Info CI, byte[] data, ref int i, bool boSave) : this(DBCP, Log, CI)
            {
                // zavola funkci Decode a ta objekt rovnou dekoduje
                if (this.Decode(data, ref i))
                {
                    if (boSave)
                    {
                        Save();
                        Save2Log(true);
                    }
                }
                else
                {
                    // A failed decode becomes an exception so that GPS_DATA's loop stops and its
                    // own Decode returns false.
                    throw new Exception("error decode GPS_ITEM");
                }
            }

            private bool Decode(byte[] data, ref int i)
            {
                byte[] sampleData = new byte[] { };
                // startPos marks where this sample began so the consumed bytes can be copied out
                // after all fields are read.
                int startPos = i;

                try
                {
                    date = new DATE(data, ref i);
                    time = new TIME(data, ref i);
                    lat = GetSharpUInt(data, ref i);
                    lon = GetSharpUInt(data, ref i);
                    speed = GetSharpUShort(data, ref i);
                    dir = GetSharpUShort(data, ref i);
                    valflag = GetByte(data, ref i);

                    // načten sample data
                    sampleData = new byte[data.Length - (data.Length - (i - startPos))];
                    Buffer.BlockCopy(data, startPos, sampleData, 0, data.Length - (data.Length - (i - startPos)));
                    SampleData = GetHexData(sampleData);

                    return true;
                }
                catch (Exception e)
                {
                    // Logs the cause with the class name before returning false; the caller then
                    // throws its generic decode error.
                    m_Log.WriteLine("GPS_ITEM.Decode -> " + e.Message);
                    return false;
                }
            }

            public string GetSp()
            {
                string q = "exec etuser.CHNL_GpsItem_Add " +
                    "@id_car = {0}, " +
                    "@date = '{1:yyyyMMdd HH:mm:ss}', " +
                    "@gps_date = '{2:yyyyMMdd HH:mm:ss}', " +
                    "@latitude = {3}, " +
                    "@longitude = {4}, " +
                    "@speed = {5}, " +
                    "@direction = {6}, " +
                    "@flag = {7}, " +
                    "@jtsk_x = {8}, " +
                    "@jtsk_y = {9}, " +
                    "@sample_data = '{10}'";
                // Jtsk is computed twice, once per coordinate; Replace(',', '.') turns any decimal
                // comma from the current culture into a point so the exec text carries a number
                // the SQL parser accepts.
                return String.Format(q, m_CI.IdCar, SampleTime, SampleTime, lat, lon, speed, dir, valflag, Jtsk.x.ToString().Replace(',','.'), Jtsk.y.ToString().Replace(',','.'), SampleData);
            }

            /// <summary>
            /// GetSp runs inside the try, so a bad date read while formatting is logged and
            /// returned as false instead of escaping.
            /// </summary>
            public bool Save()
            {
                ETSQLClass ETSQL = new ETSQLClass();

                try
                {
                    ETSQL.Exec(m_DBCP, this.GetSp(), ProcType.None);
                    return true;
                }
                catch (Exception e)
                {
                    m_Log.WriteLineError("GPS_ITEM.Save ->" + e.Message);
                    return false;
                }
            }

            /// <summary>
            /// The -&gt; prefix marks this line as a sample entry in the trace; true adds the exec
            /// text on a second line.
            /// </summary>
            public bool Save2Log(bool boLogStoredProcedure)
            {
                try
                {
                    // hlavička záznamu
                    m_Log.WriteLine(String.Format("-> {0:dd.MM.yyyy HH:mm:ss} {1}", SampleTime, SampleData));

                    // uložená procedura
                    if (boLogStoredProcedure)
                    {
                        m_Log.WriteLine(this.GetSp());
                    }
                    return true;
                }
                catch
                {
                    return false;
                }
            }

        }

        /// <summary>
        /// Contract for inbound records: Decode fills the fields from the content bytes and
        /// advances pos; GetSp builds the exec text from those fields; Save runs it; Save2Log
        /// writes a header and optionally the exec text. Decode has to come first, because GetSp
        /// and the time properties read the decoded fields.
        /// </summary>
        public interface ICHL
        {
            bool Decode(byte[] data, ref int pos);

            string GetSp();

            bool Save();

            bool Save2Log(bool boLogStoredProcedure);
        }

        /// <summary>
        /// Contract for reply records: EncodeResponse builds the outgoing frame into the
        /// Command_Info, and Save2LogResponse logs what was built.
        /// </summary>
        public interface ICHLResponse
        {
            bool EncodeResponse();
            string GetSpResponse();
            bool LoadResponse();

            bool Save2LogResponse(bool boLogStoredProcedure);
        }

        /// <summary>
        /// A count byte followed by that many GPS_ITEM samples, decoded in sequence with the shared
        /// position.
        /// </summary>
        private class GPS_DATA
        {
            // db fields
            public Byte gps_count;
            public List<GPS_ITEM> gps_array;

            DB_CP m_DBCP;
            EtTraceListener m_Log;
            UDP_OnePacket.Command_Info m_CI;

            /// <summary>
            /// Returns only the first sample; later samples are decoded and kept in gps_array, but
            /// the records' GetSp methods read this property. With three samples the exec text uses
            /// gps_array[0].
            /// </summary>
            public GPS_ITEM gps
            {
                get
                {
                    if (gps_array.Count > 0)
                    {
                        return gps_array[0];
                    }
                    else
                    {
                        return new GPS_ITEM();
                    }
                }
            }

            public GPS_DATA(DB_CP DBCP, EtTraceListener Log, UDP_OnePacket.Command_Info CI)
            {
                m_DBCP = DBCP;
                m_Log = Log;
                m_CI = CI;
            }

            public GPS_DATA(DB_CP DBCP, EtTraceListener Log, UDP_OnePacket.Command_Info CI, byte[] data, ref int i)
                : this(DBCP, Log, CI)
            {
                // zavola funkci Decode a ta objekt rovnou dekoduje
                if (!this.Decode(data, ref i))
                {
                    throw new Exception("error decode GPS_DATA");
                }
            }

            private bool Decode(byte[] data, ref int i)
            {
                Byte counter = 0;
                // The list is recreated on each Decode, so samples from an earlier decode are not
                // kept.
                gps_array = new List<GPS_ITEM>();

                try
                {
                    gps_count = GetByte(data, ref i);
                    // Runs exactly gps_count times: 0 decodes nothing, 2 decodes two samples. With
                    // a count of 255 the byte counter wraps to 0 after the last comparison, which
                    // happens after the loop has already ended.
                    while (counter++ < gps_count)
                    {
                        gps_array.Add(new GPS_ITEM(m_DBCP, m_Log, m_CI, data, ref i, false));
                    }
                    return true;
                }
                catch
                {
                    // One bad sample fails the whole block; the constructor then throws and the
                    // enclosing record's Decode returns false.
                    return false;
                }
            }
        }

        private class VSTATE
        {
            public UInt32 vstate;

            private bool IllegalEntryAlarm
            {
                get
                {
                    // 0x00000100 is bit 8, the lowest bit given a property.
                    return (vstate & 0x00000100) != 0;
                }
            }

            private bool IllegalIgnitionAlarm
            {
                get
                {
                    return (vstate & 0x00000200) != 0;
                }
            }

            private bool IgnitionCondition
            {
                get
                {
                    return (vstate & 0x00000400) != 0;
                }
            }

            private bool PrivacyStatus
            {
                get
                {
                    return (vstate & 0x00000800) != 0;
                }
            }

            private bool NoGpsDeviceAccess
            {
                get
                {
                    return (vstate & 0x00001000) != 0;
                }
            }

            private bool PowerOffAlarm
            {
                get
                {
                    return (vstate & 0x00002000) != 0;
                }
            }

            private bool OBDWireCutAlarm
            {
                get
                {
                    return (vstate & 0x00004000) != 0;
                }
            }

            private bool HighRPMAlarm
            {
                get
                {
                    // The mask jumps from 0x4000 to 0x10000, so bit 15 lies between
                    // OBDWireCutAlarm and HighRPMAlarm with no property.
                    return (vstate & 0x00010000) != 0;
                }
            }

            private bool PowerOn
            {
                get
                {
                    return (vstate & 0x00020000) != 0;
                }
            }

            private bool QuickLaneChange
            {
                get
                {
                    return (vstate & 0x00040000) != 0;
                }
            }

            private bool SharpTurn
            {
                get
                {
                    return (vstate & 0x00080000) != 0;
                }
            }

            private bool FatigueDriving
            {
                get
                {
                    return (vstate & 0x00100000) != 0;
                }
            }

            private bool EmergencyAlarm
            {
                get
                {
                    return (vstate & 0x00200000) != 0;
                }
            }

            private bool CrashAlarm
            {
                get
                {
                    return (vstate & 0x00400000) != 0;
                }
            }

            private bool TamperAlarm
            {
                get
                {
                    return (vstate & 0x00800000) != 0;
                }
            }

            private bool LowVoltageAlarm
            {
                get
                {
                    return (vstate & 0x01000000) != 0;
                }
            }

            private bool TowingAlarm
            {
                get
                {
                    return (vstate & 0x02000000) != 0;
                }
            }

            private bool OverSpeedAlarm
            {
                get
                {
                    return (vstate & 0x04000000) != 0;
                }
            }

            private bool TooHighTemperatureAlarm
            {
                get
                {
                    return (vstate & 0x08000000) != 0;
                }
            }

            private bool AbruptAccelarationAlarm
            {
                get
                {
                    return (vstate & 0x10000000) != 0;
                }
            }

            private bool AbruptDecelerationAlarm
            {
                get
                {
                    return (vstate & 0x20000000) != 0;
                }
            }

            private bool ParkingWithoutIgnitionOff
            {
                get
                {
                    return (vstate & 0x40000000) != 0;
                }
            }

            private bool ExhaustEmissionAlarm
            {
                get
                {
                    // 0x80000000 is the top bit of the UInt32 word.
                    return (vstate & 0x80000000) != 0;
                }
            }

            public VSTATE(byte[] data, ref int i)
            {
                // zavola funkci Decode a ta objekt rovnou dekoduje
                if (!this.Decode(data, ref i))
                {
                    // A failed read becomes an exception so that STAT_DATA's Decode stops at this
                    // field.
                    throw new Exception("error decode VSTATE");
                }
            }

            private bool Decode(byte[] data, ref int i)
            {
                try
                {
                    vstate = GetSharpUInt(data, ref i);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Status block shared by Login, Cancellation, GpsData and AlarmChange: two timestamps,
        /// trip mileage, fuel totals, the status word and 8 reserved bytes, read in that order.
        /// </summary>
        private class STAT_DATA
        {
            //db fields
            public DateTime last_accon_time;
            public DateTime UTC_time;
            public UInt32 total_trip_mileage;
            public UInt32 current_trip_mileage;

            public UInt32 total_fuel;
            public UInt16 current_fuel;
            public VSTATE vstate;

            /// <summary>
            /// The reserved bytes are copied as they are and not interpreted.
            /// </summary>
            public byte[] reserve = new byte[8];

            public STAT_DATA(byte[] data, ref int i)
            {
                // zavola funkci Decode a ta objekt rovnou dekoduje
                if (!this.Decode(data, ref i))
                {
                    throw new Exception("error decode STAT_DATA");
                }
            }

            private bool Decode(byte[] data, ref int i)
            {
                try
                {
                    last_accon_time = GetSharpUnixTime(data, ref i);
                    UTC_time = GetSharpUnixTime(data, ref i);
                    total_trip_mileage = GetSharpUInt(data, ref i);
                    current_trip_mileage = GetSharpUInt(data, ref i);
                    total_fuel = GetSharpUInt(data, ref i);
                    current_fuel = GetSharpUShort(data, ref i);
                    vstate = new VSTATE(data, ref i);

                    // Array.Copy throws ArgumentException when fewer than 8 bytes remain after i;
                    // the catch turns that into false and the constructor into an exception.
                    System.Array.Copy(data, i, reserve, 0, 8);
                    // Array.Copy does not move i, so the 8 reserved bytes are skipped by hand
                    // before the next block is read.
                    i = i + 8;

                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Three signed 16-bit readings x, y and z decoded in that order.
        /// </summary>
        private class GSENSOR_DATA
        {
            short x;
            short y;
            short z;

            public GSENSOR_DATA(byte[] data, ref int i)
            {
                // zavola funkci Decode a ta objekt rovnou dekoduje
                if (!this.Decode(data, ref i))
                {
                    throw new Exception("error decode GSENSOR_DATA");
                }
            }

            private bool Decode(byte[] data, ref int i)
            {
                try
                {
                    x = GetSharpShort(data, ref i);
                    y = GetSharpShort(data, ref i);
                    z = GetSharpShort(data, ref i);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// One alarm entry: a new-alarm flag byte, a type byte, then description and threshold
        /// values of 16 bits each.
        /// </summary>
        private class ALARM_DATA
        {
            byte new_alarm_flag;
            byte alarm_type;
            UInt16 alarm_desc;
            UInt16 alarm_threshold;

            public ALARM_DATA(byte[] data, ref int i)
            {
                // zavola funkci Decode a ta objekt rovnou dekoduje
                if (!this.Decode(data, ref i))
                {
                    throw new Exception("error decode ALARM_DATA");
                }
            }

            private bool Decode(byte[] data, ref int i)
            {
                try
                {
                    new_alarm_flag = GetByte(data, ref i);
                    alarm_type = GetByte(data, ref i);
                    alarm_desc = GetSharpUShort(data, ref i);
                    alarm_threshold = GetSharpUShort(data, ref i);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// A single 16-bit rpm reading.
        /// </summary>
        private class RPM_ITEM
        {
            public UInt16 rpm;

            public RPM_ITEM(byte[] data, ref int i)
            {
                // zavola funkci Decode a ta objekt rovnou dekoduje
                if (!this.Decode(data, ref i))
                {
                    throw new Exception("error decode RPM_ITEM");
                }

            }

            private bool Decode(byte[] data, ref int i)
            {
                try
                {
                    rpm = GetSharpUShort(data, ref i);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// A count byte followed by that many RPM_ITEM readings.
        /// </summary>
        private class RPM_DATA
        {
            // db fields
            public Byte rpm_count;
            public List<RPM_ITEM> rpm_array = new List<RPM_ITEM>();

            /// <summary>
            /// Arithmetic mean of all readings: 800, 1000 and 1200 give 1000.0. With no readings it
            /// returns 0.0 instead of dividing by zero.
            /// </summary>
            public double rpm
            {
                get
                {
                    double avg = 0.0;
                    foreach (RPM_ITEM item in rpm_array)
                    {
                        avg += item.rpm;
                    }
                    if (rpm_array.Count > 0)
                    {
                        return avg / rpm_array.Count;
                    }
                    else
                    {
                        return 0.0;
                    }
                }
            }

            public RPM_DATA(byte[] data, ref int i)
            {
                // zavola funkci Decode a ta objekt rovnou dekoduje
                if (!this.Decode(data, ref i))
                {
                    throw new Exception("error decode RPM_DATA");
                }

            }

            private bool Decode(byte[] data, ref int i)
            {
                Byte counter = 0;

                try
                {
                    rpm_count = GetByte(data, ref i);
                    // Runs exactly rpm_count times; a count of 0 leaves the list empty and the
                    // average at 0.0.
                    while (counter++ < rpm_count)
                    {
                        rpm_array.Add(new RPM_ITEM(data, ref i));
                    }
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Login packet: status block, GPS block, software and hardware version strings, then a
        /// parameter count and the parameter bytes.
        /// </summary>
        class Login : ICHL
        {
            // db fields
            public Protocol50Type ProtocolType = Protocol50Type.Login;
            STAT_DATA stat_data;
            GPS_DATA gps_data;
            String software_version;
            String hardware_version;
            UInt16 new_param_count;
            UInt16[] new_param_array;

            DB_CP m_DBCP;
            EtTraceListener m_Log;
            UDP_OnePacket.Command_Info m_CI;

            string SampleData = String.Empty;

            /// <summary>
            /// Before Decode has set stat_data this returns DateTime.MinValue, so a log line
            /// written then shows that value instead of throwing.
            /// </summary>
            DateTime SampleTime
            {
                get
                {
                    if (this.stat_data == null)
                    {
                        return DateTime.MinValue;
                    }
                    else
                    {
                        return stat_data.UTC_time;
                    }
                }
            }

            public Login(DB_CP DBCP, EtTraceListener Log, UDP_OnePacket.Command_Info CI)
            {
                m_DBCP = DBCP;
                m_Log = Log;
                m_CI = CI;
            }

            public bool Decode(byte[] data, ref int i)
            {
                byte[] sampleData = new byte[] { };
                int startPos = i;

                try
                {
                    stat_data = new STAT_DATA(data, ref i);
                    gps_data = new GPS_DATA(m_DBCP, m_Log, m_CI, data, ref i);
                    // The two version strings follow the GPS block directly; GetString reads them
                    // and moves the position past each one.
                    software_version = GetString(data, ref i);
                    hardware_version = GetString(data, ref i);
                    new_param_count = GetSharpUShort(data, ref i);
                    // Array.Copy widens each byte into its own UInt16 element, so the array holds
                    // the 2 * new_param_count raw bytes one per element, not paired 16-bit values;
                    // a count of 3 copies 6 bytes into 6 elements.
                    new_param_array = new UInt16[2 * new_param_count];

                    System.Array.Copy(data, i, new_param_array, 0, 2 * new_param_count);
                    // Array.Copy does not move i, so the parameter bytes are skipped by hand; the
                    // count read above sets how far.
                    i = i + 2 * new_param_count;

                    // načten sample data
                    sampleData = new byte[data.Length - (data.Length - (i - startPos))];
                    Buffer.BlockCopy(data, startPos, sampleData, 0, data.Length - (data.Length - (i - startPos)));
                    SampleData = GetHexData(sampleData);

                    return true;
                }
                catch (Exception e)
                {
                    m_Log.WriteLine("Login.Decode -> " + e.Message);
                    return false;
                }
            }

            public string GetSp()
            {
                // Without at least one GPS sample there is nothing for CHNL_GpsData_Add, so
                // building the text throws; Save and Save2Log catch this and return false.
                if (gps_data.gps_count == 0)
                {
                    throw new Exception("Volání sp CHNL_GpsData_Add zrušeno, paket neobsahuje GPS data");
                }
                string q = "exec etuser.CHNL_GpsData_Add " +
                    "@id_car = {0}, " +
                    "@date = '{1:yyyyMMdd HH:mm:ss}', " +
                    "@gps_date = '{2:yyyyMMdd HH:mm:ss}', " +
                    "@latitude = {3}, " +
                    "@longitude = {4}, " +
                    "@speed = {5}, " +
                    "@direction = {6}, " +
                    "@flag = {7}, " +
                    "@rpm = {8}, " +
                    "@total_trip_mileage = {9}, " +
                    "@current_trip_mileage = {10}, " +
                    "@total_fuel = {11}, " +
                    "@current_fuel = {12}, " +
                    "@vstate = {13}, " +
                    "@jtsk_x = {14}, " +
                    "@jtsk_y = {15}, " +
                    "@sample_data = '{16}'";

                // @date comes from the status block and @gps_date from the first GPS sample; @rpm
                // is a literal 0 because a login carries no rpm block.
                return String.Format(q, m_CI.IdCar, SampleTime, gps_data.gps.SampleTime, gps_data.gps.lat.ToString().Replace(',', '.'), gps_data.gps.lon.ToString().Replace(',', '.'), gps_data.gps.speed, 
                                     gps_data.gps.dir, gps_data.gps.valflag, 0, stat_data.total_trip_mileage, 
                                     stat_data.current_trip_mileage, stat_data.total_fuel, stat_data.current_fuel, 
                                     stat_data.vstate.vstate, gps_data.gps.Jtsk.x.ToString().Replace(',', '.'), gps_data.gps.Jtsk.y.ToString().Replace(',', '.'), SampleData);
            }

            public bool Save()
            {
                ETSQLClass ETSQL = new ETSQLClass();

                try
                {
                    // Any exception, including GetSp's zero-sample exception, is logged and
                    // reported as false.
                    ETSQL.Exec(m_DBCP, this.GetSp(), ProcType.None);
                    return true;
                }
                catch (Exception e)
                {
                    m_Log.WriteLineError("LOGIN.Save ->" + e.Message);
                    return false;
                }
            }

            public bool Save2Log(bool boLogStoredProcedure)
            {
                try
                {
                    // hlavička záznamu
                    m_Log.WriteLine(String.Format("<- {0:dd.MM.yyyy HH:mm:ss} {1} {2}", SampleTime, ProtocolType, SampleData));

                    // uložená procedura
                    if (boLogStoredProcedure)
                    {
                        m_Log.WriteLine(this.GetSp());
                    }

                    return true;
                }
                catch (Exception e)
                {
                    m_Log.WriteLine("LOGIN.Save2Log -> " + e.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Login reply: four address bytes, a 16-bit port and a 32-bit server time, written into a
        /// 10-byte content buffer.
        /// </summary>
        class LoginResponse : ICHLResponse
        {
            byte[] IPAdress = new byte[4];
            UInt16 port;
            UInt32 center_time;

            public Protocol50Type ProtocolType = Protocol50Type.LoginResponse;

            DB_CP m_DBCP;
            EtTraceListener m_Log;
            UDP_OnePacket.Command_Info m_CI;

            string SampleData = String.Empty;
            DateTime SampleTime;

            public LoginResponse(DB_CP DBCP, EtTraceListener Log, UDP_OnePacket.Command_Info CI)
            {
                m_DBCP = DBCP;
                m_Log = Log;
                m_CI = CI;
            }

            public bool EncodeResponse()
            {
                ChinaLitePacket packet = new ChinaLitePacket();
                // Ten bytes matches the 4 address bytes, one UInt16 and one UInt32 written below.
                byte[] content_data = new byte[10];
                int pos = 0;

                try
                {
                    // All four address bytes are set to 255 and the port to 0 on every reply;
                    // nothing here reads them from configuration.
                    IPAdress[0] = 255;
                    IPAdress[1] = 255;
                    IPAdress[2] = 255;
                    IPAdress[3] = 255;
                    port = 0;
                    // The server's current UTC time is converted by ETConvert into the UInt32
                    // timestamp that fills the last four content bytes.
                    center_time = CommonMethods.ETConvert.UTCDatetimeToUnixTimeStamp(DateTime.UtcNow);

                    // The write order fixes the byte layout: address first, then port, then time,
                    // with pos advancing after each.
                    SetArray(content_data, ref pos, IPAdress);
                    SetSharpUShort(content_data, ref pos, port);
                    SetSharpUInt(content_data, ref pos, center_time);

                    // SetStaticValues fills the fixed header fields before the variable ones; the
                    // serial number comes from CI.SerNoMj so the reply carries the same unit's
                    // serial, and 400 is the reply's protocol type number.
                    packet.SetStaticValues();
                    packet.SerialNumber = m_CI.SerNoMj;
                    packet.ProtocolType = 400;
                    packet.Content_Byte = content_data;
                    // Storing the frame in m_CI.baResponsePacket is how the reply leaves this
                    // class; nothing here writes to the socket.
                    m_CI.baResponsePacket = new ByteArr(packet.Packet, true);

                    // SampleTime and SampleData are only set on success, so after a failure the
                    // log header shows the default DateTime and an empty hex string.
                    SampleTime = DateTime.UtcNow;
                    SampleData = GetHexData(packet.Packet);

                    return true;

                }
                catch (Exception e)
                {
                    // On failure the response slot is set to null, so no frame from this attempt
                    // is left there.
                    m_CI.baResponsePacket = null;
                    m_Log.WriteLine("LoginResponse.EncodeResponse -> " + e.Message);
                    return false;
                }
            }

            public bool Save2LogResponse(bool boLogStoredProcedure)
            {
                try
                {
                    // hlavička záznamu
                    m_Log.WriteLine(String.Format("-> {0:dd.MM.yyyy HH:mm:ss} {1} {2}", SampleTime, ProtocolType, SampleData));

                    // uložená procedura
                    if (boLogStoredProcedure)
                    {
                        // The reply has no stored procedure, so a fixed note stands where other
                        // records log their exec text.
                        m_Log.WriteLine("Nenačítá data z databáze");
                    }

                    return true;
                }
                catch (Exception e)
                {
                    m_Log.WriteLine("LoginResponse.Save2LogResponse -> " + e.Message);
                    return false;
                }
            }

            public string GetSpResponse()
            {
                throw new Exception("The method or operation is not implemented.");
            }

            public bool LoadResponse()
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        /// <summary>
        /// Cancellation packet: a status block followed by a GPS block, with nothing after them.
        /// </summary>
        class Cancellation : ICHL
        {
            // db fields
            public Protocol50Type ProtocolType = Protocol50Type.Cancellation;
            STAT_DATA stat_data;
            GPS_DATA gps_data;

            DB_CP m_DBCP;
            EtTraceListener m_Log;
            UDP_OnePacket.Command_Info m_CI;

            string SampleData = String.Empty;

            DateTime SampleTime
            {
                get
                {
                    if (this.stat_data == null)
                    {
                        return DateTime.MinValue;
                    }
                    else
                    {
                        return stat_data.UTC_time;
                    }
                }
            }

            public Cancellation(DB_CP DBCP, EtTraceListener Log, UDP_OnePacket.Command_Info CI)
            {
                m_DBCP = DBCP;
                m_Log = Log;
                m_CI = CI;
            }

            public bool Decode(byte[] data, ref int i)
            {
                byte[] sampleData = new byte[] { };
                int startPos = i;

                try
                {
                    stat_data = new STAT_DATA(data, ref i);
                    gps_data = new GPS_DATA(m_DBCP, m_Log, m_CI, data, ref i);
                    // The copy length simplifies to i - startPos, the bytes consumed by both
                    // blocks together.
                    sampleData = new byte[data.Length - (data.Length - (i - startPos))];
                    Buffer.BlockCopy(data, startPos, sampleData, 0, data.Length - (data.Length - (i - startPos)));
                    SampleData = GetHexData(sampleData);

                    return true;
                }
                catch (Exception e)
                {
                    m_Log.WriteLine("Cancellation.Decode -> " + e.Message);
                    return false;
                }
            }

            public string GetSp()
            {
                // Same guard as in Login: no GPS sample means no exec text.
                if (gps_data.gps_count == 0)
                {
                    throw new Exception("Volání sp CHNL_GpsData_Add zrušeno, paket neobsahuje GPS data");
                }
                string q = "exec etuser.CHNL_GpsData_Add " +
                    "@id_car = {0}, " +
                    "@date = '{1:yyyyMMdd HH:mm:ss}', " +
                    "@gps_date = '{2:yyyyMMdd HH:mm:ss}', " +
                    "@latitude = {3}, " +
                    "@longitude = {4}, " +
                    "@speed = {5}, " +
                    "@direction = {6}, " +
                    "@flag = {7}, " +
                    "@rpm = {8}, " +
                    "@total_trip_mileage = {9}, " +
                    "@current_trip_mileage = {10}, " +
                    "@total_fuel = {11}, " +
                    "@current_fuel = {12}, " +
                    "@vstate = {13}, " +
                    "@jtsk_x = {14}, " +
                    "@jtsk_y = {15}, " +
                    "@sample_data = '{16}'";

                // Same parameter mapping as Login, with @rpm fixed at 0.
                return String.Format(q, m_CI.IdCar, SampleTime, gps_data.gps.SampleTime, gps_data.gps.lat.ToString().Replace(',', '.'), gps_data.gps.lon.ToString().Replace(',', '.'), gps_data.gps.speed,
                                     gps_data.gps.dir, gps_data.gps.valflag, 0, 
                                     stat_data.total_trip_mileage, stat_data.current_trip_mileage, stat_data.total_fuel, 
                                     stat_data.current_fuel, stat_data.vstate.vstate, gps_data.gps.Jtsk.x.ToString().Replace(',', '.'), gps_data.gps.Jtsk.y.ToString().Replace(',', '.'), SampleData);
            }

            public bool Save()
            {
                ETSQLClass ETSQL = new ETSQLClass();

                try
                {
                    ETSQL.Exec(m_DBCP, this.GetSp(), ProcType.None);
                    return true;
                }
                catch (Exception e)
                {
                    m_Log.WriteLineError("Cancellation.Save ->" + e.Message);
                    return false;
                }
            }

            public bool Save2Log(bool boLogStoredProcedure)
            {
                try
                {
                    // hlavička záznamu
                    m_Log.WriteLine(String.Format("<- {0:dd.MM.yyyy HH:mm:ss} {1} {2}", SampleTime, ProtocolType, SampleData));

                    // uložená procedura
                    if (boLogStoredProcedure)
                    {
                        m_Log.WriteLine(this.GetSp());
                    }

                    return true;
                }
                catch (Exception e)
                {
                    m_Log.WriteLine("Cancellation.Save2Log -> " + e.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Heartbeat packet with no payload that is read; only its arrival is logged.
        /// </summary>
        class Heartbeat : ICHL
        {
            public Protocol50Type ProtocolType = Protocol50Type.Heartbeat;

            DB_CP m_DBCP;
            EtTraceListener m_Log;

            public Heartbeat(DB_CP DBCP, EtTraceListener Log)
            {
                m_DBCP = DBCP;
                m_Log = Log;
            }

            public bool Decode(byte[] data, ref int i)
            {
                // Reads nothing and leaves i unchanged, so any content bytes are ignored and
                // decoding cannot fail.
                return true;
            }

            public bool Save2Log(bool boLogStoredProcedure)
            {
                try
                {
                    // hlavička záznamu
                    m_Log.WriteLine(String.Format("<- {0}", ProtocolType));

                    // uložená procedura
                    if (boLogStoredProcedure)
                    {
                        // A fixed note replaces the exec text, since heartbeats are not stored.
                        m_Log.WriteLine("Nevkladá se do databáze");
                    }

                    return true;
                }
                catch (Exception e)
                {
                    m_Log.WriteLine("Heartbeat.Save2Log -> " + e.Message);
                    return false;
                }
            }

            public string GetSp()
            {
                throw new Exception("The method or operation is not implemented.");
            }

            public bool Save()
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        /// <summary>
        /// Heartbeat reply: header only, with protocol type 912 and the unit's serial number.
        /// </summary>
        class HeartbeatResponse : ICHLResponse
        {
            public Protocol50Type ProtocolType = Protocol50Type.HeartbeatResponse;

            DB_CP m_DBCP;
            EtTraceListener m_Log;
            UDP_OnePacket.Command_Info m_CI;

            string SampleData = String.Empty;
            DateTime SampleTime;

            public HeartbeatResponse(DB_CP DBCP, EtTraceListener Log, UDP_OnePacket.Command_Info CI)
            {
                m_DBCP = DBCP;
                m_Log = Log;
                m_CI = CI;
            }

            public bool EncodeResponse()
            {
                ChinaLitePacket packet = new ChinaLitePacket();

                try
                {
                    packet.SetStaticValues();
                    packet.SerialNumber = m_CI.SerNoMj;
                    packet.ProtocolType = 912;
                    // An empty content array, so the frame consists of the header fields set
                    // above.
                    packet.Content_Byte = new byte[0];
                    m_CI.baResponsePacket = new ByteArr(packet.Packet, true);

                    SampleTime = DateTime.UtcNow;
                    SampleData = GetHexData(packet.Packet);

                    return true;

                }
                catch (Exception e)
                {
                    // On failure the response slot is cleared to null before the error is logged.
                    m_CI.baResponsePacket = null;
                    m_Log.WriteLine("HeartbeatResponse.EncodeResponse -> " + e.Message);
                    return false;
                }
            }

            public bool Save2LogResponse(bool boLogStoredProcedure)
            {
                try
                {
                    // hlavička záznamu
                    m_Log.WriteLine(String.Format("-> {0:dd.MM.yyyy HH:mm:ss} {1} {2}", SampleTime, ProtocolType, SampleData));

                    // uložená procedura
                    if (boLogStoredProcedure)
                    {
                        m_Log.WriteLine("Nenačítá data z databáze");
                    }

                    return true;
                }
                catch (Exception e)
                {
                    m_Log.WriteLine("HeartbeatResponse.Save2LogResponse -> " + e.Message);
                    return false;
                }
            }

            public string GetSpResponse()
            {
                throw new Exception("The method or operation is not implemented.");
            }

            public bool LoadResponse()
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        /// <summary>
        /// GPS data packet: a flag byte, a status block, a GPS block and an rpm block, read in that
        /// order.
        /// </summary>
        public class GpsData : ICHL
        {
            // db fields
            public Protocol50Type ProtocolType = Protocol50Type.GpsData;
            private byte flag;
            STAT_DATA stat_data;
            GPS_DATA gps_data;
            RPM_DATA rpm_data;

            DB_CP m_DBCP;
            EtTraceListener m_Log;
            UDP_OnePacket.Command_Info m_CI;

            string SampleData = String.Empty;

            DateTime SampleTime
            {
                get
                {
                    if (this.stat_data == null)
                    {
                        return DateTime.MinValue;
                    }
                    else
                    {
                        return stat_data.UTC_time;
                    }
                }
            }

            public GpsData(DB_CP DBCP, EtTraceListener Log, UDP_OnePacket.Command_Info CI)
            {
                m_DBCP = DBCP;
                m_Log = Log;
                m_CI = CI;
            }

            public bool Decode(byte[] data, ref int i)
            {
                byte[] sampleData = new byte[] { };
                int startPos = i;

                try
                {
                    // The flag byte is read first so that the following blocks start at the right
                    // offset.
                    flag = GetByte(data, ref i);
                    stat_data = new STAT_DATA(data, ref i);
                    gps_data = new GPS_DATA(m_DBCP, m_Log, m_CI, data, ref i);
                    rpm_data = new RPM_DATA(data, ref i);
                    // The copy length simplifies to i - startPos and spans all four parts
                    // including the flag byte.
                    sampleData = new byte[data.Length - (data.Length - (i - startPos))];
                    Buffer.BlockCopy(data, startPos, sampleData, 0, data.Length - (data.Length - (i - startPos)));
                    SampleData = GetHexData(sampleData);

                    return true;
                }
                catch (Exception e)
                {
                    m_Log.WriteLine("GpsData.Decode -> " + e.Message);
                    return false;
                }
            }

            public string GetSp()
            {
                // Same zero-sample guard as the other records; a GPS packet with a count of 0
                // cannot be stored.
                if (gps_data.gps_count == 0)
                {
                    throw new Exception("Volání sp CHNL_GpsData_Add zrušeno, paket neobsahuje GPS data");
                }
                string q = "exec etuser.CHNL_GpsData_Add " +
                    "@id_car = {0}, " +
                    "@date = '{1:yyyyMMdd HH:mm:ss}', " +
                    "@gps_date = '{2:yyyyMMdd HH:mm:ss}', " +
                    "@latitude = {3}, " +
                    "@longitude = {4}, " +
                    "@speed = {5}, " +
                    "@direction = {6}, " +
                    "@flag = {7}, " +
                    "@rpm = {8}, " +
                    "@total_trip_mileage = {9}, " +
                    "@current_trip_mileage = {10}, " +
                    "@total_fuel = {11}, " +
                    "@current_fuel = {12}, " +
                    "@vstate = {13}, " +
                    "@jtsk_x = {14}, " +
                    "@jtsk_y = {15}, " +
                    "@sample_data = '{16}'";

                // The only record here that passes a real @rpm: the average from RPM_DATA, with
                // any decimal comma replaced by a point.
                return String.Format(q,
                                     m_CI.IdCar,
                                     SampleTime, gps_data.gps.SampleTime,
                                     gps_data.gps.lat.ToString().Replace(',', '.'), gps_data.gps.lon.ToString().Replace(',', '.'), gps_data.gps.speed,
                                     gps_data.gps.dir, gps_data.gps.valflag,
                                     rpm_data.rpm.ToString().Replace(',', '.'),
                                     stat_data.total_trip_mileage, stat_data.current_trip_mileage, stat_data.total_fuel,
                                     stat_data.current_fuel, stat_data.vstate.vstate, gps_data.gps.Jtsk.x.ToString().Replace(',', '.'), gps_data.gps.Jtsk.y.ToString().Replace(',', '.'), SampleData);
            }

            public bool Save()
            {
                ETSQLClass ETSQL = new ETSQLClass();

                try
                {
                    // The stored procedure is the same CHNL_GpsData_Add as Login uses, so both
                    // record kinds land through one procedure.
                    ETSQL.Exec(m_DBCP, this.GetSp(), ProcType.None);
                    return true;
                }
                catch (Exception e)
                {
                    m_Log.WriteLineError("GPS_DATA.Save ->" + e.Message);
                    return false;
                }
            }

            public bool Save2Log(bool boLogStoredProcedure)
            {
                try
                {
                    // hlavička záznamu
                    m_Log.WriteLine(String.Format("<- {0:dd.MM.yyyy HH:mm:ss} {1} {2}", SampleTime, ProtocolType, SampleData));

                    // uložená procedura
                    if (boLogStoredProcedure)
                    {
                        m_Log.WriteLine(this.GetSp());
                    }

                    return true;
                }
                catch (Exception e)
                {
                    m_Log.WriteLine("GpsData.Save2Log -> " + e.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Sleep-mode packet: a 32-bit Unix timestamp followed by one GPS_ITEM, with no count byte
        /// and no status block.
        /// </summary>
        public class GpsDataSleep : ICHL
        {
            // db fields
            public Protocol50Type ProtocolType = Protocol50Type.GpsDataSleep;
            private DateTime UTC_time;
            private GPS_ITEM gps_item;

            DB_CP m_DBCP;
            EtTraceListener m_Log;
            UDP_OnePacket.Command_Info m_CI;

            string SampleData = String.Empty;

            DateTime SampleTime
            {
                get
                {
                    // Unlike the other records, the time comes from a field of its own and not
                    // from a status block; before Decode it is the default DateTime.
                    return this.UTC_time;
                }
            }

            public GpsDataSleep(DB_CP DBCP, EtTraceListener Log, UDP_OnePacket.Command_Info CI)
            {
                m_DBCP = DBCP;
                m_Log = Log;
                m_CI = CI;
            }

            public bool Decode(byte[] data, ref int i)
            {
                byte[] sampleData = new byte[] { };
                int startPos = i;

                try
                {
                    UTC_time = GetSharpUnixTime(data, ref i);
                    // boSave is false because this record stores the fix through its own
                    // CHNL_GpsItem_Add call in Save.
                    gps_item = new GPS_ITEM(m_DBCP, m_Log, m_CI, data, ref i, false);
                    // The copy length simplifies to i - startPos: the timestamp plus the sample's
                    // bytes.
                    sampleData = new byte[data.Length - (data.Length - (i - startPos))];
                    Buffer.BlockCopy(data, startPos, sampleData, 0, data.Length - (data.Length - (i - startPos)));
                    SampleData = GetHexData(sampleData);

                    return true;
                }
                catch (Exception e)
                {
                    m_Log.WriteLine("GpsDataSleep.Decode -> " + e.Message);
                    return false;
                }
            }

            public string GetSp()
            {
                // Uses the single-sample procedure CHNL_GpsItem_Add; @date is the packet's own
                // timestamp and @gps_date the sample's date and time, so the two can differ.
                string q = "exec etuser.CHNL_GpsItem_Add " +
                    "@id_car = {0}, " +
                    "@date = '{1:yyyyMMdd HH:mm:ss}', " +
                    "@gps_date = '{2:yyyyMMdd HH:mm:ss}', " +
                    "@latitude = {3}, " +
                    "@longitude = {4}, " +
                    "@speed = {5}, " +
                    "@direction = {6}, " +
                    "@flag = {7}, " +
                    "@jtsk_x = {8}, " +
                    "@jtsk_y = {9}, " +
                    "@sample_data = '{10}'";
                // There is no zero-sample guard because a sleep packet always decodes exactly one
                // GPS_ITEM; if Decode failed, gps_item is null and this throws, which Save and
                // Save2Log catch.
                return String.Format(q,
                                     m_CI.IdCar,
                                     SampleTime, gps_item.SampleTime,
                                     gps_item.lat, gps_item.lon, gps_item.speed,
                                     gps_item.dir, gps_item.valflag,
                                     gps_item.Jtsk.x.ToString().Replace(',', '.'), gps_item.Jtsk.y.ToString().Replace(',', '.'), SampleData);
            }

            public bool Save()
            {
                ETSQLClass ETSQL = new ETSQLClass();

                try
                {
                    // A failure, including one raised while building the text, is logged with the
                    // class name and returned as false.
                    ETSQL.Exec(m_DBCP, this.GetSp(), ProcType.None);
                    return true;
                }
                catch (Exception e)
                {
                    m_Log.WriteLineError("GpsDataSleep.Save ->" + e.Message);
                    return false;
                }
            }

            public bool Save2Log(bool boLogStoredProcedure)
            {
                try
                {
                    // hlavička záznamu
                    m_Log.WriteLine(String.Format("<- {0:dd.MM.yyyy HH:mm:ss} {1} {2}", SampleTime, ProtocolType, SampleData));

                    // uložená procedura
                    if (boLogStoredProcedure)
                    {
                        m_Log.WriteLine(this.GetSp());
                    }

                    return true;
                }
                catch (Exception e)
                {
                    m_Log.WriteLine("GpsDataSleep.Save2Log -> " + e.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Alarm packet: a 32-bit alarm number, a status block, a GPS block, then a count byte and
        /// that many ALARM_DATA entries.
        /// </summary>
        public class AlarmChange : ICHL
        {
            // db fields
            public Protocol50Type ProtocolType = Protocol50Type.AlarmChange;

            /// <summary>
            /// Public because AlarmChangeResponse echoes this number back to the unit.
            /// </summary>
            public UInt32 alarm_num;
            STAT_DATA stat_data;
            GPS_DATA gps_data;
            Byte alarm_count;
            List<ALARM_DATA> alarm_array;

            DB_CP m_DBCP;
            EtTraceListener m_Log;
            UDP_OnePacket.Command_Info m_CI;

            string SampleData = String.Empty;

            DateTime SampleTime
            {
                get
                {
                    if (this.stat_data == null)
                    {
                        return DateTime.MinValue;
                    }
                    else
                    {
                        return stat_data.UTC_time;
                    }
                }
            }

            public AlarmChange(DB_CP DBCP, EtTraceListener Log, UDP_OnePacket.Command_Info CI)
            {
                m_DBCP = DBCP;
                m_Log = Log;
                m_CI = CI;
            }

            public bool Decode(byte[] data, ref int i)
            {
                int startPos = i;

                byte[] sampleData = new byte[] { };
                Byte counter = 0;
                // The alarm list is recreated on each Decode, so entries from an earlier decode
                // are not kept.
                alarm_array = new List<ALARM_DATA>();

                try
                {
                    alarm_num = GetSharpUInt(data, ref i);
                    stat_data = new STAT_DATA(data, ref i);
                    gps_data = new GPS_DATA(m_DBCP, m_Log, m_CI, data, ref i);
                    alarm_count = GetByte(data, ref i);
                    // Runs exactly alarm_count times; a count of 0 leaves the list empty and is
                    // valid.
                    while (counter++ < alarm_count)
                    {
                        alarm_array.Add(new ALARM_DATA(data, ref i));
                    }
                    // načten sample data
                    sampleData = new byte[data.Length - (data.Length - (i - startPos))];
                    Buffer.BlockCopy(data, startPos, sampleData, 0, data.Length - (data.Length - (i - startPos)));
                    SampleData = GetHexData(sampleData);

                    return true;
                }
                catch (Exception e)
                {
                    m_Log.WriteLine("AlarmChange.Decode -> " + e.Message);
                    return false;
                }
            }

            public string GetSp()
            {
                // Same zero-sample guard as the other CHNL_GpsData_Add records.
                if (gps_data.gps_count == 0)
                {
                    throw new Exception("Volání sp CHNL_GpsData_Add zrušeno, paket neobsahuje GPS data");
                }
                string q = "exec etuser.CHNL_GpsData_Add " +
                    "@id_car = {0}, " +
                    "@date = '{1:yyyyMMdd HH:mm:ss}', " +
                    "@gps_date = '{2:yyyyMMdd HH:mm:ss}', " +
                    "@latitude = {3}, " +
                    "@longitude = {4}, " +
                    "@speed = {5}, " +
                    "@direction = {6}, " +
                    "@flag = {7}, " +
                    "@rpm = {8}, " +
                    "@total_trip_mileage = {9}, " +
                    "@current_trip_mileage = {10}, " +
                    "@total_fuel = {11}, " +
                    "@current_fuel = {12}, " +
                    "@vstate = {13}, " +
                    "@jtsk_x = {14}, " +
                    "@jtsk_y = {15}, " +
                    "@sample_data = '{16}'";

                // Same mapping as Login with @rpm fixed at 0; the exec text carries the status
                // block and the first GPS sample.
                return String.Format(q,
                                     m_CI.IdCar,
                                     SampleTime, gps_data.gps.SampleTime,
                                     gps_data.gps.lat.ToString().Replace(',', '.'), gps_data.gps.lon.ToString().Replace(',', '.'), gps_data.gps.speed,
                                     gps_data.gps.dir, gps_data.gps.valflag,
                                     0,
                                     stat_data.total_trip_mileage, stat_data.current_trip_mileage, stat_data.total_fuel,
                                     stat_data.current_fuel, stat_data.vstate.vstate, gps_data.gps.Jtsk.x.ToString().Replace(',', '.'), gps_data.gps.Jtsk.y.ToString().Replace(',', '.'), SampleData);
            }

            public bool Save()
            {
                ETSQLClass ETSQL = new ETSQLClass();

                try
                {
                    ETSQL.Exec(m_DBCP, this.GetSp(), ProcType.None);
                    return true;
                }
                catch (Exception e)
                {
                    m_Log.WriteLineError("AlarmChange.Save ->" + e.Message);
                    return false;
                }
            }

            public bool Save2Log(bool boLogStoredProcedure)
            {
                try
                {
                    // hlavička záznamu
                    m_Log.WriteLine(String.Format("<- {0:dd.MM.yyyy HH:mm:ss} {1} {2}", SampleTime, ProtocolType, SampleData));

                    // uložená procedura
                    if (boLogStoredProcedure)
                    {
                        m_Log.WriteLine(this.GetSp());
                    }

                    return true;
                }
                catch (Exception e)
                {
                    m_Log.WriteLine("AlarmChange.Save2Log -> " + e.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Alarm reply: 4 content bytes holding the alarm number copied from the decoded
        /// AlarmChange.
        /// </summary>
        public class AlarmChangeResponse : ICHLResponse
        {
            public UInt32 alarm_num;

            public Protocol50Type ProtocolType = Protocol50Type.AlarmChangeResponse;
            DB_CP m_DBCP;
            EtTraceListener m_Log;
            UDP_OnePacket.Command_Info m_CI;
            AlarmChange m_AlarmChange;

            string SampleData = String.Empty;
            DateTime SampleTime;

            public AlarmChangeResponse(DB_CP DBCP, EtTraceListener Log, UDP_OnePacket.Command_Info CI, AlarmChange AlarmChange)
            {
                m_DBCP = DBCP;
                m_Log = Log;
                m_CI = CI;
                m_AlarmChange = AlarmChange;
            }

            public bool EncodeResponse()
            {
                ChinaLitePacket packet = new ChinaLitePacket();
                // Four bytes hold exactly the one UInt32 written below.
                byte[] content_data = new byte[4];
                int pos = 0;

                try
                {
                    // The number is read from the AlarmChange passed to the constructor, so that
                    // record must already be decoded.
                    alarm_num = m_AlarmChange.alarm_num;

                    SetSharpUInt(content_data, ref pos, alarm_num);

                    packet.SetStaticValues();
                    packet.SerialNumber = m_CI.SerNoMj;
                    // 1984 is the reply's protocol type number; serial number and static values
                    // are set the same way as in the other replies.
                    packet.ProtocolType = 1984;
                    packet.Content_Byte = content_data;
                    m_CI.baResponsePacket = new ByteArr(packet.Packet, true);

                    SampleTime = DateTime.UtcNow;
                    SampleData = GetHexData(packet.Packet);

                    return true;

                }
                catch (Exception e)
                {
                    // On failure the response slot is cleared to null before the error is logged.
                    m_CI.baResponsePacket = null;
                    m_Log.WriteLine("AlarmChangeResponse.EncodeResponse -> " + e.Message);
                    return false;
                }
            }

            public bool Save2LogResponse(bool boLogStoredProcedure)
            {
                try
                {
                    // hlavička záznamu
                    m_Log.WriteLine(String.Format("-> {0:dd.MM.yyyy HH:mm:ss} {1} {2}", SampleTime, ProtocolType, SampleData));

                    return true;
                }
                catch (Exception e)
                {
                    m_Log.WriteLine("AlarmChangeResponse.Save2LogResponse -> " + e.Message);
                    return false;
                }
            }

            public string GetSpResponse()
            {
                throw new Exception("The method or operation is not implemented.");
            }

            public bool LoadResponse()
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }
    }
}
