/*
 * Runs the protocol code end to end, each test on its own DeepCopy of the database settings.
 * Receive builds a ProtocolGeneral for a demo unit, loads it by phone and hands it one whole
 * message. The tests then read back what was stored, through Common's reading classes and through
 * raw SQL. The dialog tests open each unit window on an STA thread through Steps, which hands the
 * next step to each window that comes on top. So a step that clicks a button opening a modal
 * window passes control to the following step until that window closes, and only then goes on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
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
    /// Protocols' jobs on the database (db/protocols.sql, through the SQL Server stand-in): unit messages decoded into
    /// samples as the gateway hands them to ProtocolGeneral, commands queued for the units, the units' parameters.
    /// Messages and demo units come from examples/ProtocolsExample.
    /// </summary>
    public class ProtocolsJobsTests
    {
        /// <summary>
        /// The time every demo message carries. Samples read back as T.ToLocalTime(), while the
        /// stored configuration time reads back as T itself.
        /// </summary>
        internal static readonly DateTime T = new DateTime(2024, 3, 5, 10, 20, 30);
        /// <summary>
        /// One log shared by every ProtocolGeneral the tests build, written to the temp directory.
        /// </summary>
        internal static readonly EtTraceListener Log = new EtTraceListener(EtTraceListener.LogType.ATR, Path.GetTempPath(), "ProtocolsJobsTests", "", 0);

        /// <summary>
        /// Each call makes a new demo unit of the given protocol number. The random eight-character
        /// suffix keeps names apart when one test needs two units, as the roaming test does.
        /// </summary>
        internal static DemoUnit Unit(DB_CP db, int protocol)
        {
            return DemoUnit.Create(db, protocol, "T" + protocol + " " + Guid.NewGuid().ToString("N").Substring(0, 8));
        }

        /// <summary>
        /// Returns the query's scalar as text. The queries wrap several values in string_agg or ||
        /// so that one string holds them all.
        /// </summary>
        internal static string Sql(DB_CP db, string sql)
        {
            return new ETSQLClass().GetScalar(db, sql).ToString();
        }

        // A span around the messages' time, and what a table nobody reads in Common keeps of a car's records.
        private static readonly DateTime From = T.AddHours(-1), To = T.AddHours(1);

        /// <summary>
        /// Joins one column of every row the table keeps for the unit's car, space-separated in id
        /// order, so one assert checks every record at once.
        /// </summary>
        private static string Stored(DB_CP db, DemoUnit u, string table, string column)
        {
            return Sql(db, string.Format("select string_agg({0}::text, ' ' order by id) from etuser.{1} where id_car = {2}", column, table, u.IdCar));
        }

        /// <summary>
        /// Follows the gateway's path: a ProtocolGeneral loaded by the unit's phone, then
        /// HandleIncomingSMSBinary with the whole message. The Command_Info is returned so callers
        /// can read the reply the protocol leaves in baResponsePacket.
        /// </summary>
        internal static UDP_OnePacket.Command_Info Receive(DB_CP db, DemoUnit u, byte[] m)
        {
            ProtocolGeneral pg = new ProtocolGeneral(db, new Localizer(db), Log);
            Assert.True(pg.LoadByPhoneOrCar(u.Phone, 0));
            // Only protocol 50 units get a TcpClient. Their login, heartbeat and alarm packets are
            // the ones answered in baResponsePacket.
            UDP_OnePacket.Command_Info ci = new UDP_OnePacket.Command_Info
            {
                IdCar = u.IdCar, IdMj = u.IdMj, SerNoMj = u.SerialNumber, baPacket = new ByteArr(m), TcpClient = u.Protocol == 50 ? new TcpClient() : null
            };
            Assert.True(pg.HandleIncomingSMSBinary(ci, T, u.Phone, m, m.Length));
            return ci;
        }

        // A terminal's message with the unit's position (id 0x67: GPS age, then x and y as 4-byte integers), as stored.
        private static string TerminalPosition(DB_CP db, DemoUnit u)
        {
            // After the leading 2, the second byte is the protocol number's last digit; the binary
            // SMS readers take 2, 8 as protocol 28. The x bytes 1,2,3,4 and the y bytes 5,6,7,8,
            // read big-endian, give 0x01020304 = 16909060 and 0x05060708 = 84281096.
            Receive(db, u, new byte[] { 2, (byte)(u.Protocol % 10), 0x67, 0, 0, 10, 1, 2, 3, 4, 5, 6, 7, 8, 0x80, 7, 1, 2, (byte)'O', (byte)'K' });
            // Only the newest terminal row is read, because earlier messages in a test can add
            // terminal rows too.
            return Sql(db, "select wgs_x || ' ' || wgs_y from etuser.terminal_data where id_car = " + u.IdCar + " order by id desc limit 1");
        }

        [Fact]
        public void Type28SmsBecomesSamplesAndItsLastPositionTheCarsState()
        {
            // Each test takes its own DeepCopy of Db, so settings changed on it, such as UserCID
            // in one test, stay within that test.
            DB_CP db = Db.DeepCopy();
            DemoUnit u = Unit(db, 28);
            // 0x10 is the Icp that the comment further down refers to. It makes this SMS set
            // config_save_to_mj.
            Receive(db, u, UnitMessages.Altalia(28, T, 0x10));
            Receive(db, u, UnitMessages.TerminalSms(28));
            // The position is the car's state in Common's status window (odometer in 10 m, flow meter in half litres).
            CarStatus cs = new CarStatus(db, u.IdCar);
            Assert.Equal(new object[] { T.ToLocalTime(), 50.0833, 1500, 388.5, 1234.56, (byte)52 }, new object[] { cs.SampleTime, cs.Wgs.y, cs.Revolutions, cs.Consumption, cs.DistanceCan, cs.Speed });
            // The tachograph's, the statistics' and the terminal's records where Common reads them.
            Assert.Equal(TachoData.Types.Avail, new TachoDataCollection(db, u.IdCar, -1, From, To).Single().DriverState);
            CStatistic st = new CStatistics(db, u.IdCar, From, To, TimeSpan.FromMinutes(15)).Single();
            CStatStruct drive = st.aValue[(int)CStatistic.VALUES.jizda];
            // Four values of the single statistics record are joined into one string: 2 counted,
            // 3600 s of driving, 0.05 distance and 20 consumption.
            Assert.Equal("2 3600 0.05 20", string.Join(" ", st.Count, drive.Duration.TotalSeconds, drive.Distance, drive.Consumption));
            // The terminal SMS leaves two rows of type 128, with subtypes 0 and 1, in the order
            // they are read.
            Assert.Equal(new[] { "128 0 OK", "128 1 zruseno" }, new TerminalDataCollection(db, u.IdCar, From, To).Select(t => t.type + " " + t.subtype + " " + t.Params2));
            Assert.Equal("16909060 84281096", TerminalPosition(db, u));
            Assert.Equal("cafebabe", Stored(db, u, "card_data", "encode(data, 'hex')"));
            // An SMS the unit sent (not read from its memory) reports its state; Icp 0x10: the configuration is written.
            Assert.Equal("SMS", Sql(db, "select string_agg(event_type, ' ') from etuser.event_log where id_car = " + u.IdCar));
            // The save time prints as T itself, unlike SampleTime above, which reads back as
            // T.ToLocalTime(). The 40 is the memory fill.
            Assert.Equal("2024-03-05 10:20:30 40", Sql(db, "select config_save_to_mj || ' ' || mem_fill from etuser.mj_gprs where id_mj = " + u.IdMj));
            // The unit dialogs show that time as the confirmation of the configuration (AltaliaMU_28/29 FillData).
            Assert.Equal(T, new BBParams(db, u.IdMj).Find("CONFIG_SAVED_TO_MJ").RealTime);
        }

        [Fact]
        public void Type29MessageFromMemoryBecomesSamplesAndMovesTheLastSampleRead()
        {
            DB_CP db = Db.DeepCopy();
            DemoUnit u = Unit(db, 29);
            // 17 is this message's Icp. Unlike the type 28 SMS, it sets mem_load_last_sample to T.
            Receive(db, u, UnitMessages.Altalia(29, T, 17));
            CarStatus cs = new CarStatus(db, u.IdCar);
            Assert.Equal("1500 60 255", cs.Revolutions + " " + cs.TempFuel + " " + cs.SpeedCan);
            // The accelerator pedal's table: 10, 20 and 30 % of its 60 s.
            CTab1Ds pedal = new CTab1DsAll(db, u.IdCar, From, To, TimeSpan.FromMinutes(15))[CTab1D.VALUES.Accelerator];
            // The pedal record counts 2. Its 36 s total is the sum of the bins 6 + 12 + 18, the
            // 10, 20 and 30 % shares of 60 s.
            Assert.Equal("2 36 6 12 18", pedal.Single().Count + " " + pedal.Single().Time.TotalSeconds + " " + string.Join(" ", pedal.Single().Data.Select(d => d.TotalSeconds)));
            Assert.Equal(UnitMessages.Vin + " " + UnitMessages.Spz, Stored(db, u, "car_info", "vin || ' ' || spz"));
            Assert.Equal("0x01020304", Stored(db, u, "tab2d", "data"));
            // A message read from memory writes no event_log row, in contrast with the type 28
            // SMS.
            Assert.Equal("0", Sql(db, "select count(*)::text from etuser.event_log where id_car = " + u.IdCar));
            Assert.Equal("2024-03-05 10:20:30", Sql(db, "select mem_load_last_sample::text from etuser.mj_gprs where id_mj = " + u.IdMj));
            Assert.Equal("16909060 84281096", TerminalPosition(db, u));
        }

        [Fact]
        public void ChinaLitePacketsBecomeSamplesAndLoginHeartbeatAndAlarmAreAnswered()
        {
            DB_CP db = Db.DeepCopy();
            DemoUnit u = Unit(db, 50);
            List<string> replies = new List<string>();
            // Every demo packet type is sent in turn. Types the protocol doesn't answer leave
            // baResponsePacket null and are skipped.
            foreach (Protocol50Type type in UnitMessages.ChinaTypes)
            {
                ByteArr reply = Receive(db, u, UnitMessages.China(u.SerialNumber, type, T)).baResponsePacket;
                if (reply == null)
                    continue;
                // Each reply is parsed back to check its CRC and the unit's serial number, then
                // its type and content length are recorded.
                ChinaLitePacket p = new ChinaLitePacket { Packet = reply.Bytes };
                Assert.True(ChinaLitePacket.PacketCrcOk(reply.Bytes));
                Assert.Equal(u.SerialNumber, p.SerialNumber);
                replies.Add((Protocol50Type)p.ProtocolType + ":" + p.Content_Byte.Length);
            }
            // Only login, heartbeat and alarm change get replies, with 10, 0 and 4 content bytes,
            // in the order the types were sent.
            Assert.Equal(new[] { "LoginResponse:10", "HeartbeatResponse:0", "AlarmChangeResponse:4" }, replies);
            // Position packets are the car's samples; the sleeping tracker's fix is stored once, as the packet.
            Assert.Equal("3", Sql(db, "select count(*)::text from etuser.car_data where id_car = " + u.IdCar));
            // The lookup starts one second before T, converted to local time like the samples'
            // times. The entry it returns must carry the first position's values.
            HistoryEntry first = History.GetEntryN(db, u.IdCar, T.AddSeconds(-1).ToLocalTime());
            Assert.Equal("1500 50.0833 14.4167 52 90", string.Join(" ", first.Revolutions, first.Wgs.y, first.Wgs.x, first.Speed, first.Azimuth));
        }

        [Fact]
        public void QueclinkReportBecomesAPositionSample()
        {
            DB_CP db = Db.DeepCopy();
            DemoUnit u = Unit(db, 99);
            Receive(db, u, UnitMessages.Queclink(T));
            // A report type the protocol doesn't know. The single car_data row asserted below
            // shows it adds no sample.
            Receive(db, u, System.Text.Encoding.ASCII.GetBytes("+RESP:GTXYZ,1,2"));
            CarStatus cs = new CarStatus(db, u.IdCar);
            // Ana[3] takes 12000 from the report, and GpsValid reads 1.
            Assert.Equal("14.4167 52 90 250 12000 1", string.Join(" ", cs.Wgs.x, cs.Speed, cs.Azimuth, cs.Elevation, cs.Inputs.Ana[3], cs.GpsValid));
            Assert.Equal("1", Sql(db, "select count(*)::text from etuser.car_data where id_car = " + u.IdCar));
            // The report's time also moves mem_load_last_sample, as the type 29 memory message
            // does.
            Assert.Equal("2024-03-05 10:20:30", Sql(db, "select mem_load_last_sample::text from etuser.mj_gprs where id_mj = " + u.IdMj));
        }

        [Fact]
        public void CommandsAndSmsAreQueuedAndTheUnitsAnswerEndsTheCommandSms()
        {
            DB_CP db = Db.DeepCopy();
            Localizer L = new Localizer(db);
            DemoUnit u = Unit(db, 29);
            // The text SMS is queued with comm_type 0. DATA_WRITE_CONFIG is queued with an empty
            // text, data 00 and comm_type 1.
            Assert.True(SendSMS(db, L, u.IdCar, "VER"));
            Assert.True(SendCommand(db, L, u.IdCar, "", CommandType.DATA_WRITE_CONFIG, "", "0x00", "zapis konfigurace do MJ", 30151, 1));
            // Command SMS are numbered per unit (BB param SMS_NUMBER_NORMAL) and wait for the answer carrying the number.
            Assert.True(SendSMSBinary(db, L, u.IdCar, CommandSMS.StateRequest));
            Assert.True(SendSMSBinary(db, L, u.IdCar, CommandSMS.ClearMemory));
            // In each binary SMS the data is the command byte followed by the SMS number: 0x25
            // with 01, and 0x24 with 02. The same bytes also appear as the command text.
            Assert.Equal("SMS_TEXT:VER:00:0 DATA_WRITE_CONFIG::00:1 SMS_BIN:0x2501:2501:0 SMS_BIN:0x2402:2402:0",
                Sql(db, "select string_agg(command_type || ':' || command_text || ':' || encode(command_data, 'hex') || ':' || comm_type, ' ' order by id) from etuser.comm_commands where id_car = " + u.IdCar));
            // Two numbered SMS were queued, so the counter stands at 2.
            Assert.Equal("2", new BBParam(db, u.IdCar, "SMS_NUMBER_NORMAL").RealValue);
            // prikazy holds one pending row per numbered SMS, 0x01 and 0x02, and the car's status
            // is 2 while any row is left.
            Assert.Equal("0x01 0x02 2", Sql(db, "select string_agg(sms_ident, ' ' order by id) || ' ' || (select status from etuser.car where id = " + u.IdCar + ") from etuser.prikazy where id_car = " + u.IdCar));

            // The unit's answer to SMS number 1 with command 0x25 removes row 0x01. The status
            // stays 2 for the other row.
            Receive(db, u, UnitMessages.Sms(29, 1, 0x25));
            Assert.Equal("0x02 2", Sql(db, "select string_agg(sms_ident, ' ') || ' ' || (select status from etuser.car where id = " + u.IdCar + ") from etuser.prikazy where id_car = " + u.IdCar));
            Receive(db, u, UnitMessages.Sms(29, 2, 0x24));
            // After the answer to number 2, no command SMS is left and the status falls to 0.
            Assert.Equal("0", Sql(db, "select status::text from etuser.car where id = " + u.IdCar));
        }

        [Fact]
        public void UnitParametersAreStoredByUnitNameAndIndex()
        {
            DB_CP db = Db.DeepCopy();
            DemoUnit u = Unit(db, 29);
            // Saved under the unit id with section IP and index 1. The asserts below show the row
            // also gets the car id.
            new BBParam(db, u.IdMj, "IP_ADDRESS", "IP", 1, "10.0.0.1", "").Save();
            // The lookup ignores case: ip_address finds the IP_ADDRESS row.
            BBParam ip = new BBParams(db, u.IdMj).Find("ip_address", 1);
            Assert.Equal("10.0.0.1 " + u.IdCar, ip.EditValue + " " + ip.IdCar);
            // EditTime is set near now, while RealTime is left at MinValue.
            Assert.True(ip.EditTime > DateTime.Now.AddDays(-2) && ip.RealTime == DateTime.MinValue);
            // A missing index gives a new, unsaved parameter rather than null.
            Assert.True(new BBParams(db, u.IdMj).Find("IP_ADDRESS", 2).IsNew);
            Assert.Equal("ALTALIA_29", new BBParam(db, u.IdCar, "COMM_PROTOCOL").EditValue);

            ip.Save("10.0.0.2");
            // Loaded again by its row id, so the check reads what the database now holds.
            BBParam changed = new BBParam(db, ip.Id);
            // Save sends the edit time loaded with the old value; the changed value gets a new one.
            Assert.True(changed.EditValue == "10.0.0.2" && changed.EditTime > ip.EditTime);
            ip.Delete();
            // Loading the id of a deleted row yields a new parameter.
            Assert.True(new BBParam(db, ip.Id).IsNew);

            // The gateway's view of the unit: only what was set is saved.
            Localizer L = new Localizer(db);
            // Each save writes only the properties set on that object. The second save sets only
            // MemFill and leaves SMSCount at 3 from the first, as the row read below shows.
            Assert.True(new BBGPRSParams(db, L, u.IdMj) { MemLoadLastSample = T, SMSCount = 3 }.Save());
            Assert.True(new BBGPRSParams(db, L, u.IdMj) { MemFill = 9 }.Save());
            BBGPRSParams g = new BBGPRSParams(db, L, u.IdMj);
            // Load reads one named value at a time. Protocol and ProtocolNumber come from
            // COMM_PROTOCOL, and MemLoadLastSampleDouble from MEM_LOAD_LAST_SAMPLE.
            g.Load("COMM_PROTOCOL");
            g.Load("MEM_LOAD_LAST_SAMPLE");
            Assert.Equal("ALTALIA_29 29", g.Protocol + " " + g.ProtocolNumber);
            // The time comes back as an OLE date number. Six decimals of a day are about 0.09 s.
            Assert.Equal(T.ToOADate(), g.MemLoadLastSampleDouble, 6);
            Assert.Equal("3 9", Sql(db, "select sms_count || ' ' || mem_fill from etuser.mj_gprs where id_mj = " + u.IdMj));
        }
    }

    /// <summary>The units' dialogs, opened as the dispatcher's unit menu opens them (modal).</summary>
    [Collection("WinForms")]
    public class ProtocolsDialogTests
    {
        /// <summary>
        /// Runs start on an STA thread; each window that comes on top gets the next step (a step may open the next
        /// window), any other is closed. Message boxes are closed and their texts returned.
        /// </summary>
        private static List<string> Steps(Action start, params Action<Form>[] steps)
        {
            // Texts of message boxes, and titles of windows closed without a step, in the order
            // they were closed.
            List<string> messages = new List<string>();
            // A step's exception is kept and rethrown on the test's thread once the window thread
            // ends, so xUnit reports it.
            Exception err = null;
            // next rises before a step runs, so a window that the step opens goes to the following
            // step.
            int next = 0;
            // Idle fires many times for one window; seen keeps each form from being handled twice.
            HashSet<Form> seen = new HashSet<Form>();
            // ShowDialog and the Idle handler both run on this STA thread, from start until the
            // last window closes.
            Thread t = new Thread(() =>
            {
                EventHandler idle = (s, e) =>
                {
                    if (Application.OpenForms.Count == 0)
                        return;
                    // The newest open form is taken as the one on top, which is the modal window
                    // now showing.
                    Form top = Application.OpenForms[Application.OpenForms.Count - 1];
                    // A form with a private msgbox_text field is treated as a message box, and
                    // that field's text is what gets recorded.
                    FieldInfo text = top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    // Idle comes also from inside a window's Load (DoEvents, a message box); wait until Load is over.
                    if ((text == null && Environment.StackTrace.Contains("OnLoad")) || !seen.Add(top))
                        return;
                    // Message boxes, windows beyond the last step, and every window after a failed
                    // step are closed without a step.
                    if (text != null || next == steps.Length || err != null)
                    {
                        messages.Add(text != null ? (string)text.GetValue(top) : top.Text);
                        top.Close();
                        return;
                    }
                    // A failing step closes its window so that the modal loop ends and the thread
                    // can finish.
                    try { steps[next++](top); }
                    catch (Exception x) { err = x; top.Close(); }
                };
                // Mono's Application.Idle is one event for all threads.
                Application.Idle += idle;
                // start blocks in ShowDialog until the first window closes. Every step runs from
                // Idle inside that loop or inside loops nested in it.
                start();
                Application.Idle -= idle;
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            // A window that no step closes would keep the thread waiting, so the wait is capped at
            // 90 s.
            Assert.True(t.Join(90000), "the window did not close");
            if (err != null)
                throw err;
            // Fails when a window that a step expected never appeared.
            Assert.Equal(steps.Length, next);
            return messages;
        }

        // Clicks a button, showing its tab page first.
        private static void Click(Form f, string name)
        {
            // Each TabPage around the button is selected first, so the button is on the shown page
            // when PerformClick runs.
            Control b = Find(f, name);
            for (Control c = b; c != null; c = c.Parent)
                if (c is TabPage p)
                    ((TabControl)p.Parent).SelectedTab = p;
            ((Button)b).PerformClick();
        }

        /// <summary>
        /// Reads a unit parameter's EditValue by name and index; the index is 0 unless given.
        /// </summary>
        private static string Param(DB_CP db, DemoUnit u, string name, int ndx = 0)
        {
            return new BBParams(db, u.IdMj).Find(name, ndx).EditValue;
        }

        [Fact]
        public void AltaliaMU28SavesTheChangedUnitAndItsSmsDaysAcceleratorZonesAndCriticalBraking()
        {
            DB_CP db = Db.DeepCopy();
            Localizer L = new Localizer(db);
            DemoUnit u = ProtocolsJobsTests.Unit(db, 28);
            // Each of the first step's clicks opens a modal window. The days, zones and braking
            // steps run inside those clicks, and the first step reaches btnOk only after all three
            // have closed.
            Steps(() => new AltaliaMU_28(db, L, u.IdMj, u.IdCar).ShowDialog(), f =>
            {
                Find(f, "txtPhone1").Text = "+420777000111";
                ((CheckBox)Find(f, "chbPhone1a")).Checked = true;
                Click(f, "btnSMSDays1");
                Click(f, "btnAccelerator");
                Click(f, "btnCriticalBraking");
                Click(f, "btnOk");
            }, days =>
            {
                ((CheckBox)Find(days, "chbDay1")).Checked = ((CheckBox)Find(days, "chbDay3")).Checked = true;
                Click(days, "btnOk");
            }, zones =>
            {
                ((NumericUpDown)Find(zones, "nudBound1")).Value = 5;
                Click(zones, "btnOk");
            }, braking =>
            {
                ((NumericUpDown)Find(braking, "nudSpeedChange")).Value = 12;
                Find(braking, "txtTimeChange").Text = "1,5";
                Click(braking, "btnOk");
            });
            // PHONE_FLAGS is 1 from the ticked chbPhone1a. DAY_SMS is 5 from days 1 and 3 as bits
            // 0 and 2 (1 + 4). The braking time 1,5 is stored as 15, ten times the entered value.
            Assert.Equal("+420777000111 1 5 5 12 15", string.Join(" ", Param(db, u, "PHONE_NUMBER"), Param(db, u, "PHONE_FLAGS"), Param(db, u, "DAY_SMS"),
                Param(db, u, "ACCELERATOR_BOUND_1"), Param(db, u, "CRITICAL_BRAKING_SPEED"), Param(db, u, "CRITICAL_BRAKING_TIME")));
            // Reopened to see the saved phone read back into its field.
            Steps(() => new AltaliaMU_28(db, L, u.IdMj, u.IdCar).ShowDialog(), f =>
            {
                Assert.Equal("+420777000111", Find(f, "txtPhone1").Text);
                f.Close();
            });
        }

        [Fact]
        public void AltaliaMU29SavesTheChangedUnitAndItsCounterLimitsAndSpeedStability()
        {
            DB_CP db = Db.DeepCopy();
            Localizer L = new Localizer(db);
            DemoUnit u = ProtocolsJobsTests.Unit(db, 29);
            Steps(() => new AltaliaMU_29(db, L, u.IdMj, u.IdCar).ShowDialog(), f =>
            {
                Find(f, "txtIP1").Text = "10.1.2.3";
                Find(f, "txtPort1").Text = "5000";
                // btnBrakingCount opens the window with nudMin and nudMax, and btnSpeedChanges
                // opens the one with nudValue.
                Click(f, "btnBrakingCount");
                Click(f, "btnSpeedChanges");
                Click(f, "btnOk");
            }, hysteresis =>
            {
                ((NumericUpDown)Find(hysteresis, "nudMin")).Value = 15;
                ((NumericUpDown)Find(hysteresis, "nudMax")).Value = 30;
                Click(hysteresis, "btnOk");
            }, stability =>
            {
                ((NumericUpDown)Find(stability, "nudValue")).Value = 4;
                Click(stability, "btnOk");
            });
            // Min and max land in Brake_detect_interval_lo and _hi, and the stability value lands
            // in Speed_stability_constant.
            Assert.Equal("10.1.2.3 5000 15 30 4", string.Join(" ", Param(db, u, "IP_ADDRESS"), Param(db, u, "IP_PORT"), Param(db, u, "Brake_detect_interval_lo"),
                Param(db, u, "Brake_detect_interval_hi"), Param(db, u, "Speed_stability_constant")));
            Steps(() => new AltaliaMU_29(db, L, u.IdMj, u.IdCar).ShowDialog(), f =>
            {
                Assert.Equal("10.1.2.3:5000", Find(f, "txtIP1").Text + ":" + Find(f, "txtPort1").Text);
                f.Close();
            });
        }

        [Fact]
        public void UnitConfigurationIsEncodedFromItsSavedParameters()
        {
            DB_CP db = Db.DeepCopy();
            Localizer L = new Localizer(db);
            DemoUnit u = ProtocolsJobsTests.Unit(db, 29);
            // The phone is saved through the dialog so that the encoder below reads it from the
            // saved parameters.
            Steps(() => new AltaliaMU_29(db, L, u.IdMj, u.IdCar).ShowDialog(), f =>
            {
                Find(f, "txtPhone1").Text = "+420777000222";
                Click(f, "btnOk");
            });
            // Adds a roaming entry for country code 228 with value 1, which the encoded
            // configuration carries.
            new ETSQLClass().Exec(db, "select etuser.gprs_add(" + u.IdMj + ", 228, 1)");
            ProtocolGeneral pg = new ProtocolGeneral(db, L, ProtocolsJobsTests.Log);
            // Loaded by car id with an empty phone.
            Assert.True(pg.LoadByPhoneOrCar("", u.IdCar));
            byte[] data = null;
            // data starts null, and HandleOutgoingData fills it through the ref with the encoded
            // configuration.
            Assert.True(pg.HandleOutgoingData(CommandType.DATA_WRITE_CONFIG, "", ref data));
            Assert.Equal(869, data.Length);
            // 2, 9 is the binary header that BinarySMS_GetProtocolNumber reads as protocol 29.
            Assert.Equal(new byte[] { 2, 9, 3 }, data.Take(3));
            // The phone sits in a 16-byte field at offset 368.
            Assert.Equal("+420777000222", GetStringManual(data, 368, 16));
            // The roaming entry sits at offset 712: 0, 228 is the country code as a big-endian
            // ushort, followed by 1.
            Assert.Equal(new byte[] { 0, 228, 1 }, data.Skip(712).Take(3));
            // The last four bytes, 865 to 868, are the MyAdler32 checksum of the 865 bytes before
            // them.
            Assert.Equal(new MyAdler32().Radim(data.Take(865).ToArray()), data.Skip(865));
        }

        [Fact]
        public void MobileUnitShowsTheUnitItsParametersAndForDevelopersTheLastVersionSms()
        {
            DB_CP db = Db.DeepCopy();
            // With this UserCID the dialog also fills txtVER from the archived version SMS.
            db.UserCID = "DVL";
            DemoUnit u = ProtocolsJobsTests.Unit(db, 29);
            // Each parameter is saved with equal edit and real values, and the dialog shows them
            // in its text boxes.
            foreach (string[] p in new[] { new[] { "FIRMWARE_VERSION", "2.9.14" }, new[] { "FIRMWARE_TYPE", "T1S" }, new[] { "MODEM", "SIM900" }, new[] { "GSM_IMEI", "3569" } })
                new BBParam(db, u.IdMj, p[0], "MJ", 0, p[1], p[1]).Save();
            // An incoming SMS carrying version text, archived for the car. txtVER shows its text
            // after an arrow.
            new ETSQLClass().Exec(db, "select etuser.sms_addtoarchive('IN', 45000.5, '', '', 'hw(2.9) sn(1)', null, '', 0, " + u.IdCar + ")");
            RunForm(() => new frmMobileUnit(db, new Localizer(db), u.IdMj, u.IdCar), f =>
            {
                // The modem and GSM_IMEI values share txtModem, with the IMEI in parentheses.
                Assert.Equal(u.SerialNumber + " " + u.Phone + " 2.9.14 ALTALIA_29 SIM900 (IMEI = 3569)",
                    string.Join(" ", new[] { "txtSN", "txtSim", "txtFirmware", "txtProtocol", "txtModem" }.Select(n => Find(f, n).Text)));
                Assert.True(((CheckBox)Find(f, "chbTerminal")).Checked && ((CheckBox)Find(f, "chbSleep")).Checked && ((CheckBox)Find(f, "chbFax")).Checked);
                // txtVER fills after the form opens, so it is polled up to 100 times 50 ms (5 s),
                // pumping messages between tries.
                for (int i = 0; i < 100 && Find(f, "txtVER").Text == ""; i++)
                {
                    Thread.Sleep(50);
                    Application.DoEvents();
                }
                Assert.EndsWith(" -> hw(2.9) sn(1)", Find(f, "txtVER").Text);
            });
        }

        [Fact]
        public void RoamingCountriesAreAddedAndRemovedAndImportedFromAnotherUnit()
        {
            DB_CP db = Db.DeepCopy();
            DemoUnit a = ProtocolsJobsTests.Unit(db, 29), b = ProtocolsJobsTests.Unit(db, 29);
            // Calls the grid's private click handler directly with the roaming cell of the row
            // whose code matches, as a click on that box would.
            Action<Form, int> toggle = (f, code) =>
            {
                DataGridView dg = (DataGridView)Find(f, "dgGPRS");
                int row = dg.Rows.Cast<DataGridViewRow>().First(r => (int)r.Cells["code"].Value == code).Index;
                typeof(GPRSRoamingSettings).GetMethod("dgGPRS_CellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(f, new object[] { dg, new DataGridViewCellEventArgs(dg.Columns["roaming"].Index, row) });
            };
            Steps(() => GPRSRoamingSettings.GPRSRoamingSettingsStart(db, a.IdMj), f =>
            {
                Assert.True(((RadioButton)Find(f, "rbZoneEU")).Checked);
                ((RadioButton)Find(f, "rbOtherCountries")).Checked = true;
                toggle(f, 228);
                toggle(f, 262);
                // The change limit reads 15 after both toggles, and again when the window is
                // reopened.
                Assert.Equal("15", Find(f, "lblChangeLimit").Text);
                Click(f, "btnOk");
            });
            string cfg = "select string_agg(country_code || ':' || roaming, ' ') from etuser.gprs_getroamingcfg({0})";
            // Toggling 228 turned it on and toggling 262 turned it off, so the saved configuration
            // lists 228:1 262:0.
            Assert.Equal("228:1 262:0", ProtocolsJobsTests.Sql(db, string.Format(cfg, a.IdMj)));
            Steps(() => GPRSRoamingSettings.GPRSRoamingSettingsStart(db, a.IdMj), f =>
            {
                Assert.True(((RadioButton)Find(f, "rbOtherCountries")).Checked);
                Assert.Equal("15", Find(f, "lblChangeLimit").Text);
                // The boxes as drawn (Mono ticks only a bool): 228 and 230 ticked, 262 and 255 not.
                DataGridView dg = (DataGridView)Find(f, "dgGPRS");
                Assert.Equal("True False True False", string.Join(" ", new[] { 228, 262, 230, 255 }.Select(code =>
                    true.Equals(dg.Rows.Cast<DataGridViewRow>().First(r => (int)r.Cells["code"].Value == code).Cells["roaming"].FormattedValue))));
                f.Close();
            });
            // Import returns null here and copies unit a's two entries to unit b.
            Assert.Null(GPRSRoamingSettings.GPRSRoamingSettingsImport(db, a.IdMj, b.IdMj));
            Assert.Equal("228:1 262:0", ProtocolsJobsTests.Sql(db, string.Format(cfg, b.IdMj)));
        }

        [Fact]
        public void SmartLiteActivationQueuesTheActivationSmsAndShowsTheActiveUnitsKey()
        {
            DB_CP db = Db.DeepCopy();
            Localizer L = new Localizer(db);
            DemoUnit u = ProtocolsJobsTests.Unit(db, 50);
            // The first click has no serial number and raises a message box. The second, with
            // serial and key filled in, queues the activation.
            List<string> messages = Steps(() => new frmSmartLiteActivation(db, L, u.IdCar, true).ShowDialog(), f =>
            {
                Click(f, "btnActivation");
                Find(f, "txtSN").Text = "123";
                Find(f, "txtSmsKey").Text = "k'1";
                Click(f, "btnActivation");
            });
            // The texts of both message boxes, in order: the missing serial number, then the
            // success.
            Assert.Equal(new[] { "chybi seriove cislo", "MJ byla uspesne aktivovana" }, messages);
            // The activation SMS is archived with direction IN, and the key is kept exactly as
            // typed, quote included.
            Assert.Equal("IN $etsmart VER sn(123) smskey(k'1)", ProtocolsJobsTests.Sql(db, "select smer || ' ' || sms_text from etuser.sms_archive where id_car = " + u.IdCar));

            // With serial and key saved, the dialog opened with false shows them, and shows the
            // serial's RealTime in lblDate as dd.MM.yyyy HH:mm:ss.
            new BBParam(db, u.IdMj, "Serial_Number", "MJ", 0, "123", "123") { RealTime = ProtocolsJobsTests.T }.Save();
            new BBParam(db, u.IdMj, "SmsKey", "MJ", 0, "k1", "k1").Save();
            Steps(() => new frmSmartLiteActivation(db, L, u.IdCar, false).ShowDialog(), f =>
            {
                Assert.Equal("123 k1 05.03.2024 10:20:30", Find(f, "txtSN").Text + " " + Find(f, "txtSmsKey").Text + " " + Find(f, "lblDate").Text);
                f.Close();
            });
        }
    }
}
