/*
 * Runs remote tachograph downloads end to end through a Gateway process started with a free
 * loopback port and a folder holding one .ddd file per plate. A download starts either from the
 * main view's dialog or from Scheduler running on a thread of its own. Results are read from
 * etuser.car_data_ddd through Files, and from the command, service and e-mail tables. Each test
 * logs in and adds a car with a new plate. Its gateway lives in a using block, so the process is
 * killed and its folder deleted before the assertions run.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using ATR;
using Common;
using Xunit;
using static Tests.TachographViewTests;
using static Tests.WinFormsRunner;

namespace Tests
{
    /// <summary>
    /// Remote tachograph download through the gateway stand-in (stubs/Gateway, started per test with a .ddd file per
    /// plate): the dialog opened from the main view, and the service's Scheduler (db/remote.sql, db/plan.sql).
    /// </summary>
    [Collection("WinForms")]
    public class RemoteDownloadTests
    {
        /// <summary>
        /// One ETSQLClass serves every query in these tests.
        /// </summary>
        private static readonly ETSQLClass Sql = new ETSQLClass();

        private sealed class Gateway : IDisposable
        {
            /// <summary>
            /// A new temp folder for each instance, so concurrent gateways don't share files.
            /// </summary>
            private readonly string m_Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "gw" + Guid.NewGuid().ToString("N"))).FullName;
            private readonly Process m_Process;

            public Gateway(string spz)
            {
                // One file named after the plate. Its four bytes show up as a type 1 row of length
                // 4 in the Files strings below.
                File.WriteAllBytes(Path.Combine(m_Folder, spz + ".ddd"), new byte[] { 0x76, 0x01, 0x02, 0x03 });
                // Binding to port 0 lets the OS pick a free port. The socket is closed so the
                // gateway process can bind that number.
                UdpClient free = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
                int port = ((IPEndPoint)free.Client.LocalEndPoint).Port;
                free.Close();
                // Runs Gateway.exe under mono from the test output folder, passing the port and
                // the file folder.
                m_Process = Process.Start(new ProcessStartInfo("mono", $"Gateway.exe {port} \"{m_Folder}\"")
                {
                    UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory
                });
                // Waits for the gateway's first output line before the constructor returns.
                m_Process.StandardOutput.ReadLine();
            }

            public void Dispose()
            {
                m_Process.Kill();
                // Waiting for the exit lets the folder be deleted after the process is gone.
                m_Process.WaitForExit();
                Directory.Delete(m_Folder, true);
            }
        }

        private static string Files(CommonObjects.DB_CP db, int car)
        {
            // Builds one comma-separated string for the car's rows in id order: the type, then "
            // YYYY-MM-DD" when the row has a day, then a space and the byte length of the data.
            // For example, a type 2 row for a day with empty data gives "2 <day> 0".
            return Sql.GetScalar(db, $"select string_agg(type || coalesce(to_char(day, ' YYYY-MM-DD'), '') || ' ' || octet_length(data), ',' order by id) from etuser.car_data_ddd where id_car = {car}").ToString();
        }

        [Fact]
        public void TickedCarIsDownloadedThroughTheGatewayAndTheMainViewShowsIt()
        {
            CommonObjects.DB_CP db = Login();
            string spz = NewSpz();
            int car = AddCar(db, spz);
            DateTime old = DateTime.Today.AddDays(-60), from = DateTime.Today.AddDays(-2), to = DateTime.Today.AddDays(-1);
            // A type 2 file sixty days old with empty data, which Files lists first.
            AddFile(db, car, 2, 0, old, "", DateTime.UtcNow.AddDays(-60));
            string log = null;

            using (new Gateway(spz))
                OpenMainView(db, spz, (f, lv) =>
                {
                    // Ticks the car's row, then opens RemoteDownload from the Spz cell. The dialog
                    // handler below drives the download. RefreshCar on the Month3 cell reloads the
                    // row afterwards.
                    Click(lv, Row(lv, "Spz", spz), "Select");
                    Click(lv, Row(lv, "Spz", spz), "Spz", "RemoteDownload");
                    Click(lv, Row(lv, "Spz", spz), "Month3", "RefreshCar");
                    DataGridViewRow r = Row(lv, "Spz", spz);
                    Assert.Equal(to, r.Cells["DateTo"].Value);
                    // The bitmap has one pixel per day, with x = day − 1. Month3 is the current
                    // month, so when yesterday fell in the previous month its pixel is in Month2.
                    Assert.Equal(Color.LightGreen.ToArgb(), ((Bitmap)r.Cells[to.Month == DateTime.Today.Month ? "Month3" : "Month2"].Value).GetPixel(to.Day - 1, 0).ToArgb());
                }, null, d =>
                {
                    // The handler can be called more than once; only the first call drives the
                    // dialog.
                    if (log != null)
                        return;
                    log = "";
                    ((CheckBox)Find(d, "chbActivities")).Checked = true;
                    ((RadioButton)Find(d, "rbDateFromDate")).Checked = true;
                    ((DateTimePicker)Find(d, "dtpDateFrom")).Value = from;
                    ((DateTimePicker)Find(d, "dtpDateTo")).Value = to;
                    ((Button)Find(d, "btnStartReading")).PerformClick();
                    // The log is read before Close disposes the dialog's controls.
                    log = Find(d, "txtInfo").Text;
                    d.Close();
                });

            Assert.Contains("Info ->", log);
            // The old row stays, followed by a type 1 row of 4 bytes and an empty type 2 row for
            // each of the two days asked for.
            Assert.Equal($"2 {old:yyyy-MM-dd} 0,1 4,2 {from:yyyy-MM-dd} 0,2 {to:yyyy-MM-dd} 0", Files(db, car));
        }

        [Fact]
        public void StopWhileWaitingForTheGatewayDeletesTheQueuedCommand()
        {
            CommonObjects.DB_CP db = Login();
            int car = AddCar(db, NewSpz());
            string log = null;

            // A download dialog opened directly for one car, without the main view.
            RunForm(() => new TachoReading(new[] { new UC_ATR.CCar { IdCar = car } }, false, new ETSettings(false) { DBCP = db }, db, new Localizer(db)), d =>
            {
                ((CheckBox)Find(d, "chbOverview")).Checked = true;
                Button stop = (Button)Find(d, "btnStopReading");
                // The wait for a gateway line pumps messages: stop once the command is queued.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100, Enabled = true };
                timer.Tick += (s, e) =>
                {
                    if (stop.Enabled && Find(d, "txtInfo").Text.Contains("(id = "))
                        stop.PerformClick();
                };
                ((Button)Find(d, "btnStartReading")).PerformClick();
                // PerformClick returns once the reading has stopped, and only then is the timer
                // disposed.
                timer.Dispose();
                log = Find(d, "txtInfo").Text;
            });

            // The queued command's id is taken from the log text "(id = N)". After the stop, no
            // row with that id may remain.
            int id = int.Parse(Regex.Match(log, @"\(id = (\d+)\)").Groups[1].Value);
            Assert.Equal(0, Sql.GetScalar(db, $"select count(*)::int from etuser.comm_commands where id = {id}").ToInt32());
        }

        // As ATRService runs it, with the service's settings logging in as the test's user; the first pass starts at
        // once, and the loop ends after it (once a download runs, or done holds).
        private static void RunScheduler(CommonObjects.DB_CP db, Func<bool> done = null)
        {
            // The service settings log in with the test user's CID, so the Scheduler acts for that
            // user.
            ETSettings settings = new ETSettings(true, "TachoTel.xml") { UserInfo = new ETSettings.CUserInfo(db.UserCID, "admin") };
            Scheduler scheduler = new Scheduler(settings.DBCP, settings, new Localizer(settings.DBCP), "ATR");
            Thread t = new Thread(scheduler.Run);
            t.Start();
            // Waits up to 30 s until a download is running or done reports true. Each check sleeps
            // 100 ms.
            for (DateTime end = DateTime.Now.AddSeconds(30); !TachoReading.Working && !(done != null && done()) && DateTime.Now < end;)
                Thread.Sleep(100);
            // Stop ends the loop after the current pass. The join allows up to 180 s and asserts
            // that the thread has finished.
            scheduler.Stop = true;
            Assert.True(t.Join(180000));
        }

        [Fact]
        public void ServiceDownloadsTheCommandQueuedForItAndDeletesIt()
        {
            CommonObjects.DB_CP db = Login();
            string spz = NewSpz();
            int car = AddCar(db, spz);
            DateTime from = DateTime.Today.AddDays(-5);
            // The command text carries the from day and the next day as yyyyMMdd.
            int cmd = Sql.GetScalar(db, $"insert into etuser.comm_commands_ddd (id_user, id_car, command) values ({db.UserID}, {car}, '12{from:yyyyMMdd}{from.AddDays(1):yyyyMMdd}3') returning id").ToInt32();

            using (new Gateway(spz))
                RunScheduler(db);

            // Files expects a type 1 row of 4 bytes, an empty type 2 row for each of the two days,
            // and an empty type 3 row.
            Assert.Equal($"1 4,2 {from:yyyy-MM-dd} 0,2 {from.AddDays(1):yyyy-MM-dd} 0,3 0", Files(db, car));
            Assert.Equal(0, Sql.GetScalar(db, $"select count(*)::int from etuser.comm_commands_ddd where id = {cmd}").ToInt32());
            // The service's state names ATR's version, not the host process's
            Assert.StartsWith("VER: 1.0.0.0,", Sql.GetScalar(db, $"select info from etuser.service_ddd where id_user = {db.UserID}").ToString());
            // and the car it was downloading
            Assert.Equal(car, Sql.GetScalar(db, $"select id_car from etuser.service_ddd where id_user = {db.UserID}").ToInt32());
        }

        [Fact]
        public void ServiceDeletesAQueuedCommandWhoseDatesAreCutShort()
        {
            CommonObjects.DB_CP db = Login();
            int car = AddCar(db, NewSpz());
            Func<int> queued = () => Sql.GetScalar(db, $"select count(*)::int from etuser.comm_commands_ddd where id_car = {car}").ToInt32();
            // Unlike the command above, this one carries only a single yyyyMMdd date.
            Sql.Exec(db, $"insert into etuser.comm_commands_ddd (id_user, id_car, command) values ({db.UserID}, {car}, '1220240101')");

            // No download ever starts here, so done lets the wait end as soon as the queue is
            // empty.
            RunScheduler(db, () => queued() == 0);

            Assert.Equal(0, queued());
        }

        [Fact]
        public void HourlyPassDownloadsTheDueCarAndMailsWhenTheDueCardFails()
        {
            CommonObjects.DB_CP db = Login();
            string spz = NewSpz();
            // The gateway serves only the "A" plate, so the "B" car can't be reached.
            int due = AddCar(db, spz + "A"), unreachable = AddCar(db, spz + "B");
            AddFile(db, due, 2, 0, DateTime.Today.AddDays(-30), "", DateTime.UtcNow.AddDays(-30));
            int driver = Sql.GetScalar(db, $"insert into etuser.driver (surname, card, id_car) values ('{spz}', 'C{spz}', {unreachable}) returning id").ToInt32();
            // The driver's card was last read 25 days ago, past the plan's 20 days, which makes it
            // due.
            Sql.Exec(db, $"insert into etuser.car_data_ddd (id_car, type, subtype, id_driver, stamp) values ({unreachable}, 6, 1, {driver}, now() - interval '25 days')");
            // The user's plan: a car group and a driver group, each due after 20 days
            Sql.Exec(db, $@"WITH m AS (INSERT INTO etuser.groups (type, name, id_user) VALUES (7, 'm', {db.UserID}) RETURNING id),
                g AS (INSERT INTO etuser.groups (type, name, id_user) VALUES (8, 'c', {db.UserID}), (9, 'd', {db.UserID}) RETURNING id, type),
                u AS (INSERT INTO etuser.group_user SELECT {db.UserID}, 7, id FROM m),
                i AS (INSERT INTO etuser.group_item SELECT m.id, g.id FROM m, g UNION ALL SELECT g.id, CASE g.type WHEN 8 THEN {due} ELSE {driver} END FROM g),
                p AS (INSERT INTO etuser.dtdp_group (id_group, flag, period_home, period_foreign) SELECT id, 0, 20, 20 FROM g)
                INSERT INTO etuser.dtdp_user (id_user, emails) VALUES ({db.UserID}, '{spz}@example.cz')");

            using (new Gateway(spz + "A"))
                RunScheduler(db);

            // The due car has been downloaded up to yesterday.
            Assert.Equal(DateTime.Today.AddDays(-1), Sql.GetScalar(db, $"select max(day) from etuser.car_data_ddd where id_car = {due}").ToDateTime());
            // After the pass, the plan lists no car still due.
            Assert.Equal(0, Sql.GetScalar(db, $"select count(*)::int from etuser.dtdp_gettodownloadcar({db.UserID})").ToInt32());
            // Exactly one mail goes to the plan's address, with a subject ending in the failed
            // driver's card.
            Assert.Equal(1, Sql.GetScalar(db, $"select count(*)::int from etuser.email where mail_to = '{spz}@example.cz' and subject like '%C{spz}'").ToInt32());
        }
    }
}
