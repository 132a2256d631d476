/*
 * Saves an AETR record and an alarm to the database and reads them back, checking that the fields
 * survive the round trip. It also checks that a later save replaces the child rows rather than
 * adding to them. Each test makes its own cars through NewCar, so its queries touch only rows it
 * wrote. The AETR test fills the record's New lists, sends them through Save and reloads the
 * record with a fresh CAetr, CAetrDataCollection and SpedUtils.CarInfo. The alarm test saves two
 * cars and two signals, reads them through both CAlarms constructors, then saves the alarm with
 * fewer items and checks that the lists shrink.
 */
using System;
using System.Linq;
using Common;
using Xunit;
using static Common.CommonObjects;
using static Tests.WinFormsRunner;

namespace Tests
{
    /// <summary>
    /// Common's records on the database (db/records.sql): an AETR record with its details, car periods and messages;
    /// the alarms with their cars and signals. Each test on cars of its own.
    /// </summary>
    public class RecordsTests
    {
        /// <summary>
        /// Inserts a car under a unique plate and returns its id from the RETURNING clause, so each
        /// call gives a car no other test uses.
        /// </summary>
        private static int NewCar()
        {
            return new ETSQLClass().GetScalar(NewDb(), $"insert into etuser.car (spz) values ('{Unique("Rec")}') returning id").ToInt32();
        }

        /// <summary>
        /// The record's Save puts its writes on the queue for the record's own car and id. Flush
        /// runs them before the helper returns, so a reload right after sees them.
        /// </summary>
        private static void Save(DB_CP db, CAetr a)
        {
            CSqlCmdQueue q = new CSqlCmdQueue(db);
            a.Save(q, CarMJParams.WORK_SOURCE.None, a.IdCar, a.Id);
            q.Flush();
        }

        /// <summary>
        /// Builds an unsaved detail with id -1. The assertions print only its code and the hours of
        /// its two times.
        /// </summary>
        private static CAetrDetail Det(TerminalData.Types code, DateTime from, DateTime to) { return new CAetrDetail(-1, code, from, to); }
        /// <summary>
        /// Every message uses MsgId, so its text is the row the AETR test inserts under that id.
        /// </summary>
        private static CAetrMessage Msg(CAetrMessage.CODES code, DateTime date, string pars) { return new CAetrMessage(-1, 0, code, MsgId, date, pars); }
        /// <summary>
        /// Drawn once when the class loads, from 1000000 up to int.MaxValue, and shared by all
        /// messages built in the run.
        /// </summary>
        private static readonly int MsgId = new Random().Next(1000000, int.MaxValue);

        [Fact]
        public void AetrRecordIsSavedWithItsDetailsAndMessagesReadBackAndRewritten()
        {
            DB_CP db = NewDb();
            int car = NewCar();
            // The doubled braces in the interpolated string store the text '{0} at {1}'. A
            // message's '|'-separated parameters fill the slots, so "a|1" reads back as "a at 1".
            new ETSQLClass().Exec(db, $"insert into etuser.message values ({MsgId}, {db.LangID}, '{{0}} at {{1}}')");
            DateTime d = DateTime.Now.Date.AddDays(-3);
            // A car with no record gives id -1. The same constructor loads the saved record
            // afterwards.
            CAetr a = new CAetr(db, car, -1);
            Assert.Equal(-1, a.Id);
            a.RemainRun = TimeSpan.FromHours(4);
            a.ActualWork = WorkBasic.Types.Go;
            a.LastSample = d.AddHours(10);
            a.LastWorkBegin = a.LastWorkBegin2 = d.AddHours(8);
            a.DetailesNew.AddRange(new[] { Det(TerminalData.Types.TaDr, d.AddHours(6), d.AddHours(8)), Det(TerminalData.Types.TaBr, d.AddHours(8), d.AddHours(9)) });
            a.DetailesNew.Durations.Add(new CAetrDuration(d.AddHours(6), d.AddHours(8), CAetrDuration.TYPE.Run, d.AddHours(6)));
            a.Detailes2New.Add(Det(TerminalData.Types.TaAv, d.AddHours(6), d.AddHours(7)));
            a.DetaCarsNew.AddRange(new[] { Det(TerminalData.Types.Start, d.AddHours(5), d.AddHours(6)), Det(TerminalData.Types.Stop, d.AddHours(6), d.AddHours(7)) });
            a.MessagesNew.AddRange(new[] { Msg(CAetrMessage.CODES.Pause, d.AddHours(9), "a|1"), Msg(CAetrMessage.CODES.Run1D, d.AddHours(9), "b|2") });
            Save(db, a);

            // Loading by car alone finds the record just saved, so its id must equal the one a
            // received during Save.
            CAetr b = new CAetr(db, car, -1);
            Assert.Equal(a.Id, b.Id);
            // DateLastRepare was never set here. It reads back as the fixed UTC value on the left,
            // converted to local time.
            Assert.Equal(new object[] { car, TimeSpan.FromHours(4), WorkBasic.Types.Go, d.AddHours(10), d.AddHours(8), new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc).ToLocalTime() },
                new object[] { b.IdCar, b.RemainRun, b.ActualWork, b.LastSample, b.LastWorkBegin, b.DateLastRepare });
            Assert.Equal(new[] { "TaDr 6-8", "TaBr 8-9" }, b.Detailes.Select(x => $"{x.Code} {x.From.Hour}-{x.To.Hour}"));
            Assert.Equal("Run 6-8", b.Detailes.Durations.Select(x => $"{x.Type} {x.From.Hour}-{x.To.Hour}").Single());
            Assert.Equal(TerminalData.Types.TaAv, b.Detailes2.Single().Code);
            Assert.Equal(new[] { "Start 5-6", "Stop 6-7" }, b.DetaCars.Select(x => $"{x.Code} {x.From.Hour}-{x.To.Hour}"));
            Assert.Equal(new[] { "Pause a at 1", "Run1D b at 2" }, b.Messages.Select(x => $"{x.Code} {x.Msg}"));
            // Only MessagesNew was filled, so the second message list stays empty.
            Assert.Empty(b.Messages2);
            // Two more readers of the same row, the car-keyed collection and CarInfo, must see the
            // saved remaining run time and last sample.
            Assert.Equal(TimeSpan.FromHours(4), new CAetrDataCollection(db)[car].RemainRun);
            CAetr listed = new SpedUtils.CarInfo(db, new Localizer(), car, 0).Aetr;
            Assert.Equal((a.Id, TimeSpan.FromHours(4), d.AddHours(10)), (listed.Id, listed.RemainRun, listed.LastSample));

            // The next evaluation: the last period grows, the duration is another, the car's last period and the
            // last message differ; the repair date is set.
            b.RemainRun = TimeSpan.FromHours(3);
            // A clone of the first stored detail is kept unchanged, and the second grows from 8–9
            // to 8–10. Cloning leaves b.Detailes itself untouched while the new list is built.
            b.DetailesNew.AddRange(new[] { b.Detailes[0].Clone(), Det(TerminalData.Types.TaBr, d.AddHours(8), d.AddHours(10)) });
            b.DetailesNew.Durations.Add(new CAetrDuration(d.AddHours(8), d.AddHours(10), CAetrDuration.TYPE.Break, d.AddHours(8)));
            b.DetaCarsNew.AddRange(new[] { b.DetaCars[0].Clone(), Det(TerminalData.Types.Stop, d.AddHours(6), d.AddHours(9)) });
            // Pause repeats the earlier message and Run7D takes Run1D's place. The reload expects
            // exactly these two, so rewritten messages don't pile up.
            b.MessagesNew.AddRange(new[] { Msg(CAetrMessage.CODES.Pause, d.AddHours(9), "a|1"), Msg(CAetrMessage.CODES.Run7D, d.AddHours(10), "c|3") });
            Save(db, b);
            // The repair date has a save of its own, separate from the queued save, and the next
            // load must show it.
            b.DateLastRepare = d.AddHours(11);
            b.SaveDateRepare();

            CAetr c = new CAetr(db, car, -1);
            Assert.Equal(new object[] { TimeSpan.FromHours(3), d.AddHours(11) }, new object[] { c.RemainRun, c.DateLastRepare });
            Assert.Equal(new[] { "TaDr 6-8", "TaBr 8-10" }, c.Detailes.Select(x => $"{x.Code} {x.From.Hour}-{x.To.Hour}"));
            Assert.Equal("Break 8-10", c.Detailes.Durations.Select(x => $"{x.Type} {x.From.Hour}-{x.To.Hour}").Single());
            Assert.Equal(new[] { "Start 5-6", "Stop 6-9" }, c.DetaCars.Select(x => $"{x.Code} {x.From.Hour}-{x.To.Hour}"));
            Assert.Equal(new[] { "Pause a at 1", "Run7D c at 3" }, c.Messages.Select(x => $"{x.Code} {x.Msg}"));
            // Detailes2New stayed empty in the second save, yet the earlier TaAv detail is still
            // there: an empty new list leaves the stored list as it was.
            Assert.Single(c.Detailes2);
        }

        [Fact]
        public void AlarmIsSavedWithCarsAndSignalsReadBackByTypeAndCarAndItsItemsReplaced()
        {
            DB_CP db = NewDb();
            int car = NewCar(), other = NewCar();
            DateTime t = DateTime.Now.Date.AddDays(-1);
            string point = Unique("Depot");
            // The point below needs type 'T'. "on conflict do nothing" lets the insert pass when
            // the type already exists.
            new ETSQLClass().Exec(db, "insert into etuser.map_point_type (type) values ('T') on conflict do nothing");
            int idPoint = new ETSQLClass().GetScalar(db, $"insert into etuser.map_point (type, name, wgs_x, wgs_y) values ('T', '{point}', 16, 49) returning id").ToInt32();
            // The apostrophe in the name makes the round trip cover quoting in the saved text.
            CAlarm alarm = new CAlarm { AType = CAlarm.TYPE.NoTachoCard, Action = CAlarm.ACTION.Email, IdPoint = idPoint, Name = Unique("Alarm'"),
                boFrom = true, From = t, Email = "a@b.cz", Phone = "", TimeNoCard = 15 };
            alarm.Cars = new[] { car, other }.Select(x => new CAlarmCar(x) { DateHistory = t, Active = 1 }).ToList();
            alarm.Signals = new[] {
                new CAlarmSignal { IdSignal = (int)EtCommonConstants.EXTRA_SIGNAL.SPEED, Relation = CAlarmSignal.REL.GT, RelValue = 90.25,
                    Relation2 = CAlarmSignal.REL.LT, RelValue2 = 5 },
                new CAlarmSignal { IdSignal = 1, Relation = CAlarmSignal.REL.EQ, RelValue = 1 } }.ToList();
            alarm.Save(db);

            // CAlarms(db) lists all alarms, and selecting by id isolates this test's alarm.
            CAlarm read = new CAlarms(db).Single(x => x.Id == alarm.Id);
            // boTo was never set and reads back false. NamePoint is the name of the point stored
            // under IdPoint.
            Assert.Equal(new object[] { alarm.Name, CAlarm.TYPE.NoTachoCard, CAlarm.ACTION.Email, true, t, false, "a@b.cz", 15, point },
                new object[] { read.Name, read.AType, read.Action, read.boFrom, read.From, read.boTo, read.Email, read.TimeNoCard, read.NamePoint });
            read.LoadItems(db, new Localizer());
            Assert.Equal(new[] { car, other }, read.Cars.Select(x => x.IdCar));
            // DateLastAlarm was not set, yet it reads back equal to DateHistory.
            Assert.Equal(new object[] { t, (byte)1, t }, new object[] { read.Cars[0].DateHistory, read.Cars[0].Active, read.Cars[0].DateLastAlarm });
            // Signal 1 reads back with CidSignal "BI_01". RelValue2, given as the integer 5, is
            // compared as the double 5.0.
            Assert.Equal(new object[] { CAlarmSignal.REL.GT, 90.25, CAlarmSignal.REL.LT, 5.0, "BI_01", CAlarmSignal.REL.EQ },
                new object[] { read.Signals[0].Relation, read.Signals[0].RelValue, read.Signals[0].Relation2, read.Signals[0].RelValue2,
                    read.Signals[1].CidSignal, read.Signals[1].Relation });

            // A raised alarm on the car is stored with its car.
            read.Cars[0].DateLastAlarm = t.AddHours(5);
            // Saves only this car item. A fresh load of the whole alarm then shows the new alarm
            // time on that car.
            read.Cars[0].Save(db);
            CAlarm again = new CAlarms(db).Single(x => x.Id == alarm.Id);
            again.LoadItems(db, new Localizer());
            Assert.Equal(t.AddHours(5), again.GetCarById(car).DateLastAlarm);

            // Filtering by car and type finds the alarm for the other car under NoTachoCard and
            // nothing under RouteLeaving.
            Assert.Equal(new[] { alarm.Id }, new CAlarms(db, other, CAlarm.TYPE.NoTachoCard).Select(x => x.Id));
            Assert.Empty(new CAlarms(db, other, CAlarm.TYPE.RouteLeaving));

            // Saved again without the other car and the signals: its items are those.
            alarm.Cars.RemoveAt(1);
            alarm.Signals.Clear();
            // The save replaces the stored items with the current lists. The removed car no longer
            // finds the alarm, and the counts drop to one car and no signals.
            alarm.Save(db);
            Assert.Empty(new CAlarms(db, other, CAlarm.TYPE.NoTachoCard));
            Assert.Equal(new[] { alarm.Id }, new CAlarms(db, car, CAlarm.TYPE.NoTachoCard).Select(x => x.Id));
            CAlarm last = new CAlarms(db).Single(x => x.Id == alarm.Id);
            last.LoadItems(db, new Localizer());
            Assert.Equal(new object[] { 1, 0 }, new object[] { last.Cars.Count, last.Signals.Count });
        }
    }
}
