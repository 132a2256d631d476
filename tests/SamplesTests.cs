using System;
using System.Linq;
using System.Text;
using Common;
using Protocols;
using ProtocolsExample;
using Xunit;
using static Common.CommonObjects;
using static Protocols.ProtocolAltalia;
using static Tests.WinFormsRunner;

namespace Tests
{
    /// <summary>
    /// A car's samples as a type-29 unit sends them (db/samples.sql over what the decoders write) read back through
    /// Common's classes: the status, the history by sample, driver, border crossing and run/stop, the works of the car
    /// and of its driver and codriver, the logbook, the logons and the tachograph's records.
    /// </summary>
    public class SamplesTests
    {
        private static readonly DateTime T = ProtocolsJobsTests.T, From = T.AddHours(-1), To = T.AddHours(4);

        private static byte[] BE(long v, int n) { return Enumerable.Range(0, n).Select(i => (byte)(v >> 8 * (n - 1 - i))).ToArray(); }

        private static byte[] Field(string s) { return new[] { (byte)s.Length }.Concat(Encoding.ASCII.GetBytes(s)).ToArray(); }

        // The car drives (10 km on the odometer), stands an hour later (60 km), drives on after another hour; the
        // tachograph holds the driver's and the codriver's cards, the driver driving and the codriver available, both
        // resting while the car stands. Returns the car, the driver and the codriver.
        private static (DemoUnit u, int driver, int codriver) Drive(DB_CP db)
        {
            DemoUnit u = ProtocolsJobsTests.Unit(db, 29);
            string[] card = { "D" + u.IdMj, "C" + u.IdMj };
            int[] ids = card.Select(c => new ETSQLClass().GetScalar(db, $"insert into etuser.driver (surname, firstname, card) values ('Novak{c}', 'Jan', '{c}') returning id").ToInt32()).ToArray();
            int[] speed = { 50, 0, 60 }, odometer = { 1000, 6000, 6000 };
            for (int i = 0; i < 3; i++)
                ProtocolsJobsTests.Receive(db, u, UnitMessages.Sms(29, 0, 17,
                    UnitMessages.Record(T.AddHours(i), DRType.DR_TCO, (byte)2, (byte)(speed[i] > 0 ? 3 | 1 << 3 : 0), (byte)0, (byte)0, (byte)0, BE(0, 4), Field(card[0]), Field(card[1]), Field("\0X")),
                    UnitMessages.Record(T.AddHours(i), DRType.DR_BASE29, BE(10, 2), BE(30000000, 4), BE(8640000, 4), (byte)speed[i], (byte)1, BE(odometer[i], 4), BE(0, 2), BE(0, 4))));
            return (u, ids[0], ids[1]);
        }

        [Fact]
        public void DecodedSamplesAreTheCarsStatusAndHistoryByDriverBorderCrossingAndRunStop()
        {
            DB_CP db = Db.DeepCopy();
            var (u, driver, codriver) = Drive(db);
            CarStatusMini mini = new CarStatusMini(db, new Localizer(db), u.IdCar);
            Assert.Equal(new object[] { T.AddHours(2).ToLocalTime(), (byte)60, "NovakD" + u.IdMj + " Jan", "NovakC" + u.IdMj + " Jan" }, new object[] { mini.SampleTime, mini.SpeedCan, mini.Driver, mini.Codriver });
            Assert.Equal("0 60000", History.GetEntryN(db, u.IdCar, T.ToLocalTime()) is HistoryEntry n ? n.Speed + " " + n.Distance : null);
            Assert.Equal(u.IdMj, new CarStatus(db, u.IdCar).IdMj);
            // The cars' status now and at an earlier time
            Assert.Contains(new CarStatuses(db, null, DateTime.MinValue), s => s.CarID == u.IdCar && s.SampleTime == T.AddHours(2).ToLocalTime());
            CarStatuses earlier = new CarStatuses(db, null, T.AddHours(1.5).ToLocalTime());
            earlier.LoadAdd(u.IdCar);
            Assert.Equal(T.AddHours(1).ToLocalTime(), earlier.Single().SampleTime);

            // The same samples by the codriver; the car's data go on past the span's end.
            History h = new History();
            h.ReadDataDriver(codriver, From.ToLocalTime(), T.AddHours(1).ToLocalTime(), db, new Localizer(db), History.LOAD_TYPE.All);
            Assert.Equal(new[] { "10000 " + driver, "60000 " + driver }, h.Select(e => e.Distance + " " + e.DriverID));
            Assert.Empty(h.Messages);

            // A geocoder's countries: the car crossed into Germany with its last sample.
            new ETSQLClass().Exec(db, $"update etuser.car_data set loc_country_code = case when sample_time < '{T.AddHours(2):yyyy-MM-dd HH:mm:ss}' then 'CZ' else 'D' end where id_car = {u.IdCar}");
            h = new History();
            h.ReadDataBorderCross(u.IdCar, From.ToLocalTime(), To.ToLocalTime(), db);
            Assert.Equal("D " + T.AddHours(2).ToLocalTime(), h.Single().CountryCode + " " + h.Single().SampleTime);
            h = new History();
            h.ReadDataRunStop(u.IdCar, From.ToLocalTime(), To.ToLocalTime(), db);
            Assert.Equal(new[] { "50 10000", "0 60000", "60 60000" }, h.Select(e => e.Speed + " " + e.Distance));

            // CAN values count where the unit evaluates the driving quality.
            Assert.False(new CCarsDriveQ(db).ContainsKey(u.IdCar));
            new BBParam(db, u.IdMj, "DriveQ_SaveInterval", "MISC", 0, "10", "").Save();
            Assert.True(new CCarsDriveQ(db).ContainsKey(u.IdCar));
        }

        [Fact]
        public void DecodedSamplesAreTheHistoryOfEachLoadTypeOfTheCarAndOfItsCodriver()
        {
            DB_CP db = Db.DeepCopy();
            var (u, driver, codriver) = Drive(db);
            foreach (History.LOAD_TYPE type in Enum.GetValues(typeof(History.LOAD_TYPE)).Cast<History.LOAD_TYPE>().Where(t => t != History.LOAD_TYPE.All))
            {
                History h = new History();
                h.ReadData(u.IdCar, -1, From.ToLocalTime(), To.ToLocalTime(), db, type, new CCarsDriveQ(db), false);
                Assert.Equal(new[] { "50 10000", "0 60000", "60 60000" }, h.Select(e => e.Speed + " " + e.Distance));
                h.ReadData(-1, codriver, From.ToLocalTime(), T.AddHours(1).ToLocalTime(), db, type, new CCarsDriveQ(db), false);
                Assert.Equal(new[] { T.ToLocalTime(), T.AddHours(1).ToLocalTime() }, h.Where(e => !e.DataSkip).Select(e => e.SampleTime));
            }
        }

        [Fact]
        public void DecodedSamplesAreTheWorksOfTheCarAndItsDriversTheLogbookAndTheLogons()
        {
            DB_CP db = Db.DeepCopy();
            var (u, driver, codriver) = Drive(db);
            DateTime t0 = T.ToLocalTime(), t1 = t0.AddHours(1), t2 = t0.AddHours(2);
            Works works = new Works();
            works.Load(db, u.IdCar, From.ToLocalTime(), DateTime.MaxValue, true, false);
            Assert.Equal(new[] { $"Go {t0} {t1} {driver} {codriver} v1", $"Stand {t1} {t2} {driver} {codriver} v1", $"Go {t2} {t2} {driver} {codriver} v1" },
                works.Select(w => $"{w.Type} {w.From} {w.To} {w.IdDriver} {w.IdCodriver} {w.TollInfo}"));
            DriverWorks dw = new DriverWorks();
            dw.Load(db, codriver, From.ToLocalTime(), T.AddHours(1.5).ToLocalTime(), false);
            Assert.Equal(new[] { $"Codriver Go {u.SerialNumber.Substring(2)}", $"Codriver Stand {u.SerialNumber.Substring(2)}" }, dw.Select(w => $"{w.Flag} {w.Type} {w.CarSpz}"));

            CLBItems lb = new CLBItems();
            lb.Load(db, u.IdCar, From.ToLocalTime(), DateTime.MaxValue);
            Assert.Equal(new[] { "Go 50 NovakD" + u.IdMj + " Jan", "Stand 0 NovakD" + u.IdMj + " Jan", "Go 0 NovakD" + u.IdMj + " Jan" },
                lb.Select(i => $"{i.TType} {i.Distance} {i.AllDrivers.First().Name}"));

            // The driver logged on once; the tachograph has the codriver's card in its second slot.
            Assert.Equal($"{u.IdCar} {driver} {t0}", new DriverLogons(db, driver, From.ToLocalTime(), To.ToLocalTime()).Select(l => $"{l.IdCar} {l.IdDriver} {l.Date}").Single());
            Assert.Equal(new[] { "2 Avail", "2 Rest", "2 Avail" }, new TachoDataCollection(db, u.IdCar, codriver, From.ToLocalTime(), To.ToLocalTime()).Select(t => t.DriverNumber + " " + t.DriverState));
        }
    }
}
