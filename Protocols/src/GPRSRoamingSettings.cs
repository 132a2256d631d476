/*
 * Lets the user edit which countries a unit may use GPRS roaming in. LoadValues fills the grid
 * from a stored procedure and colours each row by whether the country roams by default. It also
 * subtracts from a limit of 17 for every country whose current setting differs from that default.
 * Cell clicks toggle the roaming checkbox and adjust the remaining-change counter, refusing any
 * toggle that would push it below zero. btnOk_Click deletes the unit's stored entries and, in
 * custom mode, writes one entry per country that differs from its default. A row's background
 * colour is the only record of its default, so LoadValues must run before any toggle or save.
 */
#region Using

using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Common;
using static Common.CommonObjects;

#endregion

namespace Protocols
{
    public partial class GPRSRoamingSettings : Form
    {
        /// <summary>
        /// Cap on how many countries may differ from their default; the constructor and
        /// btnDefault_Click both reset ChangeLimit to it.
        /// </summary>
        const int MaxChangeLimit = 17;

        /// <summary>
        /// These ARGB values set the row colours and also serve as markers: comparing a cell's
        /// BackColor against them tells whether that country's default is roaming on (zoneEU) or
        /// off (otherCountries).
        /// </summary>
        int zoneEU = System.Drawing.Color.PeachPuff.ToArgb();
        int otherCountries = System.Drawing.Color.WhiteSmoke.ToArgb();

        /// <summary>
        /// Unit id passed to every procedure call; GPRSRoamingSettingsImport changes it after
        /// loading so the save targets another unit.
        /// </summary>
        public int m_iMJID;
        private DB_CP m_DBCP;
        private ETSQLClass m_SQL;
        private Localizer m_L;
        /// <summary>
        /// Changes still allowed; LoadValues spends one for each country already differing from its
        /// default.
        /// </summary>
        private int ChangeLimit;


        public GPRSRoamingSettings(DB_CP DBCP, int iMJID)
        {
            InitializeComponent();

            m_DBCP = DBCP;
            m_iMJID = iMJID;
            m_L = new Localizer(m_DBCP);
            m_SQL = new ETSQLClass();
            // The grid starts disabled; the radio handlers enable it only while custom settings
            // are selected.
            dgGPRS.Enabled = false;
            ChangeLimit = MaxChangeLimit;
        }
        
        /// <summary>
        /// Shows the dialog modally and returns null whether the user confirms or cancels. After an
        /// exception it shows the error and returns a message with the stack trace.
        /// </summary>
        public static string GPRSRoamingSettingsStart(DB_CP DBCP, int iMJID)
        {
            try
            { 
                GPRSRoamingSettings SR = new GPRSRoamingSettings(DBCP, iMJID);
                SR.Localize();
                SR.LoadValues();
                SR.ShowDialog();
                return null;
            }
            catch (Exception Ex)
            {
                Localizer.ShowExceptionS(Ex, true);
                return "GPRSRoamingSettings: " + Ex.Message + "\r\n(" + Ex.StackTrace + ")";
            }
        }
        /// <summary>
        /// Copies one unit's settings to another without showing the form. It loads values under
        /// the source id, switches m_iMJID to the target, then calls the save handler, which
        /// follows whichever radio button LoadValues selected.
        /// </summary>
        public static string GPRSRoamingSettingsImport(DB_CP DBCP, int IdMjSource, int IdMj)
        {
            try
            {
                GPRSRoamingSettings SR = new GPRSRoamingSettings(DBCP, IdMjSource);
                SR.LoadValues();
                SR.m_iMJID = IdMj;
                SR.btnOk_Click(null, null);
                return null;
            }
            catch (Exception Ex)
            {
                Localizer.ShowExceptionS(Ex, true);
                return "GPRSRoamingSettingsImport: " + Ex.Message + "\r\n(" + Ex.StackTrace + ")";
            }
        }

        #region Metody

        /// <summary>
        /// Replaces the designer texts with localized strings looked up by number, passing the
        /// Czech text as the default.
        /// </summary>
        private void Localize()
        {
            this.Text = m_L.GetString(30239, "GPRS roaming");
            gbGPRSRoaming.Text = m_L.GetString(30240, "Nastavení GPRS komunikace v roamingu");
            rbZoneEU.Text = m_L.GetString(30241, "komunikace omezena na zónu EU");
            rbOtherCountries.Text = m_L.GetString(30242, "vlastní nastavení");
            lblLegend.Text = m_L.GetString(30243, "Legenda:");
            lblZoneEU.Text = m_L.GetString(30244, "státy zóny EU");
            lblOtherCountries.Text = m_L.GetString(30245, "ostatní státy");
            lblChangeLimitTitle.Text = m_L.GetString(30246, "Možných změn:");
            lblNote.Text = m_L.GetString(30247, "Při vlastním nastavení roamingu lze oproti zóně EU přidat či odebrat max. 17 států");

            country.HeaderText = m_L.GetString(30248, "Název státu");
            roaming.HeaderText = m_L.GetString(30249, "Povolen roaming");
        }
        private void LoadValues()
        {
            ETDataReader DR;
            string SQLComm;
            int i;

            // The procedure returns one row per country with its name, current roaming flag,
            // default flag and code.
            SQLComm = "execute etuser.GPRS_GetRoaming @id_mj = " + m_iMJID.ToString() + ", @id_lang = " + m_DBCP.LangID.ToString();
            DR = m_SQL.GetDr(m_DBCP, SQLComm, ProcType.OutputTable);

            i = 0;
            dgGPRS.Rows.Clear();
            while (DR.Read())
            {
                dgGPRS.Rows.Add();
                dgGPRS.Rows[i].Cells["country"].Value = DR.GetString("country_name");
                dgGPRS.Rows[i].Cells["roaming"].Value = DR.GetInt32("roaming") > 0;
                dgGPRS.Rows[i].Cells["code"].Value = DR.GetInt32("country_code");
                if (DR.GetInt32("roaming_default") > 0)
                {
                    dgGPRS.Rows[i].Cells["country"].Style.BackColor = Color.FromArgb(zoneEU);
                    dgGPRS.Rows[i].Cells["roaming"].Style.BackColor = Color.FromArgb(zoneEU);
                    // An EU-default country with roaming off counts as a change. Example: two such
                    // countries plus one enabled non-EU country give 17 - 3 = 14.
                    if (DR.GetInt32("roaming") == 0) ChangeLimit--;
                }
                else
                {
                    dgGPRS.Rows[i].Cells["country"].Style.BackColor = Color.FromArgb(otherCountries);
                    dgGPRS.Rows[i].Cells["roaming"].Style.BackColor = Color.FromArgb(otherCountries);
                    if (DR.GetInt32("roaming") > 0) ChangeLimit--;
                }
                i++;
            }
            DR.Close();
            lblChangeLimit.Text = ChangeLimit.ToString(); 

            SQLComm = "execute etuser.GPRS_GetRoamingCount @id_mj = " + m_iMJID.ToString();
            // A positive count selects custom mode, otherwise the EU zone. Setting Checked raises
            // CheckedChanged, and the handlers enable or disable the grid to match.
            int iRoamingCount = m_SQL.GetScalar(m_DBCP, SQLComm, ProcType.OutputTable).ToInt32();
            if (iRoamingCount > 0)
            {
                rbOtherCountries.Checked = true;
            }
            else
            {
                rbZoneEU.Checked = true;
            }
        }
        #endregion

        #region Eventy

        /// <summary>
        /// Wired to rbZoneEU; selecting the EU zone locks the grid.
        /// </summary>
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                dgGPRS.Enabled = false;
            }
            else
            {
                dgGPRS.Enabled = true;
            }
        }
        /// <summary>
        /// Wired to rbOtherCountries; selecting custom settings unlocks the grid.
        /// </summary>
        private void radioButton2_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                dgGPRS.Enabled = true;
            }
            else
            {
                dgGPRS.Enabled = false;
            }
        }
        /// <summary>
        /// The roaming column is read-only, so the handler flips the value itself. A flip back to
        /// the row's default refunds one change, and any other flip spends one. Example: with
        /// ChangeLimit 0, enabling a non-EU country drops it to -1, so the flip is undone and the
        /// counter returns to 0.
        /// </summary>
        private void dgGPRS_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && dgGPRS.Columns[e.ColumnIndex].Name == "roaming")
            {
                dgGPRS[e.ColumnIndex, e.RowIndex].Value = !Convert.ToBoolean(dgGPRS[e.ColumnIndex, e.RowIndex].Value);
                DataGridViewCheckBoxCell dgCell = (DataGridViewCheckBoxCell)dgGPRS.Rows[e.RowIndex].Cells["roaming"];
                if ((Convert.ToBoolean(dgCell.Value) && dgCell.Style.BackColor == Color.FromArgb(zoneEU)) || (!Convert.ToBoolean(dgCell.Value) && dgCell.Style.BackColor == Color.FromArgb(otherCountries)))
                {
                    ChangeLimit++;
                }
                else
                {
                    ChangeLimit--;
                    if (ChangeLimit < 0) { ChangeLimit++; dgCell.Value = !Convert.ToBoolean(dgCell.Value); }
                }
                lblChangeLimit.Text = ChangeLimit.ToString();
            }
        }
        private void btnOk_Click(object sender, EventArgs e)
        {
            string SQLComm;
            if (rbZoneEU.Checked)
            {
                // In EU-zone mode, deleting the stored entries is the whole save.
                SQLComm = "execute etuser.GPRS_Delete @id_mj = " + m_iMJID.ToString();
                m_SQL.Exec(m_DBCP, SQLComm, ProcType.None);
            }
            else
            {
                SQLComm = "execute etuser.GPRS_Delete @id_mj = " + m_iMJID.ToString();
                m_SQL.Exec(m_DBCP, SQLComm, ProcType.None);

                // Only rows that differ from their default are written, with the checkbox state
                // sent as 1 or 0.
                foreach (DataGridViewRow dr in dgGPRS.Rows)
                {
                    if ((!Convert.ToBoolean(dr.Cells["roaming"].Value) && dr.Cells["roaming"].Style.BackColor == Color.FromArgb(zoneEU)) || (Convert.ToBoolean(dr.Cells["roaming"].Value) && dr.Cells["roaming"].Style.BackColor == Color.FromArgb(otherCountries)))
                    {
                        SQLComm = "execute etuser.GPRS_Add @id_mj = " + m_iMJID.ToString() + ", @country_code = " + dr.Cells["code"].Value.ToString() + ", @roaming_user = " + Convert.ToInt32(dr.Cells["roaming"].Value).ToString();
                        m_SQL.Exec(m_DBCP, SQLComm, ProcType.None);
                    }
                }
            }
        }
        private void btnDefault_Click(object sender, EventArgs e)
        {
            string SQLComm;
            // Deletes the entries in the database at once, without waiting for OK. It resets the
            // counter because LoadValues only ever decrements it, then reloads the grid and mode.
            SQLComm = "exec etuser.GPRS_Delete @id_mj = " + m_iMJID.ToString();
            m_SQL.Exec(m_DBCP, SQLComm, ProcType.None);
            ChangeLimit = MaxChangeLimit;
            LoadValues();
        }
        #endregion


    }
}
