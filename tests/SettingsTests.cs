/*
 * Saves settings through Common's classes and reads them back with fresh instances from the same
 * database, comparing what came back with what was set. Rows that the classes only read, such as
 * cars, event types and car groups, are inserted directly with SQL under unique names. Tests of
 * per-user settings run under a random user id from UserDb, so values stored by other tests can't
 * mix in.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Common;
using Xunit;
using static Common.CommonObjects;
using static Tests.WinFormsRunner;

namespace Tests
{
    /// <summary>
    /// Settings kept in the database, saved and read back through Common's classes as their callers use them.
    /// </summary>
    public class SettingsTests
    {
        private static readonly Localizer L = new Localizer();

        // A user of its own, so that per-user settings of other tests don't meet these.
        private static DB_CP UserDb() { DB_CP db = NewDb(); db.UserID = (BitConverter.ToInt32(Guid.NewGuid().ToByteArray(), 0) & 0x3FFFFFFF) + 100000; return db; }

        [Fact]
        public void BridgeSettingsAreSavedAndReadBackWithTheirEvents()
        {
            DB_CP db = NewDb();
            string spz = Unique("Br");
            int car = Insert($"insert into etuser.car (spz, nazev) values ('{spz}', '{spz}')");
            int type = Insert($"insert into etuser.bridge_acts_event_type (name, type, value) values ('{Unique("Ev")}', 1, 2)");
            CCarActsRequestEventTypes types = new CCarActsRequestEventTypes(db, L);
            DateTime from = DateTime.Now.AddDays(-1);
            // Drops the fraction of a second, so 10:15:30.4567 becomes 10:15:30. The exact
            // comparison after reading back then doesn't depend on how finely the stored time
            // keeps fractions.
            from = from.AddTicks(-(from.Ticks % TimeSpan.TicksPerSecond));

            // The apostrophe in the reference number checks that Save quotes text values.
            // m_date_to is left unset.
            CCarActsRequest acts = new CCarActsRequest(db, L, types) { m_id_car = car, m_reference_no = "R'1", m_trailer_spz = "TR 1", m_date_from = from };
            acts.Save();
            new CCarActsRequestEvent(db, L, types) { m_request_id = acts.m_id, m_event_type = types.ById(type), m_reason = "late" }.Save();
            CCarActsRequest read = new CCarActsRequest(db, L, types, acts.m_id);
            // An unset end reads back as DateTime.MaxValue and the request counts as active. The
            // car's spz comes back with the request, although only the car id was saved.
            Assert.Equal((car, spz, "R'1", "TR 1", from, DateTime.MaxValue, true), (read.m_id_car, read.m_car_spz, read.m_reference_no, read.m_trailer_spz, read.m_date_from, read.m_date_to, read.m_active));
            // The event is read back with its request, carrying the value 2 of the inserted type
            // row, and it is not yet sent.
            Assert.Equal(new[] { (type, (byte)2, "late", false) }, read.m_events.Select(e => (e.m_event_type.m_id, (byte)e.m_event_type.m_value, e.m_reason, e.m_sent)));

            // Ended yesterday: listed with all requests, not with the active ones
            read.m_date_to = from;
            read.Save();
            // The flag passed to the list chooses active requests only (true) or every request
            // (false). The ended request still holds its one event when listed.
            Assert.Contains(new CCarActsRequests(db, L, false), r => r.m_id == acts.m_id && !r.m_active && r.m_events.Count == 1);
            Assert.DoesNotContain(new CCarActsRequests(db, L, true), r => r.m_id == acts.m_id);

            // Another bridge keeps its cars apart
            CCars3cRequest s3c = new CCars3cRequest(db, L) { m_id_car = car };
            s3c.Save();
            // A request saved without a start reads back with DateTime.MinValue, unlike the
            // MaxValue of an unset end above.
            Assert.Contains(new CCars3cRequests(db, L, true), r => r.m_id == s3c.m_id && r.m_car_spz == spz && r.m_date_from == DateTime.MinValue);
            // The 3c request's id is not found among the GH track requests, so each kind of
            // request lists only its own rows.
            Assert.DoesNotContain(new CCarGHTrackRequests(db, L, false), r => r.m_id == s3c.m_id);
        }

        [Fact]
        public void EquipmentSettingsGroupIsSavedWithItsLimitsAndReadBack()
        {
            DB_CP db = NewDb();
            string name = Unique("Eq"), renamed = Unique("Eq");
            CarSettingsGroupParams saved = new CarSettingsGroupParams();
            // Starts from the defaults, so the limits not set below are saved with their default
            // values.
            saved.LoadDefault();
            saved[CarSettingsGroupParams.TYPE.MaxSpeed2Max] = 90;
            saved[CarSettingsGroupParams.TYPE.BrakeMax] = 30;
            // -1 marks a new group. Save writes the new row's id back through the ref parameter,
            // which the list check below relies on.
            int id = -1;
            saved.Save(db, ref id, name);
            Assert.Contains(new CarSettingsGroups(db), g => g.Id == id && g.Name == name);

            CarSettingsGroupParams read = new CarSettingsGroupParams();
            read.Load(db, id);
            // FreeRunMin was never set, so the expected 10 is the value the defaults give it.
            Assert.Equal((90.0, 30.0, 10.0), (read[CarSettingsGroupParams.TYPE.MaxSpeed2Max], read[CarSettingsGroupParams.TYPE.BrakeMax], read[CarSettingsGroupParams.TYPE.FreeRunMin]));

            int again = id;
            // Saving with the group's own id updates that row: the id stays the same and only the
            // name changes.
            saved.Save(db, ref again, renamed);
            Assert.Equal(id, again);
            Assert.Contains(new CarSettingsGroups(db), g => g.Id == id && g.Name == renamed);
        }

        [Fact]
        public void ColoursAreSavedAndReadBack()
        {
            DB_CP db = UserDb();
            ETColors_Sped_CarStatus scheme = new ETColors_Sped_CarStatus(db);
            // The default back colour of entry 0 is kept, to check that an entry left alone reads
            // back unchanged.
            int defaultBack = scheme[0].BC.ToArgb();
            scheme[2].BC = Color.FromArgb(255, 10, 20, 30);
            scheme[2].FC = Color.White;
            scheme.Save();
            ETColors_Sped_CarStatus read = new ETColors_Sped_CarStatus(db);
            Assert.Equal((Color.FromArgb(255, 10, 20, 30).ToArgb(), Color.White.ToArgb(), defaultBack), (read[2].BC.ToArgb(), read[2].FC.ToArgb(), read[0].BC.ToArgb()));

            string name = Unique("Cars");
            int group = Insert($"insert into etuser.groups (type, name, id_user) values (2, '{name}', 0)");
            CarGroups groups = new CarGroups(db);
            groups.Single(g => g.ID == group).BC = Color.FromArgb(40, 50, 60);
            groups.SaveColors();
            // Reading the group back by id checks both that the new colour was stored and that
            // SaveColors left the name as inserted.
            Assert.Equal((name, Color.FromArgb(40, 50, 60).ToArgb()), new CarGroups(db).Where(g => g.ID == group).Select(g => (g.Name, g.BC.ToArgb())).Single());

            CarStatusColors states = new CarStatusColors(db, L);
            Color back = states[0].BC;
            // The status colour read at the start is put back in finally, even when the assertion
            // throws, so the stored colour is left as it was found.
            try
            {
                states[0].BC = Color.FromArgb(1, 2, 3);
                states.SaveColors();
                Assert.Equal(Color.FromArgb(1, 2, 3), new CarStatusColors(db, L)[0].BC);
            }
            finally
            {
                states[0].BC = back;
                states.SaveColors();
            }
        }

        [Fact]
        public void ClientSettingsAreSavedReadAndDeleted()
        {
            DB_CP db = UserDb();
            ETUserDBSettings saved = new ETUserDBSettings(db);
            saved.OverViewLabel = 3;
            saved.SignalDescription = new Dictionary<string, string> { { "BI_01", "Door" }, { "BI_02", "Pump" } };
            saved.Logbook.Style = CLogbookSettings.STYLE.Runs;
            saved.Logbook.Columns[1].Visible = false;
            // The columns are assigned back through the setter after one item was changed, so
            // whatever the setter does with the list takes effect before Save.
            saved.Logbook.Columns = saved.Logbook.Columns;
            saved.Save();

            ETUserDBSettings read = new ETUserDBSettings(db);
            Assert.Equal((3, "Door", "Pump", CLogbookSettings.STYLE.Runs), (read.OverViewLabel, read.SignalDescription["BI_01"], read.SignalDescription["BI_02"], read.Logbook.Style));
            Assert.Equal(saved.Logbook.Columns.Select(c => c.Visible), read.Logbook.Columns.Select(c => c.Visible));
            Assert.False(read.Logbook.Columns[1].Visible);

            // A value replaces its row; signals left out are deleted
            read.OverViewLabel = 5;
            read.SignalDescription = new Dictionary<string, string> { { "BI_02", "Pump" } };
            read.Save();
            ETUserDBSettings again = new ETUserDBSettings(db);
            Assert.Equal(5, again.OverViewLabel);
            // The keys read back are exactly BI_02. BI_01's row is gone and the kept row isn't
            // duplicated.
            Assert.Equal(new[] { "BI_02" }, again.SignalDescription.Keys);
        }

        [Fact]
        public void SystemSettingIsSavedAndReadBackAndNoLicenceIsRead()
        {
            DB_CP db = NewDb();
            // Built with null and saved straight to the database, then read back as part of
            // ETDBSettings.
            CSettingsPresentation saved = new CSettingsPresentation(null) { Enabled = true, Delay = TimeSpan.FromSeconds(7) };
            saved.Views.Add(new CSettingsPresentationWgs(new WGS(14.5, 50.25), new WGS(15.5, 49.75)));
            saved.Save(db);

            CSettingsPresentation read = new ETDBSettings(db).Presentation;
            Assert.Equal((true, TimeSpan.FromSeconds(7), 1), (read.Enabled, read.Delay, read.Views.Count));
            // Comparing the exports also covers the view's corner coordinates, which the counts
            // above don't check.
            Assert.Equal(saved.Export(), read.Export());

            // GetKeyList is expected to return null, as no licence is read from this database.
            Assert.Null(new VelraRen.VelraRenVB().GetKeyList(db));
        }
    }
}
