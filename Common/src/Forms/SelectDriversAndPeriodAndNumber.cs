/*
 * Dialog that collects a date range, drivers from a list and a free-text value, which the caller
 * reads through the properties after it closes with OK. The constructor only stores its arguments,
 * and the Load handler fills the period control and the driver list from them. OK runs the
 * optional check callback on the text and closes only if it does not throw, while the driver
 * list's callback closes the dialog as OK without that check.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using static Common.CommonObjects;

namespace Common.Forms
{
  public partial class SelectDriversAndPeriodAndNumber : Form
  {
    private DB_CP m_DBCP;
    private Localizer m_L;
    private Dictionary<int, object> m_SelectedDrivers;
    private bool m_boMultiSelect;
    private DateTime m_dtFrom;
    private DateTime m_dtTo;
    /// <summary>
    /// Receives the text box content and the caller's par; its return value is ignored, and
    /// throwing is how it rejects the input.
    /// </summary>
    public delegate object CheckDelegate(string Data, object par);
    private CheckDelegate m_CheckFunction;
    private object m_Par;

    public Dictionary<int, object> SelectedDrivers { get { return UC_DriverList.LV_Info.SelectedItems; } }

    public SelectDriversAndPeriodAndNumber(DB_CP DBCP, Localizer L, Dictionary<int, object> SelectedDrivers, bool boMultiSelect, string Data, int iNumberLocalize, DateTime dtFrom, DateTime dtTo, CheckDelegate CheckFunction, object par)
    {
      InitializeComponent();
      m_DBCP = DBCP; m_L = L;
      m_SelectedDrivers = SelectedDrivers;
      m_boMultiSelect = boMultiSelect;
      T_Number.Text = Data;
      L_Number.Text = m_L.GetString(iNumberLocalize, L_Number.Text);
      m_dtFrom = dtFrom; m_dtTo = dtTo;
      m_CheckFunction = CheckFunction; m_Par = par;
    }

    private void SelectDriversAndPeriod_Load(object sender, EventArgs e)
    {
      Text = m_L.GetString(40393, Text);
      B_OK.Text = m_L.GetString(10000, B_OK.Text);
      B_Cancel.Text = m_L.GetString(10002, B_Cancel.Text);

      // The default range is the last calendar month: on 15 March, dtFrom becomes 1 February 00:00
      // and the end 28 February 23:59:59. DateTime.MinValue in either stored bound selects its
      // default.
      DateTime dtTo = DateTime.Now, dtFrom = dtTo.AddMonths(-1);
      dtFrom = new DateTime(dtFrom.Year, dtFrom.Month, 1);

      UC_FromTo.Init(m_L, m_dtFrom == DateTime.MinValue ? dtFrom : m_dtFrom, m_dtTo == DateTime.MinValue ? dtFrom.AddMonths(1).AddSeconds(-1) : m_dtTo);
      
      UC_DriverList.Init(m_DBCP, m_L, m_boMultiSelect, m_SelectedDrivers, null, 0);
      UC_DriverList.ParentFunction = ParentFunction;
    }

    private object ParentFunction(params object[] pars) {
      DialogResult = DialogResult.OK;
      return null;
    }
    public DateTime From { get { return UC_FromTo.DT_From.Value; } }

    public DateTime To { get { return UC_FromTo.DT_To.Value; } }

    /// <summary>
    /// Assumes at least one selected row; with none, indexing SelectedRows fails.
    /// </summary>
    public int Driver { get { return ((DriverInfo)UC_DriverList.LV_Info.SelectedRows[0].Tag).ID; } }

    public string Data { get { return T_Number.Text; } }

    private void B_OK_Click(object sender, EventArgs e)
    {
      try
      {
        if (m_CheckFunction != null)
          m_CheckFunction(T_Number.Text, m_Par);
        DialogResult = DialogResult.OK;
      }
      catch (Exception ex)
      {
        // DialogResult stays unset, so the dialog remains open for correction.
        T_Number.Focus();
        m_L.ShowException(ex);
        return;
      }
    }
  }
}
