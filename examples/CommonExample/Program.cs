// Example host of Common: logs in to the database (stubs/SqlServer) and opens one of Common's dialogs or pick lists as
// a program using Common does, printing what the user chose; or parses a .ddd file with CDtFile and prints its parts.
// Usage: CommonExample ddd FILE
//        CommonExample WINDOW [CAR [SAMPLE [SAMPLE2]]]
// WINDOW: dbset | cars | carmobiles | centres | customers | drivers | orders | trailers | users | selectcars |
//         selectcarsradio | selectcarsusers | selectcentres | selectdrivers | selectdriversradio | selecttrailers |
//         selectzpvnd | carstatus (CAR [SAMPLE]) | compare (CAR SAMPLE SAMPLE2) | correction (CAR) | privatedrive (CAR) |
//         filter | list | select | calendar | input | postpone (CAR)
using System;
using System.Linq;
using System.Windows.Forms;
using Common;
using Common.Forms;
using static Common.CommonObjects;

namespace CommonExample
{
    static class Program
    {
        static readonly DB_CP Db = new DB_CP { DB_Type = DatabaseType.SQLServer, DB_Host = "127.0.0.1,14330", DB_DBName = "EchoTrack_Full",
            DB_UserName = "ETUser", DB_UserPassword = "atr", Lang = "CSY" };

        [STAThread]
        static int Main(string[] a)
        {
            if (a[0] == "ddd")
            {
                try { Print(new DDD.CDtFile(a[1])); }
                catch (Exception e) { Console.Error.WriteLine(e.Message); return 1; }
                return 0;
            }
            new ETSQLClass().CheckLogin("admin", "admin", Db);
            Localizer L = new Localizer(Db);
            int car = a.Length > 1 ? int.Parse(a[1]) : -1, s1 = a.Length > 2 ? int.Parse(a[2]) : -1, s2 = a.Length > 3 ? int.Parse(a[3]) : -1;
            DateTime to = DateTime.Now, from = to.Date.AddDays(-7);
            switch (a[0])
            {
                case "dbset":
                    ETSettings settings = new ETSettings(true);
                    using (DBSet dbset = new DBSet(settings.DBCP, L, settings, "admin", "admin"))
                        Console.WriteLine("{0}: {1} {2}", dbset.ShowDialog(), settings.DBCP.DB_Host, settings.DBCP.Lang);
                    break;
                case "cars": Pick(new UC_CarList(), l => l.Init(Db, L, true, null, null, 0)); break;
                case "carmobiles": Pick(new UC_CarMobileList(), l => l.Init(Db, L, false, null, null, 0)); break;
                case "centres": Pick(new UC_CarCentreList(), l => l.Init(Db, L, true, null)); break;
                case "customers": Pick(new UC_CustomerList(), l => l.Init(Db, L, false, null)); break;
                case "drivers": Pick(new UC_DriverList(), l => l.Init(Db, L, true, null, null, 0)); break;
                case "orders": Pick(new UC_OrderList(), l => l.Init(Db, L, null, null, false, l.FindForm())); break;
                case "trailers": Pick(new UC_TrailerList(), l => l.Init(Db, L, false, null)); break;
                case "users": Pick(new UC_UserList(), l => l.Init(Db, L, true, null, null)); break;
                case "selectcars":
                    using (SelectCarsAndPeriod sc = new SelectCarsAndPeriod(Db, L, null, false, from, to))
                        if (sc.ShowDialog() == DialogResult.OK)
                            Console.WriteLine("car {0}, {1} - {2}", sc.Car, sc.From, sc.To);
                    break;
                case "selectcarsradio":
                    using (SelectCarsAndPeriodAndRadioButtons sr = new SelectCarsAndPeriodAndRadioButtons(Db, L, null, true, from, to))
                        if (sr.ShowDialog() == DialogResult.OK)
                            Console.WriteLine("cars {0}, option {1}, {2} - {3}", string.Join(",", sr.SelectedCars.Keys), sr.SelectedRadioButton, sr.From, sr.To);
                    break;
                case "selectcarsusers":
                    using (SelectCarsAndPeriodAndUsers su = new SelectCarsAndPeriodAndUsers(Db, L, null, null, from, to))
                        if (su.ShowDialog() == DialogResult.OK)
                            Console.WriteLine("cars {0}, users {1}, {2} - {3}", string.Join(",", su.SelectedCars.Keys), string.Join(",", su.SelectedUsers.Keys), su.From, su.To);
                    break;
                case "selectcentres":
                    using (SelectCarCentresAndPeriod ce = new SelectCarCentresAndPeriod(Db, L, null, false, from, to))
                        if (ce.ShowDialog() == DialogResult.OK)
                            Console.WriteLine("centre {0}, {1} - {2}", ce.Centre, ce.From, ce.To);
                    break;
                case "selectdrivers":
                    using (SelectDriversAndPeriodAndNumber dn = new SelectDriversAndPeriodAndNumber(Db, L, null, false, "1", 0, DateTime.MinValue, DateTime.MinValue, (t, p) => int.Parse(t), null))
                        if (dn.ShowDialog() == DialogResult.OK)
                            Console.WriteLine("driver {0}, number {1}, {2} - {3}", dn.Driver, dn.Data, dn.From, dn.To);
                    break;
                case "selectdriversradio":
                    using (SelectDriversAndPeriodAndRadioButtons dr = new SelectDriversAndPeriodAndRadioButtons(Db, L, null, false))
                        if (dr.ShowDialog() == DialogResult.OK)
                            Console.WriteLine("driver {0}, option {1}, {2} - {3}", dr.Driver, dr.SelectedRadioButton, dr.From, dr.To);
                    break;
                case "selecttrailers":
                    using (SelectTrailersAndPeriod tr = new SelectTrailersAndPeriod(Db, L, null, false, from, to))
                        if (tr.ShowDialog() == DialogResult.OK)
                            Console.WriteLine("trailer {0}, {1} - {2}", tr.Trailer, tr.From, tr.To);
                    break;
                case "selectzpvnd":
                    using (SelectZpvndPeriod z = new SelectZpvndPeriod(Db, L, from, to))
                        if (z.ShowDialog() == DialogResult.OK)
                            Console.WriteLine("type {0}, {1} - {2}", z.Type, z.DateBegin, z.DateEnd);
                    break;
                case "carstatus": using (Form w = new Common.Forms.CarStatus(Db, L, car, s1)) w.ShowDialog(); break;
                case "compare": using (Form w = new FCompareSelected(Db, L, new CommonObjects.CarStatus(Db, car), s1, s2)) w.ShowDialog(); break;
                case "correction": Console.WriteLine(FDistanceCorrection.Correction(Db, car, L) ?? "closed"); break;
                case "privatedrive": Console.WriteLine(ReparePrivateDrive.Repare(Db, car, from, to, L) ?? "closed"); break;
                case "filter":
                    Console.WriteLine("group {0}", SpedFilter.Show(Db, L, 21, -1, new SpedUtils.UserRights(Db, L, Db.UserID, -1), new Countries(Db), null));
                    break;
                case "list":
                    using (FETList list = new FETList(L, new Cars(Db, Db.UserID), false, -1, 10302, null))
                        Console.WriteLine(list.ShowDialog());
                    break;
                case "select":
                    using (FETSelect select = new FETSelect(L, new Cars(Db, Db.UserID), -1, 10302))
                        if (select.ShowDialog() == DialogResult.OK && select.LV.SelectedRows.Count > 0)
                            Console.WriteLine("car {0}", select.LV.SelectedRows[0].Tag);
                    break;
                case "calendar":
                    DateTime day = DateTime.Today;
                    Console.WriteLine("{0} {1:d}", FCalendar.Run(ref day), day);
                    break;
                case "input":
                    string text = string.Empty;
                    Console.WriteLine("{0} {1}", InputBox.Show(L, null, "text", "CommonExample", ref text, null, null, 1), text);
                    break;
                case "postpone":
                    DateTime until = DateTime.Now;
                    Console.WriteLine("{0} {1}", frmPostponeSending.Run(L, new SpedUtils.OrderInfo(), new CommonObjects.CarStatus(Db, car), ref until), until);
                    break;
            }
            return 0;
        }

        // A pick list on a form of its own; what was picked (ticked or highlighted) is printed when it closes.
        static void Pick<T>(T list, Action<T> init) where T : UserControl
        {
            Form f = new Form { Text = typeof(T).Name, Width = 700, Height = 500 };
            list.Dock = DockStyle.Fill;
            f.Controls.Add(list);
            f.Load += (s, e) => init(list);
            f.ShowDialog();
            GridFilter lv = (GridFilter)list.Controls.Find("LV_Info", true)[0];
            Console.WriteLine("picked: {0}", string.Join(", ", lv.SelectedItems.Values.Concat(lv.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Tag)).Distinct()));
            f.Dispose();
        }

        static void Print(DDD.CDtFile f)
        {
            if (f.DriverCard != null)
            {
                DDD.CDtFileDriverCard c = f.DriverCard;
                Console.WriteLine("driver card {0}: {1} {2}", c.Identification.ci.Number.CardNo2, c.Identification.di.Surname.Name, c.Identification.di.Firstnames.Name);
                foreach (DDD.CDtFileDriverCard.CCardActivityDailyRecord r in c.CardDriverActivity.ActivityDailyRecord)
                    Console.WriteLine("  {0:d}: {1} km, {2}", r.ActivityRecordDate, r.ActivityDayDistance, string.Join("; ", r.ActivityChangeInfo.Select(x => x.ToString())));
                foreach (DtWork w in c.ToWorks())
                    Console.WriteLine("  {0}", w);
                return;
            }
            if (f.Overview != null)
                Console.WriteLine("vehicle {0} ({1}, {2}), downloadable {3} - {4}", f.Overview.VehicleRegistrationNumber.Spz, f.Overview.VehicleRegistrationNumber.NationName,
                    f.Overview.VehicleIdentificationNumber, f.Overview.MinDownloadableTime, f.Overview.MaxDownloadableTime);
            foreach (DDD.CDtActivities d in f.Activities)
                Console.WriteLine("  {0:d}: odometer {1}, {2} cards, {3}", d.TimeReal, d.OdometerValueMidnight, d.IwRecords.Length, string.Join("; ", d.Changes.Select(x => x.ToString())));
            if (f.EventsFaults != null)
                Console.WriteLine("faults: {0}; events: {1}", string.Join(", ", f.EventsFaults.VuFaults.Select(x => x.TypeName)), string.Join(", ", f.EventsFaults.VuEvents.Select(x => x.TypeName)));
            if (f.DetailedSpeed != null)
                Console.WriteLine("speed: {0} minutes, max {1} km/h", f.DetailedSpeed.NoOfSpeeds, f.DetailedSpeed.Speeds.SelectMany(x => x.Data).DefaultIfEmpty().Max());
            if (f.TechnicalData != null)
                Console.WriteLine("unit {0} serial {1}, {2} calibrations", f.TechnicalData.Identification.ManufacturerName.Name, f.TechnicalData.Identification.SerialNumber.SN,
                    f.TechnicalData.NoOfCalibrationRecords);
        }
    }
}
