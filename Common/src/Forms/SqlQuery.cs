/*
 * Runs the SQL typed into T_Sql against the connection and shows the rows in a grid with a row
 * count. On an error, the grid is cleared and the exception message is shown instead. F5 without
 * modifiers runs the query too, because KeyPreview lets the form see keys first.
 */
using System;
using System.Data;
using System.Windows.Forms;
using static Common.CommonObjects;

namespace Common.Forms
{
    public partial class SqlQuery : Form
    {
        DB_CP m_DBCP;
        ETSQLClass m_SQL = new ETSQLClass();

        public SqlQuery(DB_CP DBCP)
        {
            InitializeComponent();

            m_DBCP = DBCP;
            // Appends the host and database name to the title, so it is clear which database the
            // query will run against.
            Text += " - " + m_DBCP.DB_Host + " / " + m_DBCP.DB_DBName;
        }

        private void B_Run_Click(object sender, EventArgs e)
        {
            Cursor cur = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                DataView dv = m_SQL.GetDV(m_DBCP, T_Sql.Text, ProcType.OutputTable);
                DGV_Result.DataSource = dv;
                L_Status.Text = String.Format("pocet radku: {0}", dv.Count);
            }
            catch (Exception ex)
            {
                DGV_Result.DataSource = null;
                L_Status.Text = ex.Message;
            }
            finally
            {
                Cursor = cur;
            }
        }

        private void SqlQuery_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5 && e.Modifiers == Keys.None)
            {
                // Marking the key as handled stops the focused control from also processing F5.
                e.Handled = true;
                B_Run_Click(null, null);
            }
        }
    }
}
