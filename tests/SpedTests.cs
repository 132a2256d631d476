/*
 * Database tests for the freight-forwarding classes. Each test opens its own connection with NewDb
 * and inserts rows whose names come from Unique, using Insert, which returns the new row's id. It
 * then checks that the loading classes read those rows back and that each Save is seen by the next
 * load. Locations, routes, car jobs, work-type lists, groups, centres, user rights and change
 * records are covered in turn. Unique names and random ids let the tests filter out rows that
 * other tests or earlier runs leave in the same database.
 */
using System;
using System.Linq;
using Common;
using Xunit;
using static Common.CommonObjects;
using static Common.SpedUtils;
using static Tests.WinFormsRunner;

namespace Tests
{
    /// <summary>
    /// The freight-forwarding model's loads and saves (SpedUtils) against db/sped.sql.
    /// </summary>
    public class SpedTests
    {
        /// <summary>
        /// A Localizer without a connection, shared by every test in the class.
        /// </summary>
        private static readonly Localizer L = new Localizer();

        [Fact]
        public void LocationsAreListedForLocatingAndReadAsPlants()
        {
            DB_CP db = NewDb();
            string cc = Unique("C"), name = Unique("Plant");
            int country = Insert($"insert into etuser.country (cid, name) values ('{cc}', 'Test')");
            // A random customer id, so filtering CPlants by customer should match only the
            // location inserted here.
            int customer = new Random().Next(1000000, int.MaxValue);
            // The located row has coordinates, the bare row has none but has an external id; the
            // two lists below must tell them apart.
            int located = Insert("insert into etuser.sped_location (id_country, id_customer, location, city, postcode, street, wgs_x, wgs_y) " +
                $"values ({country}, {customer}, '{name}A', 'Brno', '60200', 'Hlavni', 16.6, 49.2)");
            int bare = Insert($"insert into etuser.sped_location (id_country, location, city, id_external) values ({country}, '{name}B', 'Zlin', 'EXT7')");

            ETDBSettings settings = new ETDBSettings(db);
            // With this order type, the list of locations to locate holds the bare row and leaves
            // out the one that already has WGS coordinates.
            settings.OrderType = ETDBSettings.ORDER_TYPE.Profit;
            var toLocate = new CLocationWgss(settings, db);
            Assert.Contains(toLocate, l => l.Id == bare && l.City == "Zlin" && l.CountryCode == cc);
            Assert.DoesNotContain(toLocate, l => l.Id == located);
            // With this order type, the external id is read as well.
            settings.OrderType = ETDBSettings.ORDER_TYPE.PrytanisDralaRelCZ;
            Assert.Equal("EXT7", new CLocationWgss(settings, db).Single(l => l.Id == bare).IdExternal);

            LocationInfo info = new LocationInfo(db, L, located);
            Assert.Equal(new object[] { country, "Brno", "60200", cc, "Hlavni" }, new object[] { info.CountryID, info.City, info.Postcode, info.CountryCode, info.Street });
            CPlant plant = new CPlant(db, L, located);
            Assert.Equal(16.6, plant.Wgs.x);
            // A location without coordinates gives a null Wgs rather than a zero point.
            Assert.Null(new CPlant(db, L, bare).Wgs);
            // The -1 arguments leave those filters unused, so only the customer filter applies
            // here and only the country filter in the next call.
            Assert.Equal(new[] { located }, new CPlants(db, L, settings, -1, customer, -1).Select(p => p.Id));
            // Both rows share the country, and they come back in the order A then B.
            Assert.Equal(new[] { name + "A", name + "B" }, new CPlants(db, L, settings, -1, -1, country).Select(p => p.Location));
        }

        [Fact]
        public void RouteIsSavedAndReadBack()
        {
            DB_CP db = NewDb();
            string name = Unique("Route");
            CRoute route = new CRoute(db)
            {
                Name = name, Note = "note", Distance = 210.5, Time = TimeSpan.FromHours(2), TimeFull = TimeSpan.FromHours(3),
                rs = new CRouteSettings(), CountryCodeBegin = "CZ", LocationBegin = "Brno", PostCodeBegin = "60200",
                CountryCodeEnd = "CZ", LocationEnd = "Praha", PostCodeEnd = "11000", IsPattern = true
            };
            // The first save must assign a positive IdRoute.
            route.Save(db, new ETSQLClass());
            Assert.True(route.IdRoute > 0);

            CRoute back = new CRoute(db, route.IdRoute);
            // The list checks TimeFull rather than Time, and the begin postcode together with the
            // end location, to show both ends were stored.
            Assert.Equal(new object[] { name, "note", 210.5, TimeSpan.FromHours(3), "Praha", "60200", true },
                new object[] { back.Name, back.Note, back.Distance, back.TimeFull, back.LocationEnd, back.PostCodeBegin, back.IsPattern });
            back.Name = name + "2";
            // Saving a loaded route must update its own row, so the id stays the same.
            back.Save(db, new ETSQLClass());
            Assert.Equal(route.IdRoute, back.IdRoute);
            Assert.Equal(name + "2", new CRoute(db, route.IdRoute).Name);
            // Renamed in the route list, which reads no points: the save keeps the new name
            CRoute listed = new CRoutes(db, L).Single(r => r.IdRoute == route.IdRoute);
            listed.Name = name + "3";
            listed.Save(db, new ETSQLClass());
            Assert.Equal(name + "3", new CRoute(db, route.IdRoute).Name);
            // A point added after the first save stays through the next, which reads the route's other stored parts
            route.Points.Add(new CRoutePoint(-1, EtCommonConstants.TRASY_POINT_TYPE.SIMPLE, "P", 1, 1, 0.5, TimeSpan.Zero, TimeSpan.Zero, TimeSpan.Zero, new WGS(16.6, 49.2), -1));
            route.Save(db, new ETSQLClass());
            Assert.Equal("P", new CRoute(db, route.IdRoute).Points.Single().Name);
        }

        [Fact]
        public void CarJobsAreSavedAndReadBack()
        {
            DB_CP db = NewDb();
            string name = Unique("Job");
            int car = Insert($"insert into etuser.car (spz, nazev) values ('{name}', '{name}')");
            int driver = Insert($"insert into etuser.driver (surname) values ('{name}')");
            int order = Insert($"insert into etuser.sped_order (name, id_driver) values ('{name}', {driver})");
            // Local kind, so the times can be compared after they come back from the database.
            DateTime from = new DateTime(2021, 3, 1, 8, 0, 0, DateTimeKind.Local);

            // Id -1 creates a new job that Save inserts.
            JobEntry job = new JobEntry(db, L, -1) { CarID = car, Type = JobEntry.Types.Other, From = from, To = from.AddHours(5), Name = name, Note = "n" };
            job.Save(db);
            // This constructor ties the job to the order, which links it to the order's driver.
            JobEntry forOrder = new JobEntry(db, L, JobEntry.Types.OrderNoRoute, order) { CarID = car, From = from.AddDays(1), To = from.AddDays(2), Name = "order" };
            forOrder.Save(db);

            Jobs jobs = new Jobs();
            jobs.Load(db, L, car, from.AddDays(-1), from.AddDays(3));
            // Both jobs fall inside the window, and they come back in time order.
            Assert.Equal(new[] { name, "order" }, jobs.Select(j => j.Name));
            Assert.Equal(new object[] { from, from.AddHours(5), "n", car }, new object[] { jobs[0].From, jobs[0].To, jobs[0].Note, jobs[0].CarID });
            Assert.Equal(name, new JobEntry(db, L, JobEntry.Types.OrderNoRoute, order).Order.Name);
            // The test expects an OrderNoRouteReal job to get the same MessageId as the order's
            // job.
            Assert.Equal(forOrder.MessageId, new JobEntry(db, L, -1) { Type = JobEntry.Types.OrderNoRouteReal }.MessageId);
            // The order's driver is on the car for the order's job
            Assert.Equal((DriverJobType.OnCar, car, name, "order", from.AddDays(1)),
                new DriverJobs(db, driver).Select(j => (j.Type, j.CarID, j.CarName, j.Name, j.From)).Single());

            // The job is reloaded by id, renamed and saved, and that save must update rather than
            // add a row.
            JobEntry again = new JobEntry(db, L, jobs[0].ID);
            again.Name = name + "2";
            again.Save(db);
            Jobs later = new Jobs();
            later.Load(db, L, car, from.AddHours(6), from.AddDays(3));
            // The window starts six hours after the first job began, after its five-hour span
            // ends, so only the order job is left.
            Assert.Equal(new[] { "order" }, later.Select(j => j.Name));
            Assert.Equal(name + "2", new JobEntry(db, L, jobs[0].ID).Name);

            // The car as the forwarding lists read it: every column up to the last (ActJob is set after all reads)
            SpedUtils.CarInfo info = new SpedUtils.CarInfo(db, L, car, 0);
            // ActJob stays -1 because the car has no job in progress.
            Assert.Equal(new object[] { name, car, true, -1 }, new object[] { info.SPZ, info.ID_ET, info.CarWithoutActiveOrder, info.ActJob });
            // The car list still finds a car by id after an earlier car is removed
            Insert($"insert into etuser.car (spz, nazev) values ('{name}B', '{name}B')");
            SpedUtils.Cars cars = new SpedUtils.Cars(db, L);
            // The last car is kept by reference, and removing the first shifts every index, so
            // ByID must find it by id and not by position.
            SpedUtils.CarInfo lastCar = cars[cars.Count - 1];
            cars.Remove(cars[0]);
            Assert.Same(lastCar, cars.ByID(lastCar.ID));
        }

        [Fact]
        public void CodeListsGroupsRightsAndChangesFollowTheirParameter()
        {
            DB_CP db = NewDb();
            string code = Unique("W"), name = Unique("G");
            // Two work types with different flags; the default list holds only the flag-2 one.
            Insert($"insert into etuser.terminal_type (flag, work_code) values (2, '{code}2')");
            Insert($"insert into etuser.terminal_type (flag, work_code) values (8, '{code}8')");
            Assert.Equal(new[] { code + "2" }, new CWorkTypes(db, L).Select(w => w.WorkCode).Where(c => c.StartsWith(code)));
            // With 8 as the argument, the list is built from the flag-8 rows instead.
            Assert.Equal(code + "8", new CWorkTypes(db, L, 8).GetName(code + "8"));
            Assert.DoesNotContain(new CWorkTypes(db, L, 8), w => w.WorkCode == code + "2");

            int group = Insert($"insert into etuser.groups (type, name, id_user) values (2, '{name}', 0)");
            // A second group with the same name but type 3, which the Cars lookup must not return.
            Insert($"insert into etuser.groups (type, name, id_user) values (3, '{name}', 0)");
            // Items no car has, so that no other test's car joins the group
            new ETSQLClass().Exec(db, $"insert into etuser.group_item values ({group}, 2000000005), ({group}, 2000000007)");
            Assert.Equal(new[] { group }, new CGroups(db, EtCommonConstants.GROUP_TYPE.Cars).Where(g => g.Name == name).Select(g => g.Id));
            // The group's items come back in the order the two ids were inserted.
            Assert.Equal(new[] { 2000000005, 2000000007 }, new CGroupItems(db, group).Select(i => i.IdItem));

            int centre = Insert($"insert into etuser.car_centre (name, id_external) values ('{name}', 'X1')");
            // A centre prints as its external id, a dash, then its name.
            Assert.Equal("X1 - " + name, new CCentre(db, L, centre).ToString());
            // An id that no transport system has gives an entry that prints as an empty string.
            Assert.Equal(string.Empty, new CTransportSystems(db, L).Find(-2).ToString());

            // A random rights group, so no earlier stored rights apply to it.
            int rightsGroup = new Random().Next(1000000, int.MaxValue);
            UserRights rights = new UserRights(db, L, -1, rightsGroup);
            rights[(int)USER_RIGHT.CarEdit].Active = true;
            rights.Save();
            // Every check reloads from the database, so it tests what Save stored and not what the
            // object still holds.
            rights = new UserRights(db, L, -1, rightsGroup);
            Assert.True(rights.Is(USER_RIGHT.CarEdit));
            rights[(int)USER_RIGHT.CarEdit].Active = false;
            rights[(int)USER_RIGHT.CarDetailes].Active = true;
            rights.Save();
            rights = new UserRights(db, L, -1, rightsGroup);
            Assert.Equal(new[] { false, true }, new[] { rights.Is(USER_RIGHT.CarEdit), rights.Is(USER_RIGHT.CarDetailes) });
            // With every right turned off, none stays stored
            rights[(int)USER_RIGHT.CarDetailes].Active = false;
            // Only CarDetailes was active, so this save leaves nothing active.
            rights.Save();
            Assert.False(new UserRights(db, L, -1, rightsGroup).Is(USER_RIGHT.CarDetailes));

            Changes changes = new Changes(db);
            // The first Load takes whatever changes were already there, so the later checks only
            // see the new one.
            changes.Load();
            Changes.Insert(db, CHANGE_TYPE.Car, group);
            changes.Load();
            // IdCar is expected to equal the item id given to Insert.
            Assert.Contains(changes, c => c.Type == CHANGE_TYPE.Car && c.IdItem == group && c.IdCar == group);
            changes.Load();
            // A further Load no longer returns the change, so loading uses up what it has read.
            Assert.DoesNotContain(changes, c => c.IdItem == group);
        }
    }
}
