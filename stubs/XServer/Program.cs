// Stand-in for the routing, map and geocoding SOAP server (PTV xServer: XRoute, XMap, XLocate) that MelnoVo's
// clients call. SOAP 1.1 over HTTP on 127.0.0.1 (any path); coordinates in PTV_GEODECIMAL (degrees x 100000).
// It has no road network and no map data: a route runs straight from waypoint to waypoint (great-circle distance on
// the 6371 km sphere, a fixed speed of 60 km/h), a map is a blank JPEG of the asked size showing the asked box, and a
// location is found at the point given. Toll is charged per km of the whole route in one country for a vehicle given
// in the country info options; without a vehicle the toll calculation fails.
// Usage: XServer PORT
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace XServer
{
    static class Program
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/", Common = "http://common.xserver.ptvag.com",
            Wrap = "http://wrappertypes.service.jabba.ptvag.com";
        const double Speed = 60 / 3.6, Radius = 6371000;
        const int Steps = 4, TollPerKm = 5;
        /// <summary>
        /// Every segment, station and toll entry carries this one country code wherever the points
        /// lie, whereas xRoute reports the country each part of the route runs through.
        /// </summary>
        const string Country = "CZ";

        static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("XServer stand-in on 127.0.0.1:" + args[0]);
            while (true)
                Answer(listener.GetContext());
        }

        static void Answer(HttpListenerContext c)
        {
            XElement reply;
            try
            {
                XElement op = XDocument.Load(c.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
                XNamespace ns = op.Name.Namespace;
                object result;
                switch (op.Name.LocalName)
                {
                    case "calculateRoute": result = Route(op, ns, out double d); break;
                    case "calculateExtendedRoute": result = new object[] { Toll(op, ns, out XElement[] route), new XElement(ns + "route", route) }; break;
                    case "renderMapBoundingBox": result = Map(op, ns); break;
                    // Each location yields exactly one result holding only the coordinates it was
                    // given, without the address fields that xLocate fills in.
                    case "findLocations": result = op.Element(ns + "locations").Elements().Select(l => new XElement(ns + "AddressResponse",
                        new XElement(ns + "wrappedResultList", new XElement(ns + "ResultAddress", new XElement(ns + "coordinates", l.Element(ns + "coordinate").Elements()))))); break;
                    default: throw new Exception("unknown operation " + op.Name);
                }
                reply = new XElement(ns + (op.Name.LocalName + "Response"), new XElement(ns + "result", result));
            }
            catch (Exception e)
            {
                c.Response.StatusCode = 500;
                reply = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", e.Message));
            }
            byte[] body = Encoding.UTF8.GetBytes(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", reply)).ToString());
            c.Response.ContentType = "text/xml; charset=utf-8";
            c.Response.OutputStream.Write(body, 0, body.Length);
            c.Response.Close();
        }

        static double[] Xy(XElement e)
        {
            XElement p = e.DescendantsAndSelf(Common + "point").First();
            return new[] { (double)p.Attribute("x"), (double)p.Attribute("y") };
        }

        static XElement Point(XName name, double[] p)
        {
            return new XElement(name, new XElement(Common + "point", new XAttribute("x", p[0]), new XAttribute("y", p[1])));
        }

        static double Distance(double[] a, double[] b)
        {
            double r = Math.PI / 180 / 100000, dLat = (b[1] - a[1]) * r, dLon = (b[0] - a[0]) * r;
            double h = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(a[1] * r) * Math.Cos(b[1] * r) * Math.Pow(Math.Sin(dLon / 2), 2);
            return 2 * Radius * Math.Asin(Math.Sqrt(h));
        }

        /// <summary>
        /// One segment per leg, each cut into Steps equal pieces of the polygon; a station and a manoeuvre at each
        /// waypoint after the first.
        /// </summary>
        static XElement[] Route(XElement op, XNamespace ns, out double dist)
        {
            List<double[]> wps = op.Element(ns + "waypoints").Elements().Select(Xy).ToList(), poly = new List<double[]> { wps[0] };
            XElement segs = new XElement(ns + "wrappedSegments"), mans = new XElement(ns + "wrappedManoeuvres");
            XElement stations = new XElement(ns + "wrappedStations", Station(ns, wps[0], 0, 0, 0, "START"));
            dist = 0;
            for (int i = 1; i < wps.Count; i++)
            {
                double[] a = wps[i - 1], b = wps[i];
                for (int s = 1; s <= Steps; s++)
                    poly.Add(new[] { a[0] + (b[0] - a[0]) * s / Steps, a[1] + (b[1] - a[1]) * s / Steps });
                dist += Distance(a, b);
                int d = (int)Math.Round(dist), t = (int)Math.Round(dist / Speed);
                bool last = i == wps.Count - 1;
                // Every segment gets the network class MAIN_ROAD, whereas xRoute gives each
                // segment the class of the roads it uses.
                segs.Add(new XElement(ns + "RouteListSegment", new XAttribute("accDist", d), new XAttribute("accTime", t), new XAttribute("countryCode", Country),
                    new XAttribute("firstPolyIdx", (i - 1) * Steps), new XAttribute("polyC", Steps + 1), new XAttribute("nC", "MAIN_ROAD")));
                stations.Add(Station(ns, b, d, t, i - 1, last ? "DEST" : "VIA"));
                // Manoeuvres come only at waypoints and point to no direction or location info
                // (index -1), whereas xRoute also lists the turns along the way.
                mans.Add(new XElement(ns + "RouteManoeuvre", new XAttribute("dirInfoIdx", -1), new XAttribute("locInfoIdx", -1),
                    new XAttribute("manoeuvreDesc", last ? "Arrive at the destination" : "Pass waypoint " + i), new XAttribute("manoeuvreType", last ? "DESTINATION" : "VIA"),
                    new XAttribute("routeListSegmentIdx", i - 1)));
            }
            return new[] {
                new XElement(ns + "info", new XAttribute("distance", (int)Math.Round(dist)), new XAttribute("time", (int)Math.Round(dist / Speed))),
                mans,
                new XElement(ns + "polygon", new XElement(Common + "lineString", new XElement(Common + "wrappedPoints",
                    poly.Select(p => new XElement(Common + "PlainPoint", new XAttribute("x", p[0]), new XAttribute("y", p[1])))))),
                segs, stations,
                new XElement(ns + "totalRectangle", Point(ns + "leftBottom", new[] { wps.Min(p => p[0]), wps.Min(p => p[1]) }),
                    Point(ns + "rightTop", new[] { wps.Max(p => p[0]), wps.Max(p => p[1]) }))
            };
        }

        static XElement Station(XNamespace ns, double[] p, int dist, int time, int segment, string type)
        {
            return new XElement(ns + "WayPoint", new XAttribute("accDist", dist), new XAttribute("accTime", time), new XAttribute("countryCode", Country),
                new XAttribute("polyIdx", segment * Steps + (type == "START" ? 0 : Steps)), new XAttribute("segmentIdx", segment), new XAttribute("wayPointType", type),
                Point(ns + "locationCoord", p), Point(ns + "matchCoord", p));
        }

        static XElement Toll(XElement op, XNamespace ns, out XElement[] route)
        {
            route = Route(op, ns, out double dist);
            if (op.Element(ns + "countryInfoOptions")?.Element(ns + "wrappedOptions")?.HasElements != true)
                throw new Exception("calculating toll information failed: no vehicle given");
            return new XElement(ns + "wrappedCountryInfos", new XElement(ns + "CountryInfo",
                new XAttribute("countryCode", Country), new XAttribute("currency", "CZK"), new XAttribute("currencyName", "CZK"),
                new XElement(ns + "wrappedPerTypeTollDistance", new XElement(Wrap + "Int", (int)Math.Round(dist))),
                new XElement(ns + "wrappedPerTypeTollPrice", new XElement(Wrap + "Int", (int)Math.Round(dist / 1000 * TollPerKm)))));
        }

        static XElement[] Map(XElement op, XNamespace ns)
        {
            XElement info = op.Element(ns + "imageInfo");
            MemoryStream jpg = new MemoryStream();
            using (Bitmap b = new Bitmap((int)info.Attribute("width"), (int)info.Attribute("height")))
            {
                using (Graphics g = Graphics.FromImage(b))
                    g.Clear(Color.White);
                b.Save(jpg, ImageFormat.Jpeg);
            }
            return new[] {
                new XElement(ns + "image", new XElement(ns + "rawImage", Convert.ToBase64String(jpg.ToArray()))),
                new XElement(ns + "visibleSection", new XElement(ns + "boundingBox", op.Element(ns + "boundingBox").Elements()))
            };
        }
    }
}
