using System;
using System.Windows.Forms;

namespace Protocols
{
    /// <summary>
    /// Dialog for the critical-braking limit: a speed drop within a time. The caller reads
    /// nudSpeedChange and txtTimeChange after OK.
    /// </summary>
    public partial class frmCriticalBraking : Form
    {
        Common.Localizer m_L;

        public frmCriticalBraking(Common.Localizer L)
        {
            InitializeComponent();
            m_L = L;
        }

        private void frmCriticalBraking_Load(object sender, EventArgs e)
        {
            this.Text = m_L.GetString(30278, this.Text);
            lblSpeedChange.Text = m_L.GetString(30279, lblSpeedChange.Text);
            lblTimeChange.Text = m_L.GetString(30281, lblTimeChange.Text);
            btnOk.Text = m_L.GetString(10000, btnOk.Text);
            btnCancel.Text = m_L.GetString(10002, btnCancel.Text);
        }

        private void frmCriticalBraking_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult != DialogResult.OK)
                return;

            // The time is stored in tenths of a second in one byte, so 0 to 25.5 s fits.
            double d = Common.CommonMethods.ETConvert.StringToDoubleEx(txtTimeChange.Text);
            if (d <= 0 || d > 25.5)
            {
                MessageBox.Show(m_L.GetString(30282, "cas musi byt v rozsahu 0,1 - 25,5 s"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
        }
    }
}
