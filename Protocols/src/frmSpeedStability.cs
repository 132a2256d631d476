using System;
using System.Windows.Forms;

namespace Protocols
{
    /// <summary>
    /// Dialog for the speed stability constant; the caller reads nudValue after OK.
    /// </summary>
    public partial class frmSpeedStability : Form
    {
        Common.Localizer m_L;

        public frmSpeedStability(Common.Localizer L)
        {
            InitializeComponent();
            m_L = L;
        }

        private void frmSpeedStability_Load(object sender, EventArgs e)
        {
            this.Text = m_L.GetString(30292, this.Text);
            lblValue.Text = m_L.GetString(30293, lblValue.Text);
            btnOk.Text = m_L.GetString(10000, btnOk.Text);
            btnCancel.Text = m_L.GetString(10002, btnCancel.Text);
        }
    }
}
