/*
 * Drives the DownloadPlan dialog against the database. Each test creates its own user with a
 * random tag, plus cars, drivers and groups named after that tag, so tests never read each other's
 * rows. Dialogs opened by the form are answered by a callback: InputBox gets group names and
 * selection lists get ticked through Tick. A message filter answers the delete confirmation.
 * Results are checked both through the form and by reading CGroupsCarDriver or querying the tables
 * directly. The second test builds groups and download history in SQL and reads the due list from
 * LV_Downloads, also making sure each plate cell actually draws text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ATR;
using Common;
using Common.Forms;
using Xunit;
using static Tests.WinFormsRunner;

namespace Tests
{
    /// <summary>
    /// The download plan dialog on the database (db/plan.sql), each test with a user, cars and drivers of its own.
    /// </summary>
    [Collection("WinForms")]
    public class DownloadPlanTests
    {
        /// <summary>
        /// One client shared by all helpers and tests of the class.
        /// </summary>
        private static readonly ETSQLClass Sql = new ETSQLClass();

        private static CommonObjects.DB_CP NewUser()
        {
            // The tag is "dp" plus the first 12 hex digits of a new GUID, for example
            // dp3f9a1c2b4d5e. It serves as the user code and as the prefix of plates and surnames.
            CommonObjects.DB_CP db = Db.DeepCopy();
            db.UserCID = "dp" + Guid.NewGuid().ToString("N").Substring(0, 12);
            // RETURNING id makes the insert yield the new user's id, which becomes UserID.
            db.UserID = Sql.GetScalar(db, $"INSERT INTO etuser.users (cid, nazev, heslo) VALUES ('{db.UserCID}', 'plan', '') RETURNING id").ToInt32();
            return db;
        }

        /// <summary>
        /// Appends RETURNING id, so the given SQL must be a single INSERT without a RETURNING of
        /// its own.
        /// </summary>
        private static int Insert(CommonObjects.DB_CP db, string sql)
        {
            return Sql.GetScalar(db, sql + " RETURNING id").ToInt32();
        }

        /// <summary>
        /// Sets the select cell of every row to whether the id from the row's Tag is in ids, then
        /// confirms. Rows not listed are unticked, not just left alone.
        /// </summary>
        private static void Tick(Form select, IEnumerable<int> ids)
        {
            foreach (DataGridViewRow row in ((DataGridView)Find(select, "LV_Info")).Rows)
                row.Cells["select"].Value = ids.Contains(((CommonObjects.IId)row.Tag).GetId);
            ((Button)Find(select, "B_OK")).PerformClick();
        }

        // Answers the message box that asks "delete?" with Yes, before the runner would close it.
        private class AnswerYes : IMessageFilter
        {
            /// <summary>
            /// Makes sure only one click is sent, even though the filter keeps seeing messages
            /// while the box is still open.
            /// </summary>
            bool done;
            /// <summary>
            /// Called for each message the application loop takes. It looks through the open forms
            /// for a visible message box.
            /// </summary>
            public bool PreFilterMessage(ref Message m)
            {
                foreach (Form box in Application.OpenForms)
                    if (box.GetType().Name == "MessageBoxForm" && box.Visible && !done)
                    {
                        done = true;
                        // BeginInvoke posts the click so it runs after the filter returns. The
                        // box's accept button then closes it as a normal press would.
                        box.BeginInvoke(new Action(() => box.AcceptButton.PerformClick()));
                    }
                // Returning false lets every message go on to its window as usual.
                return false;
            }
        }

        [Fact]
        public void GroupsMembersPeriodsAndEmailsAreSavedReadBackAndDeleted()
        {
            CommonObjects.DB_CP db = NewUser();
            string tag = db.UserCID;
            int car1 = Insert(db, $"INSERT INTO etuser.car (spz) VALUES ('{tag}A')"), car2 = Insert(db, $"INSERT INTO etuser.car (spz) VALUES ('{tag}B')");
            int driver = Insert(db, $"INSERT INTO etuser.driver (surname, card) VALUES ('{tag}', 'C{tag}')");
            Localizer l = new Localizer(db);
            // The names are handed out in the order the dialog asks for them: first car group,
            // second car group, then the driver group.
            Queue<string> names = new Queue<string>(new[] { "cars " + tag, "more " + tag, "drivers " + tag });
            List<string> messages = new List<string>();

            // Adds a car group with periods 30 and 60 and puts both cars in it through the edit
            // dialog. It then adds a second car group and a driver group with home preference off
            // containing the driver, enters two addresses and saves.
            RunForm(() => new DownloadPlan(db, l, null), f =>
            {
                ((Button)Find(f, "B_CarGroupAdd")).PerformClick();
                Find(f, "T_CarPeriodHome").Text = "30";
                Find(f, "T_CarPeriodForeign").Text = "60";
                ((Button)Find(f, "B_CarGroupEdit")).PerformClick();
                ((Button)Find(f, "B_CarGroupAdd")).PerformClick();
                ((Button)Find(f, "B_DriverGroupAdd")).PerformClick();
                ((CheckBox)Find(f, "CB_DriverHome")).Checked = false;
                ((Button)Find(f, "B_DriverGroupEdit")).PerformClick();
                Find(f, "T_Email").Text = "a@example.cz;b@example.cz";
                ((Button)Find(f, "B_Save")).PerformClick();
            }, messages, d =>
            {
                // Every nested dialog passes through here. InputBox takes the next name, and any
                // other dialog is a selection list: cars for SelectCars, the driver otherwise.
                if (d is InputBox)
                {
                    Find(d, "T_Text").Text = names.Dequeue();
                    ((Button)Find(d, "B_OK")).PerformClick();
                }
                else
                    Tick(d, d is SelectCars ? new[] { car1, car2 } : new[] { driver });
            });
            // An empty list means the save raised no message.
            Assert.Empty(messages);

            DownloadPlan.CGroupsCarDriver read = new DownloadPlan.CGroupsCarDriver(db);
            Assert.Equal("a@example.cz;b@example.cz", read.Email);
            Assert.Equal(2, read.Car.Count);
            DownloadPlan.CGroup cars = read.Car.Single(g => g.Name == "cars " + tag), drivers = Assert.Single(read.Dri);
            // The car group keeps the entered periods and prefers home.
            Assert.Equal(new object[] { "cars " + tag, 30, 60, true }, new object[] { cars.Name, cars.PeriodHome, cars.PeriodForeign, cars.FavorHome });
            Assert.Equal(new[] { car1, car2 }, cars.Items.OrderBy(i => i));
            // The driver group's periods were never typed, so 24 and 27 are the values a new
            // driver group gets, and home preference is off as unticked.
            Assert.Equal(new object[] { "drivers " + tag, 24, 27, false }, new object[] { drivers.Name, drivers.PeriodHome, drivers.PeriodForeign, drivers.FavorHome });
            Assert.Equal(new[] { driver }, drivers.Items);

            RunForm(() => new DownloadPlan(db, l, null), f =>
            {
                Assert.Equal("a@example.cz;b@example.cz", Find(f, "T_Email").Text);
                ((ComboBox)Find(f, "LB_CarGroup")).SelectedIndex = 0;
                ComboBox groups = (ComboBox)Find(f, "LB_CarGroup");
                groups.SelectedItem = groups.Items.Cast<DownloadPlan.CGroup>().Single(g => g.Name == "cars " + tag);
                Assert.Equal("30", Find(f, "T_CarPeriodHome").Text);
                // While either period is not a number the group can't be changed (its periods are read back then)
                Find(f, "T_CarPeriodHome").Text = "x";
                Find(f, "T_CarPeriodForeign").Text = "61";
                Assert.False(groups.Enabled);
                Find(f, "T_CarPeriodHome").Text = "30";
                Find(f, "T_CarPeriodForeign").Text = "60";
                // The filter is added only around the Delete click, so only that confirmation gets
                // answered.
                AnswerYes yes = new AnswerYes();
                Application.AddMessageFilter(yes);
                ((Button)Find(f, "B_CarGroupDelete")).PerformClick();
                Application.RemoveMessageFilter(yes);
                // The boxes now show the group left, and an edit there is saved
                Assert.Equal(read.Car.Single(g => g.Name == "more " + tag).PeriodHome.ToString(), Find(f, "T_CarPeriodHome").Text);
                Find(f, "T_CarPeriodHome").Text = "45";
                ((Button)Find(f, "B_Save")).PerformClick();
            }, messages);

            Assert.Empty(messages);
            read = new DownloadPlan.CGroupsCarDriver(db);
            // Only the "more" group is left, and it holds the edited home period 45.
            Assert.Equal(new object[] { "more " + tag, 45 }, new object[] { read.Car.Single().Name, read.Car.Single().PeriodHome });
            Assert.Single(read.Dri);
            // The deleted group's row is gone from etuser.groups itself.
            Assert.Equal(0, Sql.GetScalar(db, $"SELECT count(*)::int FROM etuser.groups WHERE id = {cars.IdGroup}").ToInt32());
        }

        /// <summary>
        /// Opens the dialog for this user and returns each row of LV_Downloads as "type plate". It
        /// also asserts that every plate cell visibly draws text.
        /// </summary>
        private static string[] Due(CommonObjects.DB_CP db)
        {
            string[] due = null;
            RunForm(() => new DownloadPlan(db, new Localizer(db), null), f =>
            {
                DataGridView lv = (DataGridView)Find(f, "LV_Downloads");
                due = lv.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["type"].Value + " " + r.Cells["spz"].Value).ToArray();
                Assert.All(lv.Rows.Cast<DataGridViewRow>(), r => Assert.True(Drawn(lv, r.Cells["spz"]), "no text drawn in " + r.Cells["spz"].Value));
            });
            return due;
        }

        // Whether the cell shows more than its background (text), as the grid draws it
        private static bool Drawn(DataGridView lv, DataGridViewCell cell)
        {
            // The interior of the cell with a 1-pixel border trimmed on every side, so grid lines
            // are not counted.
            Rectangle r = lv.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, false);
            using (Bitmap b = new Bitmap(lv.Width, lv.Height))
            {
                lv.DrawToBitmap(b, new Rectangle(0, 0, lv.Width, lv.Height));
                // A cell with background only yields one distinct colour. Any drawn text adds
                // more, which gives a count above 1.
                return Enumerable.Range(r.Left + 1, r.Width - 2).SelectMany(x => Enumerable.Range(r.Top + 1, r.Height - 2).Select(y => b.GetPixel(x, y))).Distinct().Count() > 1;
            }
        }

        [Fact]
        public void DueByTheAnywherePeriodOrAtHomeByTheHomePeriodWhenPreferred()
        {
            CommonObjects.DB_CP db = NewUser();
            // The home country code decides which cars are at home and which abroad.
            string tag = db.UserCID, home = Sql.GetScalar(db, "SELECT value_text FROM etuser.system WHERE name = 'HOME_COUNTRY_CODE'").ToString();
            // A type 7 "main" group is linked to the user. Each group made below is added as an
            // item of main.
            int main = Insert(db, $"INSERT INTO etuser.groups (type, name, id_user) VALUES (7, 'main', {db.UserID})");
            Sql.Exec(db, $"INSERT INTO etuser.group_user VALUES ({db.UserID}, 7, {main})");
            Func<int, int, int, int, int[], int> group = (type, flag, periodHome, periodForeign, items) =>
            {
                int g = Insert(db, $"INSERT INTO etuser.groups (type, name, id_user) VALUES ({type}, 'g', {db.UserID})");
                // unnest inserts one group_item row per item, and the UNION adds the (main, g)
                // row. The dtdp_group row holds the flag and the two periods.
                Sql.Exec(db, $"INSERT INTO etuser.group_item SELECT {g}, unnest(ARRAY[{string.Join(", ", items)}]) UNION SELECT {main}, {g};" +
                    $"INSERT INTO etuser.dtdp_group (id_group, flag, period_home, period_foreign) VALUES ({g}, {flag}, {periodHome}, {periodForeign})");
                return g;
            };
            // Creates a tagged car in the given country. A type 2 download row dated age days ago
            // is added, or none when age is null.
            Func<string, string, string, int> car = (spz, country, age) =>
            {
                int id = Insert(db, $"INSERT INTO etuser.car (spz, country) VALUES ('{tag}{spz}', '{country}')");
                if (age != null)
                    Sql.Exec(db, $"INSERT INTO etuser.car_data_ddd (id_car, type, day) VALUES ({id}, 2, current_date - {age})");
                return id;
            };
            // Four cars: at home downloaded 40 days ago, abroad at 40 days, abroad at 61 days, and
            // at home never downloaded.
            int atHome = car("home40", home, "40"), abroad = car("abroad40", "XX", "40"), late = car("abroad61", "XX", "61"), never = car("never", home, null);
            // With flag 1 and periods 30 and 60: home40 is due since 40 > 30, abroad40 is not
            // since 40 ≤ 60, and abroad61 is due since 61 > 60.
            int cars = group(8, 1, 30, 60, new[] { atHome, abroad, late, never });
            int driver = Insert(db, $"INSERT INTO etuser.driver (surname, card, id_car) VALUES ('{tag}', 'C{tag}', {atHome})");
            // The driver sits in the home car, and their card was last read 25 days ago. The
            // driver group's 24-day home period makes the card due.
            Sql.Exec(db, $"INSERT INTO etuser.car_data_ddd (id_car, type, subtype, id_driver, stamp) VALUES ({atHome}, 6, 1, {driver}, current_date - 25)");
            group(9, 1, 24, 27, new[] { driver });

            // The expected order is abroad61, then home40, then the card. The never-downloaded car
            // is not listed.
            Assert.Equal(new[] { $"Tacho {tag}abroad61", $"Tacho {tag}home40", $"Card C{tag}" }, Due(db));
            ETDataReader rd = Sql.GetDr(db, $"execute etuser.DtDp_GetToDownloadCar @id_user = {db.UserID}");
            rd.Read();
            // 1 equals 61 − 60 for the car downloaded 61 days ago, listed first above.
            Assert.Equal(1, rd.GetInt32("alarm_days"));
            rd.Close();

            // With flag 0 the home period no longer applies to cars. home40 at 40 days is within
            // 60, while abroad61 and the card stay due.
            Sql.Exec(db, $"UPDATE etuser.dtdp_group SET flag = 0 WHERE id_group = {cars}");
            Assert.Equal(new[] { $"Tacho {tag}abroad61", $"Card C{tag}" }, Due(db));
        }
    }
}
