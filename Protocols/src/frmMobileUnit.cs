/*
 * Shows one mobile unit's details in a read-only dialog. On load it localizes the captions, then
 * fills the tabs from a MjInfo record and a BBParams parameter set, both keyed by the unit id, and
 * closes the form if any of that throws. Only when UserCID equals "DVL" does a background worker
 * also run two archive queries keyed by the car id. The worker stores the first matching row of
 * each query in fields, and the completion handler turns those fields into two text boxes.
 */
namespace Protocols
{
    using System;
    using System.Data;
    using System.Text;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Common;
    using static Common.CommonObjects;

    public partial class frmMobileUnit : Form
    {
        DB_CP m_DBCP;
        Localizer m_L;
        int m_IdMj = -1;
        int m_IdCar = -1;
        /// <summary>
        /// Written on the worker thread and read in the completion handler. Null means no row was
        /// read, or the query never ran, and the matching box is then cleared.
        /// </summary>
        string VER;
        string TSTS;
        /// <summary>
        /// Only meaningful while the matching message field is non-null; otherwise it keeps its
        /// default value and is never shown.
        /// </summary>
        DateTime dtVER;
        DateTime dtTSTS;
        BBParams m_BBPs;
        MjInfo m_MjInfo;

        public frmMobileUnit(DB_CP DBCP, Localizer L, int IdMj, int IdCar)
        {
            InitializeComponent();
            m_DBCP = DBCP;
            m_L = L;
            m_IdMj = IdMj;
            m_IdCar = IdCar;
        }

        /// <summary>
        /// The worker is started before LoadData, and it reads only the car id, connection and
        /// localizer, so it does not depend on the unit data. A failed LoadData closes the form
        /// from inside its own Load handler.
        /// </summary>
        private void frmMobileUnit_Load(object sender, EventArgs e)
        {
            if (m_DBCP.UserCID == "DVL")
            {
                bgw.RunWorkerAsync();
            }
            Localize();
            if (!LoadData())
            {
                Close();
            }
        }

        private void Localize()
        {
            // Both firmware labels further down use id 15166, so they always show the same
            // localized string.
            Text = m_L.GetString(10367, Text);                      // mobilni jednotka
            tpIdentification.Text = m_L.GetString(10238, tpIdentification.Text);            // identifikace
            lblName.Text = m_L.GetString(10304, lblName.Text);                               // nazev
            lblSN.Text = m_L.GetString(15228, lblSN.Text);                              // seriove cislo
            lblSim.Text = m_L.GetString(15038, lblSim.Text);                          // SIM karta
            lblIp.Text = m_L.GetString(10376, lblIp.Text);                                 // IP adresa
            lblPort.Text = m_L.GetString(15230, lblPort.Text);
            lblCommunicationGroup.Text = m_L.GetString(15229, lblCommunicationGroup.Text);

            tpProperty.Text = m_L.GetString(10378, tpProperty.Text);              // vlastnosti
            lblFirmware.Text = m_L.GetString(15166, lblFirmware.Text);          // firmware
            lblProtocol.Text = m_L.GetString(15096, lblProtocol.Text);          // protokol 
            lblCan.Text = m_L.GetString(15159, lblCan.Text);                  // can modul 
            lblType.Text = m_L.GetString(10232, lblType.Text);               // typ
            chbLite.Text = m_L.GetString(15172, chbLite.Text);    // provedeni lite
            chbTerminal.Text = m_L.GetString(15097, chbTerminal.Text);      // podpora pro terminal
            chbSleep.Text = m_L.GetString(15099, chbSleep.Text);             // podpora pro uspavani
            chbFax.Text = m_L.GetString(15098, chbFax.Text);               // podpora pro fax
            lblModem.Text = m_L.GetString(15100, lblModem.Text);           // modem

            tpTerminal.Text = m_L.GetString(15164, tpTerminal.Text);      // terminal
            chbTerminalActive.Text = m_L.GetString(15226, chbTerminalActive.Text);  // aktivovany terminal
            lblTerminalHardware.Text = m_L.GetString(15227, lblTerminalHardware.Text); // hardware
            lblTerminalType.Text = m_L.GetString(15165, lblTerminalType.Text);   // typ
            lblTerminalFirmware.Text = m_L.GetString(15166, lblTerminalFirmware.Text); // firmware
            lblTerminalLanguage.Text = m_L.GetString(15167, lblTerminalLanguage.Text);   // jazyk

            tpNote.Text = m_L.GetString(10313, tpNote.Text);               // poznamka
            btnOk.Text = m_L.GetString(10000, btnOk.Text);
        }

        private bool LoadData()
        {
            try
            {
                m_MjInfo = new MjInfo(m_DBCP, m_L, m_IdMj);
                // Re-reads the localized caption and appends the unit name, e.g. caption "mobilni
                // jednotka" and name "A12" give "mobilni jednotka (A12)".
                Text = m_L.GetString(10367, Text) + " (" + m_MjInfo.Name + ")";
                txtName.Text = m_MjInfo.Name;
                txtSN.Text = m_MjInfo.SerialNumber;
                txtIp.Text = m_MjInfo.IP;
                txtPort.Text = m_MjInfo.Port.ToString();
                txtSim.Text = m_MjInfo.Sim;
                txtCommunicationGroup.Text = m_MjInfo.CommunicationGroup;
                txtNote.Text = m_MjInfo.Note;

                m_BBPs = new BBParams(m_DBCP, m_IdMj);
                txtFirmware.Text = m_BBPs.Find("FIRMWARE_VERSION").EditValue;
                txtProtocol.Text = m_BBPs.Find("COMM_PROTOCOL").EditValue;
                txtCan.Text = m_BBPs.Find("MODUL_IO").EditValue;
                txtType.Text = m_BBPs.Find("FIRMWARE_TYPE").EditValue;
                // Lite is set only when HARDWARE contains "inspector" in any letter case;
                // otherwise the box keeps its unchecked designer state.
                if (m_BBPs.Find("HARDWARE").EditValue != null && m_BBPs.Find("HARDWARE").EditValue.ToLower().Contains("inspector"))
                {
                    chbLite.Checked = true;
                }
                // The flags are decoded only for type strings of two or more characters. Shorter
                // values leave all three boxes unchecked. Examples: "T1S" checks terminal, sleep
                // and fax; "T0" checks only terminal; "F0S" checks only sleep; "F2" checks only
                // fax.
                if (txtType.Text.Length > 1)
                {
                    if (txtType.Text.ToUpper().StartsWith("T"))
                    {
                        chbTerminal.Checked = true;
                    }
                    else
                    {
                        chbTerminal.Checked = false;
                    }

                    if (txtType.Text.ToUpper().EndsWith("S"))
                    {
                        chbSleep.Checked = true;
                    }
                    else
                    {
                        chbSleep.Checked = false;
                    }

                    if (!txtType.Text.ToUpper().StartsWith("T0") && !txtType.Text.ToUpper().StartsWith("F0") && (txtType.Text.ToUpper().StartsWith("T") || txtType.Text.ToUpper().StartsWith("F")))
                    {
                        chbFax.Checked = true;
                    }
                    else
                    {
                        chbFax.Checked = false;
                    }
                }
                // The IMEI suffix is added only for a non-null, non-empty IMEI. For example, modem
                // "M" with IMEI "123" gives "M (IMEI = 123)", and with no IMEI gives just "M".
                txtModem.Text = m_BBPs.Find("MODEM").EditValue + ((m_BBPs.Find("GSM_IMEI").EditValue != null && m_BBPs.Find("GSM_IMEI").EditValue.Length > 0) ? (" (IMEI = " + m_BBPs.Find("GSM_IMEI").EditValue + ")") : "");
                // The presence of Terminal_Firmware_Type alone decides whether the terminal counts
                // as active. When it is absent, the four terminal text boxes stay empty.
                if (m_BBPs.Find("Terminal_Firmware_Type").EditValue != null)
                {
                    chbTerminalActive.Checked = true;
                    txtTerminalHardware.Text = m_BBPs.Find("Terminal_HW").EditValue;
                    txtTerminalType.Text = m_BBPs.Find("Terminal_Firmware_Type").EditValue;
                    txtTerminalFirmware.Text = m_BBPs.Find("Terminal_Firmware").EditValue;
                    txtTerminalLanguage.Text = m_BBPs.Find("Terminal_Lang").EditValue;
                }
                else
                {
                    chbTerminalActive.Checked = false;
                }
                return true;
            }
            catch (Exception exc)
            {
                // Any exception in the block above lands here. The generic message is shown first,
                // then the exception itself, and false makes the Load handler close the form.
                MessageBox.Show(this, m_L.GetString(-1, "nepodarilo se nacist data z databaze"), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_L.ShowException(exc, true);
                return false;
            }
        }

        private void bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            ETSQLClass sc = new ETSQLClass();
            // Returning here leaves both message fields null, so the completion handler clears
            // both boxes.
            if (m_IdCar < 1) return;
            try
            {
                ETDataReader dr;
                string stQuery = string.Format("execute etuser.SMS_GetFromArchive @id_car = {0}, @sms = N'{1}'", m_IdCar, "hw(%");
                // Only the first row returned is read; any further rows are ignored.
                dr = sc.GetDr(m_DBCP, stQuery, ProcType.OutputTable);
                if (dr.Read())
                {
                    VER = dr.GetString("sms");
                    // FromOADate yields an unspecified-kind time, which ToLocalTime treats as UTC
                    // before shifting it to local time.
                    dtVER = DateTime.FromOADate(dr.GetDouble("cas_odeslani")).ToLocalTime();
                }
                dr.Close();

                // The same procedure runs again with a different message pattern. It reuses the
                // reader variable only after the first reader is closed.
                stQuery = string.Format("execute etuser.SMS_GetFromArchive @id_car = {0}, @sms = N'{1}'", m_IdCar, "iTerm STATUS%");
                dr = sc.GetDr(m_DBCP, stQuery, ProcType.OutputTable);
                if (dr.Read())
                {
                    TSTS = dr.GetString("sms");
                    dtTSTS = DateTime.FromOADate(dr.GetDouble("cas_odeslani")).ToLocalTime();
                }
                dr.Close();
            }
            catch (Exception exc)
            {
                // Whatever was assigned before the failure is kept and still shown by the
                // completion handler.
                m_L.ShowException(exc, true);
            }
        }

        private void bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Produces "dd.MM.yyyy HH:mm:ss -> message" when a message was read and an empty box
            // otherwise. This handler runs on the UI thread, so setting the text boxes here is
            // allowed.
            txtVER.Text = VER != null ? dtVER.ToString("dd.MM.yyyy HH:mm:ss") + " -> " + VER : "";
            txtTSTS.Text = TSTS != null ? dtTSTS.ToString("dd.MM.yyyy HH:mm:ss") + " -> " + TSTS : "";
        }
    }
}
