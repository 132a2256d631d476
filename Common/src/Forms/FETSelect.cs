/*
 * Dialog that lists a column definition's rows in a filterable grid, preselects and scrolls to a
 * given row, and sets DialogResult to OK on a double click or the OK button. The grid is public,
 * so the chosen row stays reachable after the dialog returns.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace Common.Forms
{
    public partial class FETSelect : Form
    {
        private Localizer m_L;
        private GridFilter.IColumnDefinition m_Data;
        private int m_iRow;

        public GridFilter LV;

        public FETSelect(Localizer L, GridFilter.IColumnDefinition data, int irow, int iTitleMsg)
        {
            InitializeComponent();

            m_L = L;
            m_Data = data;
            m_iRow = irow;

            this.Text = m_L.GetString(iTitleMsg, this.Text);

            B_Cancel.Text = m_L.GetString(10002, B_Cancel.Text);
            B_OK.Text = m_L.GetString(10000, B_OK.Text);
        }

        private void FETSelect_Load(object sender, EventArgs e)
        {
            LV.InitFilters(m_L, m_Data, true, null);
            LV.EnableFilters = true;
            // select correct row
            if (m_iRow != -1)
            {
                LV.Rows[m_iRow].Selected = true;
                try { LV.FirstDisplayedScrollingRowIndex = m_iRow; }
                catch (Exception) { }
            }
        }

        private void LV_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void B_OK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }
    }
}
