/*
 * Shows a modal dialog where the user picks a date range, one or several cars and one of two radio
 * options, and reads these choices back through properties after it closes. The constructor only
 * stores its arguments and localizes the label and radio captions. The date control and the car
 * list are filled in the Load handler, so the read-back properties mean something only after the
 * dialog has been shown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace Common.Forms
  {
  public partial class SelectCarsAndPeriodAndRadioButtons : Form
    {
    private CommonObjects.DB_CP m_DBCP;
    private Localizer m_L;
    private Dictionary<int, object> m_SelectedCars;
    private bool m_boMultiSelect;
    private DateTime m_dtFrom, m_dtTo;


    public Dictionary<int, object> SelectedCars
      {
      get
        {
        return UC_CarList.LV_Info.SelectedItems;
        }
      }


    public SelectCarsAndPeriodAndRadioButtons(CommonObjects.DB_CP DBCP, Localizer L, Dictionary<int, object> SelectedCars,
      bool boMultiSelect, DateTime dtFrom, DateTime dtTo)
      {
      InitializeComponent();

      m_DBCP = DBCP;
      m_L = L;
      m_SelectedCars = SelectedCars;
      m_boMultiSelect = boMultiSelect;
      L_Select.Text = m_L.GetString(43096, L_Select.Text);
      RB_1.Text = m_L.GetString(43097, RB_1.Text);
      RB_2.Text = m_L.GetString(43098, RB_2.Text);
      m_dtFrom = dtFrom;
      m_dtTo = dtTo;
      }


    private void SelectCarsAndPeriodAndRadioButtons_Load(object sender, EventArgs e)
      {
      // lokalizace
      this.Text = m_L.GetString(40536, this.Text);
      B_OK.Text = m_L.GetString(10000, B_OK.Text);
      B_Cancel.Text = m_L.GetString(10002, B_Cancel.Text);

      // DateTime.MinValue means no bound was passed. For example, opened at 14:30 with both bounds
      // unset, the range runs from yesterday 00:00 to today 14:30.
      UC_FromTo.Init(m_L, m_dtFrom == DateTime.MinValue ? DateTime.Now.Date.AddDays(-1) : m_dtFrom,
        m_dtTo == DateTime.MinValue ? DateTime.Now : m_dtTo);

      UC_CarList.Init(m_DBCP, m_L, m_boMultiSelect, m_SelectedCars, (Dictionary<string, object>)null, 0);
      UC_CarList.ParentFunction = ParentFunction;
      }


    /// <summary>
    /// Passed to the car list as a callback. When the list invokes it, the dialog closes with OK
    /// and null is returned.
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
        return UC_FromTo.DT_From.Value;
        }
      }


    public DateTime To
      {
      get
        {
        return UC_FromTo.DT_To.Value;
        }
      }


    public int Car
      {
      get
        {
        // Reads the Tag of the first selected row, so at least one row must be selected. In
        // single-select mode B_OK_Click allows OK only when exactly one row is selected.
        return ((CommonObjects.CarInfo)UC_CarList.LV_Info.SelectedRows[0].Tag).Id;
        }
      }


    public string SelectedRadioButton
      {
      get
        {
        // "0" when RB_1 is checked, which is its designer default, and "1" when RB_2 is.
        return RB_1.Checked ? "0" : "1";
        }
      }


    private void B_OK_Click(object sender, EventArgs e)
      {
      if (m_boMultiSelect || UC_CarList.LV_Info.SelectedRows.Count == 1)
        {
        DialogResult = DialogResult.OK;
        }
      else
        {
        MessageBox.Show(m_L.GetString(10280, "neni vybrano vozidlo"));
        }
      }
    }
  }
