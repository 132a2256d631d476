/*
 * Two gateway tests, each on its own copy of the demo database. The first stores an order with two
 * points and reads the bytes ProtocolGeneral encodes for two kinds of terminal, field by field,
 * with the Get readers. The second clicks items in a unit's popup menu inside the WinForms runner,
 * then checks the messages shown, the queued command, the event log and that the unit's phone no
 * longer finds a car. Texts and Point both move one shared index through the buffer, so they must
 * be called in the order the fields were written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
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
    /// The rest of the units' jobs (db/units.sql): an order encoded for the car's unit as the gateway asks for it, and a
    /// unit's GPRS activated and the unit deactivated from its menu.
    /// </summary>
    [Collection("WinForms")]
    public class UnitOrdersTests
    {
        /// <summary>
        /// Adds returning id itself, so the SQL passed in must be a bare insert.
        /// </summary>
        private static int Insert(DB_CP db, string sql)
        {
            return new ETSQLClass().GetScalar(db, sql + " returning id").ToInt32();
        }

        /// <summary>
        /// Reads count strings one after another from i and joins them with |, so an empty string
        /// still shows as an empty place between bars.
        /// </summary>
        private static string Texts(byte[] d, ref int i, int count)
        {
            List<string> texts = new List<string>();
            for (int n = 0; n < count; n++)
                texts.Add(GetString(d, ref i));
            return string.Join("|", texts);
        }

        // A point as the unit reads it: position, from and to, the area's first corner (1/10000 arc minute), type and
        // flag letters, and its texts.
        private static string Point(byte[] d, ref int i, int texts)
        {
            // Position byte, then a uint the check skips, then the start and end times; only the
            // start is printed with its date.
            int position = GetByte(d, ref i);
            GetUInt(d, ref i);
            string time = GetTime(GetUInt(d, ref i)).ToString("dd.MM HH:mm") + "-" + GetTime(GetUInt(d, ref i)).ToString("HH:mm");
            string corner = GetInt(d, ref i) + "," + GetInt(d, ref i);
            // Skips the eight bytes that follow the first corner.
            i += 8;
            // Two letter bytes; trimming '\0' turns an empty flag into just the type, as in L.
            string letters = (char)GetByte(d, ref i) + "" + (char)GetByte(d, ref i);
            return string.Join(" ", position, time, corner, letters.Trim('\0'), Texts(d, ref i, texts));
        }

        [Fact]
        public void AnOrderIsEncodedForTheUnitWithItsPointsInOrder()
        {
            DB_CP db = Db.DeepCopy();
            DemoUnit u = ProtocolsJobsTests.Unit(db, 29);
            string name = "O" + Guid.NewGuid().ToString("N").Substring(0, 8);
            int user = Insert(db, $"insert into etuser.users (cid, nazev, heslo, phone) values ('{name}', 'Novak', '', '+420777111222')");
            int order = Insert(db, "insert into etuser.sped_order (name, note, id_user, order_short, order_version, order_term, modem_phone, commodity, code, work_order, " +
                $"protocol_version, order_flag) values ('{name}', 'pozor', {user}, 7, 2, 24, '+420600000001', 'drevo', 'K1', 'Z9', 'TP1', 'U')");
            // Position 2 is inserted before position 1, so the checks below also show that points
            // are encoded by position.
            new ETSQLClass().Exec(db, "insert into etuser.sped_order_point (id_order, position, point_time, point_time_end, wgs_x_min, wgs_y_min, wgs_x_max, " +
                $"wgs_y_max, type, flag, place, note, weight) values ({order}, 2, '2024-03-06 08:00', '2024-03-06 10:00', 16.5, 49.2, 16.7, 49.3, 'U', 'A', 'Brno', 'vykladka', '800'), " +
                $"({order}, 1, '2024-03-05 12:00', '2024-03-05 13:30', 14.25, 50, 14.5, 50.2, 'L', '', 'Praha', 'nakladka', '1200')");
            ProtocolGeneral pg = new ProtocolGeneral(db, new Localizer(db), ProtocolsJobsTests.Log);
            // Loads the protocol handler for the unit by car, without a phone.
            Assert.True(pg.LoadByPhoneOrCar("", u.IdCar));

            // Prytanis terminals: length without itself, type, short number, 'M' (a phone to call), count, header texts.
            byte[] data = null;
            Assert.True(pg.HandleOutgoingData(CommandType.DATA_WRITE_PRYT_ORDER, order.ToString(), ref data));
            int i = 0;
            // The first ushort is the length of everything after itself.
            Assert.Equal(data.Length - 2, GetUShort(data, ref i));
            Assert.Equal(new byte[] { 0, 7, (byte)'M', 2 }, data.Skip(2).Take(4));
            // Restarts just after the four header bytes, where the header texts begin.
            i = 6;
            Assert.Equal(name + "|24|420777111222|420600000001|Novak|drevo|K1|Z9", Texts(data, ref i, 8));
            // The corner is degrees times 600000: 14.25 gives 8550000 and 50 gives 30000000.
            Assert.Equal("1 05.03 12:00-13:30 8550000,30000000 L Praha|nakladka", Point(data, ref i, 2));
            // 16.5 and 49.2 give 9900000 and 29520000; the type U and the flag A together form UA.
            Assert.Equal("2 06.03 08:00-10:00 9900000,29520000 UA Brno|vykladka", Point(data, ref i, 2));
            // Nothing may follow the second point in this format.
            Assert.Equal(data.Length, i);

            // TP1 terminals: the whole length, type, protocol, short number, version, flag, count, texts; a CRC ends it.
            Assert.True(pg.HandleOutgoingData(CommandType.DATA_WRITE_ORDER_TP1, order.ToString(), ref data));
            i = 0;
            Assert.Equal(data.Length - 2, GetUShort(data, ref i));
            Assert.Equal("0 TP1 7 2 U 2", string.Join(" ", GetByte(data, ref i), GetString(data, ref i), GetByte(data, ref i), GetByte(data, ref i), (char)GetByte(data, ref i), GetByte(data, ref i)));
            Assert.Equal(name + "|420600000001|Novak|pozor", Texts(data, ref i, 4));
            // Ten texts per point here; the weight 1200 is the fifth, and the rest are empty.
            Assert.Equal("1 05.03 12:00-13:30 8550000,30000000 L Praha|nakladka|||1200|||||", Point(data, ref i, 10));
            Assert.Equal("2 06.03 08:00-10:00 9900000,29520000 UA Brno|vykladka|||800|||||", Point(data, ref i, 10));
            // The last two bytes are the CRC that the loop does not read.
            Assert.Equal(data.Length - 2, i);
        }

        [Fact]
        public void UnitsGprsIsActivatedOnceConfiguredAndTheDeactivatedUnitLeavesItsCar()
        {
            DB_CP db = Db.DeepCopy();
            // Sets the user id on the copied connection before the Localizer and unit are built
            // from it.
            db.UserCID = "DVL";
            Localizer L = new Localizer(db);
            DemoUnit u = ProtocolsJobsTests.Unit(db, 28);
            // The gateway finds the car by its unit's phone.
            KACarInfo car = new KACarInfo(db, L, u.Phone);
            Assert.Equal(string.Join(" ", u.IdCar, u.IdMj, 28, u.SerialNumber.Substring(2)), string.Join(" ", car.IdCar, car.IdMj, car.IdProtocol, car.CarFullName));
            // Each click builds a fresh ProtocolGeneral, so it sees the parameters saved between
            // clicks.
            Action<string> click = name =>
            {
                ProtocolGeneral pg = new ProtocolGeneral(db, L, ProtocolsJobsTests.Log);
                Assert.True(pg.LoadByPhoneOrCar("", u.IdCar));
                ((ToolStripMenuItem)pg.CreatePopupMenu(u.IdCar, u.IdMj).First(m => m.Name == name)).PerformClick();
            };
            List<string> messages = new List<string>();
            // messages collects the texts of the message boxes shown, and every box is answered
            // Yes, which confirms the deactivation.
            RunForm(() => new Form(), f =>
            {
                // Clicked before the IP parameters exist, so this click only shows the first
                // message and queues nothing.
                click("activegprs");
                foreach (string[] p in new[] { new[] { "GPRS_APN", "internet" }, new[] { "IP_ADDRESS", "10.1.2.3" }, new[] { "IP_PORT", "5000" } })
                    new BBParam(db, u.IdMj, p[0], "IP", 0, p[1], "").Save();
                click("activegprs");
                click("deactivatemj");
            }, messages, box => box.DialogResult = DialogResult.Yes);

            Assert.Equal(new[] { "gprs nelze aktivovat - nenakonfigurovano", "prikaz byl vlozen do komunikacni fronty", "opravdu chcete mobilni jednotku deaktivovat?" }, messages);
            // Only one command is queued, from the second click, and it is built from the three
            // saved parameters.
            Assert.Equal("SMS_TEXT GPRS apn(internet) user() pwd() ip(10.1.2.3) port(5000)", ProtocolsJobsTests.Sql(db,
                "select string_agg(command_type || ' ' || command_text, ', ') from etuser.comm_commands where id_car = " + u.IdCar));
            Assert.Equal("mobilni jednotka byla deaktivovana", ProtocolsJobsTests.Sql(db, "select string_agg(event_text, ', ') from etuser.event_log where id_car = " + u.IdCar));
            // The unit's messages no longer find the car, and leave no connection open: with a pool of one, the second lookup gets it.
            DB_CP one = db.DeepCopy();
            // A pool of one connection: if the first failed lookup left its connection open, the
            // second would be left waiting for it instead of failing with the same message.
            one.DB_Host += ";Max Pool Size=1";
            for (int i = 0; i < 2; i++)
                Assert.Equal("Record not found", Assert.Throws<Exception>(() => new KACarInfo(one, L, u.Phone)).Message);
        }
    }
}
