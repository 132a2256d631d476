/*
 * A from-to pair of date-time pickers with a presets menu; callers fill it through one of two Init
 * overloads and read DT_From and DT_To directly. Init with a period name and a menu pick both go
 * through SetPeriod, so a stored name yields the same range as the menu. Init must come first with
 * a non-null localizer, because Localize uses m_L directly and only GetLoc allows null.
 */
using System;
using System.Text;
using System.Windows.Forms;
using static Common.CommonObjects;

namespace Common
{
  public partial class UC_FromTo : UserControl
  {
    private Localizer m_L;

    private string GetLoc(int iId, string sDef) {
      if(m_L == null) return sDef;
      return m_L.GetString(iId, sDef);
    }
    public UC_FromTo() {
      InitializeComponent();
    }
    /// <summary>
    /// An unknown period name leaves the pickers unchanged, and the captions are still localized.
    /// </summary>
    public void Init(Localizer L, string period) {
      m_L = L;
      SetPeriod(period);
      Localize();
    }
    public void Init(Localizer L, DateTime dtFrom, DateTime dtTo) {
      m_L = L;
      // Values must lie within the pickers' allowed date range, so DateTime.MinValue cannot be
      // passed here.
      DT_From.Value = dtFrom;
      DT_To.Value = dtTo;
      Localize();
    }
    
    private void Localize() {
      L_From.Text = m_L.GetString(10251, L_From.Text);
      L_To.Text = m_L.GetString(10252, L_To.Text);
      B_Presets.Text = m_L.GetString(10253, B_Presets.Text);
    }

    private void B_Presets_Click(object sender, EventArgs e) {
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
      cMS.Show(this, new System.Drawing.Point(B_Presets.Left, B_Presets.Top + B_Presets.Height));
      Application.DoEvents();
    }

    private void popup_Click(object sender, EventArgs e) {
      SetPeriod(((ToolStripMenuItem)sender).Name);
    }

    private void SetPeriod(string period) {
    DateTime today;
    int iDOW, iDOM;
    today = DateTime.Now.Date;
    // Monday becomes 0 and Sunday 6, so weeks start on Monday.
    iDOW = (int)today.DayOfWeek; if (iDOW == 0) iDOW = 6; else iDOW--;
    iDOM = today.Day;
      switch (period)
      {
        case "today":
          DT_From.Value = today;
          DT_To.Value = today.AddDays(1).AddSeconds(-1);
          break;
        case "yesterday":
          DT_From.Value = today.AddDays(-1);
          DT_To.Value = today.AddSeconds(-1);
          break;
        case "beforeyesterday":
          DT_From.Value = today.AddDays(-2);
          DT_To.Value = today.AddDays(-1).AddSeconds(-1);
          break;
        case "last24hours":
          // Keeps the current time of day, and the end is one second before now.
          DT_From.Value = DateTime.Now.AddDays(-1);
          DT_To.Value = DateTime.Now.AddSeconds(-1);
          break;
        case "thisweek":
          DT_From.Value = today.AddDays(-iDOW);
          DT_To.Value = today.AddDays(7 - iDOW).AddSeconds(-1);
          break;
        case "lastweek":
          // On Wednesday the 10th, iDOW is 2, so the range runs from Monday the 1st 00:00 to
          // Sunday the 7th 23:59:59.
          DT_From.Value = today.AddDays(-iDOW - 7);
          DT_To.Value = today.AddDays(-iDOW).AddSeconds(-1);
          break;
        case "last7days":
          // Seven whole days, ending with the last second of yesterday.
          DT_From.Value = today.AddDays(-7);
          DT_To.Value = today.AddSeconds(-1);
          break;
        case "thismonth":
          DT_From.Value = today.AddDays(1 - iDOM);
          // Adding a month to the 1st and taking off one second gives the month's last second
          // whatever its length, for example 30 April 23:59:59.
          DT_To.Value = DT_From.Value.AddMonths(1).AddSeconds(-1);
          break;
        case "lastmonth":
          // On 31 March this gives 1 March, then 1 February, ending 28 February 23:59:59 (29 in a
          // leap year); stepping back a month from the 31st directly would clamp.
          DT_From.Value = today.AddDays(1 - iDOM).AddMonths(-1);
          DT_To.Value = DT_From.Value.AddMonths(1).AddSeconds(-1);
          break;
      }
    }
  }
}
