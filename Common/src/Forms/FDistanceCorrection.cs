/*
 * Shows the odometer distance corrections of one car in a modal dialog and lets the user add, edit
 * or delete them. The static Correction entry point builds the form, localizes it, loads the rows
 * and shows it. Each list row carries a CORRECTION_ITEM in its Tag, which the button handlers read
 * to fill the item dialog or the delete call. After every change, LoadValues rebuilds the list and
 * the button state is refreshed. Separately, a timer and background worker take turns fetching the
 * time of the last recalculated sample, passing the result through m_o.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using static Common.CommonObjects;

namespace Common.Forms
{
    public partial class FDistanceCorrection : Form
    {
        /// <summary>
        /// Connection data, query helper and localizer shared by all database calls and strings of
        /// the form.
        /// </summary>
        DB_CP   m_DBCP;
        ETSQLClass m_SQL = new ETSQLClass();
        Localizer m_L;

        Int32   m_iCarID;
        /// <summary>
        /// Correction types allowed (1 to 3) and the default type (1 or 2), read in LoadValues and
        /// handed to the item dialog.
        /// </summary>
        Int32   m_iTypes;
        Int32   m_iTypeDefault;
        String  m_sCarName;
        /// <summary>
        /// Written by W_Refresh_DoWork on the worker thread and read by
        /// W_Refresh_RunWorkerCompleted on the UI thread; it keeps its previous value when a query
        /// fails.
        /// </summary>
        ETScalarObject m_o;


        /// <summary>
        /// One list row, kept in the ListViewItem.Tag so the handlers can get the record id, date
        /// and type without parsing display text.
        /// </summary>
        public class CORRECTION_ITEM
        {
            public Int32 HistoryID;
            public Int64 Distance;
            public Int64 DistanceCorrected;
            public DateTime Date;
            public Byte Type;

            public CORRECTION_ITEM(Int32 iHistoryID, Int64 lDistance, Int64 lCorrection,  DateTime dtDate, Byte bType)
            {
                HistoryID = iHistoryID;
                // The incoming distance is the corrected one, so the raw value is rebuilt by
                // subtracting the correction: 150000 and 2000 give Distance 148000 and
                // DistanceCorrected 150000.
                Distance = lDistance - lCorrection;
                DistanceCorrected = lDistance;
                Date = dtDate;
                Type = bType;
            }
        }

        /// <summary>
        /// Returns null after the dialog closes normally, or the exception message after showing it
        /// to the user.
        /// </summary>
        public static String Correction(DB_CP DBCP, Int32 iCarID, Localizer L)
        {
            try
            {
                using (FDistanceCorrection dC = new FDistanceCorrection(DBCP, iCarID, L)) // Mono's finalizer of an undisposed dialog crashes
                {
                    dC.Localize();
                    dC.LoadValues();
                    dC.ShowDialog();
                }
                return null;
            }
            catch (Exception ex)
            {
                L.ShowException(ex, true);
                return ex.Message;
            }
        }

        public FDistanceCorrection(DB_CP DBCP, Int32 iCarID, Localizer L)
        {
            InitializeComponent();
            
            m_DBCP = DBCP;
            m_iCarID = iCarID;
            // A null localizer is replaced by a new one built from the same connection.
            if (L == null)
                m_L = new Localizer(m_DBCP);
            else
                m_L = L;

            CarInfo Car = new CarInfo(m_DBCP, m_iCarID);
            m_sCarName = Car.ToString();

            // zjistit posledni prepoctena data
            TM_Refresh_Tick(null, null);
        }

        private void Localize()
        {
            Text = m_L.GetString(32130, Text) + " " + m_sCarName;
            L_LastData.Text = m_L.GetString(31188, L_LastData.Text);

            B_Add.Text = m_L.GetString(16031, B_Add.Text);
            B_Edit.Text = m_L.GetString(16035, B_Edit.Text);
            B_Delete.Text = m_L.GetString(16036, B_Delete.Text);
            B_Cancel.Text = m_L.GetString(10008, B_Cancel.Text);
        }

        private void LoadValues()
        {
            // These defaults apply when the property row is missing; a row that is present
            // overrides both.
            m_iTypes = 1;   // implicitni 
            m_iTypeDefault = 1; // implicitni typ vycteni

            ListViewItem item;

            String sProc = "execute etuser.System_Get @name = N'DistanceCorrectionProperties'";
            ETDataReader dr = m_SQL.GetDr(m_DBCP, sProc, ProcType.OutputTable);
            if (dr.Read())
            {
                m_iTypes = Convert.ToInt32(dr.GetString("value_text"));
                m_iTypeDefault = Convert.ToInt32(Math.Round(dr.GetDouble("value_float")));
            }
            dr.Close();

            if (m_iTypes < 1 || m_iTypes > 3)
                throw new Exception(m_L.GetString(31196, "spatny typ korekce v db"));

            if (m_iTypeDefault < 1 || m_iTypeDefault > 2)
                throw new Exception(m_L.GetString(31197, "spatny implicitni typ korekce v db"));

            // nacteni korekci
            LV_Corrections.Clear();
            LV_Corrections.Columns.Add(m_L.GetString(10235, "date"), 125);
            LV_Corrections.Columns.Add(m_L.GetString(10327, "distance"), 90);
            LV_Corrections.Columns.Add(m_L.GetString(32132, "correction"), 90);
            LV_Corrections.Columns.Add(m_L.GetString(10232, "type"), 80);

            sProc = String.Format("execute etuser.CarData_GetCorrections @id_car = {0}", m_iCarID);
            dr = m_SQL.GetDr(m_DBCP, sProc, ProcType.OutputTable);
            while (dr.Read())
            {
                // Result columns are used by position: 0 record id, 1 date, 2 correction, 3
                // corrected distance, 4 type. Distances are divided by 1000 for display, so 150000
                // shows as "150.00"; type 2 is shown as backward, every other value as standard.
                item =
                    new ListViewItem(new String[]
                        {
                            CommonMethods.Round(dr.GetDateTime(1)).ToLocalTime().ToString("dd.MM.yyyy HH:mm:ss"),
                            (dr.GetInt64(3)/1000d).ToString("0.00"),
                            (dr.GetInt64(2)/1000d).ToString("0.00"),
                            dr.GetByte(4) == 2 ? m_L.GetString(31187, "zpetna") : m_L.GetString(31186, "standardni"),
                        });

                item.Tag = new CORRECTION_ITEM(dr.GetInt32(0), dr.GetInt64(3), dr.GetInt64(2), 
                    CommonMethods.Round(dr.GetDateTime(1)).ToLocalTime(), dr.GetByte(4));
                LV_Corrections.Items.Add(item);
            }
            dr.Close();
        }

        private void LV_Corrections_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (LV_Corrections.SelectedItems.Count == 0)
            {
                B_Edit.Enabled = B_Delete.Enabled = false;
            }
            else
            {
                // Only the first row of the list can be edited or deleted.
                B_Edit.Enabled = B_Delete.Enabled = LV_Corrections.SelectedItems[0].Index == 0;
            }

            // backward correction - edit not allowed
            if (LV_Corrections.SelectedItems.Count > 0 &&
                ((CORRECTION_ITEM)LV_Corrections.SelectedItems[0].Tag).Type == (Byte)Defines.CorrectionType.cor_Backward)
            {
                // A backward correction can still be deleted but not edited.
                B_Edit.Enabled = false;
            }
        }

        private void B_Add_Click(object sender, EventArgs e)
        {
            // The date of the last row limits the new correction; with an empty list
            // DateTime.MaxValue is passed instead.
            DateTime dt = DateTime.MaxValue;
            if (LV_Corrections.Items.Count > 0)
                dt = ((CORRECTION_ITEM)LV_Corrections.Items[LV_Corrections.Items.Count - 1].Tag).Date;

            FDistanceCorrectionItem d = new FDistanceCorrectionItem(m_DBCP, m_iCarID, m_L, 
                null, 
                m_iTypes, 
                m_iTypeDefault, 
                dt);
            if (d.ShowDialog() == DialogResult.OK)
            {
                // The list is reloaded only when the item dialog reports OK.
                LoadValues();
            }
            d.Dispose();

            // Reloading drops the selection, so the buttons are recomputed here.
            LV_Corrections_SelectedIndexChanged(null, null);
        }

        private void B_Edit_Click(object sender, EventArgs e)
        {
            DateTime dt = DateTime.MaxValue;
            if (LV_Corrections.Items.Count > 0)
                dt = ((CORRECTION_ITEM)LV_Corrections.Items[LV_Corrections.Items.Count - 1].Tag).Date;

            // The button is enabled only with a selected row, so SelectedItems[0] exists here.
            FDistanceCorrectionItem d = new FDistanceCorrectionItem(m_DBCP, m_iCarID, m_L, 
                (CORRECTION_ITEM)LV_Corrections.SelectedItems[0].Tag, 
                m_iTypes, 
                m_iTypeDefault, 
                dt);
           
            if (d.ShowDialog() == DialogResult.OK)
            {
                LoadValues();
            }
            d.Dispose();

            LV_Corrections_SelectedIndexChanged(null, null);
        }

        private void B_Delete_Click(object sender, EventArgs e)
        {
            // No is the default button, so pressing Enter does not delete.
            if (MessageBox.Show(
                m_L.GetString(10385, "opravdu smazat?"),
                "EchoTrack",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                return;

            // A distance of -1 is what this call sends for a delete; the stored type is passed as
            // the recalculation mode.
            String sProc = String.Format("execute etuser.CarData_SetDistanceCorrection @iRecord = {0}, " +
                                            "@iDistanceCorr = -1, @iRecalc = {1}",
                ((CORRECTION_ITEM)LV_Corrections.SelectedItems[0].Tag).HistoryID,
                ((CORRECTION_ITEM)LV_Corrections.SelectedItems[0].Tag).Type);

            Cursor cur = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                // On failure the error is shown and the list is left as it was; the finally block
                // restores the cursor in both cases.
                m_SQL.Exec(m_DBCP, sProc, ProcType.OutputReturn);
            }
            catch (Exception ex)
            {
                m_L.ShowException(ex);
                return;
            }
            finally
            {
                Cursor = cur;
            }

            // Date and type are read before LoadValues, which rebuilds the list and clears the
            // selection.
            String sDate = ((CORRECTION_ITEM)LV_Corrections.SelectedItems[0].Tag).Date.ToString("dd.MM.yyyy HH:mm:ss");
            String sType = ((CORRECTION_ITEM)LV_Corrections.SelectedItems[0].Tag).Type == (Byte)Defines.CorrectionType.cor_Backward ?
                m_L.GetString(31218, "zpětná") : m_L.GetString(31219, "standardní"); 

            // log to EL
            sProc = "execute etuser.EventLog_Add " +
                "@event_type = 'INFO', " +
                "@event_time = " + DateTime.Now.ToUniversalTime().ToOADate().ToString().Replace(",", ".") + ", " +
                "@event_text = N'" + String.Format(m_L.GetString(31216, "Zrušena {0} korekce vzdálenosti k datu {1}"), sType, sDate).Replace("'", "''") + "', " +
                "@id_car = " + m_iCarID.ToString() + ", " +
                "@id_operator = " + m_DBCP.UserID + ", " +
                "@id_sms = -1, " +
                "@flags = " + Convert.ToInt32(OBFlags.Info).ToString() + ", " +
                "@status = 0, " +
                "@add_to_udalosti = 0";

            // A failed log entry is ignored; the correction is already deleted.
            try { m_SQL.Exec(m_DBCP, sProc, ProcType.OutputReturnTable); }
            catch (Exception)
            { }

            LoadValues();
            LV_Corrections_SelectedIndexChanged(null, null);
        }

        private void TM_Refresh_Tick(object sender, EventArgs e)
        {
            // Stopping the timer while the worker runs keeps queries from overlapping; the
            // completion handler starts it again.
            W_Refresh.RunWorkerAsync();
            TM_Refresh.Stop();
        }

        private void W_Refresh_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                String sProc = String.Format("select etuser.GetLastRecalcSample({0})", m_iCarID);
                // Errors are swallowed here, so the completion handler sees the old value or null.
                m_o = m_SQL.GetScalar(m_DBCP, sProc, ProcType.OutputTable);
            }
            catch (Exception)
            { }
        }

        private void W_Refresh_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                try
                {
                    // A null or non-numeric result throws here and the box shows "N/A".
                    T_LastData.Text = DateTime.FromOADate(m_o.ToDouble()).ToLocalTime().ToString("dd.MM.yyyy HH:mm:ss");
                }
                catch (Exception)
                {
                    T_LastData.Text = "N/A";
                }
                
                // Restarting the timer here gives a new query 30 seconds after each one finishes.
                TM_Refresh.Start();
            }
            catch (Exception ex)
            {
                m_L.ShowException(ex, true);
            }
        }
    }
}
