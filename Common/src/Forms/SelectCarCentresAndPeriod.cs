/*
 * Dialog for choosing a period and car centres. The constructor only stores its arguments; the
 * Load handler then localizes the captions and fills the date range and centre list from them.
 * Afterwards the caller reads From, To, SelectedCentres or Centre, and a callback from the centre
 * list can set DialogResult to OK.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Common.Forms
{
    public partial class SelectCarCentresAndPeriod : Form
    {
        private CommonObjects.DB_CP m_DBCP;
        private Localizer m_L;
        private Dictionary<int, object> m_SelectedCentres;
        private bool m_boMultiSelect;
        private DateTime m_dtFrom;
        private DateTime m_dtTo;

        /// <summary>
        /// Reads the centre list's grid selection when called, so it shows the current state rather
        /// than the dictionary given to the constructor.
        /// </summary>
        public Dictionary<int, object> SelectedCentres
        {
            get
            {
                return UC_CentreList.LV_Info.SelectedItems;
            }
        }

        public SelectCarCentresAndPeriod(CommonObjects.DB_CP DBCP, Localizer L, Dictionary<int, object> SelectedCentres, bool boMultiSelect, DateTime dtFrom, DateTime dtTo)
        {
            InitializeComponent();
            
            m_DBCP = DBCP;
            m_L = L;
            m_SelectedCentres = SelectedCentres;
            m_boMultiSelect = boMultiSelect;
            m_dtFrom = dtFrom;
            m_dtTo = dtTo;
        }

        private void SelectCarCentresAndPeriod_Load(object sender, EventArgs e)
        {
            this.Text = m_L.GetString(43601, this.Text);
            B_OK.Text = m_L.GetString(10000, B_OK.Text);
            B_Cancel.Text = m_L.GetString(10002, B_Cancel.Text);
            // DateTime.MinValue means no value was given: the start then defaults to midnight of
            // the previous day and the end to the current time.
            this.UC_FromTo.Init(m_L,
                m_dtFrom == DateTime.MinValue ? DateTime.Now.Date.AddDays(-1) : m_dtFrom,
                m_dtTo == DateTime.MinValue ? DateTime.Now : m_dtTo);

            UC_CentreList.Init(m_DBCP, m_L, m_boMultiSelect, m_SelectedCentres);
            UC_CentreList.ParentFunction = new UC_CarCentreList.ParentFunctionDelegate(ParentFunction);
        }
        /// <summary>
        /// Setting DialogResult on a modally shown form closes it, so this callback acts like
        /// pressing OK; its arguments are ignored.
        /// </summary>
        private object ParentFunction(params object[] pars)
        {
            DialogResult = DialogResult.OK;
            
            return null;
        }

        public DateTime From
        {
            get
            {
                return this.UC_FromTo.DT_From.Value;
            }
        }
        public DateTime To
        {
            get
            {
                return this.UC_FromTo.DT_To.Value;
            }
        }
        /// <summary>
        /// Expects a highlighted row whose Tag is a CarCentre; with no selected row,
        /// SelectedRows[0] throws.
        /// </summary>
        public int Centre
        {
            get
            {
                return ((CommonObjects.CarCentre)UC_CentreList.LV_Info.SelectedRows[0].Tag).Id;
            }
        }
    }
}
