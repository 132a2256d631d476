/*
 * Builds DDD downloads byte by byte in memory and checks what the parser reads back from them. It
 * also drives Common's WinForms dialogs and pick lists the way a host program would. The parser
 * tests write a vehicle unit file and a driver card file with the chained Bytes builder, parse
 * them with CDtFile and compare the parsed fields, including the work periods derived from card
 * activities. The UI tests insert rows through the runner's Insert and Exec helpers and open forms
 * through RunForm. Handlers passed to RunForm answer each dialog that opens on top, and the texts
 * collected in a messages list are checked afterwards. Day and T0 are UTC anchors: every timestamp
 * written is an offset from one of them, so the expected values can be computed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Common;
using Common.Forms;
using Xunit;
using static Common.CommonObjects;
using static Common.DDD;
using static Tests.WinFormsRunner;

namespace Tests
{
    /// <summary>
    /// The DDD parser on files built here from the format it reads: a vehicle unit's download and a
    /// driver card's.
    /// </summary>
    public class DddParserTests
    {
        /// <summary>
        /// Midnight UTC that every DDD timestamp here is offset from. Because the kind is Utc, the
        /// card test converts with ToLocalTime to get the expected local period start.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2021, 1, 11, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// A list of bytes whose methods append fields and return the list itself, so a whole file
        /// is written as one chain in the order the parser reads it.
        /// </summary>
        private class Bytes : List<byte>
        {
            /// <summary>
            /// Writes v big-endian in len bytes, keeping only the low len bytes. N(123456, 3)
            /// appends 0x01 0xE2 0x40, and N(0x0321, 2) appends 0x03 0x21.
            /// </summary>
            public Bytes N(long v, int len) { for (int i = len - 1; i >= 0; i--) Add((byte)(v >> (8 * i))); return this; }
            /// <summary>
            /// Writes ASCII text right-padded with spaces to len characters. The parser returns it
            /// trimmed, so "Novak" in a 35-character field reads back as "Novak".
            /// </summary>
            public Bytes S(string s, int len) { AddRange(Encoding.ASCII.GetBytes(s.PadRight(len))); return this; }
            /// <summary>
            /// Whole seconds since 1970 in four bytes. The subtraction ignores DateTimeKind, so Day
            /// gives its UTC epoch seconds, and Day.AddHours(10.1) gives 36360 seconds more than
            /// Day.
            /// </summary>
            public Bytes D(DateTime t) { return N((long)(t - new DateTime(1970, 1, 1)).TotalSeconds, 4); }
            /// <summary>
            /// Zero filler for fields the tests do not check.
            /// </summary>
            public Bytes Z(int len) { AddRange(new byte[len]); return this; }
            /// <summary>
            /// One leading byte of 1, then 35 padded characters.
            /// </summary>
            public Bytes Name(string s) { return N(1, 1).S(s, 35); }
            /// <summary>
            /// Two leading bytes, then 13 characters. The tests read this back as Spz "1AB 2345",
            /// and the vehicle unit test expects NationName "Czech Republic".
            /// </summary>
            public Bytes Spz(string s) { return N(12, 1).N(1, 1).S(s, 13); }
            /// <summary>
            /// Two leading bytes, a 14-character number and two more characters. The vehicle unit
            /// test expects "C000000123" back as "C00000012301": the trimmed number followed by
            /// those two characters.
            /// </summary>
            public Bytes Card(string no) { return N(1, 1).N(12, 1).S(no, 14).S("01", 2); }
            /// <summary>
            /// A four-byte serial and two bytes whose hex digits the parser returns as MonthYear
            /// "0321", then two single bytes.
            /// </summary>
            public Bytes Serial(uint sn) { return N(sn, 4).N(0x0321, 2).N(1, 1).N(7, 1); }
            /// <summary>
            /// A block header of a two-byte id, a 0 byte and a two-byte length taken from
            /// data.Count, then the data. The length therefore always matches the contents,
            /// whatever a test puts in.
            /// </summary>
            public Bytes Block(int fid, Bytes data) { N(fid, 2).N(0, 1).N(data.Count, 2); AddRange(data); return this; }
            // An activity change: slot, crew, card and code in the top bits, minutes of the day below.
            public Bytes Change(int code, int minutes, int card = 0) { return N((card << 13) | (code << 11) | minutes, 2); }
        }

        /// <summary>
        /// Five sections, tagged 0x7601 to 0x7605 in that order, each ending in 128 zero bytes. The
        /// parser needs this order: an unknown tag after the last section makes it throw.
        /// </summary>
        private static byte[] VehicleUnit()
        {
            Bytes b = new Bytes();
            // The overview section: 388 zero bytes, the VIN, the registration and dates, then one
            // lock record by "Spedice s.r.o." with card C000000123.
            b.N(0x7601, 2).Z(388).S("TMBJJ7NE8J0123456", 17).Spz("1AB 2345").D(Day.AddDays(2)).D(Day.AddDays(-30)).D(Day.AddDays(2)).N(3, 1)
                .D(Day.AddDays(-7)).Card("C000000123").Name("Spedice s.r.o.").N(1, 1)
                .D(Day.AddDays(-100)).D(Day.AddDays(1)).Name("Spedice s.r.o.").Name("Brno").Card("C000000123").N(0, 1).Z(128);
            // Activities for Day: odometer 123456 at midnight, then each list preceded by its
            // count. The lists are one card insertion record (N(1, 2)), three changes (N(3, 2)),
            // one daily work record (N(1, 1)) and one condition (N(1, 2)). The changes are work at
            // 00:00, driving at 07:00, which encodes as (3 << 11) | 420 = 6564, and break/rest at
            // 17:00.
            b.N(0x7602, 2).D(Day).N(123456, 3).N(1, 2)
                .Name("Novak").Name("Jan").Card("D000000042").D(Day.AddYears(3)).D(Day.AddHours(7)).N(123456, 3).N(0, 1)
                .D(Day.AddHours(17)).N(123789, 3).Spz("1AB 2345").D(Day.AddHours(-10)).N(0, 1)
                .N(3, 2).Change(2, 0).Change(3, 7 * 60).Change(0, 17 * 60)
                .N(1, 1).Card("D000000042").D(Day.AddHours(7)).N(0, 1).N(12, 1).N(0, 1).N(123456, 3)
                .N(1, 2).D(Day.AddHours(12)).N(3, 1).Z(128);
            // Events and faults. A count of 1 precedes the single fault, a count of 1 precedes the
            // single event, and a count of 1 precedes the single overspeed record, whose 98 the
            // test reads as MaxSpeed. A final 0 is read as an empty count.
            b.N(0x7603, 2).N(1, 1).N(0x35, 1).N(0, 1).D(Day.AddHours(8)).D(Day.AddHours(9)).Card("D000000042").Z(54)
                .N(1, 1).N(0x07, 1).N(4, 1).D(Day.AddHours(10)).D(Day.AddHours(10.1)).Card("D000000042").Z(54).N(2, 1)
                .D(Day).D(Day.AddHours(10)).N(1, 1)
                .N(1, 1).N(0x07, 1).N(0, 1).D(Day.AddHours(10)).D(Day.AddHours(10.1)).N(98, 1).N(91, 1).Card("D000000042").N(1, 1)
                .N(0, 1).Z(128);
            // One detailed-speed block at 09:00 holding 60 speed bytes: 80, 0xff and 58 zeros. The
            // test expects the second byte back as 0, not 255.
            b.N(0x7604, 2).N(1, 2).D(Day.AddHours(9)).N(80, 1).N(0xff, 1).Z(58).Z(128);
            // Technical data: the identification with serial 987654, then one calibration record
            // (count 1). It holds the workshop, the VIN, the registration, the tyre size "315/70
            // R22.5" and the odometer values 120000 and then 120010, the latter being the value
            // the test reads as NewOdometer.
            b.N(0x7605, 2).Name("Tacho a.s.").Name("Praha").S("1381.1", 16).Serial(987654).S("1.2", 4).D(Day.AddYears(-2)).D(Day.AddYears(-3)).S("e1-84", 8)
                .Serial(555).S("e1-85", 8).D(Day.AddYears(-2))
                .N(1, 1).N(3, 1).Name("Dilna").Name("Ostrava").Card("W000000001").D(Day.AddYears(1)).S("TMBJJ7NE8J0123456", 17).Spz("1AB 2345")
                .N(8000, 2).N(8000, 2).N(3250, 2).S("315/70 R22.5", 15).N(90, 1).N(120000, 3).N(120010, 3).D(Day).D(Day).D(Day.AddYears(2))
                .Z(128);
            return b.ToArray();
        }

        // Two days of card activities in a 38-byte ring, with the newest day where newest points.
        private static byte[] DriverCard(int oldest = 0, int newest = 22)
        {
            // The first day record of the activity ring.
            Bytes day1 = new Bytes();
            // Header: previous record length 0 and own length 22, which is 12 header bytes plus
            // five 2-byte changes. The changes are work at 00:00, driving at 08:00, a break at
            // 09:00, driving at 09:30 and a break from 12:00.
            day1.N(0, 2).N(22, 2).D(Day).N(0x0001, 2).N(250, 2).Change(2, 0).Change(3, 8 * 60).Change(0, 9 * 60).Change(3, 9 * 60 + 30).Change(0, 12 * 60);
            Bytes day2 = new Bytes();
            // Previous length 22 matches day1, and own length 16 is 12 header bytes plus two
            // changes. The break at 00:00 continues day1's break, and the entry at 06:00 is the
            // open last one.
            day2.N(22, 2).N(16, 2).D(Day.AddDays(1)).N(0x0002, 2).N(0, 2).Change(0, 0).Change(1, 6 * 60);
            Bytes ring = new Bytes();
            // Two pointers, then 38 bytes with day1 at offset 0 and day2 at offset 22. The
            // defaults (0, 22) make day1 the oldest. Swapping them to (22, 0) puts day2 first and
            // wraps back to day1. Offset 38 is one past the last byte.
            ring.N(oldest, 2).N(newest, 2).AddRange(day1.Concat(day2));
            Bytes events = new Bytes();
            // One 24-byte event (1 + 4 + 4 + 15), from 05:00 to 06:00 with the registration, then
            // five all-zero records of the same size. The test expects only the filled one back.
            events.N(0x04, 1).D(Day.AddHours(5)).D(Day.AddHours(6)).Spz("1AB 2345").Z(24 * 5);
            Bytes vehicles = new Bytes();
            // A two-byte 0, then one 31-byte record: odometers 1000 and 1250, times Day and noon,
            // the registration and a two-byte counter. Z(31) adds a second, all-zero record of the
            // same size. The test finds the filled record at index 1.
            vehicles.N(0, 2).N(1000, 3).N(1250, 3).D(Day).D(Day.AddHours(12)).Spz("1AB 2345").N(0x0001, 2).Z(31);
            Bytes b = new Bytes();
            // The 0x0501 block declares 38, the size of the two day records. The identification
            // block writes the birth date as bytes 19 80 03 14, which the test expects as 14 March
            // 1980. The hand-written 0x0520 header that follows carries 1 in the byte Block always
            // sets to 0, plus four zero bytes.
            b.N(0x7606, 2)
                .Block(0x0501, new Bytes().N(1, 1).N(0x0100, 2).N(1, 1).N(1, 1).N(38, 2).N(2, 2).N(2, 1))
                .Block(0x0520, new Bytes().N(12, 1).S("D000000042", 14).S("01", 2).Name("CDV").D(Day.AddYears(-2)).D(Day.AddYears(-2)).D(Day.AddYears(3))
                    .Name("Novak").Name("Jan").N(0x19800314, 4).S("cs", 2))
                .N(0x0520, 2).N(1, 1).N(4, 2).Z(4)
                .Block(0x0502, events)
                .Block(0x0504, ring)
                .Block(0x0505, vehicles);
            return b.ToArray();
        }

        [Fact]
        public void VehicleUnitFileGivesEachPart()
        {
            // One constructor call parses the whole file. Every later assertion reads fields it
            // has already filled.
            CDtFile f = new CDtFile(VehicleUnit());

            Assert.Equal("TMBJJ7NE8J0123456", f.Overview.VehicleIdentificationNumber);
            Assert.Equal("1AB 2345", f.Overview.VehicleRegistrationNumber.Spz);
            Assert.Equal("Czech Republic", f.Overview.VehicleRegistrationNumber.NationName);
            Assert.Equal("Spedice s.r.o.", f.Overview.Locks.Single().CompanyName.Name);
            // The lock's card number comes back as the trimmed number joined with its two trailing
            // characters.
            Assert.Equal("C00000012301", f.Overview.Locks[0].CompanyCardNumber.CardNo);

            CDtActivities a = f.Activities.Single();
            Assert.Equal(123456, a.OdometerValueMidnight);
            Assert.Equal("Novak", a.IwRecords.Single().HolderSurname.Name);
            Assert.Equal(123789, a.IwRecords[0].VehicleOdometerValueAtWithdrawal);
            Assert.Equal(new[] { CDtActivities.CDtActivitiesChange.CODE.Work, CDtActivities.CDtActivitiesChange.CODE.Driving, CDtActivities.CDtActivitiesChange.CODE.BreakRest },
                a.Changes.Select(c => c.Code).ToArray());
            // The minutes field of a change becomes a TimeSpan: 420 minutes gives 7 hours.
            Assert.Equal(TimeSpan.FromHours(7), a.Changes[1].Time);
            Assert.Equal("Begin", a.DailyWorks.Single().EntryTypeDailyWorkPeriodName);
            Assert.Equal("Ferry/Train crossing", a.Conditions.Single().SpecificConditionTypeName);

            Assert.Equal("Sensor fault", f.EventsFaults.VuFaults.Single().TypeName);
            Assert.Equal("Over speeding", f.EventsFaults.VuEvents.Single().TypeName);
            Assert.Equal("the most serious event for one of the last 10 days of occurrence", f.EventsFaults.VuEvents[0].RecordPurposeName);
            Assert.Equal(98, f.EventsFaults.VuOverspeedData.Single().MaxSpeed);

            // Only the first three speeds are compared. The 0xff written second reads back as 0.
            Assert.Equal(new byte[] { 80, 0, 0 }, f.DetailedSpeed.Speeds.Single().Data.Take(3));

            Assert.Equal(987654u, f.TechnicalData.Identification.SerialNumber.SN);
            // The two bytes 0x03 0x21 come back as their hex digits.
            Assert.Equal("0321", f.TechnicalData.Identification.SerialNumber.MonthYear);
            Assert.Equal("315/70 R22.5", f.TechnicalData.Calibrations.Single().TyreSize);
            Assert.Equal(120010u, f.TechnicalData.Calibrations[0].NewOdometer);
        }

        [Fact]
        public void DriverCardFileGivesIdentityActivitiesAndWorks()
        {
            // Only the DriverCard part of the parsed file is used.
            CDtFileDriverCard c = new CDtFile(DriverCard()).DriverCard;

            Assert.Equal("D000000042", c.Identification.ci.Number.CardNo1);
            Assert.Equal("Novak", c.Identification.di.Surname.Name);
            Assert.Equal(new DateTime(1980, 3, 14), c.Identification.di.BirthDate);
            Assert.Equal("Driving without an appropriate card", c.EventsData.Single().EventTypeName);
            Assert.Equal("1AB 2345", c.CardVehiclesUsed.CardVehicleRecords[1].VehicleRegistrationNumber);
            // With the default pointers the days come back oldest first.
            Assert.Equal(new[] { Day, Day.AddDays(1) }, c.CardDriverActivity.ActivityDailyRecord.Select(r => r.ActivityRecordDate));

            // Day 1 work, drive, a short break, drive, then rest over midnight to 06:00 of day 2: the
            // rest is merged and, being over 3 hours, becomes a daily rest; the open last entry goes.
            DtWorks w = c.ToWorks();
            // Work 00:00–08:00, driving 08:00–09:00, break 09:00–09:30, driving 09:30–12:00, then
            // the merged rest. The entry at 06:00 of day 2 has no end and is left out.
            Assert.Equal(new[] { DtWork.Types.Otac, DtWork.Types.Go, DtWork.Types.Sabr, DtWork.Types.Go, DtWork.Types.Dare }, w.Select(x => x.Type).ToArray());
            // 12 hours from noon to midnight plus 6 hours of day 2 gives 18 hours. Day 2's 00:00
            // break joins the running rest instead of starting a new entry.
            Assert.Equal(TimeSpan.FromHours(18), w[4].Duration);
            // Period starts are local times, so 08:00 UTC is converted before comparing.
            Assert.Equal(Day.AddHours(8).ToLocalTime(), w[1].From);
        }

        [Fact]
        public void ActivityRingIsReadFromTheOldestDayAcrossItsEnd()
        {
            // Oldest at 22 and newest at 0: reading starts at day2 and wraps to day1 at offset 0.
            CDtFileDriverCard c = new CDtFile(DriverCard(22, 0)).DriverCard;
            Assert.Equal(new[] { Day.AddDays(1), Day }, c.CardDriverActivity.ActivityDailyRecord.Select(r => r.ActivityRecordDate));
        }

        [Fact]
        public void CutOrUnknownDataIsRefused()
        {
            byte[] vu = VehicleUnit();
            // Cutting 200 bytes leaves the technical data section short. Any exception type is
            // accepted.
            Assert.ThrowsAny<Exception>(() => new CDtFile(vu.Take(vu.Length - 200).ToArray()));
            // An unknown tag after the last section throws a plain Exception whose message names
            // the section read last.
            Exception e = Assert.Throws<Exception>(() => new CDtFile(vu.Concat(new byte[] { 0x76, 0x09 }).ToArray()));
            Assert.Equal("Error after reading TECHNICAL_DATA", e.Message);

            byte[] card = DriverCard();
            // Removing 40 bytes cuts the last block, the vehicles list, short.
            Assert.ThrowsAny<Exception>(() => new CDtFile(card.Take(card.Length - 40).ToArray()));
            // A newest pointer of 38 equals the ring's data size, past the last valid offset 37.
            Assert.Equal("Activity pointer out of range", Assert.Throws<Exception>(() => new CDtFile(DriverCard(0, 38))).Message);
        }
    }
}

namespace Tests
{
    /// <summary>
    /// Common's dialogs and pick lists opened as a host program opens them.
    /// </summary>
    [Collection("WinForms")]
    public class CommonJobsTests
    {
        /// <summary>
        /// One localizer handed to every form and helper below.
        /// </summary>
        private static readonly Localizer L = new Localizer();
        /// <summary>
        /// 08:00 UTC anchor for car samples. Expected texts are built with ToLocalTime, so the
        /// assertions hold in any time zone.
        /// </summary>
        private static readonly DateTime T0 = new DateTime(2021, 1, 11, 8, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// A selection set holding only id, used to preselect that item; the values are never read
        /// here.
        /// </summary>
        private static Dictionary<int, object> One(int id) { return new Dictionary<int, object> { { id, null } }; }

        /// <summary>
        /// Stores name as both the registration and the car name, so filtering a list by name finds
        /// it. Returns the new row's id.
        /// </summary>
        private static int NewCar(string name, string phone = "")
        {
            return Insert($"insert into etuser.car (spz, nazev, car_phone) values ('{name}', '{name}', '{phone}')");
        }

        /// <summary>
        /// Writes one car sample hours after T0. InvariantCulture keeps the consumption's decimal
        /// point a '.' and the timestamp in the yyyy-MM-dd form the SQL text expects.
        /// </summary>
        private static int Sample(int car, double hours, int speed, int binIn, long distance, string locality = "", double consumption = 0)
        {
            return Insert(string.Format(CultureInfo.InvariantCulture, "insert into etuser.car_data (id_car, sample_time, speed, bin_in, distance, locality, consumption) " +
                "values ({0}, '{1:yyyy-MM-dd HH:mm:ss}', {2}, {3}, {4}, '{5}', {6})", car, T0.AddHours(hours), speed, binIn, distance, locality, consumption));
        }

        /// <summary>
        /// Searches all nested controls. Indexing [0] throws when no control has that name, which
        /// fails the test.
        /// </summary>
        private static Control FindIn(Control c, string name) { return c.Controls.Find(name, true)[0]; }

        // The user's click on the row of the item id in a single-select grid.
        private static void Choose(DataGridView g, int id)
        {
            // First throws if no row's tag carries that id.
            Pick(g, g.Rows.Cast<DataGridViewRow>().First(r => ((IId)r.Tag).GetId == id).Index);
        }

        /// <summary>
        /// Answers a question dialog with Yes.
        /// </summary>
        private static void Yes(Form f) { f.DialogResult = DialogResult.Yes; }

        // A click on a row of a single-select grid.
        private static void Pick(DataGridView g, int row)
        {
            // Clearing first leaves exactly one selected row, as a single click would.
            g.ClearSelection();
            g.Rows[row].Selected = true;
        }

        /// <summary>
        /// Ids 1 to 3 in list order, with every other text field set to "" so the list columns have
        /// values.
        /// </summary>
        private static Cars ThreeCars()
        {
            Cars cars = new Cars();
            foreach (var c in new[] { (1, "Avia", "1AB 0001"), (2, "Tatra", "1AB 0002"), (3, "Liaz", "1AB 0003") })
                cars.Add(new CarInfo { Id = c.Item1, Name = c.Item2, SPZ = c.Item3, Group = "G", Model = "", Phone = "", MUName = "", NameSettingsGroup = "", NameSettingsGroup2 = "" });
            return cars;
        }

        [Fact]
        public void ListWindowEditsFiltersAndRemovesThroughItsCallbacks()
        {
            // The callbacks store what the list hands them, so the test can check which item each
            // button acted on.
            object edited = null, removed = null;
            List<string> messages = new List<string>();
            // ParentFunctionInfo returns ButtonRemoveDisable for id 3 only, so Remove is off
            // exactly when Liaz is selected.
            RunForm(() => new FETList(L, ThreeCars(), true, 1, 0, null)
            {
                ParentFunctionEdit = o => { edited = o; return true; },
                ParentFunctionRemove = o => removed = o,
                ParentFunctionInfo = o => ((CarInfo)o).Id == 3 ? FETList.FLAG.ButtonRemoveDisable : FETList.FLAG.None,
            }, f =>
            {
                GridFilter lv = (GridFilter)Find(f, "LV");
                // The title shows shown/total rows; with no filter this is 3/3.
                Assert.EndsWith("(3/3)", f.Text);
                Assert.False(Find(f, "B_Add").Visible);
                // Row 1 is Tatra.
                Pick(lv, 1);
                ((Button)Find(f, "B_Edit")).PerformClick();
                Assert.Equal("Tatra", ((CarInfo)edited).Name);

                // Typing in the filter box narrows the grid at once: "Lia" leaves only Liaz.
                Find(f, "TB_name").Text = "Lia";
                Assert.Equal("Liaz", ((CarInfo)lv.Rows.Cast<DataGridViewRow>().Single().Tag).Name);
                Pick(lv, 0);
                Assert.False(Find(f, "B_Remove").Enabled);

                // "Avi" leaves only Avia, whose Remove stays enabled.
                Find(f, "TB_name").Text = "Avi";
                Pick(lv, 0);
                ((Button)Find(f, "B_Remove")).PerformClick();
                Assert.Equal("Avia", ((CarInfo)removed).Name);
                // The removed item is also dropped from the grid, so the filtered view is empty.
                Assert.Equal(0, lv.Rows.Count);
            }, messages, Yes);
            // Remove asks one confirmation, answered Yes by the handler, and no other message
            // appears.
            Assert.Equal(new[] { "opravdu smazat?" }, messages);
        }

        [Fact]
        public void SelectWindowStartsOnTheGivenRowAndConfirms()
        {
            // The 2 is a row index: it selects Liaz (id 3), not Tatra (id 2).
            RunForm(() => new FETSelect(L, ThreeCars(), 2, 0), f =>
            {
                FETSelect s = (FETSelect)f;
                Assert.Equal("Liaz", ((CarInfo)s.LV.SelectedRows[0].Tag).Name);
                ((Button)Find(f, "B_OK")).PerformClick();
                Assert.Equal(DialogResult.OK, f.DialogResult);
            });
        }

        [Fact]
        public void CalendarInputBoxAndPostponeQuestionAnswerTheirCaller()
        {
            // Starting values: the calendar should move picked three days on, and the input box
            // starts with text "ab".
            DateTime day = new DateTime(2021, 5, 20), picked = day;
            string text = "ab";
            DialogResult input = DialogResult.None, postpone = DialogResult.None;
            DateTime until = DateTime.MinValue;
            List<string> messages = new List<string>(), seen = new List<string>();
            // The handler answers whichever of the three dialogs is on top and closes any other
            // form.
            Action<Form> answer = top =>
            {
                if (top is FCalendar)
                {
                    MonthCalendar cal = (MonthCalendar)Find(top, "X_Calendar");
                    cal.SetDate(day.AddDays(3));
                    // SetDate alone raises DateChanged but not DateSelected, so the protected
                    // OnDateSelected is invoked through reflection to act like a click on a day.
                    typeof(MonthCalendar).GetMethod("OnDateSelected", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(cal, new object[] { new DateRangeEventArgs(day.AddDays(3), day.AddDays(3)) });
                }
                else if (top is InputBox)
                {
                    // OK is read first while the text is still "ab", two characters against a
                    // minimum of 3.
                    Button ok = (Button)Find(top, "B_OK");
                    seen.Add(ok.Enabled.ToString());
                    // The check throws for "bad", so OK shows the exception text and leaves the
                    // DialogResult None.
                    Find(top, "T_Text").Text = "bad";
                    ok.PerformClick();
                    seen.Add(top.DialogResult.ToString());
                    Find(top, "T_Text").Text = "good";
                    ok.PerformClick();
                }
                else if (top is frmPostponeSending)
                {
                    // Records the question text, then answers Yes.
                    seen.Add(Find(top, "lblText2").Text);
                    ((Button)Find(top, "btnYes")).PerformClick();
                }
                else
                    top.Close();
            };
            // A plain host form, so the static Run and Show helpers open their dialogs over it.
            RunForm(() => new Form(), f =>
            {
                Assert.True(FCalendar.Run(ref picked));
                // The last argument, 3, is the minimum length. The check either throws to refuse a
                // text or returns null to accept it.
                input = InputBox.Show(L, s => s == "bad" ? throw new ArgumentException("not this one") : (object)null, "label", "name", ref text, null, null, 3);
                CommonObjects.CarStatus cs = new CommonObjects.CarStatus(L) { Name = "Avia " };
                until = day;
                // until goes in as day and should come back as the order's PostponeSending, day +
                // 1.
                postpone = frmPostponeSending.Run(L, new SpedUtils.OrderInfo { CarIDET = -1, PostponeSending = day.AddDays(1) }, cs, ref until);
            }, messages, answer);
            Assert.Equal(day.AddDays(3), picked);
            Assert.Equal(DialogResult.OK, input);
            Assert.Equal("good", text);
            // The refused text's exception message is the one shown to the user.
            Assert.Contains("not this one", messages);
            // OK stays off below three characters, and a text the check refuses keeps the box open.
            Assert.Equal(new[] { "False", "None", "prejete si odlozit odeslani dohravky do jeho pripojeni?" }, seen);
            Assert.Equal(DialogResult.Yes, postpone);
            Assert.Equal(day.AddDays(1), until);
        }

        [Fact]
        public void DbSetTestsTheConnectionChecksTheRightAndSaves()
        {
            // A fresh user whose stored password is made with CommonMethods.unconvert, so DBSet
            // can sign in with "pw".
            string user = Unique("dbset");
            int idUser = Insert($"insert into etuser.users (cid, nazev, heslo) values ('{user}', 'DBSet', '{CommonMethods.unconvert("pw")}')");
            // The original APPFLAG value, written back in the finally block so other tests see the
            // table unchanged.
            string flag = new ETSQLClass().GetScalar(NewDb(), "select value_text from etuser.system where name = 'APPFLAG'").ToString();
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CommonJobsDBSet.xml");
            // Starting without the settings file means File.Exists shows only whether this test
            // saved.
            File.Delete(file);
            ETSettings settings = new ETSettings(true, "CommonJobsDBSet.xml") { DBCP = NewDb() };
            List<string> messages = new List<string>();
            // Each call opens DBSet, sets the server and the language radio button and clicks OK,
            // collecting any messages.
            Action<string, string> ok = (server, lang) => RunForm(() => new DBSet(settings.DBCP, null, settings, user, "pw"), f =>
            {
                Find(f, "cmbDBServer").Text = server;
                ((RadioButton)Find(f, lang)).Checked = true;
                ((Button)Find(f, "B_OK")).PerformClick();
            }, messages);

            // The entered server is tried first: an unreachable one is refused.
            ok("127.0.0.1,1", "RB_CZ");
            // The unreachable server gives exactly one message.
            Assert.Single(messages);
            Assert.False(File.Exists(file));
            // and the connection in use stays as it was
            Assert.Equal(Db.DB_Host, settings.DBCP.DB_Host);

            // With the company's "save DB on right" flag, a user without the AllowSetDb right may not save.
            Exec($"update etuser.system set value_text = '{ulong.Parse(flag) | 0x400}' where name = 'APPFLAG'");
            try
            {
                // With the flag bit set and no right, the connection test passes and the save is
                // refused with the second message.
                ok(Db.DB_Host, "RB_EN");
                Assert.Equal("User has no right to save database settings", messages[1]);
                Assert.False(File.Exists(file));

                // Granting AllowSetDb to the user lets the next OK save.
                Exec($"insert into etuser.sped_rights (id_user, id_right) values ({idUser}, {(int)SpedUtils.USER_RIGHT.AllowSetDb})");
                ok(Db.DB_Host, "RB_SK");
            }
            finally
            {
                Exec($"update etuser.system set value_text = '{flag}' where name = 'APPFLAG'");
            }
            // The successful save adds no message.
            Assert.Equal(2, messages.Count);
            // Reading the file back shows what was saved: the host, the language of the last radio
            // button and the stored password.
            ETSettings saved = new ETSettings(true, "CommonJobsDBSet.xml");
            Assert.Equal(Db.DB_Host, saved.DBCP.DB_Host);
            // RB_SK saves the language as "SKY".
            Assert.Equal("SKY", saved.DBCP.Lang);
            Assert.Equal("atr", saved.DBCP.DB_UserPassword);
        }

        // Hosts a pick list in a form as a program does: loads it with one item chosen beforehand, filters it
        // by the item's name and picks the one row left (a tick for every row in a multi-select list).
        private static void PickList(Control list, Action<Form> init, bool multi, string name, int id)
        {
            // The list fills the host form, so FindIn can reach its inner grid and buttons.
            RunForm(() => { Form f = new Form(); list.Dock = DockStyle.Fill; f.Controls.Add(list); return f; }, f =>
            {
                // init must run first: it loads the list with the preselected item.
                init(f);
                GridFilter lv = (GridFilter)FindIn(list, "LV_Info");
                // A multi-select list shows the tick column, and the preselected id is among the
                // ticked items.
                if (multi)
                    Assert.True(lv.Columns["select"].Visible && lv.SelectedItems.ContainsKey(id));
                else
                    Assert.Contains(lv.SelectedRows.Cast<DataGridViewRow>(), r => ((IId)r.Tag).GetId == id);
                // Unique names make the filter leave exactly one row.
                FindIn(list, "TB_name").Text = name;
                DataGridViewRow row = Assert.Single(lv.Rows.Cast<DataGridViewRow>());
                Assert.Equal(id, ((IId)row.Tag).GetId);
                if (multi)
                {
                    ((Button)FindIn(list, "B_Nothing")).PerformClick();
                    // B_Nothing clears every tick.
                    Assert.Empty(lv.SelectedItems);
                    ((Button)FindIn(list, "B_All")).PerformClick();
                    // B_All ticks only the filtered rows, so just the one id ends up selected.
                    Assert.Equal(new[] { id }, lv.SelectedItems.Keys);
                }
                else
                {
                    Pick(lv, 0);
                    Assert.Equal(id, ((IId)lv.SelectedRows[0].Tag).GetId);
                }
            });
        }

        [Fact]
        public void PickListsLoadFilterAndSelect()
        {
            DB_CP db = NewDb();
            // All the rows below share this name. Each list reads a different table, so the filter
            // still leaves one row in each.
            string name = Unique("Pick");
            int id = NewCar(name);
            // The car list runs before the second car exists. Otherwise, since "Lia" matched
            // "Liaz" above, filtering by name could also match name + "m".
            PickList(new UC_CarList(), f => ((UC_CarList)f.Controls[0]).Init(db, L, true, One(id), null, 0), true, name, id);
            // This car has a phone number and a name ending in "m", and the mobile list is
            // filtered by that name.
            id = NewCar(name + "m", "+420600100200");
            PickList(new UC_CarMobileList(), f => ((UC_CarMobileList)f.Controls[0]).Init(db, L, false, One(id), null, 0), false, name + "m", id);
            id = Insert($"insert into etuser.car_centre (name) values ('{name}')");
            PickList(new UC_CarCentreList(), f => ((UC_CarCentreList)f.Controls[0]).Init(db, L, true, One(id)), true, name, id);
            id = Insert($"insert into etuser.sped_customer (name) values ('{name}')");
            PickList(new UC_CustomerList(), f => ((UC_CustomerList)f.Controls[0]).Init(db, L, false, One(id)), false, name, id);
            id = Insert($"insert into etuser.driver (surname, firstname) values ('{name}', 'Jan')");
            PickList(new UC_DriverList(), f => ((UC_DriverList)f.Controls[0]).Init(db, L, false, One(id), null, 0), false, name, id);
            id = Insert($"insert into etuser.sped_order (name) values ('{name}')");
            PickList(new UC_OrderList(), f => ((UC_OrderList)f.Controls[0]).Init(db, L, null, One(id), false, f), false, name, id);
            id = Insert($"insert into etuser.trailer (nazev, spz) values ('{name}', 'N1')");
            PickList(new UC_TrailerList(), f => ((UC_TrailerList)f.Controls[0]).Init(db, L, true, One(id)), true, name, id);
            id = Insert($"insert into etuser.users (cid, nazev, heslo) values ('{name}', '{name}', '')");
            PickList(new UC_UserList(), f => ((UC_UserList)f.Controls[0]).Init(db, L, false, One(id), null), false, name, id);
        }

        // Opens a Select… dialog, picks the item in its list (single-select lists), confirms and reads it.
        private static void Dialog<T>(T dialog, string list, int id, Action<T> read) where T : Form
        {
            RunForm(() => dialog, f =>
            {
                // A null list skips picking, for dialogs whose selection comes from the
                // constructor or that have no list.
                if (list != null)
                    Choose((DataGridView)FindIn(Find(f, list), "LV_Info"), id);
                ((Button)(f.Controls.Find("B_OK", true).FirstOrDefault() ?? Find(f, "btnOk"))).PerformClick();
                Assert.Equal(DialogResult.OK, f.DialogResult);
                // The dialog is read only after OK has set its DialogResult.
                read((T)f);
            });
        }

        [Fact]
        public void PeriodDialogsReturnTheChosenItemsAndPeriod()
        {
            DB_CP db = NewDb();
            string name = Unique("Sel");
            int car = NewCar(name), driver = Insert($"insert into etuser.driver (surname) values ('{name}')");
            int trailer = Insert($"insert into etuser.trailer (nazev) values ('{name}')"), centre = Insert($"insert into etuser.car_centre (name) values ('{name}')");
            int user = Insert($"insert into etuser.users (cid, nazev, heslo) values ('{name}', '{name}', '')");
            // One month, ending at its last second, so From and To can be checked exactly as
            // passed.
            DateTime from = new DateTime(2021, 3, 1), to = new DateTime(2021, 3, 31, 23, 59, 59);

            // The picked car comes back together with the period given to the constructor.
            Dialog(new SelectCarsAndPeriod(db, L, null, false, from, to), "UC_CarList", car, d => Assert.Equal((car, from, to), (d.Car, d.From, d.To)));
            Dialog(new SelectCarsAndPeriodAndRadioButtons(db, L, null, false, from, to), "UC_CarList", car, d => Assert.Equal((car, "0"), (d.Car, d.SelectedRadioButton)));
            // The cars and users are preselected with One, so no list is clicked.
            Dialog(new SelectCarsAndPeriodAndUsers(db, L, One(car), One(user), from, to), null, 0, d =>
            {
                Assert.Equal(new[] { car }, d.SelectedCars.Keys);
                Assert.Equal(new[] { user }, d.SelectedUsers.Keys);
                Assert.Equal(to, d.To);
            });
            Dialog(new SelectCarCentresAndPeriod(db, L, null, false, from, to), "UC_CentreList", centre, d => Assert.Equal((centre, from), (d.Centre, d.From)));
            // The number text "12" is passed in and returned unchanged in Data.
            Dialog(new SelectDriversAndPeriodAndNumber(db, L, null, false, "12", 0, from, to, (s, p) => int.Parse(s), null), "UC_DriverList", driver,
                d => Assert.Equal((driver, "12", to), (d.Driver, d.Data, d.To)));
            Dialog(new SelectDriversAndPeriodAndRadioButtons(db, L, null, false), "UC_DriverList", driver, d => Assert.Equal((driver, "0"), (d.Driver, d.SelectedRadioButton)));
            Dialog(new SelectTrailersAndPeriod(db, L, null, false, from, to), "UC_TrailerList", trailer, d => Assert.Equal((trailer, to), (d.Trailer, d.To)));
            // With nothing changed, the period comes back as passed and the type as 0.
            Dialog(new SelectZpvndPeriod(db, L, from, to), null, 0, d => Assert.Equal((from, to, 0), (d.DateBegin, d.DateEnd, d.Type)));
        }

        [Fact]
        public void CarStatusShowsTheCurrentOrAHistoricalSampleAndTwoSamplesCompare()
        {
            DB_CP db = NewDb();
            string name = Unique("Status");
            int car = NewCar(name);
            // The first sample: T0, 50 km/h, distance 100000, in Praha, consumption 10.
            int first = Sample(car, 0, 50, 0, 100000, "Praha", 10);
            // The last sample, two hours later: 72 km/h, bin_in 1, distance 300000, in Brno,
            // consumption 26.
            int last = Sample(car, 2, 72, 1, 300000, "Brno", 26);
            // Names input BI_01 "Zapalovani", so the inputs tab shows a checkbox with that text.
            Exec($"insert into etuser.car_signal values ({car}, 'BI_01', 'IGNITION', 'Zapalovani')");
            // Sets bin_out to 2 on the last sample only.
            Exec($"update etuser.car_data set bin_out = 2 where id = {last}");
            List<string> messages = new List<string>();
            // "True" or "False" for the ignition box, then a 0 or 1 for each output box in order.
            Func<Form, string> binary = f => f.Controls.Find("TP_BinIn", true)[0].Controls.OfType<CheckBox>().Single(c => c.Text == "Zapalovani").Checked.ToString()
                + string.Concat(f.Controls.Find("TP_BinOut", true)[0].Controls.OfType<CheckBox>().Select(c => c.Checked ? 1 : 0));

            // Passing -1 shows the current state, which is the latest sample.
            RunForm(() => new Common.Forms.CarStatus(db, L, car, -1), f =>
            {
                // bin_in 1 ticks the ignition box. bin_out 2 ticks the second of eight output
                // boxes, giving "01000000".
                Assert.Equal(new[] { name, "72.00", "Brno", "True01000000" }, new[] { Find(f, "T_Name").Text, Find(f, "T_OSpeed").Text, Find(f, "T_OPlace").Text.Trim(), binary(f) });
                Assert.Equal(T0.AddHours(2).ToLocalTime().ToString("dd.MM.yyyy HH:mm:ss"), Find(f, "T_LastSample").Text);
                Assert.Equal("OK", Find(f, "T_Status").Text);
            }, messages);
            // Passing a sample id shows that historical sample instead.
            RunForm(() => new Common.Forms.CarStatus(db, L, car, first), f =>
            {
                Assert.Equal(new[] { name, "50.00", "Praha", "False00000000" }, new[] { Find(f, "T_Name").Text, Find(f, "T_OSpeed").Text, Find(f, "T_OPlace").Text.Trim(), binary(f) });
                // The historical view has no TP_Memory tab and hides the status field.
                Assert.Empty(f.Controls.Find("TP_Memory", true));
                Assert.False(Find(f, "T_Status").Visible);
            }, messages);
            Assert.Empty(messages);

            // 16 l over 200 km between the samples, whichever order they are given in.
            RunForm(() => new FCompareSelected(db, L, new CommonObjects.CarStatus(db, car), last, first), f =>
                Assert.Equal(new[] { "200", "8", CommonMethods.TimeSpanToString(TimeSpan.FromHours(2)) },
                    new[] { Find(f, "T_Distance").Text, Find(f, "T_Consumption").Text, Find(f, "T_Duration").Text }));
        }

        private static string[] Items(ListView lv)
        {
            // One string per row made of the sub-item texts after the first column, so each
            // correction compares as a single string.
            return lv.Items.Cast<ListViewItem>().Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(1).Select(s => s.Text))).ToArray();
        }

        [Fact]
        public void DistanceCorrectionsAreListedAddedAndEdited()
        {
            DB_CP db = NewDb();
            int car = NewCar(Unique("Corr"));
            // Distance 100000 at T0 is the sample the new correction will attach to.
            int first = Sample(car, 0, 0, 0, 100000);
            // A second sample two hours later, so the time chosen in between falls after the first
            // one.
            Sample(car, 2, 0, 0, 130000);
            List<string> seen = new List<string>();
            Action<Form> answer = top =>
            {
                if (top is FDistanceCorrection)
                {
                    ListView lv = (ListView)Find(top, "LV_Corrections");
                    // No corrections exist yet, so this adds nothing.
                    seen.AddRange(Items(lv));
                    ((Button)Find(top, "B_Add")).PerformClick();
                    seen.AddRange(Items(lv));
                    // Editing needs a selected row, here the only one.
                    lv.Items[0].Selected = true;
                    ((Button)Find(top, "B_Edit")).PerformClick();
                    seen.AddRange(Items(lv));
                    top.Close();
                }
                else if (top is FDistanceCorrectionItem)
                {
                    DateTimePicker date = (DateTimePicker)Find(top, "DTP_Date");
                    // The date can be set only when adding. An edit keeps its date, so the handler
                    // tells the two cases apart by Enabled.
                    if (date.Enabled)
                        date.Value = T0.AddHours(1).ToLocalTime();
                    // Records the distance the dialog shows for the sample before the chosen time.
                    seen.Add(Find(top, "T_Distance").Text);
                    // 150 when adding and 160 when editing, giving a difference of 50 and then 60.
                    Find(top, "T_NewDistance").Text = date.Enabled ? "150" : "160";
                    ((Button)Find(top, "B_OK")).PerformClick();
                }
                else
                    top.Close();
            };
            string result = "";
            // The correction window is opened through its static Correction call. It returns null
            // when nothing went wrong.
            RunForm(() => new Form(), f => result = FDistanceCorrection.Correction(db, car, L), null, answer);

            // The new correction sits on the sample before the chosen time: its distance 100 km becomes 150 km, then 160 km.
            Assert.Null(result);
            Assert.Equal(new[] { "100.00", "150.00 50.00 standardni", "100.00", "160.00 60.00 standardni" }, seen);
            // The stored correction uses the same units as distance: 160.00 − 100.00 = 60.00
            // shown, which is 60000 in the row.
            Assert.Equal(60000, new ETSQLClass().GetScalar(db, $"select distance_corr::int from etuser.car_data where id = {first}").ToInt32());
        }

        [Fact]
        public void PrivateDriveBitIsRewrittenOverASpan()
        {
            DB_CP db = NewDb();
            int car = NewCar(Unique("Private"));
            // Hourly samples. The bin value 4 marks samples 2 and 3.
            int[] bins = { 0, 0, 4, 4, 0 };
            // Distances in km, written in units of 1000.
            long[] km = { 0, 10, 20, 35, 40 };
            for (int i = 0; i < 5; i++)
                Sample(car, i, 50, bins[i], km[i] * 1000);
            // Ties input BI_03 to private drives, which Repare needs; the next test runs without
            // it.
            Exec($"insert into etuser.car_signal values ({car}, 'BI_03', 'PRIVATE DRIVE', 'Soukroma jizda')");
            List<string> seen = new List<string>();
            Action<Form> answer = top =>
            {
                if (top is ReparePrivateDrive)
                {
                    DataGridView lv = (DataGridView)Find(top, "LV_Data");
                    // Each grid row is a run of samples with the same bit, and the DISTANCE column
                    // of each run is collected.
                    Action segments = () => seen.Add(string.Join(" ", lv.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["DISTANCE"].Value)));
                    // Runs are [0,1], [2,3] and [4]: 0→20 = 20, 20→40 = 20 and 0 for the last one.
                    segments();
                    ((DateTimePicker)Find(top, "DT_From")).Value = T0.AddHours(0.5).ToLocalTime();
                    ((DateTimePicker)Find(top, "DT_To")).Value = T0.AddHours(1.5).ToLocalTime();
                    ((Button)Find(top, "B_PrivateDrive")).PerformClick();
                    // Marking 00:30–01:30 as private sets sample 1, giving runs [0], [1..3] and
                    // [4]: 10, 10→40 = 30, and 0.
                    segments();
                    ((DateTimePicker)Find(top, "DT_From")).Value = T0.AddHours(2.5).ToLocalTime();
                    ((DateTimePicker)Find(top, "DT_To")).Value = T0.AddHours(3.5).ToLocalTime();
                    ((Button)Find(top, "B_OfficialDrive")).PerformClick();
                    // Marking 02:30–03:30 as official clears sample 3, giving runs [0], [1,2] and
                    // [3,4]: 10, 10→35 = 25, and 35→40 = 5.
                    segments();
                    top.Close();
                }
                else
                    Yes(top);
            };
            string result = "";
            // The span from an hour before the first sample to after the last covers all five
            // samples. Any confirmation is answered Yes.
            RunForm(() => new Form(), f => result = ReparePrivateDrive.Repare(db, car, T0.AddHours(-1).ToLocalTime(), T0.AddHours(5).ToLocalTime(), L), null, answer);

            // null means Repare reported no error.
            Assert.Null(result);
            Assert.Equal(new[] { "20 20 0", "10 30 0", "10 25 5" }, seen);
        }

        [Fact]
        public void PrivateDriveRepairNeedsTheCarsPrivateDriveInput()
        {
            string result = "";
            // The car has no input tied to private drives, so Repare returns a message instead of
            // opening the window.
            RunForm(() => new Form(), f => result = ReparePrivateDrive.Repare(NewDb(), NewCar(Unique("NoInput")), T0, T0.AddHours(1), L));
            // That message text is the result, so the caller can show it.
            Assert.Equal("vozidlo nema nastaven vstup soukroma jizda", result);
        }

        [Fact]
        public void FilterGroupsAreCreatedEditedAndDeleted()
        {
            DB_CP db = NewDb();
            string group = Unique("Filter"), a = Unique("A"), b = Unique("B");
            int idA = Insert($"insert into etuser.country (cid, name) values ('{a}', 'Alfa')");
            int idB = Insert($"insert into etuser.country (cid, name) values ('{b}', 'Beta')");
            // The ids saved in the named group as a comma list, or "-" when the group has no items
            // or no longer exists.
            Func<string> stored = () => new ETSQLClass().GetScalar(db, "select coalesce((select string_agg(i.id_item::text, ',') from etuser.sped_filter_group g " +
                $"join etuser.sped_filter_item i on i.id_group = g.id where g.name = '{group}'), '-')").ToString();
            List<string> seen = new List<string>();
            Action<Form> answer = top =>
            {
                if (top is SpedFilter)
                {
                    ListBox groups = (ListBox)Find(top, "LB_Group");
                    CheckedListBox items = (CheckedListBox)Find(top, "LB_Item");
                    // Finds an item's position by its id. A missing id gives −1, and
                    // SetItemChecked then throws.
                    Func<int, int> at = idc => items.Items.Cast<Simple>().ToList().FindIndex(x => x.Id == idc);
                    Action<string> click = n => ((Button)Find(top, n)).PerformClick();
                    // Adding asks for the group name through an InputBox, answered below.
                    click("B_GroupAdd");
                    items.SetItemChecked(at(idA), true);
                    click("B_GroupSave");
                    // Saving stores just the ticked items, here A.
                    seen.Add(stored());
                    items.SetItemChecked(at(idA), false);
                    items.SetItemChecked(at(idB), true);
                    click("B_GroupSave");
                    // Saving again replaces the items instead of adding to them: only B is stored.
                    seen.Add(stored());
                    int mine = groups.SelectedIndex;
                    groups.SelectedIndex = 0;
                    // Moving the selection away and back makes the list show the group's checks
                    // again, as loaded for that group.
                    groups.SelectedIndex = mine;
                    seen.Add(items.GetItemChecked(at(idA)) + " " + items.GetItemChecked(at(idB)));
                    click("B_GroupDelete");
                    // Deleting removes the group and its items, which leaves "-".
                    seen.Add(stored());
                    top.Close();
                }
                else if (top is InputBox)
                {
                    Find(top, "T_Text").Text = group;
                    ((Button)Find(top, "B_OK")).PerformClick();
                }
                else
                    Yes(top);
            };
            int result = 0;
            RunForm(() => new Form(), f => result = SpedFilter.Show(db, L, 21, -1, new SpedUtils.UserRights(db, L, 0, -1), new Countries(db), null), null, answer);

            // The dialog was closed rather than confirmed, and Show returns −2.
            Assert.Equal(-2, result);
            Assert.Equal(new[] { idA.ToString(), idB.ToString(), "False True", "-" }, seen);
        }
    }
}
