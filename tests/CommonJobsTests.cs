using System;
using System.Collections.Generic;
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
        private static readonly DateTime Day = new DateTime(2021, 1, 11, 0, 0, 0, DateTimeKind.Utc);

        private class Bytes : List<byte>
        {
            public Bytes N(long v, int len) { for (int i = len - 1; i >= 0; i--) Add((byte)(v >> (8 * i))); return this; }
            public Bytes S(string s, int len) { AddRange(Encoding.ASCII.GetBytes(s.PadRight(len))); return this; }
            public Bytes D(DateTime t) { return N((long)(t - new DateTime(1970, 1, 1)).TotalSeconds, 4); }
            public Bytes Z(int len) { AddRange(new byte[len]); return this; }
            public Bytes Name(string s) { return N(1, 1).S(s, 35); }
            public Bytes Spz(string s) { return N(12, 1).N(1, 1).S(s, 13); }
            public Bytes Card(string no) { return N(1, 1).N(12, 1).S(no, 14).S("01", 2); }
            public Bytes Serial(uint sn) { return N(sn, 4).N(0x0321, 2).N(1, 1).N(7, 1); }
            public Bytes Block(int fid, Bytes data) { N(fid, 2).N(0, 1).N(data.Count, 2); AddRange(data); return this; }
            // An activity change: slot, crew, card and code in the top bits, minutes of the day below.
            public Bytes Change(int code, int minutes, int card = 0) { return N((card << 13) | (code << 11) | minutes, 2); }
        }

        private static byte[] VehicleUnit()
        {
            Bytes b = new Bytes();
            b.N(0x7601, 2).Z(388).S("TMBJJ7NE8J0123456", 17).Spz("1AB 2345").D(Day.AddDays(2)).D(Day.AddDays(-30)).D(Day.AddDays(2)).N(3, 1)
                .D(Day.AddDays(-7)).Card("C000000123").Name("Spedice s.r.o.").N(1, 1)
                .D(Day.AddDays(-100)).D(Day.AddDays(1)).Name("Spedice s.r.o.").Name("Brno").Card("C000000123").N(0, 1).Z(128);
            b.N(0x7602, 2).D(Day).N(123456, 3).N(1, 2)
                .Name("Novak").Name("Jan").Card("D000000042").D(Day.AddYears(3)).D(Day.AddHours(7)).N(123456, 3).N(0, 1)
                .D(Day.AddHours(17)).N(123789, 3).Spz("1AB 2345").D(Day.AddHours(-10)).N(0, 1)
                .N(3, 2).Change(2, 0).Change(3, 7 * 60).Change(0, 17 * 60)
                .N(1, 1).Card("D000000042").D(Day.AddHours(7)).N(0, 1).N(12, 1).N(0, 1).N(123456, 3)
                .N(1, 2).D(Day.AddHours(12)).N(3, 1).Z(128);
            b.N(0x7603, 2).N(1, 1).N(0x35, 1).N(0, 1).D(Day.AddHours(8)).D(Day.AddHours(9)).Card("D000000042").Z(54)
                .N(1, 1).N(0x07, 1).N(4, 1).D(Day.AddHours(10)).D(Day.AddHours(10.1)).Card("D000000042").Z(54).N(2, 1)
                .D(Day).D(Day.AddHours(10)).N(1, 1)
                .N(1, 1).N(0x07, 1).N(0, 1).D(Day.AddHours(10)).D(Day.AddHours(10.1)).N(98, 1).N(91, 1).Card("D000000042").N(1, 1)
                .N(0, 1).Z(128);
            b.N(0x7604, 2).N(1, 2).D(Day.AddHours(9)).N(80, 1).N(0xff, 1).Z(58).Z(128);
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
            Bytes day1 = new Bytes();
            day1.N(0, 2).N(22, 2).D(Day).N(0x0001, 2).N(250, 2).Change(2, 0).Change(3, 8 * 60).Change(0, 9 * 60).Change(3, 9 * 60 + 30).Change(0, 12 * 60);
            Bytes day2 = new Bytes();
            day2.N(22, 2).N(16, 2).D(Day.AddDays(1)).N(0x0002, 2).N(0, 2).Change(0, 0).Change(1, 6 * 60);
            Bytes ring = new Bytes();
            ring.N(oldest, 2).N(newest, 2).AddRange(day1.Concat(day2));
            Bytes events = new Bytes();
            events.N(0x04, 1).D(Day.AddHours(5)).D(Day.AddHours(6)).Spz("1AB 2345").Z(24 * 5);
            Bytes vehicles = new Bytes();
            vehicles.N(0, 2).N(1000, 3).N(1250, 3).D(Day).D(Day.AddHours(12)).N(12, 1).S("1AB 2345", 14).N(0x0001, 2).Z(31);
            Bytes b = new Bytes();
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
            CDtFile f = new CDtFile(VehicleUnit());

            Assert.Equal("TMBJJ7NE8J0123456", f.Overview.VehicleIdentificationNumber);
            Assert.Equal("1AB 2345", f.Overview.VehicleRegistrationNumber.Spz);
            Assert.Equal("Czech Republic", f.Overview.VehicleRegistrationNumber.NationName);
            Assert.Equal("Spedice s.r.o.", f.Overview.Locks.Single().CompanyName.Name);
            Assert.Equal("C00000012301", f.Overview.Locks[0].CompanyCardNumber.CardNo);

            CDtActivities a = f.Activities.Single();
            Assert.Equal(123456, a.OdometerValueMidnight);
            Assert.Equal("Novak", a.IwRecords.Single().HolderSurname.Name);
            Assert.Equal(123789, a.IwRecords[0].VehicleOdometerValueAtWithdrawal);
            Assert.Equal(new[] { CDtActivities.CDtActivitiesChange.CODE.Work, CDtActivities.CDtActivitiesChange.CODE.Driving, CDtActivities.CDtActivitiesChange.CODE.BreakRest },
                a.Changes.Select(c => c.Code).ToArray());
            Assert.Equal(TimeSpan.FromHours(7), a.Changes[1].Time);
            Assert.Equal("Begin", a.DailyWorks.Single().EntryTypeDailyWorkPeriodName);
            Assert.Equal("Ferry/Train crossing", a.Conditions.Single().SpecificConditionTypeName);

            Assert.Equal("Sensor fault", f.EventsFaults.VuFaults.Single().TypeName);
            Assert.Equal("Over speeding", f.EventsFaults.VuEvents.Single().TypeName);
            Assert.Equal("the most serious event for one of the last 10 days of occurrence", f.EventsFaults.VuEvents[0].RecordPurposeName);
            Assert.Equal(98, f.EventsFaults.VuOverspeedData.Single().MaxSpeed);

            Assert.Equal(new byte[] { 80, 0, 0 }, f.DetailedSpeed.Speeds.Single().Data.Take(3));

            Assert.Equal(987654u, f.TechnicalData.Identification.SerialNumber.SN);
            Assert.Equal("0321", f.TechnicalData.Identification.SerialNumber.MonthYear);
            Assert.Equal("315/70 R22.5", f.TechnicalData.Calibrations.Single().TyreSize);
            Assert.Equal(120010u, f.TechnicalData.Calibrations[0].NewOdometer);
        }

        [Fact]
        public void DriverCardFileGivesIdentityActivitiesAndWorks()
        {
            CDtFileDriverCard c = new CDtFile(DriverCard()).DriverCard;

            Assert.Equal("D000000042", c.Identification.ci.Number.CardNo1);
            Assert.Equal("Novak", c.Identification.di.Surname.Name);
            Assert.Equal(new DateTime(1980, 3, 14), c.Identification.di.BirthDate);
            Assert.Equal("Driving without an appropriate card", c.EventsData.Single().EventTypeName);
            Assert.Equal("1AB 2345", c.CardVehiclesUsed.CardVehicleRecords[1].VehicleRegistrationNumber);
            Assert.Equal(new[] { Day, Day.AddDays(1) }, c.CardDriverActivity.ActivityDailyRecord.Select(r => r.ActivityRecordDate));

            // Day 1 work, drive, a short break, drive, then rest over midnight to 06:00 of day 2: the
            // rest is merged and, being over 3 hours, becomes a daily rest; the open last entry goes.
            DtWorks w = c.ToWorks();
            Assert.Equal(new[] { DtWork.Types.Otac, DtWork.Types.Go, DtWork.Types.Sabr, DtWork.Types.Go, DtWork.Types.Dare }, w.Select(x => x.Type).ToArray());
            Assert.Equal(TimeSpan.FromHours(18), w[4].Duration);
            Assert.Equal(Day.AddHours(8).ToLocalTime(), w[1].From);
        }

        [Fact]
        public void ActivityRingIsReadFromTheOldestDayAcrossItsEnd()
        {
            CDtFileDriverCard c = new CDtFile(DriverCard(22, 0)).DriverCard;
            Assert.Equal(new[] { Day.AddDays(1), Day }, c.CardDriverActivity.ActivityDailyRecord.Select(r => r.ActivityRecordDate));
        }

        [Fact]
        public void CutOrUnknownDataIsRefused()
        {
            byte[] vu = VehicleUnit();
            Assert.ThrowsAny<Exception>(() => new CDtFile(vu.Take(vu.Length - 200).ToArray()));
            Exception e = Assert.Throws<Exception>(() => new CDtFile(vu.Concat(new byte[] { 0x76, 0x09 }).ToArray()));
            Assert.Equal("Error after reading TECHNICAL_DATA", e.Message);

            byte[] card = DriverCard();
            Assert.ThrowsAny<Exception>(() => new CDtFile(card.Take(card.Length - 40).ToArray()));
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
        private static readonly Localizer L = new Localizer();

        private static void Yes(Form f) { f.DialogResult = DialogResult.Yes; }

        // A click on a row of a single-select grid.
        private static void Pick(DataGridView g, int row)
        {
            g.ClearSelection();
            g.Rows[row].Selected = true;
        }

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
            object edited = null, removed = null;
            List<string> messages = new List<string>();
            RunForm(() => new FETList(L, ThreeCars(), true, 1, 0, null)
            {
                ParentFunctionEdit = o => { edited = o; return true; },
                ParentFunctionRemove = o => removed = o,
                ParentFunctionInfo = o => ((CarInfo)o).Id == 3 ? FETList.FLAG.ButtonRemoveDisable : FETList.FLAG.None,
            }, f =>
            {
                GridFilter lv = (GridFilter)Find(f, "LV");
                Assert.EndsWith("(3/3)", f.Text);
                Assert.False(Find(f, "B_Add").Visible);
                Pick(lv, 1);
                ((Button)Find(f, "B_Edit")).PerformClick();
                Assert.Equal("Tatra", ((CarInfo)edited).Name);

                Find(f, "TB_name").Text = "Lia";
                Assert.Equal("Liaz", ((CarInfo)lv.Rows.Cast<DataGridViewRow>().Single().Tag).Name);
                Pick(lv, 0);
                Assert.False(Find(f, "B_Remove").Enabled);

                Find(f, "TB_name").Text = "Avi";
                Pick(lv, 0);
                ((Button)Find(f, "B_Remove")).PerformClick();
                Assert.Equal("Avia", ((CarInfo)removed).Name);
                Assert.Equal(0, lv.Rows.Count);
            }, messages, Yes);
            Assert.Equal(new[] { "opravdu smazat?" }, messages);
        }

        [Fact]
        public void SelectWindowStartsOnTheGivenRowAndConfirms()
        {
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
            DateTime day = new DateTime(2021, 5, 20), picked = day;
            string text = "ab";
            DialogResult input = DialogResult.None, postpone = DialogResult.None;
            DateTime until = DateTime.MinValue;
            List<string> messages = new List<string>(), seen = new List<string>();
            Action<Form> answer = top =>
            {
                if (top is FCalendar)
                {
                    MonthCalendar cal = (MonthCalendar)Find(top, "X_Calendar");
                    cal.SetDate(day.AddDays(3));
                    typeof(MonthCalendar).GetMethod("OnDateSelected", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(cal, new object[] { new DateRangeEventArgs(day.AddDays(3), day.AddDays(3)) });
                }
                else if (top is InputBox)
                {
                    Button ok = (Button)Find(top, "B_OK");
                    seen.Add(ok.Enabled.ToString());
                    Find(top, "T_Text").Text = "bad";
                    ok.PerformClick();
                    seen.Add(top.DialogResult.ToString());
                    Find(top, "T_Text").Text = "good";
                    ok.PerformClick();
                }
                else if (top is frmPostponeSending)
                {
                    seen.Add(Find(top, "lblText2").Text);
                    ((Button)Find(top, "btnYes")).PerformClick();
                }
                else
                    top.Close();
            };
            RunForm(() => new Form(), f =>
            {
                Assert.True(FCalendar.Run(ref picked));
                input = InputBox.Show(L, s => s == "bad" ? throw new ArgumentException("not this one") : (object)null, "label", "name", ref text, null, null, 3);
                CommonObjects.CarStatus cs = new CommonObjects.CarStatus(L) { Name = "Avia " };
                until = day;
                postpone = frmPostponeSending.Run(L, new SpedUtils.OrderInfo { CarIDET = -1, PostponeSending = day.AddDays(1) }, cs, ref until);
            }, messages, answer);
            Assert.Equal(day.AddDays(3), picked);
            Assert.Equal(DialogResult.OK, input);
            Assert.Equal("good", text);
            Assert.Contains("not this one", messages);
            // OK stays off below three characters, and a text the check refuses keeps the box open.
            Assert.Equal(new[] { "False", "None", "prejete si odlozit odeslani dohravky do jeho pripojeni?" }, seen);
            Assert.Equal(DialogResult.Yes, postpone);
            Assert.Equal(day.AddDays(1), until);
        }
    }
}
