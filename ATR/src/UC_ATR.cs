/*
 * Shows the user's cars in a filterable grid, colors each car's last download date by its age, and
 * draws four one-month strips per car from its daily history. On Load the control builds the menu
 * and columns from CSettings and loads the current cars through a stored procedure into a
 * DataTable. A hidden "tag" column in that table holds each CCar, and then FillDataCars writes the
 * cells. A BackgroundWorker then loads the history into m_CarHis, and on completion
 * FillDataDetails turns it into CMonthImage bitmaps through m_Months, so a history load must
 * always come before a fill. Every refresh path saves the grid state and filter, clears the
 * filter, refills and restores them. SetProperties writes the grid layout back into ETSettings
 * when the control closes.
 */
namespace ATR
{
  #region using
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Data;
  using System.Diagnostics;
  using System.Drawing;
  using System.Drawing.Imaging;
  using System.IO;
  using System.Text;
  using System.Windows.Forms;

  using Common;
  using static Common.CommonObjects;
  using Common.Forms;
  using static Common.SpedUtils;
  #endregion using

  /// <summary>
  /// User control to manage downloaded tachograph data of cars
  /// </summary>
  public partial class UC_ATR : UserControl
  {
    /// <summary>
    /// Called with ParentTypes.Close and this control from both close paths (form closing and
    /// B_Close); when null, nobody is notified.
    /// </summary>
    public SpedUtils.ParentDelegate ParentFunction;

    private DB_CP m_DBCP;
    private Localizer m_L;
    private ETDBSettings m_DBSettings;
    private Common.ETSettings m_Settings;

    /// <summary>
    /// Holds freshly loaded cars only between LoadDataCars and SetDataCars, which takes the entries
    /// out and clears it.
    /// </summary>
    private UC_ATR.CCars m_Cars;
    private Form m_ParentForm;
    /// <summary>
    /// Settings given to Init; read for columns, row height, sort and quick filter, and replaced
    /// column-wise by SetProperties.
    /// </summary>
    public UC_ATR.CSettings m_UCSettings;
    /// <summary>
    /// Set by Init; when true the window title shows the version, SetProperties saves settings to
    /// disk, and change polling may start after the first month load.
    /// </summary>
    private bool m_boModal;

    private ContextMenuStrip m_Menu;

    /// <summary>
    /// Re-entry guard: setting each row's height inside LV_Cars_RowHeightChanged raises the same
    /// event again.
    /// </summary>
    private bool m_boRowHeightChanging;

    /// <summary>
    /// Loads history off the UI thread; its completion handler fills the images on the UI thread.
    /// </summary>
    private BackgroundWorker m_bwMonths;

    /// <summary>
    /// Day 1 of the month three months before the current one, and the start of the four month
    /// columns; in month M the columns cover M-3 through M.
    /// </summary>
    private DateTime m_dtFrom;
    /// <summary>
    /// History rows from the last LoadDataDetails; FillDataDetails consumes and clears them.
    /// </summary>
    private CCarsHiss m_CarHis;
    /// <summary>
    /// Per-car month images, created on the first FillDataDetails that gets a start date and
    /// emptied (not nulled) after each fill.
    /// </summary>
    private CMonthImagesCars m_Months;

    /// <summary>
    /// Queue of pending changes; each background cycle handles only entry 0 and removes it on
    /// completion.
    /// </summary>
    private Changes m_Changes;

    private BackgroundWorker m_bwRefreshChanges;
    /// <summary>
    /// Ticks after 10 s normally, or after 1 s while the refresh worker is still busy.
    /// </summary>
    private Timer m_timerRefreshChanges;
    private bool m_boAllowRefresh;
    /// <summary>
    /// Filter saved before a refill clears it, put back afterwards.
    /// </summary>
    private string m_sFCars;

    private BackgroundWorker m_bwScheduler;
    /// <summary>
    /// Built lazily by m_bwScheduler_DoWork when still null.
    /// </summary>
    private Scheduler m_Scheduler;

    #region Pomocne tridy
    /// <summary>
    /// Class that handles column settings of the cars grid
    /// </summary>
    public class CColumnsCars : CColumnSettingsCollection
    {
      #region Construct
      /// <summary>
      /// Creating empty instance of Column Settings stucture
      /// </summary>
      public CColumnsCars()
      {
        // Same tag that CSettings matches for "ColumnsCars" lines when it reads saved settings.
        ColumnsName = "ColumnsCars";
      }

      /// <summary>
      /// Creating instance of Column Settings stucture
      /// </summary>
      /// <param name="sInit">string to parse</param>
      public CColumnsCars(string sInit)
        : this()
      {
        // The numeric third argument is the localizer text id used for the header in AddColumns;
        // the order here becomes the DataTable column order after the hidden "tag" column.
        Add(new CColumnSettings("Select", 30, 0, null, DataGridViewColumnSortMode.NotSortable, DataGridViewContentAlignment.MiddleCenter, true, typeof(bool), GridColumnTypes.colCheckBox));
        Add(new CColumnSettings("Spz",    80, 10305, null, DataGridViewColumnSortMode.Automatic, DataGridViewContentAlignment.MiddleLeft, true, typeof(string)));
        // Exactly four columns, Month0 to Month3, matching CMonthImages.MONTHS_COUNT and the
        // hard-coded loops of 4 in FillForm and FillDataDetails; their -1 id is replaced by date
        // headers in FillForm.
        for (int i = 0; i < 4; i++)
          Add(new CColumnSettings("Month" + i.ToString(), 120, -1, null, DataGridViewColumnSortMode.NotSortable, DataGridViewContentAlignment.MiddleLeft, true, typeof(Image), GridColumnTypes.colImage));
        Add(new CColumnSettings("DateTo", 80, 43656, "dd.MM.yyyy", DataGridViewColumnSortMode.Automatic, DataGridViewContentAlignment.MiddleLeft, true, typeof(DateTime)));
        Add(new CColumnSettings("Card1",  100, 34661, null, DataGridViewColumnSortMode.Automatic, DataGridViewContentAlignment.MiddleLeft, true, typeof(string)));
        Add(new CColumnSettings("Card2",  100, 34663, null, DataGridViewColumnSortMode.Automatic, DataGridViewContentAlignment.MiddleLeft, true, typeof(string)));

        // The defaults are added first, then sInit is handed to the base Init.
        Init(sInit);
      }
      #endregion Construct
    }

    /// <summary>
    /// Class that handles config
    /// </summary>
    public class CSettings : CUCSettings, IWindSet
    {
      #region variable
      /// <summary>
      /// Per-column layout of the grid, replaced by SetProperties with the user's current layout.
      /// </summary>
      public CColumnsCars ColumnsCars;

      /// <summary>
      /// Bit field; bit 0 is HideQuickFilter, e.g. Flag 5 with HideQuickFilter set to false becomes
      /// 4 and the other bits are kept.
      /// </summary>
      public uint Flag;

      // Flag
      public bool HideQuickFilter { get { return (Flag & 0x00000001) != 0; } set { Flag = (Flag & 0xFFFFFFFE) | (uint)(value ? 1 : 0); } }
      #endregion variable

      #region Construct
      /// <summary>
      /// Initializes a new instance of the CSettings structure
      /// </summary>
      /// <param name="aInit">array of strings to parse</param>
      public CSettings(List<string> aInit, int ucindex)
        : base(ucindex)
      {
        // Defaults first, so a settings list with no ColumnsCars line still yields a full column
        // set.
        ColumnsCars = new CColumnsCars(null);

        if (aInit != null)
          foreach (string s in aInit)
          {
            // Field 0 selects the line kind; lines of other kinds are ignored.
            string[] a = s.Split('|');
            switch (a[0])
            {
              case "NewWindow":
                switch (a[1])
                {
                  // Fields 3, 4 and 5 carry WinType, UCIndex and Flag, field 2 is "ATR"; other
                  // versions are skipped, and a v1.0 line with fewer than six fields throws.
                  case "v1.0": // NewWindow|v1.0|ATR|WinType|UCIndex|Flag
                    WinType = (WindSetType)Convert.ToInt32(a[3]);   // Vzdy prvni az za UserControlSettings
                    UCIndex = int.Parse(a[4]);                      // Vzdy druhy az za UserControlSettings
                    Flag = uint.Parse(a[5]);
                    break;
                }
                break;
              // The whole line is passed on, not only the split fields.
              case "ColumnsCars": ColumnsCars = new CColumnsCars(s); break;
              case "Window": Window = new CSetWindow(s); break;
            }
          }
      }
      #endregion Construct

      #region Methods
      /// <summary>
      /// Explicitne exportuje hlavni settings
      /// </summary>
      /// <returns>settings as string</returns>
      public string ExportMain()
      {
        // Same layout the v1.0 parser reads, e.g. WinType 1, UCIndex 0, Flag 1 gives
        // "NewWindow|v1.0|ATR|1|0|1".
        return String.Format("NewWindow|v1.0|ATR|{0}|{1}|{2}", (int)WinType, UCIndex, Flag);
      }

      /// <summary>
      /// Returns App Settings as string
      /// </summary>
      /// <param name="sTag">Settings Tag</param>
      /// <returns>App Settings as string</returns>
      public string Export(string sTag)
      {
        string s;

        // Three CRLF-ended lines, each prefixed by sTag; the column and window lines are indented
        // by two spaces.
        s = String.Format("{0}{1}\r\n", sTag, ExportMain());
        s += String.Format("  {0}{1}\r\n", sTag, ColumnsCars.ToString());
        s += String.Format("  {0}{1}\r\n", sTag, Window.ToString());
        return s;
      }
      #endregion Methods
    }

    // Auta
    public class CCar : CommonObjects.IId
    {
      #region Variable
      /// <summary>
      /// Id -1 marks a car with no download record; IdCar is the key everywhere else.
      /// </summary>
      public int Id;
      public int IdCar;
      public string Spz;
      public string CardDriver;
      public string CardCodriver;
      public string TCO;
      public DateTime DateFrom;
      public DateTime DateTo;

      public CCarsHiss CarsHiss;
      public TachoDownloadConfig DownloadConfig;
      #endregion Variable

      #region Construct
      /// <summary>
      /// Empty structure
      /// </summary>
      public CCar()
      {
      }

      public CCar(ETDataReader rd)
      {
        // Starts empty so CarsHiss is never null; FillDataDetails replaces it for cars that have
        // history.
        CarsHiss = new UC_ATR.CCarsHiss();

        Id = rd.GetInt32("id");
        IdCar = rd.GetInt32("id_car");
        Spz = rd.GetString("spz");
        // For Id -1 the dates are not read and stay DateTime.MinValue, which FillDataCars shows as
        // an empty date with default colors.
        if (Id != -1)
        {
          DateFrom = rd.GetDateTime("date_from");
          DateTo = rd.GetDateTime("date_to");
        }
        CardDriver = rd.GetString("card1");
        CardCodriver = rd.GetString("card2");
        // Any failure reading "tco" leaves TCO null; a non-empty TCO turns the Select and Spz
        // cells light green.
        try
        {
          TCO = rd.GetString("tco"); // it can be there
        }
        catch
        {
        }
      }
      #endregion Construct

      #region IID
      /// <summary>
      /// Returns IdCar, not the record Id.
      /// </summary>
      public int GetId
      {
        get { return IdCar; }
      }
      #endregion IID
    }

    /// <summary>
    /// Actual cars data by car id
    /// </summary>
    public class CCars : Dictionary<int, CCar>
    {
      #region Privates
      /// <summary>
      /// Keyed by IdCar; a second row for the same car makes Dictionary.Add throw.
      /// </summary>
      private void Add(CCar car)
      {
        Add(car.IdCar, car);
      }
      #endregion Privates

      #region Construct
      /// <summary>
      /// Initializes a new instance of the class
      /// </summary>
      public CCars(DB_CP DBCP, int IdCar)
      {
        // The values are formatted straight into the SQL text; the control passes -1 on its full
        // loads.
        string s = string.Format("execute etuser.CarDataDdd_GetActual @id_user = {0}, @id_car = {1}", DBCP.UserID, IdCar);
        ETDataReader dr = new ETSQLClass().GetDr(DBCP, s, ProcType.OutputTable);
        while (dr.Read())
          Add(new CCar(dr));
        // Reached only when reading succeeds.
        dr.Close();
      }
      #endregion Construct
    }

    public class CCarsHis
    {
      public int Id;
      public int IdCar;
      public int IdDriver;
      public int Type;
      public int Subtype;
      public DateTime Day;
      public DateTime Stamp;

      public CCarsHis(ETDataReader rd)
      {
        this.Id = rd.GetInt32("id");
        this.IdCar = rd.GetInt32("id_car");
        this.IdDriver = rd.GetInt32("id_driver");
        this.Type = rd.GetInt32("type");
        this.Subtype = rd.GetInt32("subtype");
        this.Day = rd.GetDateTime("day");
        // Stamp is moved to local time, while Day is left as read.
        this.Stamp = rd.GetDateTime("stamp").ToLocalTime();
      }
    }

    public class CCarsHiss : List<CCarsHis>
    {
      #region Konstruktory
      public CCarsHiss()
      {
      }

      public CCarsHiss(DB_CP DBCP, int type, DateTime From, DateTime To, int IdCar)
      {
        // Both bounds are sent in UTC as yyyyMMdd HH:mm:ss; To == DateTime.MaxValue leaves
        // @date_to out, which is how LoadDataDetails asks for an open end.
        string s = string.Format("execute etuser.CarDataDDD_GetHistory @id_user = {0}, @type = {1}, @date_from = '{2:yyyyMMdd HH:mm:ss}'{3}, @id_car = {4}",
          DBCP.UserID, type, From.ToUniversalTime(), To == DateTime.MaxValue ? string.Empty : string.Format(", @date_to = '{0:yyyyMMdd HH:mm:ss}'", To.ToUniversalTime()), IdCar);
          ETDataReader dr = new ETSQLClass().GetDr(DBCP, s, ProcType.OutputTable);
        while (dr.Read())
          this.Add(new UC_ATR.CCarsHis(dr));
        dr.Close();
      }
      #endregion Konstruktory
    }

    /// <summary>
    /// One pixel per day in a bitmap one pixel high, stretched across the grid cell.
    /// </summary>
    public class CMonthImage
    {
      public Bitmap bm;
      public DateTime From;
      public DateTime To;

      public CMonthImage(DateTime from)
      {
        this.From = from;
        this.To = this.From.AddMonths(1);
        // Width equals the days in the month, e.g. 30 px for a 30-day month starting on day 1.
        bm = new Bitmap((int)(To - From).TotalDays, 1);
        // Every day starts red, so days without history stay red.
        using (Graphics g = Graphics.FromImage(bm))
          g.DrawLine(new Pen(Color.Red), 0, 0, bm.Width - 1, 0);
      }

      public void SetDay(DateTime dtDay, int Subtype)
      {
        Color cl;
        switch (Subtype)
        {
          case 0: cl = Color.LightGreen; break; // working
          case 1: cl = Color.Black; break; // resting
          case 2: cl = Color.Yellow; break; // waiting
          default: cl = Color.White; break; // unknown
        }

        // Whole days from From, e.g. day 15 gives pixel 14; a day outside From to To makes
        // SetPixel throw.
        int p = (int)(dtDay - From).TotalDays;
        bm.SetPixel(p, 0, cl);
      }
    }

    public class CMonthImages : List<CMonthImage>
    {
      #region Konstruktory
      /// <summary>
      /// Must match the four Month columns.
      /// </summary>
      public const int MONTHS_COUNT = 4;

      public CMonthImages(DateTime dtFrom)
      {
        for (int i = 0; i < MONTHS_COUNT; i++)
        {
          this.Add(new UC_ATR.CMonthImage(dtFrom));
          // Each image starts one month after the previous one.
          dtFrom = dtFrom.AddMonths(1);
        }
      }
      #endregion Konstruktory

      /// <summary>
      /// Picks the first month whose end lies after the day; days past the last month are dropped
      /// silently, and days before the first month reach SetPixel with a negative index.
      /// </summary>
      public void SetDay(DateTime dtDay, int Subtype)
      {
        foreach (CMonthImage img in this)
          if (dtDay < img.To)
          {
            img.SetDay(dtDay, Subtype);
            break;
          }
      }
    }

    /// <summary>
    /// Month images per IdCar, all starting at the same date.
    /// </summary>
    public class CMonthImagesCars : Dictionary<int, UC_ATR.CMonthImages>
    {
      private DateTime m_dtFrom;

      public CMonthImagesCars(DateTime dtFrom)
      {
        m_dtFrom = dtFrom;
      }

      /// <summary>
      /// Creates a car's four images on its first history row, then colors the day.
      /// </summary>
      public void Add(int IdCar, DateTime dtDay, int Subtype)
      {
        if (!ContainsKey(IdCar))
          Add(IdCar, new CMonthImages(m_dtFrom));
        this[IdCar].SetDay(dtDay, Subtype);
      }
    }
    #endregion Pomocne tridy

    #region constructors
    /// <summary>
    /// Initializing component
    /// </summary>
    public UC_ATR()
    {
      // Must run first, because the handlers wired below and in Init use the grid.
      InitializeComponent();

      // Day 1 of the current month minus three months, so the four columns end with the current
      // month.
      m_dtFrom = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-3); // Od nastaveni

      // Stays null until FillDataDetails gets a real start date.
      m_Months = null;

      // Load months over empty result
      m_bwMonths = new BackgroundWorker();
      m_bwMonths.DoWork += new DoWorkEventHandler(m_bwMonths_DoWork);
      m_bwMonths.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_bwMonths_RunWorkerCompleted);

      // Background refreshing
      m_bwRefreshChanges = new BackgroundWorker();
      m_bwRefreshChanges.DoWork += new DoWorkEventHandler(m_bwRefreshChanges_DoWork);
      m_bwRefreshChanges.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_bwRefreshChanges_RunWorkerCompleted);
      m_timerRefreshChanges = new Timer();
      // Normal poll period; the tick handler switches between this and 1 s.
      m_timerRefreshChanges.Interval = 10000; // 10s
      m_timerRefreshChanges.Tick += new EventHandler(m_timerRefreshChanges_Tick);

      // generation of download plans
      m_bwScheduler = new BackgroundWorker();
      m_bwScheduler.DoWork += new DoWorkEventHandler(m_bwScheduler_DoWork);

      // Change-driven refresh stays off unless m_boAllowRefresh is set.
      m_boRowHeightChanging = m_boAllowRefresh = false;
      m_Scheduler = null;
    }
    #endregion constructors

    #region UC metody
    /// <summary>
    /// Init UC
    /// </summary>
    /// <param name="ParentForm">parent form (setting icon etc.)</param>
    /// <param name="wind">form or window to load control rto</param>
    /// <param name="UCSettings">App UC Settings</param>
    /// <param name="DBCP"></param>
    /// <param name="L">Localizer</param>
    public void Init(Form ParentForm, object wind, UC_ATR.CSettings UCSettings, DB_CP DBCP, Localizer L, ETDBSettings DBSettings, ETSettings Settings)
    {
      // Non-modal variant.
      Init(ParentForm, wind, UCSettings, DBCP, L, DBSettings, Settings, false);
    }
    /// <summary>
    /// Init UC - Modal window, when standalone "Modal" is set true
    /// </summary>
    /// <param name="ParentForm">parent form (setting icon etc.)</param>
    /// <param name="wind">form or window to load control rto</param>
    /// <param name="UCSettings">App UC Settings</param>
    /// <param name="DBCP"></param>
    /// <param name="L">Localizer</param>
    public void Init(Form ParentForm, object wind, UC_ATR.CSettings UCSettings, DB_CP DBCP, Localizer L, ETDBSettings DBSettings, ETSettings Settings, bool boModal)
    {
      m_DBCP = DBCP;
      m_L = L;
      m_DBSettings = DBSettings;
      m_Settings = Settings;

      m_UCSettings = UCSettings;

      m_boModal = boModal;
      // The change queue uses the same connection as the data loads.
      m_Changes = new Changes(DBCP);

      // Setting style - this same way in all UCs
      Dock = DockStyle.Fill;

      // With no host the control builds its own Form; a Panel or SplitterPanel hosts it in place;
      // any other type leaves the control unhosted with Tag unset.
      if (wind == null)
      {
        // The version is read only for the modal window title.
        string sFile = Application.ExecutablePath;
        System.Diagnostics.FileVersionInfo info = System.Diagnostics.FileVersionInfo.GetVersionInfo(sFile);

        UCSettings.WinType = WindSetType.Window;
        Form window = new Form();
        // Tag remembers the host; SetProperties and B_Close_Click decide what to do by its type.
        this.Tag = window;   // Ukazatel na win
        m_ParentForm = window; // Ukazatel na win

        window.StartPosition = FormStartPosition.Manual;
        // Restores the saved geometry; the Manual start position makes Location take effect.
        window.Location = UCSettings.Window.Position;
        window.Size = UCSettings.Window.Size;
        window.WindowState = UCSettings.Window.State;
        window.Icon = Properties.Resources.DrabeVia_Spedition_ATR;
        window.Text = m_L.GetString(43661, "sprava dat z dt") + (boModal ? String.Format(" - {0}.{1}", info.FileMajorPart, info.FileMinorPart) : String.Empty);

        // Closing the own window saves settings and notifies the parent.
        window.FormClosing += new FormClosingEventHandler(this.UC_ATR_FormClosing);
        window.Controls.Add(this);
        // In modal mode ShowDialog blocks, so Init returns only after the window closes.
        if (boModal) window.ShowDialog(); else window.Show();
      }
      else if (wind.GetType() == typeof(SplitterPanel) || wind.GetType() == typeof(System.Windows.Forms.Panel))
      {
        // Marks the panel host so saved settings reopen the control in a panel.
        UCSettings.WinType = WindSetType.Panel;
        // SplitterPanel derives from Panel, so this cast covers both accepted types.
        Panel Window = (Panel)wind;
        this.Tag = Window; // Ukazatel na win
        m_ParentForm = ParentForm;
        Window.Controls.Add(this);
        // Only the panel host gets this close button, since a Form has its own.
        B_Close.Visible = true;
      }
    }

    /// <summary>
    /// Order matters: the menu reads HideQuickFilter, the columns must exist before FillForm sets
    /// their headers and SetSort applies the sort, and cars are loaded before the history.
    /// </summary>
    private void UC_ATR_Load(object sender, EventArgs e)
    {
      CreateMenu();

      AddColumns();
      FillForm();
      SetSort();
      Localize();

      try
      {
        using (CommonObjects.WaitCursor wc = new WaitCursor())
        {
          LV_Cars.InitFilters();
          LV_Cars.AutoFill = true;
          LV_Cars.EnableFilters = !m_UCSettings.HideQuickFilter;

          LoadDataCars(-1);      // Load cars.
          SetDataCars(false);    // Set data in cars (if not already there);
          FillDataCars();        // Fills data
          LV_Cars.Sort();        // the restored sort, which FillDataCars lifted

          // The history for all cars (-1) loads in the background, so the month cells show gray
          // placeholders until it completes.
          if (!m_bwMonths.IsBusy)
            m_bwMonths.RunWorkerAsync(-1);
        }
      }
      catch (Exception ex)
      {
        Localizer.ShowExceptionS(ex);
      }
    }

    private void Localize()
    {
    }

    /// <summary>
    /// Creates context menu
    /// </summary>
    private void CreateMenu()
    {
      // Create menu;
      m_Menu = new ContextMenuStrip();

      // The item names are the keys used later: "MonthDetails" is shown or hidden per click, and
      // "QuickFilter" is fetched right below.
      m_Menu.Items.Add(CommonMethods.CreateTSMenuItem(m_L.GetString(43668, "vzdalene stazeni dat"), "RemoteDownload", new EventHandler(this.M_RemoteDownload)));
      m_Menu.Items.Add(CommonMethods.CreateTSMenuItem(m_L.GetString(43669, "plan stahovani dat"), "DownloadPlan", new EventHandler(this.M_DownloadPlan)));
      m_Menu.Items.Add(CommonMethods.CreateTSMenuItem(m_L.GetString(43670, "export"), "Export", new EventHandler(this.M_Export)));
      m_Menu.Items.Add(CommonMethods.CreateTSMenuItem(m_L.GetString(43671, "podrobnosti mesice"), "MonthDetails", new EventHandler(this.M_MonthDetails)));
      m_Menu.Items.Add(CommonMethods.CreateTSMenuItem(m_L.GetString(43695, "obnovit auto"), "RefreshCar", new EventHandler(this.M_RefreshCar)));
      m_Menu.Items.Add(CommonMethods.CreateTSMenuItem(m_L.GetString(43696, "obnovit vse"), "RefreshAll", new EventHandler(this.M_RefreshAll)));
      // Adds a separator.
      m_Menu.Items.Add("-");
      // With CheckOnClick the check state flips before the Click handler reads it.
      m_Menu.Items.Add(CommonMethods.CreateTSMenuItem(m_L.GetString(14073, "rychly filtr"), "QuickFilter", new EventHandler(M_ShowQuickFilter_Click)));
      ((ToolStripMenuItem)m_Menu.Items["QuickFilter"]).CheckOnClick = true;
      ((ToolStripMenuItem)m_Menu.Items["QuickFilter"]).Checked = !m_UCSettings.HideQuickFilter;
    }

    /// <summary>
    /// Reads Columns.Order from App Settings, creates columns, fills and displays
    /// </summary>
    private void AddColumns()
    {
      // The columns are rebuilt from scratch, because the grid regenerates them from the new
      // DataSource.
      LV_Cars.Columns.Clear();
      LV_Cars.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
      LV_Cars.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
      // Row height comes from the saved settings, with a minimum of 18.
      LV_Cars.RowTemplate.Height = m_UCSettings.ColumnsCars.RowHeight;
      LV_Cars.RowTemplate.MinimumHeight = 18;

      #region Hidden Columns

      // Column 0 "tag" is hidden and holds the CCar; SetDataCars relies on it being index 0.
      DataTable dt = new DataTable();
      dt.Columns.Add(new DataColumn("tag", typeof(object), null, MappingType.Hidden));
      foreach (CColumnSettings cs in m_UCSettings.ColumnsCars)
        dt.Columns.Add(cs.Name, cs.DataType == typeof(Image) ? typeof(Bitmap) : cs.DataType); // Mono makes image columns for Bitmap only

      // The grid builds its columns from the DataTable through this BindingSource, whose Filter
      // the refresh paths save and clear.
      LV_Cars.DataSource = new BindingSource(dt, null);
      // Forces the last settings entry (Card2 in the default order) to width 100 before the
      // columns read their widths.
      m_UCSettings.ColumnsCars[m_UCSettings.ColumnsCars.Count - 1].Width = 100;

      #endregion Hidden Columns

      #region visible columns

      foreach (CColumnSettings cs in m_UCSettings.ColumnsCars)
      {
        DataGridViewColumn dc;
        // The grid generates columns from the DataTable types, so bool gives a checkbox column and
        // Bitmap an image column; the casts rely on that.
        if (cs.ColumnType == GridColumnTypes.colCheckBox)
          dc = (DataGridViewCheckBoxColumn)LV_Cars.Columns[cs.Name];
        else if (cs.ColumnType == GridColumnTypes.colImage)
        {
          // Stretch makes the one-pixel-per-day bitmap fill the cell.
          dc = (DataGridViewImageColumn)LV_Cars.Columns[cs.Name];
          ((DataGridViewImageColumn)dc).ImageLayout = DataGridViewImageCellLayout.Stretch;
          // The column keeps the settings type Image, while the table column holds Bitmap.
          dc.ValueType = cs.DataType;
        }
        else
          dc = (DataGridViewTextBoxColumn)LV_Cars.Columns[cs.Name];

        // Localized header text with the column name as fallback; the Month headers are
        // overwritten in FillForm.
        dc.HeaderText = m_L.GetString(cs.IdText, cs.Name);
        dc.Width = cs.Width;
        dc.Visible = cs.Visible;
        dc.Resizable = DataGridViewTriState.True;
        dc.SortMode = cs.SortMode;
        dc.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dc.DefaultCellStyle.Alignment = cs.Alignment;
        dc.DefaultCellStyle.Format = cs.Format;
      }
      #endregion
      // Mono's image cells don't take the layout from their column
      LV_Cars.CellFormatting += (s, e) => { if (e.RowIndex >= 0 && LV_Cars[e.ColumnIndex, e.RowIndex] is DataGridViewImageCell c) c.ImageLayout = DataGridViewImageCellLayout.Stretch; };

      LV_Cars.SetAutofill();
    }

    /// <summary>
    /// Labels the month columns MM/yyyy starting at m_dtFrom, e.g. start month 2 gives 02 to 05 of
    /// that year.
    /// </summary>
    private void FillForm()
    {
      // Mesice:
      for (int i = 0; i < 4; i++)
        LV_Cars.Columns["Month" + i.ToString()].HeaderText = m_dtFrom.AddMonths(i).ToString("MM/yyyy");
    }

    private void SetSort()
    {
      // Without a saved sort, the grid sorts by Spz ascending.
      if (m_UCSettings.ColumnsCars.SortedColumns.Length == 0)
        m_UCSettings.ColumnsCars.SortedColumns = "v2.0#Spz#ASC";
      LV_Cars.SortedColumns = m_UCSettings.ColumnsCars.SortedColumns;
    }
    #endregion UC metody

    #region Refreshing
    /// <summary>
    /// Pairs with RefreshChangesEnd: saves the grid state and filter and clears the filter until
    /// End puts them back.
    /// </summary>
    public void RefreshChangesBegin() // Hleda v listu
    {
      if (!m_boAllowRefresh) return;

      LV_Cars.SaveState();
      m_sFCars = ((BindingSource)LV_Cars.DataSource).Filter;
      ((BindingSource)LV_Cars.DataSource).Filter = null;
    }

    /// <summary>
    /// Runs on the refresh worker thread and only loads history into m_CarHis; the UI is filled
    /// later in RefreshChangesCompleted.
    /// </summary>
    public void RefreshChangesWork(Change ch)
    {
      if (!m_boAllowRefresh) return;

      switch (ch.Type)
      {
        case CHANGE_TYPE.ATRCar: LoadDataDetails(ch.IdItem); break;
      }
    }

    /// <summary>
    /// Runs on the UI thread; FillDataDetails with MinValue reuses the start date kept in m_Months,
    /// and does nothing before the first month load has created it.
    /// </summary>
    public void RefreshChangesCompleted(Change ch)
    {
      if (!m_boAllowRefresh) return;
      switch (ch.Type)
      {
        case CHANGE_TYPE.ATRCar: FillDataDetails(DateTime.MinValue); break;
      }
    }

    /// <summary>
    /// Puts the filter back, re-sorts and restores the state saved in Begin.
    /// </summary>
    public void RefreshChangesEnd()
    {
      if (!m_boAllowRefresh) return;

      ((BindingSource)LV_Cars.DataSource).Filter = m_sFCars;
      LV_Cars.Sort();
      LV_Cars.LoadState();
    }
    #endregion Refreshing

    #region Nacitaci metody a metody pro plneni
    /// <summary>
    /// Nacte pouze auta
    /// </summary>
    /// <param name="IdCar"></param>
    private void LoadDataCars(int IdCar)
    {
      // Replaces any previous set; SetDataCars then merges it into the table.
      m_Cars = new CCars(m_DBCP, IdCar);
    }

    /// <summary>
    /// Nacte detail ke mesicum
    /// </summary>
    /// <param name="IdCar"></param>
    private DateTime LoadDataDetails(int IdCar)
    {
      // Type 1 history from m_dtFrom with an open end; returning m_dtFrom lets the worker result
      // carry the start date to FillDataDetails.
      m_CarHis = new CCarsHiss(m_DBCP, 1, m_dtFrom, DateTime.MaxValue, IdCar);
      return m_dtFrom;
    }

    /// <summary>
    /// Merges m_Cars into the table: matching rows get the new CCar, rows with no matching car are
    /// dropped unless boUpdate is set, and the remaining cars are appended.
    /// </summary>
    private void SetDataCars(bool boUpdate)
    {
      DataTable dt = (DataTable)((BindingSource)LV_Cars.DataSource).DataSource;

      // Works on a copy, because rows are removed from dt.Rows inside the loop.
      DataRow[] rows = new DataRow[dt.Rows.Count];
      dt.Rows.CopyTo(rows, 0);
      foreach (DataRow row in rows)
      {
        int IdCar = ((CCar)row["tag"]).IdCar;
        if (m_Cars.ContainsKey(IdCar)) // Lze updatovat
        {
          row["tag"] = m_Cars[IdCar];
          m_Cars.Remove(IdCar);

        }
        else
          if (!boUpdate)
            dt.Rows.Remove(row);
      }

      foreach (KeyValuePair<int, CCar> kvCar in m_Cars)
      {
        // New rows get only the tag; FillDataCars writes the visible cells.
        object[] row = new object[dt.Columns.Count];
        row[0] = kvCar.Value;
        dt.Rows.Add(row);
      }
      // Leaves m_Cars empty; the table rows now own the CCar objects.
      m_Cars.Clear();
    }

    private void FillDataCars()
    {
      // Sorting is lifted while cells are written so rows keep their order during the loop; the
      // callers re-sort afterwards.
      LV_Cars.SortedColumns = null;
      // Per-car color settings are rebuilt below, keyed by IdCar.
      LV_Cars.GridSettings.Clear();

      // A single light gray 1x1 bitmap is shared by every month cell until the history arrives.
      Bitmap bm = new Bitmap(1, 1); bm.SetPixel(0, 0, Color.LightGray);
      // Walks grid rows, not table rows, so the callers clear the filter first to reach every car.
      foreach (DataGridViewRow dgRow in LV_Cars.Rows)
      {
        DataRow row = ((DataRowView)dgRow.DataBoundItem).Row;
        CCar car = (CCar)row["tag"];
        DataGridViewFilter.CGridSet gs = new DataGridViewFilter.CGridSet(LV_Cars.Columns.Count);

        Color clFC, clBC;
        if (car.DateTo == DateTime.MinValue)
        {
          clFC = clBC = Color.Empty;
        }
        else
        {
          // Age bands: over 90 days white on black, over 85 on red, over 80 on yellow, otherwise
          // on light green; e.g. 87 days gives black on red.
          TimeSpan ts = DateTime.Now - car.DateTo;

          if (ts.TotalDays > 90)
          {
            clFC = Color.White;
            clBC = Color.Black;
          }
          else if (ts.TotalDays > 85)
          {
            clFC = Color.Black;
            clBC = Color.Red;
          }
          else if (ts.TotalDays > 80)
          {
            clFC = Color.Black;
            clBC = Color.Yellow;
          }
          else
          {
            clFC = Color.Black;            
            clBC = Color.LightGreen;
          }
        }

        // i follows the grid column order and indexes gs.aBC and gs.aFC.
        int i = 0; foreach (DataGridViewColumn dc in LV_Cars.Columns)
        {
          // Cleared first, so columns matched by no case end as DBNull.
          row[dc.Name] = DBNull.Value;
          switch (dc.Name)
          {
            case "Select": row[dc.Name] = false;
              if (!string.IsNullOrEmpty(car.TCO))
                gs.aBC[i] = Color.LightGreen;
              break;
            case "Spz": row[dc.Name] = car.Spz;
              if (!string.IsNullOrEmpty(car.TCO))
                gs.aBC[i] = Color.LightGreen;
              break;
            case "DateTo":
              if (car.DateTo == DateTime.MinValue)
                row[dc.Name] = DBNull.Value;
              else
                row[dc.Name] = car.DateTo;
              gs.aBC[i] = clBC;
              gs.aFC[i] = clFC;
              break;
            case "Card1": row[dc.Name] = car.CardDriver; break;
            case "Card2": row[dc.Name] = car.CardCodriver; break;
            default: // nedefaultuj Month*********
              // Month columns get the gray placeholder until FillDataDetails sets the real images.
              if (dc.Name.StartsWith("Month")) row[dc.Name] = bm; break;
          }

          i++;
        }
        LV_Cars.GridSettings[car.IdCar] = gs;
      }
    }

    /// <summary>
    /// Groups m_CarHis by car, draws the month images and moves each car's DateTo forward to its
    /// last summary day.
    /// </summary>
    private void FillDataDetails(DateTime From)
    {
      // A MinValue call before any real start date has nothing to draw onto.
      if (m_Months == null && From == DateTime.MinValue) return;

      DataTable dt = (DataTable)((BindingSource)LV_Cars.DataSource).DataSource;

      // After the first fill, m_Months is kept emptied, so later calls reuse its start date.
      if (m_Months == null)
        m_Months = new CMonthImagesCars(From);

      Dictionary<int, CCarsHiss> dic = new Dictionary<int, CCarsHiss>();
      Dictionary<int, DateTime> dtLast = new Dictionary<int, DateTime>();
      foreach (UC_ATR.CCarsHis his in m_CarHis)
      {
        // Every history row colors its day, whatever its Type.
        this.m_Months.Add(his.IdCar, his.Day, his.Subtype);

        if (!dic.ContainsKey(his.IdCar))
        {
          dic.Add(his.IdCar, new CCarsHiss());
          dtLast.Add(his.IdCar, DateTime.MinValue);
        }
        if (his.Type == 2 && his.Subtype < 2 && his.Day > dtLast[his.IdCar]) // Konec radku se soucty // 0 - working; 1 - available,resting; 2 - waiting; 3 - unknown
          dtLast[his.IdCar] = his.Day;
        dic[his.IdCar].Add(his);
      }

      // Data do tabulky
      foreach (DataRow row in dt.Rows)
      {
        CCar car = (CCar)row["tag"];

        // Cars without history rows in this batch keep their previous CarsHiss.
        if (dic.ContainsKey(car.IdCar))
          car.CarsHiss = dic[car.IdCar];

        // Only cars with history get new images; the others keep what they show.
        if (m_Months.ContainsKey(car.IdCar))
        {
          for (int i = 0; i < 4; i++)
            row["Month" + i.ToString()] = m_Months[car.IdCar][i].bm;

          // a rovnou posledni datum
          if (dtLast.ContainsKey(car.IdCar))
            if (car.DateTo < dtLast[car.IdCar])
            {
              // DateTo only moves forward, e.g. stored day 10 and last summary day 20 gives day
              // 20.
              car.DateTo = dtLast[car.IdCar];
              row["DateTo"] = dtLast[car.IdCar];
            }
        }
      }
      // Emptied so the next fill starts fresh; the bitmaps stay referenced by the table rows.
      m_Months.Clear();
      m_CarHis.Clear();
    }
    #endregion Nacitaci metody a metody pro plneni

    #region Menu events
    /// <summary>
    /// Counts the checked rows first so the array has the exact size, then collects their cars.
    /// </summary>
    private void M_RemoteDownload(object sender, EventArgs e)
    {
      try
      {
        DataTable dt = (DataTable)((BindingSource)LV_Cars.DataSource).DataSource;
        int n = 0;
        foreach (DataRow row in dt.Rows)
        {
          if ((bool)row["Select"])
            n++;
        }
        // With no car checked, the user gets a message and nothing is sent.
        if (n == 0)
        {
          MessageBox.Show(m_L.GetString(10280, "neni vybrano vozidlo")); // neni vybrano vozidlo
          return;
        }

        CCar[] cars = new CCar[n];
        n = 0;
        CCar car;
        foreach (DataRow row in dt.Rows)
        {
          if ((bool)row["Select"])
          {
            car = (CCar)row["tag"];

            cars[n++] = car;
          }
        }

        TachoReading.RemoteTachoDownload(cars, false, m_Settings, m_DBCP, m_L);
      }
      catch (Exception ex)
      {
        m_L.ShowException(ex);
      }
    }

    ///<summary>
    /// naplanovani stahovani
    ///</summary>
    private void M_DownloadPlan(object sender, EventArgs e)
    {
      // Modal; the grid is not refreshed afterwards.
      DownloadPlan p = new DownloadPlan(m_DBCP, m_L, m_Settings);
      p.ShowDialog();
    }

    ///<summary>
    /// export dat
    ///</summary>
    private void M_Export(object sender, EventArgs e)
    {
      ExportDDD fmExport = new ExportDDD(m_DBCP, m_L, m_Settings);
      fmExport.ShowDialog();
    }

    /// <summary>
    /// Zobrazi detaili mesice
    /// </summary>
    private void M_MonthDetails(object sender, EventArgs e)
    {
      // Row and column indices stored on the menu by LV_Cars_CellMouseClick at the right click.
      object[] aMenu = (object[])((ToolStripMenuItem)sender).Owner.Tag;
      int r = (int)aMenu[0];
      int c = (int)aMenu[1];

      DataRow row = ((DataRowView)LV_Cars.Rows[r].DataBoundItem).Row;
      CCar car = (CCar)row["tag"];

      // The column name "MonthN" gives N after five characters, e.g. "Month2" opens the month
      // m_dtFrom plus 2.
      MonthDetails fm = new MonthDetails(m_L, car, m_dtFrom.AddMonths(int.Parse(LV_Cars.Columns[c].Name.Substring(5))), Parent.Location);
      fm.ShowDialog();
    }

    /// <summary>
    /// Reloads one car's history synchronously on the UI thread, with the filter off during the
    /// fill.
    /// </summary>
    private void M_RefreshCar(object sender, EventArgs e)
    {
      try
      {
        using (CommonObjects.WaitCursor wc = new WaitCursor())
        {
          object[] aMenu = (object[])((ToolStripMenuItem)sender).Owner.Tag;
          int r = (int)aMenu[0];
          int c = (int)aMenu[1];

          CCar car = (CCar)((DataRowView)LV_Cars.Rows[r].DataBoundItem).Row["tag"];

          // Replaces m_CarHis with the history of this car only.
          DateTime dtFrom = LoadDataDetails(car.IdCar);
          LV_Cars.SaveState();
          m_sFCars = ((BindingSource)LV_Cars.DataSource).Filter;
          ((BindingSource)LV_Cars.DataSource).Filter = null;
          FillDataDetails(dtFrom);
          ((BindingSource)LV_Cars.DataSource).Filter = m_sFCars;
          LV_Cars.Sort();
          LV_Cars.LoadState();
        }
      }
      catch (Exception ex)
      {
        m_L.ShowException(ex);
      }
    }

    /// <summary>
    /// The full Load sequence, run synchronously, with the history loaded directly and not by the
    /// worker.
    /// </summary>
    private void M_RefreshAll(object sender, EventArgs e)
    {
      try
      {
        using (CommonObjects.WaitCursor wc = new WaitCursor())
        {
          LV_Cars.SaveState();
          m_sFCars = ((BindingSource)LV_Cars.DataSource).Filter;
          ((BindingSource)LV_Cars.DataSource).Filter = null;
          LoadDataCars(-1);      // Load cars.
          SetDataCars(false);    // Set data in cars (if not already there);
          FillDataCars();        // Fills data
          DateTime dtFrom = LoadDataDetails(-1);
          FillDataDetails(dtFrom);
          ((BindingSource)LV_Cars.DataSource).Filter = m_sFCars;
          LV_Cars.Sort();
          LV_Cars.LoadState();
        }
      }
      catch (Exception ex)
      {
        m_L.ShowException(ex);
      }
    }

    private void M_ShowQuickFilter_Click(object sender, EventArgs e)
    {
      // Also stored in the settings, so the choice is saved on close.
      LV_Cars.EnableFilters = ((ToolStripMenuItem)sender).Checked;
      m_UCSettings.HideQuickFilter = !((ToolStripMenuItem)sender).Checked;
    }
    #endregion Menu events

    #region Background event
    /// <summary>
    /// Worker thread; Argument is the IdCar, and the result is the boxed start date.
    /// </summary>
    private void m_bwMonths_DoWork(object sender, DoWorkEventArgs e)
    {
      e.Result = LoadDataDetails((int)e.Argument);
    }
    /// <summary>
    /// UI thread; on error nothing is filled and the placeholders stay.
    /// </summary>
    private void m_bwMonths_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      if (e.Error == null)
        FillDataDetails((DateTime)e.Result);
      // Change polling starts only after the first month load, in modal mode, with refresh
      // allowed.
      if (m_boModal && m_boAllowRefresh) m_bwRefreshChanges.RunWorkerAsync(); // kdy uz nacteme vsechno, mozeme zacit refreshovat
    }

    /// <summary>
    /// Stop first; a busy worker is retried after 1 s, otherwise the period goes back to 10 s and
    /// the worker starts.
    /// </summary>
    private void m_timerRefreshChanges_Tick(object sender, EventArgs e)
    {
      m_timerRefreshChanges.Stop();
      m_timerRefreshChanges.Interval = 1000; // Aby se spustil rychle, kdyz nejsou vlastni zmeny (Automaticke refreshe ukoncuje bud m_bwRefreshChanges nebo mub_timerRefreshChanges)
      if (m_bwRefreshChanges.IsBusy)
        m_timerRefreshChanges.Start();
      else
      {
        m_timerRefreshChanges.Interval = 10000; // zas 10s
        m_bwRefreshChanges.RunWorkerAsync();
      }
    }

    /// <summary>
    /// Reloads the queue only when it is empty, then loads data for entry 0 off the UI thread.
    /// </summary>
    private void m_bwRefreshChanges_DoWork(object sender, DoWorkEventArgs e)
    {
      if (m_Changes.Count == 0)
        m_Changes.Load();
      if (m_Changes.Count > 0)
      {
        switch (m_Changes[0].Type)
        {
          case CHANGE_TYPE.ATRCar:
            RefreshChangesWork(m_Changes[0]);
            break;
        }
      }
    }

    /// <summary>
    /// Applies entry 0 on the UI thread and removes it; an empty queue waits for the timer, while
    /// remaining entries start the next cycle at once, since the worker is no longer busy here.
    /// </summary>
    private void m_bwRefreshChanges_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      if (e.Error == null)
      {
        if (m_Changes.Count > 0)
        {
          switch (m_Changes[0].Type)
          {
            case CHANGE_TYPE.ATRCar:
              RefreshChangesBegin();
              RefreshChangesCompleted(m_Changes[0]);
              RefreshChangesEnd();
              break;
          }
          m_Changes.RemoveAt(0);
        }
        // On error this branch is skipped, the timer is not restarted and polling stops.
        if (m_Changes.Count == 0)
          m_timerRefreshChanges.Start();
        else
          m_timerRefreshChanges_Tick(null, null);
      }
    }

    private void m_bwScheduler_DoWork(object sender, DoWorkEventArgs e)
    {
      // Built only once; later runs keep the first instance.
      if (m_Scheduler == null)
        m_Scheduler = new Scheduler(m_DBCP, m_Settings, m_L, null);
    }
    #endregion Background event

    #region "Main" event
    private void LV_Cars_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
    {
      // Header clicks give index -1 and are ignored.
      if (e.RowIndex == -1) return;
      if (e.ColumnIndex == -1) return;

      // The grid is read-only, so the checkbox column (bool) is toggled in code on any button.
      if (LV_Cars.Columns[e.ColumnIndex].ValueType == typeof(bool))
      {
        LV_Cars.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = !(bool)LV_Cars.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
      }
      else if (e.Button == MouseButtons.Right)
      {
        // Indices passed to the menu handlers through Owner.Tag.
        m_Menu.Tag = new object[] { e.RowIndex, e.ColumnIndex };
        // Month details make sense only on a Month column.
        m_Menu.Items["MonthDetails"].Visible = LV_Cars.Columns[e.ColumnIndex].Name.StartsWith("Month");
        m_Menu.Show(this, PointToClient(Control.MousePosition));
      }
    }

    /// <summary>
    /// Resizing one row gives every row, the template and the saved settings that height.
    /// </summary>
    private void LV_Cars_RowHeightChanged(object sender, DataGridViewRowEventArgs e)
    {
      if (m_boRowHeightChanging) return;
      m_boRowHeightChanging = true;

      LV_Cars.RowTemplate.Height = m_UCSettings.ColumnsCars.RowHeight = e.Row.Height;
      foreach (DataGridViewRow row in LV_Cars.Rows)
        row.Height = m_UCSettings.ColumnsCars.RowHeight;

      m_boRowHeightChanging = false;
    }
    #endregion "Main" event

    #region Export
    // Semodalni window by nemela callovat teto metody
    private void ColumnsCars_Click(object sender, EventArgs e)
    {
      // The sender's Name must equal a grid column name.
      LV_Cars.Columns[((ToolStripMenuItem)sender).Name].Visible = ((ToolStripMenuItem)sender).Checked;
    }

    public void SetProperties() // vyvolava se on closing, takze musi byt public
    {
      // Geometry is saved only when the control has its own Form.
      if (this.Tag.GetType() == typeof(Form))
      {
        Form window = (Form)this.Tag;
        // Position and showing data
        m_UCSettings.Window.State = window.WindowState;
        // Position and size are stored only in the normal state, so a maximized window keeps its
        // last normal bounds.
        if (window.WindowState == FormWindowState.Normal)
        {
          m_UCSettings.Window.Position = window.Location;
          m_UCSettings.Window.Size = window.Size;
        }
      }
      // One null placeholder per named column, so entries can be placed by DisplayIndex.
      CColumnsCars ns = new CColumnsCars();
      int n;
      for (n = 0; n < LV_Cars.Columns.Count; n++)
        if (LV_Cars.Columns[n].Name.Length > 0)
          ns.Add(null);
      for (n = 0; n < LV_Cars.Columns.Count; n++)
      {
        DataGridViewColumn dc = LV_Cars.Columns[n];
        // Entries go in display order, so a column the user dragged to position 2 is saved at
        // position 2; IdText is taken from settings entry n, so grid column n must match settings
        // entry n.
        if (dc.Name.Length > 0)
          ns[dc.DisplayIndex] = (new CColumnSettings(dc.Name, dc.Width, m_UCSettings.ColumnsCars[n].IdText, dc.DefaultCellStyle.Format, dc.SortMode, dc.DefaultCellStyle.Alignment, dc.Visible, dc.ValueType)); // pozor na poradi uprostred, sem se dostane jen pokud je "SelectColumn" pro obycevny grid jinak dc.Name == ""
      }
      m_UCSettings.ColumnsCars.Clear();
      m_UCSettings.ColumnsCars = ns;

      // Sort and row height are stored too; with no rows the previous height is kept.
      m_UCSettings.ColumnsCars.SortedColumns = LV_Cars.SortedColumns;
      if (LV_Cars.Rows.Count > 0) m_UCSettings.ColumnsCars.RowHeight = LV_Cars.Rows[0].Height;

      // Written into ETSettings; the file itself is saved only in modal mode.
      m_Settings.UCATR_Main = m_UCSettings.ExportMain();
      m_Settings.UCATR_ColumnsCars = m_UCSettings.ColumnsCars.ToString();
      if (this.Tag.GetType() == typeof(Form))
        m_Settings.UCATR_Window = m_UCSettings.Window.ToString();
      if (m_boModal)
        m_Settings.Save();
    }
    /// <summary>
    /// Closing tabulated UC
    /// </summary>
    private void UC_ATR_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Saves first, then tells the parent the control is closing.
      SetProperties();
      if (ParentFunction != null)
        ParentFunction(ParentTypes.Close, this);
    }

    /// <summary>
    /// Fire only on clicking B_Close
    /// </summary>
    public void B_Close_Click(object sender, EventArgs e)
    {
      // The button is visible only in panel mode, so Tag is the hosting Panel.
      SetProperties();
      ((Panel)this.Tag).Controls.Remove(this);
      if (ParentFunction != null)
        ParentFunction(ParentTypes.Close, this);
    }
    #endregion Export
  }
}
