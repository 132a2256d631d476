// Example host of MelnoVo: a route, a map image and a location lookup from the server at BASE (e.g. stubs/XServer),
// then Common's test of the servers (CMG), which records their response times in the database at DBHOST.
// Usage: MelnoVoExample BASE [DBHOST]    e.g. MelnoVoExample http://127.0.0.1:50030 127.0.0.1,14330
using System;
using Common;
using MelnoVo;

namespace MelnoVoExample
{
    static class Program
    {
        static void Main(string[] args)
        {
            // The base URL in args[0] is required; run without arguments, this line throws
            // IndexOutOfRangeException. The three service paths are appended to that base, and the
            // same strings are passed to the server test below.
            string map = args[0] + "/xmap/ws/XMap", route = args[0] + "/xroute/ws/XRoute", locate = args[0] + "/xlocate/ws/XLocate";

            MG_R_Route router = new MG_R_Route(route);
            MG_R_Request rreq = new MG_R_Request();
            MG_R_Response rres = new MG_R_Response();
            // The route runs between these two waypoints, both of link type MAIN. The order of
            // AddRouteWayPoint calls sets the start and the end.
            rreq.waypointsDesc.AddRouteWayPoint(new MG_R_RequestWaypoint(new MG_lPoint(1442170, 5008740), MG_R_LinkType.MAIN));
            rreq.waypointsDesc.AddRouteWayPoint(new MG_R_RequestWaypoint(new MG_lPoint(1660863, 4919506), MG_R_LinkType.MAIN));
            int rc = router.CalcRoute(rreq, rres);
            // A zero rc means success, and only then are the response fields read. Otherwise the
            // router's ToString() is printed instead.
            Console.WriteLine("route {0}: {1}", rc, rc != 0 ? router.ToString() : string.Format("{0} m, {1} s, {2} points, {3} manoeuvres",
                rres.totalDistance, rres.totalTime, rres.computedPoints.Length, rres.manoeuvres.Count));

            MG_M_Maps maps = new MG_M_Maps(map, "70");
            MG_M_Request mreq = new MG_M_Request(1400000, 5100000, 1700000, 4900000, 640, 480);
            // RenderMapBB fills the request object itself: VectImage and MapRectWGS are read from
            // mreq after the call, not from a separate response.
            rc = maps.RenderMapBB(mreq);
            Console.WriteLine("map {0}: {1}", rc, rc != 0 ? maps.ToString() : string.Format("{0}x{1} image of {2} {3} {4} {5}",
                mreq.VectImage.Width, mreq.VectImage.Height, mreq.MapRectWGS.left, mreq.MapRectWGS.top, mreq.MapRectWGS.right, mreq.MapRectWGS.bottom));

            MG_L_Locate locator = new MG_L_Locate(locate);
            MG_L_LocationRequest lreq = new MG_L_LocationRequest();
            MG_L_Response lres = new MG_L_Response();
            lreq.locations.AddLocation(new MG_L_Location(new MG_lPoint(1442170, 5008740)));
            rc = locator.findLocations(lreq, lres);
            // Only the first entry of the first result is read. A zero rc with an empty result
            // list would throw here.
            Console.WriteLine("locate {0}: {1}", rc, rc != 0 ? locator.ToString() : string.Format("{0} found at {1} {2}",
                lres.results[0].wrappedResultList.Length, lres.results[0].wrappedResultList[0].coordinates.point.x, lres.results[0].wrappedResultList[0].coordinates.point.y));

            // Without DBHOST the program stops after the three calls and skips the server test.
            if (args.Length < 2)
                return;
            ETSettings settings = new ETSettings(false);
            // Map_MGDefault is cleared and the three URLs are set to the ones the calls above
            // used.
            settings.Map_MGDefault = false;
            settings.Map_MGURL = map;
            settings.Map_MGRoute = route;
            settings.Map_MGLocate = locate;
            CMG.TestServices(settings, new ETDBSettings(new CommonObjects.DB_CP { DB_Type = DatabaseType.SQLServer, DB_Host = args[1],
                DB_DBName = "EchoTrack_Full", DB_UserName = "ETUser", DB_UserPassword = "atr", Lang = "CSY" }));
            // The services flag and the MG values are printed after TestServices, so they show
            // what that call left in settings.
            Console.WriteLine("servers {0}: map {1}, route {2}, locate {3}", settings.MgServices, settings.MG.Map, settings.MG.Route, settings.MG.Locate);
        }
    }
}
