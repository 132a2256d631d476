/*
 * Routes black-box protocol work to one of four ProtocolAltalia handlers, which sit in a
 * dictionary keyed by protocol name. The key in use is the Protocol string, which LoadData sets.
 * LoadByPhoneOrCar looks up a unit's id_mj and id_protocol through stored procedures and then
 * calls LoadData. LoadData loads the parameter set and picks the protocol name. DataCommandLabel
 * and the Handle* methods index the dictionary with that name, so a load must succeed first. Until
 * then, the Handle* methods log and return false. The popup-menu builders fall back to fixed
 * one-item menus, whose clicks come back to HandlePopupMenuCommand.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Common;
using static Common.CommonObjects;
using Common.Forms;

namespace Protocols
{
    public class ProtocolGeneral
    {
        #region Public members variables

		private DB_CP m_DBCP;
		private EtTraceListener m_Log;
        private Localizer m_L;
        /// <summary>
        /// Loaded only for the GSM and Full groups. It is passed to the binary-SMS and
        /// outgoing-data handlers. A GPRS load does not reset it, so it keeps whatever an earlier
        /// load left, or null.
        /// </summary>
        public BBParams m_BBParams;
        private BBGPRSParams m_BBGPRSParams;
        private BBParamGroup m_BBParamGroup;

        /// <summary>
        /// Not guarded by try. With Protocol not a key (for example, before any LoadData), both
        /// accessors throw KeyNotFoundException.
        /// </summary>
        public string DataCommandLabel
        {
            get 
            { 
                return m_Protocols[Protocol].DataCommandLabel; 
            }
            set 
            { 
                m_Protocols[Protocol].DataCommandLabel = value; 
            }
        }
        #endregion

        #region Private members variables

        /// <summary>
        /// Key into m_Protocols, empty until LoadData assigns it. CreatePopupMenu treats the empty
        /// value as the case with no protocol set, which differs from an unknown name.
        /// </summary>
        private string Protocol = "";
        private Dictionary<string, ProtocolAltalia> m_Protocols = new Dictionary<string, ProtocolAltalia>();

        #endregion

        #region Constructors, destructors

        public ProtocolGeneral(DB_CP DBCP, Localizer L, EtTraceListener Log)
        {
            m_DBCP = DBCP;
			m_Log = Log;
            m_L = L;
            m_Protocols.Clear();
            // These keys must match the strings from the COMM_PROTOCOL parameter or from
            // ProtocolVersion.Protocol. Any other name makes IsSupportedProtocol false. Add throws
            // on a repeated key.
            m_Protocols.Add("ALTALIA_28", new ProtocolAltalia28(DBCP, L, Log));
            m_Protocols.Add("ALTALIA_29", new ProtocolAltalia29(DBCP, L, Log));
            m_Protocols.Add("ALTALIA_50", new ProtocolAltalia50(DBCP, L, Log));
            m_Protocols.Add("ALTALIA_99", new ProtocolAltalia99(DBCP, L, Log));
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Throws KeyNotFoundException for an unknown name; check with IsSupportedProtocol first.
        /// </summary>
        public ProtocolAltalia BBComm(string protocol)
        {
            return m_Protocols[protocol];
        }

        public bool IsSupportedProtocol(string protocol)
        {
            return m_Protocols.ContainsKey(protocol);
        }
       
        public bool LoadData(int IdMj, int IdProtocol, BBParamGroup bbpg)
        {
            try
            {
                m_BBParamGroup = bbpg;
                // GSM and Full read the unit's parameters from the database and take the protocol
                // name from its COMM_PROTOCOL entry. GPRS and any other group derive the name from
                // IdProtocol through ProtocolVersion.
                switch (m_BBParamGroup)
                {
                    case BBParamGroup.GSM:
                    case BBParamGroup.Full:
                        m_BBParams = new BBParams(m_DBCP, IdMj);
                        Protocol = m_BBParams.Find("COMM_PROTOCOL").EditValue;
                        break;
                    case BBParamGroup.GPRS:
                        m_BBGPRSParams = new BBGPRSParams(m_DBCP, m_L, IdMj);
                        Protocol = (new ProtocolAltalia.ProtocolVersion(IdProtocol)).Protocol;
                        break;
                    default:
                        Protocol = (new ProtocolAltalia.ProtocolVersion(IdProtocol)).Protocol;
                        break;
                } 
                // Only GSM rejects an unsupported name. Full and GPRS accept any name, and later
                // Handle* calls then fail and return false. Protocol has already been assigned
                // here, so after this throw it still holds the rejected name.
                if ((bbpg == BBParamGroup.GSM) && !IsSupportedProtocol(Protocol))
                {
                    throw new Exception(string.Format("Tato verze GSM KA nepodporuje protokol {0}", Protocol));
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any failure is logged when a log exists and is reported as false, not rethrown.
                if (m_Log != null) m_Log.WriteLineError("ProtocolGeneral.LoadData: " + ex.Message);
                return false;
            }
        }

        public bool LoadByPhoneOrCar(string Phone, int IdCar)
        {
            ETSQLClass Sql = new ETSQLClass();
			ETDataReader reader;
			string Q;

            int IdMj = -1;
            int IdProtocol = -1;

            try
            {
            	// A non-empty Phone takes priority over IdCar. If Phone is empty and IdCar is 0 or
            	// less, both ids stay -1 and LoadData still runs with them.
            	if (Phone.Length > 0)
                {
                	// Single quotes are doubled because the phone is placed inside a quoted SQL
                	// literal.
                	Q = string.Format("exec etuser.Car_Phone2ID @phone = '{0}'", Phone.Trim().Replace("'", "''"));
                    reader = Sql.GetDr(m_DBCP, Q, ProcType.OutputTable);
                    if (!reader.HasRows)
                    {
                        // An unknown phone returns false without calling LoadData, so the previous
                        // Protocol stays in effect.
                        return false;
                    }
                    if (reader.Read())
                    {
                        IdMj = reader.GetInt32("id_mj");
                        IdProtocol = reader.GetInt32("id_protocol");
                    }
                    reader.Close();
                }
                else if (IdCar > 0)
                {
                	Q = string.Format("execute etuser.Car_GetInfo @id = {0}", IdCar);
                    reader = Sql.GetDr(m_DBCP, Q, ProcType.OutputTable);
                    if (!reader.HasRows)
                    {
						// An unknown car is thrown rather than returned, so the user sees it
						// through ShowException.
						throw new Exception("LoadByPhoneOrCar: volání sp " + Q + " nevrátilo žádná data");
                    }
                    if (reader.Read())
                    {
                        IdMj = reader.GetInt32("id_mj");
                        IdProtocol = reader.GetInt32("id_protocol");
		            }
                    reader.Close();
                    // The -1 check on id_protocol applies only to the car branch.
                    if (IdProtocol == -1)
                    {
                        throw new Exception("LoadByPhoneOrCar: volání sp " + Q + " nevrátilo id_protocol");
                    }
                }
                // Always uses Full, so LoadData takes the protocol from COMM_PROTOCOL and does not
                // use IdProtocol.
                bool success = LoadData(IdMj, IdProtocol, BBParamGroup.Full);
                return success; 
            }
            catch (Exception ex)
            {
                // Errors are shown to the user here, whereas LoadData only logs them.
                m_L.ShowException(ex, true);
                return false;
            }
        }

        public bool HandleIncomingSMSText(int IdCar, DateTime Time, string Phone, string Data)
        {
            try
            {
                // Any exception from the handler is logged and turned into false, including the
                // KeyNotFoundException for an unset Protocol.
                return m_Protocols[Protocol].HandleIncomingSMSText(IdCar, Time, Phone, Data);
            }
            catch (Exception ex)
            {
                m_Log.WriteLineError("ProtocolGeneral.HandleIncomingSMSText: " + ex.Message);
                return false;
            }
        }

        public bool HandleIncomingSMSBinary(UDP_OnePacket.Command_Info CI, DateTime Time, string Phone, byte[] Data, int Length)
        {
            try
            {
                return m_Protocols[Protocol].HandleIncomingSMSBinary(CI, Time, Phone, Data, Length, m_BBParams);
            }
            catch (Exception ex)
            {
                m_Log.WriteLineError("ProtocolGeneral.HandleIncomingSMSBinary: " + ex.Message);
                return false;
            }
        }

        public bool HandleIncomingData(UDP_OnePacket.Command_Info CI, byte[] Data, ProtocolAltalia.CommandType CT, bool AllDataTransfered)
        {
            try
            {
                return m_Protocols[Protocol].HandleIncomingData(CI, Data, CT, AllDataTransfered);
            }
            catch (Exception ex)
            {
                m_Log.WriteLineError("ProtocolGeneral.HandleIncomingData: " + ex.Message);
                return false;
            }
        }

        public bool HandleOutgoingData(ProtocolAltalia.CommandType CT, string Command, ref byte[] Data)
        {
            try
            {
                // The handler may fill or replace the buffer through ref Data; the caller sends
                // what comes back.
                return m_Protocols[Protocol].HandleOutgoingData(CT, Command, ref Data, m_BBParams);
            }
            catch (Exception ex)
            {
                m_Log.WriteLineError("ProtocolGeneral.HandleOutgoingData: " + ex.Message);
                return false;
            }
        }

        public ToolStripItem[] CreatePopupMenu(int IdCar, int IdMj)
        {
            try
            {
                // An IdMj below 1 means no unit, so no menu is offered.
                if (IdMj < 1) return null;

                if (m_Protocols.ContainsKey(Protocol))
                {
                    return m_Protocols[Protocol].CreatePopupMenu(IdCar, IdMj);
                }
                else
                {
                    // An empty protocol gets a single activation item. A non-empty name that is
                    // not supported gets no menu.
                    if (Protocol == string.Empty)
                    {
                        ToolStripItem[] itemsMj = new ToolStripItem[1];
                        ProtocolAltalia.HandlePopupMenuData dataMj = new ProtocolAltalia.HandlePopupMenuData(ProtocolAltalia.BlackBoxPopupMenuCommand.ActivateMj, IdCar, IdMj, m_DBCP);
                        itemsMj[0] = CommonMethods.CreateTSMenuItem(m_L.GetString(32209, "aktivovat"), "activemj", new EventHandler(HandlePopupMenuCommand), dataMj);
                        return itemsMj;
                    }
                    return null;
                }
            }
            catch (Exception ex)
            {
                m_L.ShowException(ex);
                return null;
            }
        }

        public ToolStripItem[] CreatePopupMenuSend(int IdCar, int IdMj)
        {
            try
            {
                if (IdMj < 1) return null;

                // Unlike CreatePopupMenu, any name not in the dictionary, empty or not, gets the
                // single send-text item.
                if (m_Protocols.ContainsKey(Protocol))
                {
                    return m_Protocols[Protocol].CreatePopupMenuSend(IdCar, IdMj);
                }
                else
                {
                    ToolStripItem[] itemsSMS = new ToolStripItem[1];
                    ProtocolAltalia.HandlePopupMenuData dataSMS = new ProtocolAltalia.HandlePopupMenuData(ProtocolAltalia.BlackBoxPopupMenuCommand.SendSMS, IdCar, IdMj, m_DBCP);
                    itemsSMS[0] = CommonMethods.CreateTSMenuItem(m_L.GetString(31012, "odeslat text..."), "sendsms", new EventHandler(HandlePopupMenuCommand), dataSMS);
                    return itemsSMS;
                }
            }
            catch (Exception ex)
            {
                m_L.ShowException(ex);
                return null;
            }
        }

        public void HandlePopupMenuCommand(Object sender, EventArgs e)
        {
            // Assumes sender is a ToolStripMenuItem whose Tag holds HandlePopupMenuData. Another
            // sender type throws InvalidCastException, and a null Tag throws at menuData.Cmd;
            // neither is caught here.
            ProtocolAltalia.HandlePopupMenuData menuData = (ProtocolAltalia.HandlePopupMenuData)((ToolStripMenuItem)sender).Tag;
            switch (menuData.Cmd)
            {
                case ProtocolAltalia.BlackBoxPopupMenuCommand.ActivateMj:
                    // SmartLite units are activated through a dialog. Other units are activated by
                    // queueing a "VER" SMS.
                    if (menuData.IsSmartLite)
                    {
                        frmSmartLiteActivation frm = new frmSmartLiteActivation(m_DBCP, m_L, menuData.IdCar, true); 
                        frm.ShowDialog(); 
                    }
                    else
                    {
                        // The message box reports only whether SendSMS put the command in the
                        // queue, not whether the unit answered.
                        if (ProtocolAltalia.SendSMS(m_DBCP, m_L, menuData.IdCar, "VER", 1))
                            MessageBox.Show(m_L.GetString(30009, "prikaz byl vlozen do komunikacni fronty"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        else
                            MessageBox.Show(m_L.GetString(30010, "chyba odeslani prikazu"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    break;

                case ProtocolAltalia.BlackBoxPopupMenuCommand.SendSMS:
                    string phone = "";
                    frmSendSMS frmSendSMS = new frmSendSMS(m_DBCP, m_L, (ETSettings)null, 1);
                    // An empty phone is passed to the form, together with the car id.
                    frmSendSMS.Edit(phone, menuData.IdCar, true);
                    break;

                default:
                    MessageBox.Show(m_L.GetString(30297, "nepodporovany prikaz"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
            }
        }
        #endregion
    }

    /// <summary>
    /// Selects which parameter set LoadData loads. None has no case, so it takes the default branch
    /// and gets its protocol from IdProtocol, like GPRS.
    /// </summary>
    public enum BBParamGroup
    {
        None = 0,
        GPRS = 1,
        Full = 2,
        GSM = 3,
    }

    public enum PacketTypeEnum
    {
        Unknown = 0,
        Altalia = 1,
        China = 2,
        DT = 3,
        ChinaLite = 4,
    }

    /// <summary>
    /// Values are message type codes on the wire for ALTALIA_50 and must not be renumbered.
    /// </summary>
    public enum Protocol50Type
    {
        Unknown = 0,
        Login = 272,
        LoginResponse = 400,
        Cancellation = 528,
        Heartbeat = 784,
        HeartbeatResponse = 912,
        GpsData = 320,
        GpsDataSleep = 2368,
        GSensorData = 832,
        AlarmChange = 1856,
        AlarmChangeResponse = 1984,
        PID = 1088,
        DTC_Passenger = 1600,
        Snapshot = 1344,
        CellID = 2112,
    }
}
