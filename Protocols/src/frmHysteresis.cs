using System;
using System.Windows.Forms;

namespace Protocols
{
    /// <summary>
    /// Dialog for the low and high detection limits of a counter; the caller reads nudMin and
    /// nudMax after OK.
    /// </summary>
    public partial class frmHysteresis : Form
    {
        Common.Localizer m_L;

        public frmHysteresis(Common.Localizer L)
        {
            InitializeComponent();
            m_L = L;
        }

        private void frmHysteresis_Load(object sender, EventArgs e)
        {
            this.Text = m_L.GetString(30291, this.Text);
            lblMin.Text = m_L.GetString(30294, lblMin.Text);
            lblMax.Text = m_L.GetString(30295, lblMax.Text);
            btnOk.Text = m_L.GetString(10000, btnOk.Text);
            btnCancel.Text = m_L.GetString(10002, btnCancel.Text);
        }

        private void frmHysteresis_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK && nudMin.Value > nudMax.Value)
            {
                MessageBox.Show(m_L.GetString(30275, "zadane meze musi byt rostouci"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
        }
    }
}
