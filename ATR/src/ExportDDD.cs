/*
 * A dialog that loads a user's download history from the database for a date range, groups the
 * downloaded files into export units shown in a filterable grid, and writes each checked unit as
 * one .ddd file into a chosen folder. The Load event creates the CDownloads collection and binds
 * it to the grid, so loading and exporting need the form to have been shown first. B_Load_Click
 * refills the collection through CDownloads.Load, which turns each result row into a
 * CDownloadedFile and groups them into CDownload entries that the grid reads through the
 * IColumnDefinition members. B_Export_Click walks the checked grid rows and ExportOne concatenates
 * the stored file contents of each unit. The target folder is restored from ETSettings on load and
 * saved back on closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using Common;
using static Common.CommonObjects;
using Common.Forms;

namespace ATR
{
    public class ExportDDD : Form
    {
        private IContainer components = null;
        private UC_FromTo X_FromTo;
        private RadioButton RB_Days;
        private Label L_RB;
        private RadioButton RB_Stamp;
        private Label L_Folder;
        private TextBox T_Folder;
        private Button B_Folder;
        private Button B_Load;
        private GridFilter LV;
        private Button B_Export;

        DB_CP m_DBCP;
        Localizer m_L;
        ETSettings m_Settings;

        /// <summary>
        /// Re-entrancy guard for LV_RowHeightChanged, because setting row heights there raises the
        /// same event again.
        /// </summary>
        bool m_boRowHeightChanging;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            DataGridViewCellStyle alternatingStyle = new DataGridViewCellStyle();
            RB_Days = new RadioButton();
            L_RB = new Label();
            RB_Stamp = new RadioButton();
            L_Folder = new Label();
            T_Folder = new TextBox();
            B_Folder = new Button();
            B_Load = new Button();
            B_Export = new Button();
            LV = new GridFilter();
            X_FromTo = new UC_FromTo();
            ((ISupportInitialize)LV).BeginInit();
            SuspendLayout();

            RB_Days.AutoSize = true;
            RB_Days.Location = new Point(123, 12);
            RB_Days.Name = "RB_Days";
            RB_Days.Size = new Size(82, 17);
            RB_Days.TabIndex = 1;
            RB_Days.Text = "stazene dny";
            RB_Days.UseVisualStyleBackColor = true;

            L_RB.AutoSize = true;
            L_RB.Location = new Point(12, 14);
            L_RB.Name = "L_RB";
            L_RB.Size = new Size(33, 13);
            L_RB.TabIndex = 2;
            L_RB.Text = "podle";

            RB_Stamp.AutoSize = true;
            RB_Stamp.Checked = true;
            RB_Stamp.Location = new Point(269, 12);
            RB_Stamp.Name = "RB_Stamp";
            RB_Stamp.Size = new Size(90, 17);
            RB_Stamp.TabIndex = 3;
            RB_Stamp.TabStop = true;
            RB_Stamp.Text = "datum stazeni";
            RB_Stamp.UseVisualStyleBackColor = true;

            L_Folder.AutoSize = true;
            L_Folder.Location = new Point(12, 68);
            L_Folder.Name = "L_Folder";
            L_Folder.Size = new Size(46, 13);
            L_Folder.TabIndex = 4;
            L_Folder.Text = "ulozit do";

            T_Folder.Location = new Point(79, 65);
            T_Folder.Name = "T_Folder";
            T_Folder.Size = new Size(331, 20);
            T_Folder.TabIndex = 5;

            B_Folder.Location = new Point(416, 63);
            B_Folder.Name = "B_Folder";
            B_Folder.Size = new Size(33, 23);
            B_Folder.TabIndex = 6;
            B_Folder.Text = "...";
            B_Folder.UseVisualStyleBackColor = true;
            B_Folder.Click += new EventHandler(B_Folder_Click);

            B_Load.Location = new Point(507, 35);
            B_Load.Name = "B_Load";
            B_Load.Size = new Size(81, 23);
            B_Load.TabIndex = 7;
            B_Load.Text = "nacist";
            B_Load.UseVisualStyleBackColor = true;
            B_Load.Click += new EventHandler(B_Load_Click);

            B_Export.Location = new Point(507, 62);
            B_Export.Name = "B_Export";
            B_Export.Size = new Size(81, 23);
            B_Export.TabIndex = 9;
            B_Export.Text = "exportovat";
            B_Export.UseVisualStyleBackColor = true;
            B_Export.Click += new EventHandler(B_Export_Click);

            LV.AllowUserToAddRows = false;
            LV.AllowUserToDeleteRows = false;
            alternatingStyle.BackColor = Color.Linen;
            LV.AlternatingRowsDefaultCellStyle = alternatingStyle;
            LV.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            LV.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            LV.Location = new Point(12, 91);
            LV.MultiSelect = false;
            LV.Name = "LV";
            LV.ReadOnly = true;
            LV.RowHeadersVisible = false;
            LV.RowHeadersWidth = 10;
            LV.RowTemplate.Height = 18;
            LV.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            LV.Size = new Size(645, 368);
            LV.TabIndex = 8;
            LV.RowHeightChanged += new DataGridViewRowEventHandler(LV_RowHeightChanged);
            LV.CellClick += new DataGridViewCellEventHandler(LV_CellClick);
            LV.SelectionChanged += new EventHandler(LV_SelectionChanged);

            X_FromTo.Location = new Point(15, 35);
            X_FromTo.Name = "X_FromTo";
            X_FromTo.Size = new Size(486, 24);
            X_FromTo.TabIndex = 0;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(669, 471);
            Controls.Add(B_Export);
            Controls.Add(LV);
            Controls.Add(B_Load);
            Controls.Add(B_Folder);
            Controls.Add(T_Folder);
            Controls.Add(L_Folder);
            Controls.Add(RB_Stamp);
            Controls.Add(L_RB);
            Controls.Add(RB_Days);
            Controls.Add(X_FromTo);
            Name = "ExportDDD";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "Export DDD";
            Load += new EventHandler(ExportDDD_Load);
            FormClosing += new FormClosingEventHandler(ExportDDD_FormClosing);
            ((ISupportInitialize)LV).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// The dependencies are only stored here; localization, the grid binding and the date range
        /// are set up later in ExportDDD_Load.
        /// </summary>
        public ExportDDD(DB_CP DBCP, Localizer L, ETSettings Settings)
        {
            InitializeComponent();
            m_DBCP = DBCP;
            m_L = L;
            m_Settings = Settings;
            m_boRowHeightChanging = false;
        }

        private void ExportDDD_Load(object sender, EventArgs e)
        {
            // Each designer text is passed as the fallback for its localizer key, so a missing
            // translation keeps the built-in text.
            L_RB.Text = m_L.GetString(43672, L_RB.Text);
            RB_Days.Text = m_L.GetString(43673, RB_Days.Text);
            RB_Stamp.Text = m_L.GetString(43674, RB_Stamp.Text);
            L_Folder.Text = m_L.GetString(43675, L_Folder.Text);
            B_Load.Text = m_L.GetString(34674, B_Load.Text);
            B_Export.Text = m_L.GetString(40967, B_Export.Text);

            // The collection is created empty here and filled on each click of B_Load;
            // B_Load_Click and B_Export_Click depend on it existing.
            m_Dls = new CDownloads();
            LV.InitFilters(m_L, m_Dls, true, null);
            LV.EnableFilters = true;

            // The default range runs from midnight of the previous day up to the current time.
            X_FromTo.Init(m_L, DateTime.Now.Date.AddDays(-1), DateTime.Now);

            T_Folder.Text = m_Settings.UCATR_FolderDDD;
        }

        private void B_Folder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();

            // Starts the browser at the current folder text, and a cancelled dialog leaves the
            // text unchanged.
            dlg.SelectedPath = T_Folder.Text;
            if (dlg.ShowDialog() == DialogResult.OK)
                T_Folder.Text = dlg.SelectedPath;
        }

        private void B_Load_Click(object sender, EventArgs e)
        {
            try
            {
                using (new WaitCursor())
                {
                    // The radio choice becomes the query type: 1 for RB_Days, 2 for RB_Stamp. Load
                    // clears the collection first, so the grid is refilled rather than appended
                    // to.
                    m_Dls.Load(m_DBCP, RB_Days.Checked ? 1 : 2, X_FromTo.DT_From.Value, X_FromTo.DT_To.Value);
                    LV.FillRows();
                }
            }
            catch (Exception ex)
            {
                m_L.ShowException(ex);
            }
        }

        /// <summary>
        /// One result row of the history query, with its card information text parsed into number
        /// and name parts.
        /// </summary>
        public class CDownloadedFile
        {
            public int Id;
            public int IdCar;
            public int IdCommCommands;
            public int Type;
            public int Subtype;
            public int Filesize;
            public DateTime Day;
            public DateTime Stamp;
            public string CardInfo;
            public string Spz;
            public string Firstnames;
            public string Surname;
            public string CardNumber;

            private static string TextDriverCard(int IdLang, int Subtype)
            {
                switch (IdLang)
                {
                    case 1029: //cesky
                        // Subtype 1 picks the first text and any other subtype picks the second,
                        // in every language branch.
                        return Subtype == 1 ? "Karta řidiče" : "Karta spolujezdce";

                    case 1051: //slovensky
                        return Subtype == 1 ? "Karta vodiča" : "Karta spolujazdca";

                    case 1045: //polsky
                        return Subtype == 1 ? "Karta kierowcy" : "Karta pasaźera";

                    default:
                        return Subtype == 1 ? "Driver card" : "Codriver card";
                }
            }

            public CDownloadedFile(ETDataReader rd, int IdLang)
            {
                Id = rd.GetInt32("id");
                IdCar = rd.GetInt32("id_car");
                IdCommCommands = rd.GetInt32("id_comm_commands");
                Type = rd.GetInt32("type");
                Subtype = rd.GetInt32("subtype");
                Filesize = rd.GetInt32("filesize");
                // The day column is read only for type 2 rows; other types get DateTime.MinValue.
                Day = Type == 2 ? rd.GetDateTime("day") : DateTime.MinValue;
                // The stamp is converted to local time, so the grid and the file names show local
                // time while Load can filter by UTC.
                Stamp = rd.GetDateTime("stamp").ToLocalTime();
                CardInfo = rd.GetString("card_info");
                // A "v1|A|B|C" value becomes CardInfo "A - B C", with CardNumber A, Surname B and
                // Firstnames C.
                string[] a = CardInfo.Split('|');
                if (a[0] == "v1")
                {
                    CardInfo = string.Format("{0} - {1} {2}", a[1], a[2], a[3]);
                    CardNumber = a[1];
                    Firstnames = a[3];
                    Surname = a[2];
                }
                else
                {
                    // Any other format gets fixed placeholder values, which then appear in type 6
                    // file names.
                    CardNumber ="NNN";
                    Firstnames = "X";
                    Surname = "XXX";
                }
                // Only type 6 rows get the localized card label as a prefix, for example "Driver
                // card: A - B C" with the default language and subtype 1.
                CardInfo = (Type == 6 ? TextDriverCard(IdLang, Subtype) + ": ": string.Empty) + CardInfo;
                Spz = rd.GetString("spz");
            }
        }

        /// <summary>
        /// One grid row and one exported file, collecting the CDownloadedFile entries that Load
        /// grouped together and aggregating their dates, size and description.
        /// </summary>
        public class CDownload : IId
        {
            public List<CDownloadedFile> Files = new List<CDownloadedFile>();
            /// <summary>
            /// The grid id is the pseudo id of the last file added, which is unique because Load
            /// numbers every file.
            /// </summary>
            public int GetId { get { return IdPseudo; } }

            public bool Visible = true;

            public DateTime From;
            public DateTime To;
            public DateTime Stamp;

            public int IdCar;
            public int IdCommCommands;

            public int IdPseudo;
            public string Spz;
            public string CardInfo;
            public string Filename;
            public int Filesize;
            
            public CDownload(int idcommcommands, int idcar, string spz)
            {
                // From starts at MaxValue and To at MinValue so the first qualifying day sets
                // both; if none arrives, Rows shows them as empty.
                From = DateTime.MaxValue;
                Stamp = To = DateTime.MinValue;
                Filesize = 0;
                IdCommCommands = idcommcommands;
                IdCar = idcar;
                Spz = spz;
                CardInfo = string.Empty;
                m_bo2 = false;
            }

            /// <summary>
            /// Set after the first type 2 file, so later type 2 files do not repeat "2" in
            /// CardInfo.
            /// </summary>
            bool m_bo2;

            public void Add(int id, CDownloadedFile df)
            {
                IdPseudo = id;
                Files.Add(df);

                // Only type 2 files with subtype 0 or 1 widen the From/To day range.
                if (df.Type == 2 && df.Subtype < 2)
                {
                    if (df.Day < From)
                        From = df.Day;

                    if (df.Day > To)
                        To = df.Day;
                }

                if (df.Stamp > Stamp)
                    Stamp = df.Stamp;

                // Filesize is the sum over all files, which matches the size of the exported file,
                // except that ExportOne skips type 2 subtype 1 files.
                Filesize+=df.Filesize;

                if(df.Type == 6)
                {
                    // A type 6 file replaces CardInfo and gives a C_ file name built from the
                    // first letter of the first names (X if empty), the surname and the card
                    // number.
                    CardInfo = df.CardInfo;
                    Filename = string.Format("C_{0:yyyyMMdd_HHmm}_{1}_{2}_{3}.ddd", Stamp, df.Firstnames.Length == 0 ? 'X' : df.Firstnames[0], df.Surname, df.CardNumber);
                }
                else
                {
                    // Other types append their type number, so files of types 2, 2 and 1 yield "2,
                    // 1".
                    if(df.Type != 2 || !m_bo2)
                    {
                        if(df.Type == 2)
                            m_bo2 = true;
                        if (CardInfo.Length > 0)
                            CardInfo += ", ";
                        CardInfo += df.Type.ToString();
                    }
                    // The name is rebuilt on every Add, so it ends up using the latest Stamp of
                    // all the files.
                    Filename = string.Format("M_{0:yyyyMMdd_HHmm}_{1}.ddd", Stamp, Spz);
                }
            }
        }

        /// <summary>
        /// The grid's data source: a list of CDownload entries that also supplies the column layout
        /// and cell values to GridFilter.
        /// </summary>
        public class CDownloads : List<CDownload>, GridFilter.IColumnDefinition
        {
            public CDownloads()
            {
            }

            public CDownloads(DB_CP DBCP, int Type, DateTime From, DateTime To)
                : this()
            {
                Load(DBCP, Type, From, To);
            }

            public void Load(DB_CP DBCP, int Type, DateTime From, DateTime To)
            {
                Clear();
                int id = 0;

                // For type 2 the range is converted to UTC before the query, matching the stamps
                // that CDownloadedFile later converts back to local time.
                if (Type == 2)
                {
                    From = From.ToUniversalTime();
                    To = To.ToUniversalTime();
                }
                
                string sql = string.Format("execute etuser.CarDataDdd_GetHisDownload @id_user = {0}, @type = {1}, @date_from = '{2:yyyyMMdd HH:mm:ss}', @date_to = '{3:yyyyMMdd HH:mm:ss}'", DBCP.UserID, Type, From, To);
                ETDataReader rd = new ETSQLClass().GetDr(DBCP, sql);
                while (rd.Read())
                {
                    int tp = rd.GetInt32("type");
                    // With type 1, rows of type 6 are dropped entirely.
                    if (Type != 1 || tp != 6)
                    {
                        int idcommcommands = rd.GetInt32("id_comm_commands");
                        int i;
                        // Rows that are not type 6 join an existing entry with the same
                        // IdCommCommands; the search never matches for type 6, so each type 6 row
                        // gets its own entry.
                        for (i = 0; i < Count; i++)
                            if (tp != 6 && this[i].IdCommCommands == idcommcommands)
                                break;

                        // When no match is found, i equals Count, which is the index of the entry
                        // added on the next line.
                        if (i == Count)
                            Add(new CDownload(idcommcommands, rd.GetInt32("id_car"), rd.GetString("spz")));

                        // The pre-increment numbers the files 1, 2, 3 and so on across the whole
                        // load, giving each entry a distinct pseudo id.
                        this[i].Add(++id, new CDownloadedFile(rd, DBCP.LangID));
                    }
                }
                rd.Close();
            }

            public List<GridFilter.CColumnDefinition> Columns
            {
                get
                {
                    return new List<GridFilter.CColumnDefinition>()
                    {
                            new GridFilter.CColumnDefinition("select", null, -1, 0, typeof(CheckBox)),
                            new GridFilter.CColumnDefinition("spz", null, 10305, 100, typeof(string)),
                            new GridFilter.CColumnDefinition("from", "dd.MM.yyyy", 43060, 66, typeof(DateTime)),
                            new GridFilter.CColumnDefinition("to", "dd.MM.yyyy", 43061, 66, typeof(DateTime)),
                            new GridFilter.CColumnDefinition("stamp", "dd.MM.yyyy HH:mm:ss", 43662, 111, typeof(DateTime)),
                            new GridFilter.CColumnDefinition("size", "0", 31069, 66, typeof(int)),
                            new GridFilter.CColumnDefinition("info", null, 30079, 100, typeof(string)),
                    };
                }
            }

            public object Rows(int i, string name)
            {
                switch (name)
                {
                    // A null column name returns the CDownload object itself rather than a cell
                    // value.
                    case null:
                        return this[i];

                    case "select":
                        // Every row starts unchecked; LV_CellClick toggles the value afterwards.
                        return false;

                    case "spz":
                        return this[i].Spz;

                    case "from":
                        // The sentinel start values are shown as empty cells instead of extreme
                        // dates.
                        return this[i].From == DateTime.MaxValue ? null : (object)this[i].From;

                    case "to":
                        return this[i].To == DateTime.MinValue ? null : (object)this[i].To;

                    case "stamp":
                        return this[i].Stamp;

                    case "size":
                        return this[i].Filesize;

                    case "info":
                        return this[i].CardInfo;
                }
                return null;
            }

            int m_iSelected = -1;
            public int RowCountAll { get { return Count; } }
            public int SelectedRow { get { return m_iSelected; } set { m_iSelected = value; } }
            /// <summary>
            /// A non-null argument sets the row's visibility; null only reads it.
            /// </summary>
            public bool RowVisible(int i, object b) { if (b != null) this[i].Visible = (bool)b; return this[i].Visible; }
            public int Id(int i) { return this[i].GetId; }
        }

        CDownloads m_Dls;

        private void B_Export_Click(object sender, EventArgs e)
        {
            try
            {
                using (new WaitCursor())
                {
                    // A missing target folder is created before any file is written.
                    if (!Directory.Exists(T_Folder.Text))
                        Directory.CreateDirectory(T_Folder.Text);

                    foreach (DataGridViewRow row in LV.Rows)
                        if ((bool)row.Cells["Select"].Value)
                            ExportOne((CDownload)row.Tag);
                }
                // The confirmation appears even when no row was checked.
                MessageBox.Show(m_L.GetString(40811, "exportovano"));
            }
            catch (Exception ex)
            {
                m_L.ShowException(ex);
            }
        }

        private void ExportOne(CDownload dl)
        {
            // FileMode.Create overwrites an existing file of the same name.
            FileStream fs = new FileStream(Path.Combine(T_Folder.Text, dl.Filename), FileMode.Create);
            ETSQLClass sql = new ETSQLClass();
            foreach (CDownloadedFile f in dl.Files)
            {
                if (f.Type != 2 || f.Subtype != 1) //skip DDD sortcat to cat 0, 1, 2, 3, 4 and generation
                {
                    // The contents of each file are fetched separately by id and appended in the
                    // order of dl.Files.
                    string s = string.Format("execute etuser.CarDataDdd_GetData @id = {0}", f.Id);
                    byte[] bb = sql.GetScalar(m_DBCP, s).ToByteArray();
                    fs.Write(bb, 0, bb.Length);
                }
            }
            fs.Close();
        }

        private void ExportDDD_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saves the folder so that ExportDDD_Load restores it the next time the dialog opens.
            m_Settings.UCATR_FolderDDD = T_Folder.Text;
        }

        private void LV_RowHeightChanged(object sender, DataGridViewRowEventArgs e)
        {
            if (m_boRowHeightChanging)
                return;

            // Setting row.Height below raises this event again; the flag makes those nested calls
            // return at once.
            m_boRowHeightChanging = true;
            // The template is updated as well, so rows added by a later load get the same height.
            LV.RowTemplate.Height = e.Row.Height;
            foreach (DataGridViewRow row in LV.Rows)
                row.Height = e.Row.Height;
            m_boRowHeightChanging = false;
        }

        private void LV_SelectionChanged(object sender, EventArgs e)
        {
            // Any selection is removed at once, so rows never show as highlighted and clicks only
            // toggle the checkbox.
            if (LV.SelectedRows.Count > 0)
                LV.SelectedRows[0].Selected = false;
        }

        private void LV_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A negative row index is a click on the column header, which has no checkbox to
            // toggle.
            if (e.RowIndex < 0)
                return;
            DataGridViewCell dgvc = LV.Rows[e.RowIndex].Cells["select"];
            dgvc.Value = !(bool)dgvc.Value;
        }
    }
}
