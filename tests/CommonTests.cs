/*
 * Unit tests for the shared library. They cover how WorksRepair cleans up a list of work entries,
 * how ByteArr reads and writes integers, hex text and SMS timestamps in either byte order, and two
 * checksums. They also cover conversion between WGS84 and the JTSK grid with distance and degree
 * formatting, the language and input helpers, and the loading and saving of settings and
 * connections and the writing of log entries. Each test builds its own input. The settings tests
 * run in the "WinForms" collection, and the migration test writes files beside the test assembly
 * and deletes them afterwards.
 */
using System;
using System.Text;
using Common;
using Xunit;
using static Common.CommonObjects;

namespace Tests
{
    public class WorksRepairTests
    {
        /// <summary>
        /// Every test time is an hour offset from this midnight, so 9.5 means half past nine on
        /// this day.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2021, 3, 15);

        /// <summary>
        /// Entries are added in the order given, so a test controls exactly what sequence
        /// WorksRepair sees; (Go, 8, 9) becomes a drive from 08:00 to 09:00.
        /// </summary>
        private static Works Of(params (WorkBasic.Types type, double from, double to)[] items)
        {
            Works works = new Works();
            foreach (var i in items)
                works.Add(new WorkEntry(i.type, Day.AddHours(i.from), Day.AddHours(i.to), 1, -1));
            return works;
        }

        /// <summary>
        /// Takes hour offsets rather than DateTimes and converts them through Day, so the expected
        /// spans can be written the same way as in Of.
        /// </summary>
        private static void AssertWork(WorkBasic w, WorkBasic.Types type, double from, double to)
        {
            Assert.Equal(type, w.Type);
            Assert.Equal(Day.AddHours(from), w.From);
            Assert.Equal(Day.AddHours(to), w.To);
        }

        [Fact]
        public void GapBetweenDrivesIsFilledWithStand()
        {
            // The half-hour hole between 09:00 and 09:30 is what the repair must fill.
            Works works = Of((WorkBasic.Types.Go, 8, 9), (WorkBasic.Types.Go, 9.5, 10));
            WorksRepair(works, false);

            // Two drives plus one new entry: the gap is filled, not absorbed into either drive.
            Assert.Equal(3, works.Count);
            AssertWork(works[1], WorkBasic.Types.Stand, 9, 9.5);
            // The test expects the filled gap to carry Id -1.
            Assert.Equal(-1, works[1].Id);
        }

        [Fact]
        public void RunOfDrivesCollapsesIntoOne()
        {
            // The three drives touch end to start, so no gap is left between them.
            Works works = Of((WorkBasic.Types.Go, 8, 9), (WorkBasic.Types.Go, 9, 10), (WorkBasic.Types.Go, 10, 11));
            WorksRepair(works, false);

            // Assert.Single both checks that exactly one entry is left and returns it, here
            // spanning 08:00 to 11:00.
            AssertWork(Assert.Single(works), WorkBasic.Types.Go, 8, 11);
        }

        [Fact]
        public void NonDriveEntriesMergeAndTakeTheLaterType()
        {
            // Unlike drives, these two non-drive entries are joined across their half-hour gap,
            // and the merged entry keeps Unload, the type of the later one.
            Works works = Of((WorkBasic.Types.Load, 8, 9), (WorkBasic.Types.Unload, 9.5, 10));
            WorksRepair(works, false);

            AssertWork(Assert.Single(works), WorkBasic.Types.Unload, 8, 10);
        }

        [Fact]
        public void AetrTurnsLaterNonDriveEntriesIntoStand()
        {
            Works works = Of((WorkBasic.Types.Go, 8, 9), (WorkBasic.Types.Load, 9, 10));
            // The second argument is the only difference from the non-AETR case; with it set, the
            // Load after a drive is retyped rather than merged.
            WorksRepair(works, true);

            Assert.Equal(2, works.Count);
            // The span 09:00 to 10:00 is kept unchanged; only the type becomes Stand.
            AssertWork(works[1], WorkBasic.Types.Stand, 9, 10);
        }
    }

    public class ByteArrTests
    {
        [Fact]
        public void BigEndianPutsMostSignificantByteFirst()
        {
            // Bytes 1, 2 in big-endian order give 1 * 256 + 2 = 258 = 0x0102.
            Assert.Equal(0x0102, new ByteArr(new byte[] { 1, 2 }).Value16);
            // An array of length 4 holds the whole 32-bit value, so all four bytes are written.
            ByteArr ba = new ByteArr(4) { Value32 = 0x01020304 };
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, ba.Bytes);
        }

        [Fact]
        public void LittleEndianPutsLeastSignificantByteFirst()
        {
            // The extra true switches the order, so the same bytes give 2 * 256 + 1 = 0x0201.
            Assert.Equal(0x0201, new ByteArr(new byte[] { 1, 2 }, true).Value16);
            ByteArr ba = new ByteArr(4, true) { Value32 = 0x01020304 };
            Assert.Equal(new byte[] { 4, 3, 2, 1 }, ba.Bytes);
        }

        [Fact]
        public void HexRoundTrips()
        {
            // The setter accepts the 0x prefix, and the getter writes it back with upper-case
            // digits.
            ByteArr ba = new ByteArr { Hex = "0x0AFF" };
            Assert.Equal(new byte[] { 0x0A, 0xFF }, ba.Bytes);
            Assert.Equal("0x0AFF", ba.Hex);
        }

        [Fact]
        public void HexWithOddDigitCountIsRejected()
        {
            // Three hex digits cannot be split into whole bytes.
            Assert.Throws<ArgumentException>(() => new ByteArr { Hex = "0xABC" });
        }

        [Fact]
        public void SmsDateTimeReadsYearFrom2000()
        {
            // The first six bytes are year after 2000, month, day, hour, minute and second; the
            // year byte 21 becomes 2000 + 21.
            Assert.Equal(new DateTime(2021, 3, 15, 10, 30, 45), new ByteArr(new byte[] { 21, 3, 15, 10, 30, 45, 0 }).ValueSMSDateTime);
        }

        [Fact]
        public void ImpossibleSmsDateTimeGivesZeroDate()
        {
            // Month 0 cannot form a date, and the getter returns the zero DateTime instead of
            // throwing.
            Assert.Equal(new DateTime(0), new ByteArr(new byte[] { 21, 0, 15, 10, 30, 45, 0 }).ValueSMSDateTime);
        }
    }

    public class ChecksumTests
    {
        /// <summary>
        /// These nine letters are used by both Adler tests, which expect the same four bytes from
        /// them.
        /// </summary>
        private static readonly byte[] Wikipedia = Encoding.ASCII.GetBytes("Wikipedia");

        [Fact]
        public void Crc16ShiftsBitsInLsbFirstAndReducesBy0x1083()
        {
            // 0x8000 + one zero byte: 0x1083 after the first bit, then 7 shifts with one more reduction.
            Assert.Equal(0xC598u, CRC16.TLBlockCRC(new byte[] { 0 }, 1, 0x8000));
            // "123456789" as an LSB-first bit string mod x^16+x^12+x^7+x+1 (reference: GF(2) long division); '!' lies past Count.
            Assert.Equal(0x68C0u, CRC16.TLBlockCRC(Encoding.ASCII.GetBytes("123456789!"), 9, 0));
        }

        [Fact]
        public void Adler51IsBigEndianAdler32()
        {
            // GetBytes51 returns the checksum with its most significant byte first.
            Assert.Equal(new byte[] { 0x11, 0xE6, 0x03, 0x98 }, new MyAdler32().GetBytes51(Wikipedia));
        }

        [Fact]
        public void HandWrittenAdlerCoversOnlyTheGivenRange()
        {
            // Offset 2 and count 9 pick the same nine letters out of the padded buffer, so the
            // padding must not change the result.
            Assert.Equal(new byte[] { 0x11, 0xE6, 0x03, 0x98 }, new MyAdler32().Radim(Encoding.ASCII.GetBytes("xxWikipediayy"), 2, 9));
        }

        [Fact]
        public void HandWrittenAdlerMatchesLibraryPastTheReductionBlock()
        {
            // 20000 bytes of 0xFF make the running sums grow as fast as possible and run past the
            // block after which they must be reduced, so this compares the hand-written reduction
            // with the library's.
            byte[] buf = new byte[20000];
            for (int i = 0; i < buf.Length; i++) buf[i] = 0xFF;
            Assert.Equal(new MyAdler32().GetBytes51(buf), new MyAdler32().Radim(buf));
        }
    }

    public class SouradniceTests
    {
        [Fact]
        public void WgsToJtskMatchesEpsg5514()
        {
            // Prague 14.42E 50.08N; EPSG:4326 -> EPSG:5514 (PROJ 9, EPSG 1 m Helmert) gives -743011.7, -1043823.2.
            Souradnice.udtPoint jtsk = Souradnice.Wgs2Jtsk(14.42, 50.08);
            // A tolerance of 15 m in each axis.
            Assert.InRange(jtsk.x, -743011.7 - 15, -743011.7 + 15);
            Assert.InRange(jtsk.y, -1043823.2 - 15, -1043823.2 + 15);
        }

        [Fact]
        public void JtskToWgsReturnsToTheStart()
        {
            Souradnice.udtPoint back = Souradnice.Jtsk2Wgs(Souradnice.Wgs2Jtsk(14.42, 50.08));
            // 5e-5 degrees is about 5.6 m of latitude, since one degree is roughly 111 km.
            Assert.InRange(back.x, 14.42 - 5e-5, 14.42 + 5e-5);
            Assert.InRange(back.y, 50.08 - 5e-5, 50.08 + 5e-5);
        }

        [Fact]
        public void DistanceMatchesGeodesic()
        {
            // Prague-Brno geodesic on WGS84: 185389 m (PROJ geod).
            double d = WGS.DistanceM(new WGS(14.42, 50.08), new WGS(16.6, 49.2));
            // 0.1 percent, about 185 m on this distance.
            Assert.InRange(d, 185389 * 0.999, 185389 * 1.001);
        }

        [Fact]
        public void LongitudeFormatsAsDegreesMinutesSeconds()
        {
            // 0.425 degrees is 25.5 minutes, which gives 25 minutes 30 seconds.
            Assert.Equal("14\u00B025'30''E", Souradnice.Wgs2Long(14.425));
        }

        [Fact]
        public void SouthernLatitudeUsesAbsoluteValue()
        {
            // The sign selects S, and the digits come from 50.5 = 50 degrees 30 minutes.
            Assert.Equal("50\u00B030'00''S", Souradnice.Wgs2Lat(-50.5));
        }
    }

    public class SmallHelperTests
    {
        [Fact]
        public void LanguageCodesAndNumbersAreInverse()
        {
            // Each code must survive the trip to its number and back.
            foreach (string code in new[] { "ENU", "CSY", "PLK", "SKY", "HUN", "DEU" })
                Assert.Equal(code, DB_CP.GetLanguageCode(DB_CP.GetLanguageNumber(code)));
            Assert.Equal(0x405, DB_CP.GetLanguageNumber("CSY"));
        }

        [Fact]
        public void UnknownLanguageFallsBackToEnglish()
        {
            // An unknown code gives 0x409, the Windows locale id of US English.
            Assert.Equal(0x409, DB_CP.GetLanguageNumber("XYZ"));
            // Number 0 is not a known language, so the code falls back to ENU.
            Assert.Equal("ENU", DB_CP.GetLanguageCode(0));
        }

        [Fact]
        public void BinaryInputsPrintAsEightBits()
        {
            // Only the low byte 0x05 is printed, padded to eight digits; bit 8 of 0x105 is
            // dropped.
            Assert.Equal("00000101", INPUTS.sBinIn(0x105));
        }
    }

    /// <summary>
    /// Tests in one xUnit collection run one after another, so these never overlap with the other
    /// WinForms tests.
    /// </summary>
    [Collection("WinForms")]
    public class SettingsMigrationTests
    {
        [Fact]
        public void OldSettingsBesideTheAssemblyGiveTheConnectionOfANewSettingsFile()
        {
            // The old settings file has a fixed name beside the assembly, while the new file's
            // name is unique for each run.
            string dir = AppDomain.CurrentDomain.BaseDirectory, old = System.IO.Path.Combine(dir, "EchoTrack.xml"), name = "Migrated" + Guid.NewGuid().ToString("N") + ".xml";
            System.IO.File.WriteAllText(old, "<EchoTrack><DBConnection DatabaseType=\"SQLServer\" SQLServer=\"127.0.0.1,14330\" Database=\"OldDb\" UID=\"u\" Password=\"p\" /><Global Language=\"CSY\" /></EchoTrack>");
            try
            {
                ETSettings settings = null;
                System.Collections.Generic.List<string> messages = new System.Collections.Generic.List<string>();
                // The settings are created inside a running form; messages collects what the
                // runner captures, and the test expects nothing there.
                WinFormsRunner.RunForm(() => new System.Windows.Forms.Form(), f => settings = new ETSettings(true, name), messages);
                Assert.Empty(messages);
                // Both values can only have come from the old XML written above.
                Assert.Equal(("127.0.0.1,14330", "OldDb"), (settings.DBCP.DB_Host, settings.DBCP.DB_DBName));
                Assert.True(System.IO.File.Exists(System.IO.Path.Combine(dir, name)));
            }
            finally
            {
                // The finally block removes both files even when an assertion fails, so the
                // fixed-name old file cannot leak into a later run.
                System.IO.File.Delete(old);
                System.IO.File.Delete(System.IO.Path.Combine(dir, name));
            }
        }

        [Fact]
        public void ConnectionSavedThroughTheDefaultOverloadHidesThePasswordAndReadsBack()
        {
            DB_CP cp = new DB_CP { DB_Host = "h", DB_DBName = "d", DB_UserName = "u", DB_UserPassword = "secret" };
            System.IO.StringWriter sw = new System.IO.StringWriter();
            using (System.Xml.XmlTextWriter wr = new System.Xml.XmlTextWriter(sw))
                cp.SaveToXML(wr);
            // The plain password must not appear anywhere in the written XML.
            Assert.DoesNotContain("secret", sw.ToString());
            System.Xml.XmlTextReader rd = new System.Xml.XmlTextReader(new System.IO.StringReader(sw.ToString()));
            rd.MoveToContent();
            DB_CP back = new DB_CP();
            // The reader is already on the root element after MoveToContent, and LoadFromXML
            // restores the password from its hidden form.
            back.LoadFromXML(rd);
            Assert.Equal("secret", back.DB_UserPassword);
        }

        [Fact]
        public void EventLogEntryIsWritten()
        {
            Log1 log = new Log1(Log1.EventType.EventLog);
            // When writing fails, the exception's message becomes the assertion's text, or null
            // when there is none.
            Assert.True(log.WriteInformation("test"), log.MyException?.Message);
        }
    }
}
