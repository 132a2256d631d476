/*
 * Adds or edits one distance correction for a car's history record and saves it through the
 * ETUser.CarData_SetDistanceCorrection stored procedure. The constructor localizes the texts and
 * sets up the type radio buttons. With no item it looks up the history entry for the offered date
 * and keeps doing so whenever the date changes. With an item it loads that item's values and locks
 * the date. The lookup stores the record id in m_iRecord and fills both distance boxes. B_OK_Click
 * sends that id, the entered value times 1000 and the chosen type. The dialog closes with OK only
 * after the save succeeds.
 */
using System;
using System.Data;
using System.Windows.Forms;
using static Common.CommonObjects;
using static Common.CommonMethods;

namespace Common.Forms
{
    public partial class FDistanceCorrectionItem : Form
    {
        DB_CP m_DBCP;
        ETSQLClass m_SQL = new ETSQLClass();
        Localizer m_L;

        /// <summary>
        /// Car whose history is searched when a date is picked; it is used only by the date lookup.
        /// </summary>
        Int32 m_iCarID;
        /// <summary>
        /// History record that the save targets; -1 means no entry was found for the date, and in
        /// that state OK is disabled for new corrections.
        /// </summary>
        Int32 m_iRecord = -1;
        /// <summary>
        /// Null when adding a correction; otherwise supplies the record id, date, distances and
        /// type to edit.
        /// </summary>
        FDistanceCorrection.CORRECTION_ITEM m_Item;

        /// <summary>
        /// Item null adds a correction at the history record found for the chosen date, else the
        /// item's record is edited. iTypes is a mask of allowed types (1 standard, 2 backward),
        /// iTypeDefault the type preselected for a new correction, dtLast the date of the last
        /// listed correction (DateTime.MaxValue when there is none), offered as the new date.
        /// </summary>
        public FDistanceCorrectionItem(DB_CP DBCP, Int32 iCarID, Localizer L, FDistanceCorrection.CORRECTION_ITEM Item,
            Int32 iTypes, Int32 iTypeDefault, DateTime dtLast)
        {
            InitializeComponent();

            m_DBCP = DBCP;
            m_iCarID = iCarID;
            m_L = L;
            m_Item = Item;

            Text = m_L.GetString(32132, Text);
            L_Date.Text = m_L.GetString(10235, L_Date.Text);
            L_Distance.Text = m_L.GetString(10327, L_Distance.Text);
            L_NewDistance.Text = m_L.GetString(32132, L_NewDistance.Text);
            GB_Type.Text = m_L.GetString(10232, GB_Type.Text);
            RB_Standard.Text = m_L.GetString(31186, RB_Standard.Text);
            RB_Backward.Text = m_L.GetString(31187, RB_Backward.Text);
            B_OK.Text = m_L.GetString(10000, B_OK.Text);
            B_Cancel.Text = m_L.GetString(10002, B_Cancel.Text);

            RB_Standard.Enabled = (iTypes & 1) != 0;
            RB_Backward.Enabled = (iTypes & 2) != 0;
            Byte bType = m_Item == null ? (Byte)iTypeDefault : m_Item.Type;
            // Backward is chosen only if it is allowed and is either requested or the only allowed
            // type. For example, iTypes 2 selects backward whatever bType is, and iTypes 1 always
            // leaves standard selected.
            RB_Backward.Checked = RB_Backward.Enabled && (bType == (Byte)Defines.CorrectionType.cor_Backward || !RB_Standard.Enabled);
            RB_Standard.Checked = !RB_Backward.Checked;

            if (m_Item == null)
            {
                // The value is set before the handler is attached, so no event fires here; the
                // explicit call below does the first lookup exactly once.
                DTP_Date.Value = dtLast == DateTime.MaxValue ? DateTime.Now : dtLast;
                DTP_Date_ValueChanged(null, null);
                DTP_Date.ValueChanged += DTP_Date_ValueChanged;
            }
            else
            {
                m_iRecord = m_Item.HistoryID;
                DTP_Date.Value = m_Item.Date;
                // Locking the date keeps m_iRecord tied to the edited item's HistoryID, since no
                // lookup can replace it.
                DTP_Date.Enabled = false;
                // Stored distances are shown divided by 1000 with two decimals, e.g. 123456 shows
                // as 123.46.
                T_Distance.Text = (m_Item.Distance / 1000d).ToString("0.00");
                T_NewDistance.Text = (m_Item.DistanceCorrected / 1000d).ToString("0.00");
            }
        }

        private void DTP_Date_ValueChanged(object sender, EventArgs e)
        {
            HistoryEntry entry = null;
            try
            {
                entry = History.GetEntryP(m_DBCP, m_iCarID, DTP_Date.Value);
            }
            catch (Exception ex)
            {
                // After an error, entry stays null, so the form falls back to the no-record state
                // below.
                m_L.ShowException(ex);
            }

            m_iRecord = entry == null ? -1 : entry.Id;
            // Both boxes start from the found distance, so the correction defaults to no change.
            // "N/A" appears when there is no entry, and OK is then disabled.
            T_Distance.Text = T_NewDistance.Text = entry == null ? "N/A" : (entry.Distance / 1000d).ToString("0.00");
            B_OK.Enabled = entry != null;
        }

        private void B_OK_Click(object sender, EventArgs e)
        {
            Cursor cur = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                // The entered value is scaled back to the stored unit and rounded, e.g. "123.46"
                // becomes 123460.
                Int64 lDistance = (Int64)Math.Round(ETConvert.StringToDouble(T_NewDistance.Text) * 1000);

                ETDbCommand cmd = m_SQL.Open(m_DBCP);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "ETUser.CarData_SetDistanceCorrection";
                m_SQL.AddParameter(m_DBCP, cmd, "@iRecord", SqlDbType.Int, m_iRecord);
                m_SQL.AddParameter(m_DBCP, cmd, "@iDistanceCorr", SqlDbType.BigInt, lDistance);
                m_SQL.AddParameter(m_DBCP, cmd, "@iRecalc", SqlDbType.TinyInt,
                    RB_Backward.Checked ? (Byte)Defines.CorrectionType.cor_Backward : (Byte)Defines.CorrectionType.cor_Standard);
                // The finally block closes the command even when Exec throws; the outer catch then
                // reports the error.
                try { m_SQL.Exec(m_DBCP, cmd, ProcType.OutputReturn); }
                finally { cmd.Close(); }
            }
            catch (Exception ex)
            {
                m_L.ShowException(ex);
                // Returning here skips setting DialogResult, so the dialog stays open after a
                // failed save.
                return;
            }
            finally
            {
                // Runs on success and on failure, so the wait cursor never stays on.
                Cursor = cur;
            }

            DialogResult = DialogResult.OK;
        }
    }
}
