/*
 * Inserts rows directly into register tables and reads them back through Common's list classes. It
 * covers map points with their cars and drivers, a fuelling correction, currency rates with a fuel
 * bill, and a batch of small code lists. Unique names and fresh cars keep each test's rows apart.
 * T0 gives every test the same local starting time, and Utc turns it into the UTC text the inserts
 * store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Xunit;
using static Common.CommonObjects;
using static Tests.WinFormsRunner;

namespace Tests
{
    /// <summary>
    /// Common's registers and code lists on the database (db/registers.sql), each test with rows of its own.
    /// </summary>
    public class RegistersTests
    {
        /// <summary>
        /// One Localizer is shared by every reader that takes one.
        /// </summary>
        private static readonly Localizer L = new Localizer();
        /// <summary>
        /// A fixed local time from which the tests derive all spans, so the results don't depend on
        /// the clock.
        /// </summary>
        private static readonly DateTime T0 = new DateTime(2021, 1, 11, 8, 0, 0, DateTimeKind.Local);
        /// <summary>
        /// Stores times as UTC text. The readers return them as local times equal to the T0-based
        /// values they are compared with.
        /// </summary>
        private static string Utc(DateTime t) => t.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss");

        /// <summary>
        /// The same name serves as plate and title, and Insert returns the new id.
        /// </summary>
        private static int NewCar(string name) { return Insert($"insert into etuser.car (spz, nazev) values ('{name}', '{name}')"); }

        [Fact]
        public void MapPointsOfACarAndOfADriverAndTheirItems()
        {
            DB_CP db = NewDb();
            string type = Unique("Mp");
            // The colours are stored as integers 255 and 65280. The reader turns 255 (0x0000FF)
            // into 0xFF0000, so the low byte becomes red, while 65280 (0x00FF00) stays green.
            Exec($"insert into etuser.map_point_type (type, backcolor, forecolor) values ('{type}', 255, 65280)");
            int car = NewCar(type), driver = Insert($"insert into etuser.driver (surname) values ('{type}')");
            Func<string, int> point = name => Insert($"insert into etuser.map_point (type, name, radius, wgs_x, wgs_y) values ('{type}', '{name}', 300, 14.4, 50.1)");
            int depot = point("Depot"), home = point("Home");
            // Depot is linked to the car with flag 1 and Home to the driver with flag 0.
            // LoadItems' bool picks the flag, so Depot with false finds nothing.
            Exec($"insert into etuser.map_point_item values ({depot}, 1, {car}), ({home}, 0, {driver})");

            // Each filtered list holds key 0 plus the one point linked to the given car or driver.
            // Passing -1 drops that filter, as the unfiltered list below shows.
            Assert.Equal(new[] { 0, depot }, new CMapPoints(db, L, car, -1).Keys);
            Assert.Equal(new[] { 0, home }, new CMapPoints(db, L, -1, driver).Keys);
            Assert.Equal(new[] { car }, CMapPoint.LoadItems(db, depot, true).Keys);
            Assert.Empty(CMapPoint.LoadItems(db, depot, false));
            Assert.Equal(new[] { driver }, CMapPoint.LoadItems(db, home, false).Keys);
            // The whole list takes its colours from the points' types
            CMapPoint p = new CMapPoints(db, L, -1, -1)[depot];
            // Masking with 0xFFFFFF strips the alpha byte so only the RGB values are compared.
            Assert.Equal(("Depot", 300.0, 14.4, 50.1, 0xFF0000, 0x00FF00), (p.Name, p.Radius, p.Wgs.x, p.Wgs.y, p.BC.ToArgb() & 0xFFFFFF, p.FC.ToArgb() & 0xFFFFFF));
        }

        // CFuelCorrs is the fuel report's own list
        private class FuelEntries : FEFuelEntries
        {
            /// <summary>
            /// Returns the stored correction amounts for the car in the same T0 ± 1 h window the
            /// report uses.
            /// </summary>
            public static List<double> Corrections(DB_CP db, int car) =>
                new CFuelCorrs(db, car, T0.AddHours(-1), T0.AddHours(1)).Select(c => c.Amount).ToList();
        }

        [Fact]
        public void AFuellingGetsOneCorrectionThatTheNextReportReadsBack()
        {
            DB_CP db = NewDb();
            int car = NewCar(Unique("Fc"));
            // The T0 ± 1 h window and the correction limits of 2 and 10 are the settings
            // ModifyFuelEntries reads for this car.
            FECarInfo ci = new FECarInfo
            {
                DBCP = db, m_iCarID = car, m_dtTimeFrom = T0.AddHours(-1), m_dtTimeTo = T0.AddHours(1),
                DBSettings = new ETDBSettings(db) { FuelCorrMin = 2, FuelCorrMax = 10 },
                Data = new History { MjParams = new CarMJParams() }, Fuels = new CFuels(), TerminalData = new TerminalDataCollection(db)
            };
            // A stop where the tank rose by 45 l and 50 l were bought
            Func<double> report = () =>
            {
                // The tank goes from 10 to 55, a 45 l rise, against 50 l bought. The correction
                // must land between 48 and 52.
                FEFuelEvents events = new FEFuelEvents { new FEFuelEvent { m_dtTime = T0, m_dFuelBegin = 10, m_dFuelEnd = 55, m_dFuelling = 50 } };
                FEFuelEntries.ModifyFuelEntries(ci, events);
                return events[0].m_dFuelCorr;
            };
            double first = report();
            Assert.InRange(first, 48, 52);
            // A second run gives the same value and Corrections still holds a single amount, so
            // rerunning the report reads the stored correction instead of adding another.
            Assert.Equal(first, report());
            Assert.Equal(new[] { first }, FuelEntries.Corrections(db, car));
        }

        [Fact]
        public void ArchivedRatesAreReadBackAndConvertAFuelBill()
        {
            DB_CP db = NewDb();
            string code = Unique("C"), home = Unique("H");
            Exec($"insert into etuser.currency (currency_code, currency_text, abbrev) values ('{code}', 'Test', 'tc')");
            SpedUtils.CPriceCurrency listed = new SpedUtils.CPriceCurrencies(db, L).Single(c => c.Code == code);
            Assert.Equal(("Test", "tc"), (listed.Name, listed.Abbrev));

            // A currency with no archived rate reads an exchange of 1.0.
            CCURRENCIES rates = new CCURRENCIES(db, home);
            Assert.Equal(1.0, rates[code].Exchange);
            foreach (var (day, rate) in new[] { (1, 25.5), (2, 26.0) })
            {
                // Each pass archives a rate valid from T0's day plus one or two. A fresh
                // CCURRENCIES then reads the later rate, 26.0.
                rates.ValidFrom = T0.Date.AddDays(day);
                rates[code].Exchange = rate;
                Assert.True(rates.SaveArchive(db) > 0);
            }
            Assert.Equal(26.0, new CCURRENCIES(db, home)[code].Exchange);

            int car = NewCar(code);
            // Two bills of 40 l for 100, at T0 and a day later. Loading T0 ± 1 h keeps only the
            // first.
            Exec($"insert into etuser.fuel (id_car, type, date, currency, amount, price_vat) values ({car}, 1, '{Utc(T0)}', '{code}', 40, 100)," +
                $" ({car}, 1, '{Utc(T0.AddDays(1))}', '{code}', 40, 100)");
            CFuels fuels = new CFuels();
            fuels.Load(car, T0.AddHours(-1), T0.AddHours(1), db);
            Assert.Equal((T0, 40f), (fuels.Single().Date, fuels.Amount));
            // 2600 is the one bill's 100 times 26.0, the later of the two archived rates, not the
            // 25.5 from the day before.
            Assert.Equal(2600f, fuels.PriceVat(db, home));
        }

        [Fact]
        public void PlainListsFilteredByTheirParameter()
        {
            DB_CP db = NewDb();
            string name = Unique("Reg");
            int car = NewCar(name), other = NewCar(name + "o"), centre = Insert($"insert into etuser.car_centre (name) values ('{name}')");
            // Centre -1 reads back with an empty name, and the open date_to reads back as
            // DateTime.MaxValue.
            Exec($"insert into etuser.car_centre_history (id_car, id_centre, date_from, date_to) values ({car}, -1, '{Utc(T0)}', '{Utc(T0.AddDays(1))}')," +
                $" ({car}, {centre}, '{Utc(T0.AddDays(1))}', null), ({other}, {centre}, '{Utc(T0)}', '{Utc(T0.AddHours(1))}')");
            Assert.Equal(new[] { ("", T0, T0.AddDays(1)), (name, T0.AddDays(1), DateTime.MaxValue) },
                new CarCentreHistories(db, car).Select(h => (h.Name, h.From, h.To)));
            // By centre over T0+2 to T0+3, the car's open row is cut to the window. The other
            // car's row ended before the window, so it is left out.
            Assert.Equal(new[] { (car, T0.AddDays(2), T0.AddDays(3)) },
                new CarCentreHistories(db, centre, T0.AddDays(2), T0.AddDays(3)).Select(h => (h.IdCar, h.From, h.To)));

            int user = Insert($"insert into etuser.users (cid, nazev, heslo, firstname, lastname) values ('{name}', '{name}', '', 'Jan', 'Novak')");
            CUserId u = new CUsersId(db)[user];
            // Name is the last name, a space, then the first name.
            Assert.Equal((name, "Novak Jan"), (u.Cid, u.Name));
            Exec($"insert into etuser.client_access (id_user, id_car, date_from) values ({user}, {car}, '{Utc(T0)}')");
            // A missing date_to again reads back as DateTime.MaxValue, and CarSpz is the car's
            // plate.
            Assert.Equal(new[] { (car, name, T0, DateTime.MaxValue) }, new UserAccesses(user, db).Select(a => (a.IdCar, a.CarSpz, a.From, a.To)));

            Exec($"insert into etuser.recalc (id_car, id_input, src_value_min, src_value_max, dest_value_min, dest_value_max, coeff_a, coeff_b)" +
                $" values ({car}, 5, 10, 20, 50, 60, 1, 40), ({car}, 5, 0, 10, 0, 50, 5, 0), ({other}, 5, 0, 100, 0, 1, 0, 1)");
            CRecalcSet set = new CRecalcSet(db, car, 5, 0);
            Assert.Equal((25.0, 55.0), (set.Calc(5), set.Calc(15)));

            int group = Insert($"insert into etuser.groups (type, name, id_user) values (3, '{name}', {user})");
            Assert.Equal(name, new DriverGroup(db, group).Name);
            Assert.Contains(new DriverGroups(db), g => g.Id == group);

            int report = Insert($"insert into etuser.report_type (cid, name, flags) values ('{name}', 'Report', 4)");
            Assert.Equal(report, new CReport(db, -1, name).ID);
            Assert.Equal(name, new CReport(db, report, null).CID);
            // The report's flags are 4: filtering by 4 lists it and filtering by 1 doesn't.
            Assert.Contains(new CReports(db, 4), r => r.ID == report);
            Assert.DoesNotContain(new CReports(db, 1), r => r.ID == report);

            int producer = Insert($"insert into etuser.car_producer (nazev) values ('{name}')");
            int variant = Insert($"insert into etuser.car_variant (name) values ('{name}')");
            int trailer = Insert($"insert into etuser.trailer_type (nazev) values ('{name}')");
            Assert.Equal((name, name, name), (new CarProducers(db, producer).Single().Name, new CarVariants(db, variant).Single().Name,
                new TrailerTypes(db, trailer).Single().Name));
            Exec($"insert into etuser.sped_fuel_card (name, \"desc\", id_external) values ('{name}', '{name}', 'F1');" +
                $" insert into etuser.sped_expanses_type (name, \"desc\", id_external) values ('{name}', '{name}', 'E1')");
            // Searching with the upper-cased name still finds the fuel card.
            Assert.Equal(("F1", "E1"), (new CFuelCards(db).Find(name.ToUpper()).IdExternal, new CExpansesTypes(db).Find(name).IdExternal));
        }
    }
}
