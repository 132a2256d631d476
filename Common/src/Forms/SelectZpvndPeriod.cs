/*
 * Dialog for choosing a date-time range and one of two criteria, read back through DateBegin,
 * DateEnd and Type once it closes. OK and Cancel close it through their DialogResult without any
 * check. The constructor presets the pickers, Load localizes the captions and fills the criterion
 * list, and the Presets button opens a menu whose items set both pickers to a named range.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using static Common.CommonObjects;

namespace Common.Forms {
  public partial class SelectZpvndPeriod : Form {

    private DB_CP m_DBCP;
    private Localizer m_L;
    DateTime m_dtFrom;
    DateTime m_dtTo;

    public DateTime DateBegin { get { return dtpDateBegin.Value; } }
    public DateTime DateEnd { get { return dtpDateEnd.Value; } }
    /// <summary>
    /// The Id of the selected item, or -1 when nothing is selected, which Init prevents by
    /// selecting the first item.
    /// </summary>
    public int Type { get { return cmbType.SelectedItem != null ? ((Simple)cmbType.SelectedItem).Id : -1; } }

    public SelectZpvndPeriod(DB_CP DBCP, Localizer L, DateTime dtFrom, DateTime dtTo) {
      InitializeComponent();
      m_DBCP = DBCP;
      m_L = L;
      m_dtFrom = dtFrom;
      m_dtTo = dtTo;
      // DateTime.MinValue means keep the picker's default; it also lies below the earliest date a
      // DateTimePicker accepts.
      if(dtFrom != DateTime.MinValue)
        dtpDateBegin.Value = dtFrom;
      if(dtTo != DateTime.MinValue)
        dtpDateEnd.Value = dtTo;
    }

    private void SelectOrderPeriod_Load(object sender, EventArgs e) {
      Text = m_L.GetString(10249, Text);
      btnOk.Text = m_L.GetString(10000, btnOk.Text);
      btnCancel.Text = m_L.GetString(10002, btnCancel.Text);
      Localize();
      this.Init();
    }

    /// <summary>
    /// Falls back to the given text when no localizer is set; the other methods here call m_L
    /// directly.
    /// </summary>
    private string GetLoc(int iId, string sDef) {
      if(m_L == null) return sDef;
      return m_L.GetString(iId, sDef);
    }

    /// <summary>
    /// Each call appends both items again, with Ids 0 and 1, and resets the selection to the first.
    /// </summary>
    public void Init() {
      cmbType.Items.Add(new Simple(0, m_L.GetString(43066, "zacatek stazky")));
      cmbType.Items.Add(new Simple(1, m_L.GetString(43067, "konec stazky")));
      cmbType.SelectedIndex = 0;
    }

    private void Localize() {
      lblDateFrom.Text = m_L.GetString(43060, lblDateFrom.Text);
      lblDateTo.Text = m_L.GetString(43061, lblDateTo.Text);
      btnPresets.Text = m_L.GetString(10253, btnPresets.Text);
      lblCriterium.Text = m_L.GetString(43065, lblCriterium.Text);
    }

    private void btnPresets_Click(object sender, EventArgs e) {
      // A new menu is built on every click; each item's name is the key that popup_Click switches
      // on.
      ContextMenuStrip cMS = new ContextMenuStrip() {
        Items = {
                        CommonMethods.CreateTSMenuItem(GetLoc(10254, "Dnes"), "today", new EventHandler(popup_Click)),
                        CommonMethods.CreateTSMenuItem(GetLoc(10255, "Včera"), "yesterday", new EventHandler(popup_Click)),
                        CommonMethods.CreateTSMenuItem(GetLoc(10256, "Předevčírem"), "beforeyesterday", new EventHandler(popup_Click)),
                        CommonMethods.CreateTSMenuItem(GetLoc(10258, "Posledních 24 hodin"), "last24hours", new EventHandler(popup_Click)),
                        "-",
                        CommonMethods.CreateTSMenuItem(GetLoc(10259, "Tento týden"), "thisweek", new EventHandler(popup_Click)),
                        CommonMethods.CreateTSMenuItem(GetLoc(10260, "Minulý týden"), "lastweek", new EventHandler(popup_Click)),
                        CommonMethods.CreateTSMenuItem(GetLoc(10261, "Posledních 7 dnů"), "last7days", new EventHandler(popup_Click)),
                        "-",
                        CommonMethods.CreateTSMenuItem(GetLoc(10262, "Tento měsíc"), "thismonth", new EventHandler(popup_Click)),
                        CommonMethods.CreateTSMenuItem(GetLoc(10263, "Minulý měsíc"), "lastmonth", new EventHandler(popup_Click)),
                    }
      };
      cMS.Show(this, new Point(btnPresets.Left, btnPresets.Top + btnPresets.Height));
      Application.DoEvents();
    }

    private void popup_Click(object sender, EventArgs e) {
      DateTime today;
      int iDOW, iDOM;
      today = DateTime.Now.Date;
      // Shifts DayOfWeek so Monday is 0 and Sunday 6: a Wednesday gives 3 minus 1 = 2, and
      // Sunday's 0 becomes 6.
      iDOW = (int)today.DayOfWeek; if(iDOW == 0) iDOW = 6; else iDOW--;
      iDOM = today.Day;
      switch(((ToolStripMenuItem)sender).Name) {
        case "today":
          dtpDateBegin.Value = today;
          // Ranges end one second before the next period starts, here at 23:59:59 of today.
          dtpDateEnd.Value = today.AddDays(1).AddSeconds(-1);
          break;
        case "yesterday":
          dtpDateBegin.Value = today.AddDays(-1);
          dtpDateEnd.Value = today.AddSeconds(-1);
          break;
        case "beforeyesterday":
          dtpDateBegin.Value = today.AddDays(-2);
          dtpDateEnd.Value = today.AddDays(-1).AddSeconds(-1);
          break;
        case "last24hours":
          // Unlike the other cases, this keeps the time of day, so the range slides with the
          // clock.
          dtpDateBegin.Value = DateTime.Now.AddDays(-1);
          dtpDateEnd.Value = DateTime.Now.AddSeconds(-1);
          break;
        case "thisweek":
          dtpDateBegin.Value = today.AddDays(-iDOW);
          // On Wednesday the 10th, iDOW is 2, so the week runs from Monday the 8th to Sunday the
          // 14th 23:59:59.
          dtpDateEnd.Value = today.AddDays(7 - iDOW).AddSeconds(-1);
          break;
        case "lastweek":
          dtpDateBegin.Value = today.AddDays(-iDOW - 7);
          dtpDateEnd.Value = today.AddDays(-iDOW).AddSeconds(-1);
          break;
        case "last7days":
          dtpDateBegin.Value = today.AddDays(-7);
          dtpDateEnd.Value = today.AddSeconds(-1);
          break;
        case "thismonth":
          // With today the 15th, adding 1 - 15 days reaches the 1st; AddMonths then gives the
          // month's true length.
          dtpDateBegin.Value = today.AddDays(1 - iDOM);
          dtpDateEnd.Value = dtpDateBegin.Value.AddMonths(1).AddSeconds(-1);
          break;
        case "lastmonth":
          // Moves to the 1st before going back a month, so a day missing from the previous month
          // never gets clamped.
          dtpDateBegin.Value = today.AddDays(1 - iDOM).AddMonths(-1);
          dtpDateEnd.Value = dtpDateBegin.Value.AddMonths(1).AddSeconds(-1);
          break;
      }
    }
  }
}
