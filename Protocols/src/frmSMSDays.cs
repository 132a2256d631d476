using System;
using System.Globalization;
using System.Windows.Forms;

namespace Protocols
{
    /// <summary>
    /// Dialog for the days of the week of a phone slot's daily SMS (DAY_SMS). DayFlag holds one
    /// bit per day, bit 0 Monday to bit 6 Sunday, and is written to the unit as one byte.
    /// </summary>
    public partial class frmSMSDays : Form
    {
        Common.Localizer m_L;
        CheckBox[] m_Days;

        public frmSMSDays(Common.Localizer L, int dayFlag)
        {
            InitializeComponent();
            m_L = L;
            m_Days = new CheckBox[] { chbDay1, chbDay2, chbDay3, chbDay4, chbDay5, chbDay6, chbDay7 };
            DayFlag = dayFlag;
        }

        public int DayFlag
        {
            get
            {
                int flag = 0;
                for (int i = 0; i < m_Days.Length; i++)
                    if (m_Days[i].Checked)
                        flag |= 1 << i;
                return flag;
            }
            set
            {
                for (int i = 0; i < m_Days.Length; i++)
                    m_Days[i].Checked = (value & (1 << i)) != 0;
            }
        }

        private void frmSMSDays_Load(object sender, EventArgs e)
        {
            this.Text = m_L.GetString(30299, this.Text);
            // DayNames starts with Sunday.
            string[] names = CultureInfo.CurrentCulture.DateTimeFormat.DayNames;
            for (int i = 0; i < m_Days.Length; i++)
                m_Days[i].Text = names[(i + 1) % 7];
            btnOk.Text = m_L.GetString(10000, btnOk.Text);
            btnCancel.Text = m_L.GetString(10002, btnCancel.Text);
        }
    }
}
