/*
 * Runs MelnoVo's route, map and locate clients and Common's CMG.TestServices against XServer. The
 * Server fixture starts XServer once for the test class under mono on a free loopback port. Each
 * test builds request objects, calls a client with the fixture URL and checks the return code 0
 * and the filled response. An unreachable server is imitated by a port that was just freed with
 * nothing listening on it. The server-choice test seeds a timing row in the database to check
 * which times are reused and which are measured anew.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Common;
using MelnoVo;
using MelnoVo.XRoute;
using Xunit;

namespace Tests
{
    /// <summary>
    /// MelnoVo's route, map and locate jobs and Common's test of the servers, against stubs/XServer started here on a
    /// free loopback port.
    /// </summary>
    public class MelnoVoServerTests : IClassFixture<MelnoVoServerTests.Server>
    {
        /// <summary>
        /// A class fixture, so one server process serves every test in the class and is killed in
        /// Dispose.
        /// </summary>
        public class Server : IDisposable
        {
            public readonly string Url;
            private readonly Process process;

            public Server()
            {
                // The port is chosen before the start and passed to XServer on its command line.
                int port = FreePort();
                process = Process.Start(new ProcessStartInfo("mono", "XServer.exe " + port)
                {
                    UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory
                });
                // Waits for the server's first line of output before using the URL, so requests
                // don't arrive before it listens.
                process.StandardOutput.ReadLine();
                Url = "http://127.0.0.1:" + port + "/";
            }

            public void Dispose()
            {
                // WaitForExit after Kill makes sure the process has ended before the test run
                // moves on.
                process.Kill();
                process.WaitForExit();
            }
        }

        /// <summary>
        /// Points given as x then y. The tests compare them as (x, y) tuples.
        /// </summary>
        private static readonly MG_lPoint Praha = new MG_lPoint(1442170, 5008740), Jihlava = new MG_lPoint(1559060, 4939610),
            Brno = new MG_lPoint(1660863, 4919506);
        private readonly string url;

        public MelnoVoServerTests(Server server)
        {
            url = server.Url;
        }

        private static int FreePort()
        {
            // Port 0 lets the system pick a free port, which is read and then released by stopping
            // the listener.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>
        /// Each point becomes a MAIN waypoint in the given order, so the first is the start and the
        /// last the destination.
        /// </summary>
        private static MG_R_Request Request(params MG_lPoint[] points)
        {
            MG_R_Request req = new MG_R_Request();
            foreach (MG_lPoint p in points)
                req.waypointsDesc.AddRouteWayPoint(new MG_R_RequestWaypoint(p, MG_R_LinkType.MAIN));
            return req;
        }

        private static (long, long) Xy(MG_lPoint p)
        {
            return (p.x, p.y);
        }

        [Fact]
        public void RouteThroughThreeWaypoints()
        {
            MG_R_Response res = new MG_R_Response();
            Assert.Equal(0, new MG_R_Route(url).CalcRoute(Request(Praha, Jihlava, Brno), res));

            // 185 km straight from Praha to Brno, a little more through Jihlava; 60 km/h
            Assert.InRange(res.totalDistance, 186000, 200000);
            // At 60 km/h one metre takes 0.06 s. For example, 190000 m gives 11400 s, and a
            // tolerance of ±1 s is allowed.
            Assert.InRange(res.totalTime, res.totalDistance * 0.06 - 1, res.totalDistance * 0.06 + 1);
            MG_R_ComputedPoint last = res.computedPoints.Last();
            Assert.Equal(Xy(Praha), Xy(res.computedPoints[0].coordWGS));
            // The last computed point is Brno and carries the route totals as its accumulated
            // distance and time.
            Assert.Equal((Xy(Brno), (double)res.totalDistance, (double)res.totalTime), (Xy(last.coordWGS), last.accDist, last.accTime));
            // the points between the waypoints get distance and time spread along the way
            Assert.All(res.computedPoints.Zip(res.computedPoints.Skip(1), (a, b) => b.accDist > a.accDist && b.accTime > a.accTime), Assert.True);

            // The waypoint types come back in order: start, via and destination.
            Assert.Equal("START VIA DEST", string.Join(" ", res.waypoints.Select(w => w.wayPointType)));
            MG_R_ResponseWaypoint via = res.waypoints[1];
            // polyIdx points into computedPoints. The point there is Jihlava and has the same
            // accumulated distance as the waypoint.
            Assert.Equal((Xy(Jihlava), (double)via.accDist), (Xy(res.computedPoints[via.polyIdx].coordWGS), res.computedPoints[via.polyIdx].accDist));
            // The last manoeuvre is the destination, at Brno.
            Assert.Equal((Xy(Brno), MG_R_Manoeuvre.TYPE.DESTINATION), (Xy(res.manoeuvres.Last().coordWGS), res.manoeuvres.Last().type));
        }

        [Fact]
        public void TollRouteFallsBackToAPlainRouteWhenTheTollFails()
        {
            MG_R_Route route = new MG_R_Route(url);
            MG_R_Request req = Request(Praha, Brno);
            req.calculateToll = true;
            MG_R_Response res = new MG_R_Response();
            // without a vehicle the server's toll calculation fails: the plain route comes back without toll
            Assert.Equal(0, route.CalcRoute(req, res));
            // With only two waypoints the distance stays close to the straight 185 km.
            Assert.InRange(res.totalDistance, 185000, 187000);
            Assert.Empty(res.tollCountryInfos);

            // Giving the number of axles lets the toll calculation succeed. It returns one country
            // whose toll distance equals the whole route.
            req.vehicleOptions.AddVehicleOption(new VehicleOption { parameter = VehicleParameter.NUMBER_OF_AXLES, value = "4" });
            Assert.Equal(0, route.CalcRoute(req, res));
            Assert.Equal(res.totalDistance, Assert.Single(res.tollCountryInfos).tollDistance);
        }

        [Fact]
        public void MapImageOfARectangle()
        {
            // The rectangle is given as left, top, right, bottom, with top above bottom, plus an
            // image size of 320 × 200.
            MG_M_Request req = new MG_M_Request(1400000, 5100000, 1700000, 4900000, 320, 200);
            Assert.Equal(0, new MG_M_Maps(url, "70").RenderMapBB(req));
            Assert.Equal(new Size(320, 200), req.VectImage.Size);
            Assert.Equal(ImageFormat.Jpeg, req.VectImage.RawFormat);
            // The response echoes the requested rectangle as MapRectWGS.
            Assert.Equal((1400000L, 5100000L, 1700000L, 4900000L), (req.MapRectWGS.left, req.MapRectWGS.top, req.MapRectWGS.right, req.MapRectWGS.bottom));
        }

        [Fact]
        public void LocationsAtTheGivenPoints()
        {
            MG_L_LocationRequest req = new MG_L_LocationRequest();
            req.locations.AddLocation(new MG_L_Location(Praha));
            req.locations.AddLocation(new MG_L_Location(Brno));
            MG_L_Response res = new MG_L_Response();
            Assert.Equal(0, new MG_L_Locate(url).findLocations(req, res));
            // The first match of each result lies at the requested point, in request order,
            // flattened to x, y pairs.
            Assert.Equal(new[] { Praha.x, Praha.y, Brno.x, Brno.y },
                res.results.SelectMany(r => new[] { (long)r.wrappedResultList[0].coordinates.point.x, (long)r.wrappedResultList[0].coordinates.point.y }));
        }

        [Fact]
        public void UnreachableServerGivesCodeOneAndTheError()
        {
            // A port that was just freed with nothing listening. Each client then returns 1, and
            // the route client's ToString carries the connection error.
            string dead = "http://127.0.0.1:" + FreePort() + "/";
            MG_R_Route route = new MG_R_Route(dead);
            Assert.Equal(1, route.CalcRoute(Request(Praha, Brno), new MG_R_Response()));
            Assert.Contains("Connection refused", route.ToString());
            Assert.Equal(1, new MG_M_Maps(dead, "70").RenderMapBB(new MG_M_Request(0, 10, 10, 0, 8, 8)));
            Assert.Equal(1, new MG_L_Locate(dead).findLocations(new MG_L_LocationRequest(), new MG_L_Response()));
        }

        [Fact]
        public void ServerTestPicksTheFastestServerAndRecordsTheTimes()
        {
            CommonObjects.DB_CP db = WinFormsRunner.Db.DeepCopy();
            ETDBSettings dbSettings = new ETDBSettings(db);
            // A random client address keeps the MapAccess rows of this test apart from any others.
            dbSettings.m_sLocalIp = Guid.NewGuid().ToString();
            // Three route servers: slow, fast, and one with nothing listening.
            string slow = url + "xroute/slow", fast = url + "xroute/fast", dead = "http://127.0.0.1:" + FreePort() + "/xroute";
            ETSQLClass sql = new ETSQLClass();
            // measured 15 s earlier from this client, so not measured again
            sql.Exec(db, string.Format("execute etuser.MapAccess_Save @name='{0}', @client_ip='{1}', @time=15000", slow, dbSettings.m_sLocalIp));
            // the servers as the database's settings rows give them
            ETDataReader rd = sql.GetDr(db, string.Format("SELECT * FROM (VALUES ('MG_ROUTE1', '{0}', 0::float8), ('MG_ROUTE2', '{1}', 0), ('MG_ROUTE3', '{2}', 0), " +
                "('MG_URL', '{3}xmap', 70), ('MG_LOCATE', '{3}xlocate', 0)) s", slow, fast, dead, url));
            // MG.Load takes each settings row by its name, as the database's own rows would be
            // read.
            while (rd.Read())
                dbSettings.MG.Load(rd.GetString(0), rd);
            rd.Close();

            ETSettings settings = new ETSettings(false);
            // TestServices times the route servers, stores the fastest in settings.MG.Route and
            // sets the flags of the services that answered.
            CMG.TestServices(settings, dbSettings);
            Assert.Equal(fast, settings.MG.Route);
            Assert.Equal(CommonObjects.MG_SERVICES.Map | CommonObjects.MG_SERVICES.Route | CommonObjects.MG_SERVICES.Locate, settings.MgServices);

            Dictionary<string, int> times = new Dictionary<string, int>();
            rd = sql.GetDr(db, string.Format("execute etuser.MapAccess_Get @client_ip='{0}'", dbSettings.m_sLocalIp));
            while (rd.Read())
                times[rd.GetString("name")] = rd.GetInt32("time");
            rd.Close();
            // slow keeps the seeded 15000 because it is not measured again, and dead is stored as
            // -1. Five rows: three route servers, map and locate.
            Assert.Equal((15000, -1, 5), (times[slow], times[dead], times.Count));
            // fast was actually measured, and it took less time than the seeded slow value.
            Assert.InRange(times[fast], 0, 15000);
        }
    }
}
