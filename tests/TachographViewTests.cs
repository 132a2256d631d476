/*
 * Drives the main tachograph view, its month details window and the DDD export through their real
 * forms, on cars and downloaded files inserted straight into the database. Each test logs in as a
 * fresh copy of the admin user, so the layout the view saves belongs to that test alone.
 * OpenMainView loads the settings, sets the working folder and opens the view. It waits until the
 * given car's month bars are drawn before handing the form and its grid to the check. Clicks and
 * menu items reach the grid by reflection on its protected event methods and on the view's private
 * menu.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ATR;
using Common;
using Common.Forms;
using Xunit;
using static Tests.WinFormsRunner;

namespace Tests
{
    /// <summary>
    /// The main view UC_ATR (opened behind the licence gate as the login opens it), ExportDDD and
    /// MonthDetails on the cars' downloaded tachograph data (db/tachograph.sql).
    /// </summary>
    [Collection("WinForms")]
    public class TachographViewTests
    {
        private static readonly ETSQLClass Sql = new ETSQLClass();
        /// <summary>
        /// First day of the current month at midnight. Files are placed on days counted from it, so
        /// the bars in each Month column can be predicted.
        /// </summary>
        private static readonly DateTime Month = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

        // A user of the test's own (admin's password), so the layout it saves is its own.
        internal static CommonObjects.DB_CP Login()
        {
            CommonObjects.DB_CP db = Db.DeepCopy();
            // "tv" plus the first ten hex digits of a new guid, such as "tv3f2a9c01b7", giving a
            // login that no other test uses.
            string cid = "tv" + Guid.NewGuid().ToString("N").Substring(0, 10);
            // The new row copies nazev and heslo from admin's row, which is why admin's password
            // works for the new cid below.
            Sql.Exec(db, "insert into etuser.users (cid, nazev, heslo) select '" + cid + "', nazev, heslo from etuser.users where cid = 'admin'");
            Sql.CheckLogin(cid, "admin", db);
            return db;
        }

        internal static string NewSpz()
        {
            // "T" plus six uppercase hex digits, such as "T3F2A9C". Tests add A, B, C or D to it,
            // so filtering on the plain value matches all of those cars.
            return "T" + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpper();
        }

        internal static int AddCar(CommonObjects.DB_CP db, string spz, string tco = "")
        {
            return Sql.GetScalar(db, string.Format("insert into etuser.car (spz, tco) values ('{0}', '{1}') returning id", spz, tco)).ToInt32();
        }

        // One file of a download (stamp in UTC)
        internal static void AddFile(CommonObjects.DB_CP db, int car, int type, int subtype, DateTime? day, string hex, DateTime stamp, string card = "")
        {
            // The car's id also goes into id_comm_commands, since the format uses {0} twice. A
            // null day becomes SQL null and any other day a quoted yyyy-MM-dd. Data is written as
            // a PostgreSQL hex bytea literal, so "0101" stores the bytes 1, 1.
            Sql.Exec(db, string.Format("insert into etuser.car_data_ddd (id_car, id_comm_commands, type, subtype, day, stamp, card_info, data) values ({0}, {0}, {1}, {2}, {3}, '{4:yyyy-MM-dd HH:mm:ss}', '{5}', '\\x{6}')",
                car, type, subtype, day == null ? "null" : day.Value.ToString("\\'yyyy-MM-dd\\'"), stamp, card, hex));
        }

        // Opens the main view as the login does after a successful check; check runs once the bars of spz are drawn.
        internal static void OpenMainView(CommonObjects.DB_CP db, string spz, Action<Form, DataGridView> check, List<string> messages = null, Action<Form> dialog = null)
        {
            // Settings are stored per user through db, so a layout saved while one view is open
            // comes back in the next OpenMainView with the same db.
            ETSettings settings = new ETSettings(false) { SettingsStorage = ETSettings.SETTINGS_STORAGE.User, DBCP = db };
            settings.Load();
            UC_ATR.CSettings ucSettings = new UC_ATR.CSettings(new List<string> { settings.UCATR_Main, settings.UCATR_ColumnsCars, settings.UCATR_Window }, -1);
            // Init reads the program's version by its file name, as from the program's folder.
            string cwd = Environment.CurrentDirectory;
            // Set to the executable's folder for Init. It is put back in finally even if Run
            // throws, because the working folder belongs to the whole process.
            Environment.CurrentDirectory = Path.GetDirectoryName(Application.ExecutablePath);
            try
            {
                Run(() => { new UC_ATR().Init(null, null, ucSettings, db, new Localizer(db), new ETDBSettings(db), settings, true); return 0; }, null, f =>
                {
                    DataGridView lv = (DataGridView)Find(f, "LV_Cars");
                    // A Month3 image one pixel wide means the bars aren't drawn yet, and DoEvents
                    // lets the form's pending work run. After 20 seconds the loop gives up and the
                    // check runs anyway.
                    for (DateTime end = DateTime.Now.AddSeconds(20); DateTime.Now < end && ((Image)Row(lv, "Spz", spz).Cells["Month3"].Value).Width == 1;)
                        Application.DoEvents();
                    check(f, lv);
                }, messages, dialog);
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
        }

        internal static DataGridViewRow Row(DataGridView lv, string col, string value)
        {
            // Single throws when no row, or more than one row, holds the value, so a duplicate spz
            // stops the test here.
            return lv.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[col].Value == value);
        }

        // What the mouse gives the grid
        private static void Raise(DataGridView lv, string method, EventArgs e)
        {
            // OnCellMouseClick and OnCellClick are protected, so they are found by name and called
            // by reflection with the given arguments.
            typeof(DataGridView).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(lv, new object[] { e });
        }

        // A click on a cell of the main view; a right click opens the menu, where item is clicked.
        internal static void Click(DataGridView lv, DataGridViewRow row, string col, string item = null)
        {
            // Passes the column and row index, the location (1, 1) inside the cell and one click.
            // The button is left for a plain click and right when a menu item follows.
            Raise(lv, "OnCellMouseClick", new DataGridViewCellMouseEventArgs(lv.Columns[col].Index, row.Index, 1, 1, new MouseEventArgs(item == null ? MouseButtons.Left : MouseButtons.Right, 1, 0, 0, 0)));
            if (item != null)
                ((ToolStrip)typeof(UC_ATR).GetField("m_Menu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(lv.Parent)).Items[item].PerformClick();
        }

        private static int[] Pixels(object bar, int n)
        {
            // ARGB values of the first n pixels in the bitmap's top row, so bars can be compared
            // with Color values through ToArgb.
            return Enumerable.Range(0, n).Select(x => ((Bitmap)bar).GetPixel(x, 0).ToArgb()).ToArray();
        }

        [Fact]
        public void MainViewShowsCarsWithMonthBarsAndDateToAndRefreshes()
        {
            CommonObjects.DB_CP db = Login();
            string spz = NewSpz();
            // Car A has files on the month's first three days with subtypes 0, 1 and 2, plus a tco
            // value. Car B has only one file, 87 days old, and car C has none.
            int recent = AddCar(db, spz + "A", "TCO");
            AddFile(db, recent, 2, 0, Month, "01", DateTime.UtcNow);
            AddFile(db, recent, 2, 1, Month.AddDays(1), "02", DateTime.UtcNow);
            AddFile(db, recent, 2, 2, Month.AddDays(2), "03", DateTime.UtcNow);
            int old = AddCar(db, spz + "B");
            AddFile(db, old, 2, 0, DateTime.Today.AddDays(-87), "04", DateTime.UtcNow);
            AddCar(db, spz + "C");

            List<string> messages = new List<string>();
            OpenMainView(db, spz + "A", (f, lv) =>
            {
                // The DateTo colours, seen after each change that rebuilds the grid's rows
                Action colours = () =>
                {
                    lv.Refresh();
                    Assert.Equal(Color.LightGreen, Row(lv, "Spz", spz + "A").Cells["Spz"].Style.BackColor);
                    Assert.Equal(Color.LightGreen, Row(lv, "Spz", spz + "A").Cells["DateTo"].Style.BackColor);
                    Assert.Equal(Color.Red, Row(lv, "Spz", spz + "B").Cells["DateTo"].Style.BackColor);
                };
                lv.Refresh();
                // Filtering on the shared prefix leaves cars A, B and C, which the row count of
                // three checks.
                Find(f, "TB_Spz").Text = spz;
                colours();
                Assert.Equal(3, lv.Rows.Count);
                DataGridViewRow a = Row(lv, "Spz", spz + "A");
                // The first four days of A's bar are expected as subtype 0 light green, subtype 1
                // black, subtype 2 yellow, and red for the fourth day, which has no file.
                Assert.Equal(new[] { Color.LightGreen, Color.Black, Color.Yellow, Color.Red }.Select(c => c.ToArgb()), Pixels(a.Cells["Month3"].Value, 4));
                // Car C has no download, so its DateTo cell holds DBNull.
                Assert.Equal(DBNull.Value, Row(lv, "Spz", spz + "C").Cells["DateTo"].Value);
                lv.Sort(lv.Columns["DateTo"], ListSortDirection.Descending);
                colours();

                a = Row(lv, "Spz", spz + "A");
                Click(lv, a, "Select");
                Assert.True((bool)a.Cells["Select"].Value);

                // A subtype 0 file on the fourth day. After RefreshCar that day's pixel turns from
                // red to light green without reopening the view.
                AddFile(db, recent, 2, 0, Month.AddDays(3), "05", DateTime.UtcNow);
                Click(lv, a, "Month3", "RefreshCar");
                Assert.Equal(Color.LightGreen.ToArgb(), Pixels(Row(lv, "Spz", spz + "A").Cells["Month3"].Value, 4)[3]);
                colours();

                // With text in the filter row, a new car comes in with its bars drawn
                AddCar(db, spz + "D");
                Click(lv, Row(lv, "Spz", spz + "A"), "Spz", "RefreshAll");
                Assert.IsType<Bitmap>(Row(lv, "Spz", spz + "D").Cells["Month0"].Value);
                colours();
            }, messages);
            Assert.Empty(messages);
        }

        [Fact]
        public void MainViewLayoutIsSavedOnCloseAndComesBack()
        {
            CommonObjects.DB_CP db = Login();
            string spz = NewSpz();
            AddFile(db, AddCar(db, spz), 2, 0, Month.AddDays(-20), "01", DateTime.UtcNow);
            AddFile(db, AddCar(db, spz + "B"), 2, 0, Month, "01", DateTime.UtcNow);
            // Column names joined in display order, so moving a column changes the string.
            Func<DataGridView, string> order = lv => string.Join(",", lv.Columns.Cast<DataGridViewColumn>().OrderBy(c => c.DisplayIndex).Select(c => c.Name));
            string moved = null;

            OpenMainView(db, spz, (f, lv) =>
            {
                f.Bounds = new Rectangle(30, 40, 900, 500);
                lv.Columns["Spz"].Width = 150;
                // Moving Card1 to display index 2 shifts the columns after it. The resulting order
                // is kept in moved for the second opening.
                lv.Columns["Card1"].DisplayIndex = 2;
                moved = order(lv);
                lv.Sort(lv.Columns["DateTo"], ListSortDirection.Descending);
                // QuickFilter from the Spz menu turns the filter row off, which the second opening
                // expects to see as EnableFilters false.
                Click(lv, Row(lv, "Spz", spz), "Spz", "QuickFilter");
            });
            OpenMainView(db, spz, (f, lv) =>
            {
                Assert.Equal(new Rectangle(30, 40, 900, 500), f.Bounds);
                Assert.Equal(150, lv.Columns["Spz"].Width);
                Assert.Equal(moved, order(lv));
                Assert.Equal("v2.0#DateTo#DESC", ((DataGridViewFilter)lv).SortedColumns);
                // Sorted by DateTo descending, the B car with a file this month comes before the
                // car whose file is twenty days before the month began.
                Assert.Equal(new[] { spz + "B", spz }, lv.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["Spz"].Value).Where(p => p.StartsWith(spz)));
                Assert.False(((DataGridViewFilter)lv).EnableFilters);
            });
        }

        // Keeps the day list of the month details window once it is open (the runner closes it at once).
        private class DaysOfDetails : IMessageFilter
        {
            /// <summary>
            /// Set from the first message seen while a MonthDetails form is open, and kept after
            /// that form has closed.
            /// </summary>
            public DataGridView Grid;

            public bool PreFilterMessage(ref Message m)
            {
                // Looks for the grid only until it is found. Returning false lets each message go
                // on to its window.
                Grid = Grid ?? Application.OpenForms.OfType<MonthDetails>().Select(d => (DataGridView)Find(d, "LV")).FirstOrDefault();
                return false;
            }
        }

        [Fact]
        public void MonthDetailsListsTheDaysOfTheClickedMonth()
        {
            CommonObjects.DB_CP db = Login();
            string spz = NewSpz();
            int car = AddCar(db, spz);
            AddFile(db, car, 2, 1, Month.AddMonths(-1), "01", DateTime.UtcNow);
            AddFile(db, car, 2, 0, Month.AddMonths(-1).AddDays(2), "02", DateTime.UtcNow);
            AddFile(db, car, 2, 0, Month, "03", DateTime.UtcNow);
            DaysOfDetails days = new DaysOfDetails();

            OpenMainView(db, spz, (f, lv) =>
            {
                // The filter is added just around the click, so only messages handled while the
                // details window runs are seen.
                Application.AddMessageFilter(days);
                Click(lv, Row(lv, "Spz", spz), "Month2", "MonthDetails");
                Application.RemoveMessageFilter(days);
            });
            // One row per day of the previous month, such as 28 for a February outside a leap
            // year. Month2 therefore shows the month before the current one.
            Assert.Equal(DateTime.DaysInMonth(Month.AddMonths(-1).Year, Month.AddMonths(-1).Month), days.Grid.Rows.Count);
            Assert.Equal(Month.AddMonths(-1), days.Grid.Rows[0].Cells["Date"].Value);
            // Day 1 has a subtype 1 file (black), day 2 has no file (red), day 3 has a subtype 0
            // file (light green), and day 4 is red again.
            Assert.Equal(new[] { Color.Black, Color.Red, Color.LightGreen, Color.Red }, days.Grid.Rows.Cast<DataGridViewRow>().Take(4).Select(r => r.Cells["Status"].InheritedStyle.BackColor));
            // The third day, with its subtype 0 file, shows "data".
            Assert.Equal("data", days.Grid.Rows[2].Cells["Status"].Value);
        }

        [Fact]
        public void ExportWritesTheTickedDownloadsAsDddFiles()
        {
            CommonObjects.DB_CP db = Login();
            string spz = NewSpz();
            int car = AddCar(db, spz);
            // The stamp is five minutes old, so the stamp range below, starting a minute before
            // it, catches every file. The day lies nine days back.
            DateTime stamp = DateTime.UtcNow.AddMinutes(-5), day = DateTime.Today.AddDays(-9);
            AddFile(db, car, 1, 0, null, "0101", stamp);
            AddFile(db, car, 2, 0, day, "0202", stamp);
            AddFile(db, car, 2, 1, day.AddDays(1), "0303", stamp);
            AddFile(db, car, 5, 0, null, "0505", stamp);
            // A type 6 file with card info. The card file written below is named from that info's
            // fields.
            AddFile(db, car, 6, 1, null, "0606", stamp, "v1|CZ" + car + "|Novak|Jan");
            // One folder per car, removed first so the file count at the end sees only this
            // export.
            string dir = Path.Combine(Path.GetTempPath(), "ddd" + car);
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
            List<string> messages = new List<string>();

            RunForm(() => new ExportDDD(db, new Localizer(db), new ETSettings(false) { DBCP = db }), f =>
            {
                DataGridView lv = (DataGridView)Find(f, "LV");
                // Only this car's rows, picked out through the CDownload in each row's tag.
                Func<DataGridViewRow[]> mine = () => lv.Rows.Cast<DataGridViewRow>().Where(r => ((ExportDDD.CDownload)r.Tag).Spz == spz).ToArray();
                ((RadioButton)Find(f, "RB_Days")).Checked = true;
                ((UC_FromTo)Find(f, "X_FromTo")).DT_From.Value = day;
                ((UC_FromTo)Find(f, "X_FromTo")).DT_To.Value = day.AddDays(2);
                ((Button)Find(f, "B_Load")).PerformClick();
                DataGridViewRow vehicle = mine().Single();
                // By days, the vehicle row spans day to day + 1 and lists the types 1, 2 and 5.
                Assert.Equal(new object[] { day, day.AddDays(1), "1, 2, 5" }, new[] { "from", "to", "info" }.Select(c => vehicle.Cells[c].Value));

                ((RadioButton)Find(f, "RB_Stamp")).Checked = true;
                ((UC_FromTo)Find(f, "X_FromTo")).DT_From.Value = stamp.ToLocalTime().AddMinutes(-1);
                ((UC_FromTo)Find(f, "X_FromTo")).DT_To.Value = DateTime.Now;
                ((Button)Find(f, "B_Load")).PerformClick();
                // By stamp, the vehicle and the card each get a row.
                Assert.Equal(2, mine().Length);
                foreach (DataGridViewRow r in mine())
                    Raise(lv, "OnCellClick", new DataGridViewCellEventArgs(0, r.Index));
                Find(f, "T_Folder").Text = dir;
                ((Button)Find(f, "B_Export")).PerformClick();
            }, messages);

            Assert.Single(messages);
            // The vehicle file holds the data of 0101, 0202 and 0505 in that order. It is named
            // M_, then the local stamp to the minute, then spz.
            Assert.Equal(new byte[] { 1, 1, 2, 2, 5, 5 }, File.ReadAllBytes(Path.Combine(dir, string.Format("M_{0:yyyyMMdd_HHmm}_{1}.ddd", stamp.ToLocalTime(), spz))));
            // The card's file is named C_, then the same stamp, then fields taken from its card
            // info.
            Assert.Equal(new byte[] { 6, 6 }, File.ReadAllBytes(Path.Combine(dir, string.Format("C_{0:yyyyMMdd_HHmm}_J_Novak_CZ{1}.ddd", stamp.ToLocalTime(), car))));
            // Exactly the two files above are written.
            Assert.Equal(2, Directory.GetFiles(dir).Length);
        }
    }
}
