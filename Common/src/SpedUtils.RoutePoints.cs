/*
 * Models a stored route in memory and converts it to and from the small_info and big_info byte
 * vectors read and written through the ETUser.Route_Get and ETUser.Route_Save procedures. CRoute
 * owns the route's settings, points, waypoints, invpoints, all-points and tolls, and its Points,
 * Waypoints and Invpoints getters load big_info on first read. Loading goes from a data reader
 * through ImportSmallInfo and ImportBigInfo. Save goes the other way through ExportSmallInfo and
 * ExportBigInfo, then stores the id returned by the procedure. The list classes expose their items
 * by index through small interfaces, so the export code can write them without knowing the
 * concrete types.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using MelnoVo;
using static Common.EtCommonConstants;
using static Common.CommonObjects;

namespace Common
{
    public partial class SpedUtils
    {

        /// <summary>
        /// Vehicle and routing preferences for a route; ExportSmallInfo writes all ten values into
        /// small_info.
        /// </summary>
        public class CRouteSettings
        {
            public int EmissiveClass;
            public int AxleCount;
            public int TotalWeight;
            public int Height;
            public int Length;
            public int RouteEfficiency;
            public int Toll;
            public int Highway;
            public int Ferry;
            public int Urban;


            /// <summary>
            /// Defaults used when no settings are given: 4 axles, emissive class 5, efficiency 100
            /// and the four road-type preferences at 50 each.
            /// </summary>
            public CRouteSettings()
            {
                AxleCount = 4;
                EmissiveClass = 5;
                TotalWeight = 15000;
                Height = 250;
                Length = 12500;
                RouteEfficiency = 100;
                Toll = Highway = Ferry = Urban = 50;
            }

            /// <summary>
            /// Parameters come in the same order ExportSmallInfo writes the fields (class, axles,
            /// efficiency, toll, highway, ferry, urban, weight, height, length), not in field
            /// declaration order, so match positions carefully when calling.
            /// </summary>
            public CRouteSettings(int ec, int ac, int re, int to, int hw, int fe, int ur, int tw, int he, int le)
            {
                EmissiveClass = ec;
                AxleCount = ac;
                RouteEfficiency = re;
                Toll = to;
                Highway = hw;
                Ferry = fe;
                Urban = ur;
                TotalWeight = tw;
                Height = he;
                Length = le;
            }
        }

        /// <summary>
        /// One user-entered stop of the route; its order in CRouteWaypoints is the stop order.
        /// </summary>
        public class CRouteWaypoint
        {
            public string CountryCode;
            public string Description;
            /// <summary>
            /// Index into the route's Points that this waypoint maps to; it starts as -1 and only
            /// FillIPointToWP assigns it.
            /// </summary>
            public int iPoint;
            public WGS Wgs;
            public MG_R_LinkType LinkType;
            public FLAGS Flags;
            public DateTime DateStart;
            public TimeSpan TimeFromBegin;

            public CRouteWaypoint(string countrycode, string description, WGS wgs, MG_R_LinkType linktype, FLAGS flags, DateTime datestart, TimeSpan timefrombegin)
            {
                iPoint = -1;
                CountryCode = countrycode;
                Description = description;
                Wgs = wgs;
                LinkType = linktype;
                Flags = flags;
                DateStart = datestart;
                TimeFromBegin = timefrombegin;
            }

            /// <summary>
            /// Country code and description joined with a comma, for example "CZ" and "Praha" give
            /// "CZ, Praha".
            /// </summary>
            public string Locality
            {
                get
                {
                    return string.Format("{0}, {1}", CountryCode, Description);
                }
            }

            /// <summary>
            /// Returns only the country code, so list controls show just the code and not the full
            /// locality.
            /// </summary>
            public override string ToString()
            {
                return CountryCode;
            }
        }

        /// <summary>
        /// Waypoint list that CRoute keeps and that ExportSmallInfo reads through the IWayPoints
        /// index accessors.
        /// </summary>
        public class CRouteWaypoints : List<CRouteWaypoint>, IWayPoints
        {


            public override string ToString()
            {
                return InfoFull;
            }

            /// <summary>
            /// Every waypoint as "code - description", using the WGS text when the description is
            /// empty; e.g. two stops give "CZ - Praha, DE - 50.1, 8.6" style output.
            /// </summary>
            public string InfoFull
            {
                get
                {
                    string s = string.Empty;

                    foreach (CRouteWaypoint wp in this)
                    {
                        s += string.Format(", {0} - {1}", wp.CountryCode, wp.Description.Length == 0 ? wp.Wgs.ToString() : wp.Description);
                    }

                    // Each item is prefixed with ", ", so Substring(2) removes the leading
                    // separator; an empty list yields an empty string.
                    return s.Length == 0 ? s : s.Substring(2);
                }
            }

            //
            // IWayPoints
            //

            public string CountryCode(int i)
            {
                return this[i].CountryCode;
            }

            public string Description(int i)
            {
                return this[i].Description;
            }

            public WGS Wgs(int i)
            {
                return this[i].Wgs;
            }

            /// <summary>
            /// Link type is narrowed to a byte because ExportSmallInfo writes it as a single byte
            /// from version 4 on.
            /// </summary>
            public byte LinkType(int i)
            {
                return (byte)this[i].LinkType;
            }

            public FLAGS Flags(int i)
            {
                return this[i].Flags;
            }

            public DateTime DateStart(int i)
            {
                return this[i].DateStart;
            }

            public TimeSpan TimeFromBegin(int i)
            {
                return this[i].TimeFromBegin;
            }
        }

        /// <summary>
        /// Pairs a WGS position with the index of the waypoint it belongs to.
        /// </summary>
        public class CRouteInvpoint
        {
            public int iWayPoint;
            public WGS Wgs;

            public CRouteInvpoint(int iw, WGS wgs)
            {
                iWayPoint = iw;
                Wgs = wgs;
            }

            public override string ToString()
            {
                return string.Format("WGS={0}, WP={1}", Wgs.ToString(), iWayPoint);
            }
        }

        /// <summary>
        /// Invpoint list exposed by index through IInvPoints.
        /// </summary>
        public class CRouteInvpoints : List<CRouteInvpoint>, IInvPoints
        {


            //
            // IInvPoints
            //
            public int IdWP(int i)
            {
                return this[i].iWayPoint;
            }

            public MG_lPoint Coordinates(int i)
            {
                // Degrees are scaled by 100000 and truncated to longs, so x 14.420761 becomes
                // 1442076; the same scaling is used in CRoutePoints.Coordinates.
                return new MG_lPoint((long)(this[i].Wgs.x * 100000), (long)(this[i].Wgs.y * 100000));
            }
        }

        /// <summary>
        /// Toll total for one country and currency, kept as integers and converted by the two
        /// derived properties.
        /// </summary>
        public class CToll
        {
            public string Country;
            public MelnoVo.XRoute.Currency Currency;
            public int Price;
            public int Distance;

            /// <summary>
            /// Price is kept in hundredths: 1234 gives 12.34.
            /// </summary>
            public double Price2
            {
                get
                {
                    return (double)Price / 100;
                }
            }

            /// <summary>
            /// Distance divided by 1000: 15500 gives 15.5 km.
            /// </summary>
            public double Distancekm
            {
                get
                {
                    return (double)Distance / 1000;
                }
            }
            public CToll(string country, MelnoVo.XRoute.Currency currency, int price, int distance)
            {
                Country = country;
                Currency = currency;
                Price = price;
                Distance = distance;
            }
        }

        /// <summary>
        /// Toll totals keyed by country plus currency text, so the same country with two currencies
        /// gives two entries; InfoFull reads the owning route's settings.
        /// </summary>
        public class CTolls : Dictionary<string, CToll>, ITolls
        {
            /// <summary>
            /// Owning route; InfoFull reads its rs for the emission class and axle count prefix.
            /// </summary>
            CRoute m_Route;

            public CTolls(CRoute Route)
            {
                m_Route = Route;
            }

            //
            // Methods
            //

            public void Add(CToll toll)
            {
                // The key is the country text followed by the currency enum name, e.g. "CZ" and
                // CZK give "CZCZK".
                string key = toll.Country + toll.Currency.ToString();

                // A repeated key adds distance and price into the CToll already stored, so the
                // passed object is dropped and the first one is changed in place.
                if (ContainsKey(key))
                {
                    this[key].Distance += toll.Distance;
                    this[key].Price += toll.Price;
                }
                else
                {
                    // Calls the Dictionary Add(string, CToll) overload, not this method again.
                    Add(key, toll);
                }
            }

            public override string ToString()
            {
                return InfoFull;
            }

            /// <summary>
            /// Shows the first entry's price rounded to whole units, with " + ..." when more
            /// entries exist, e.g. "12 EUR + ..."; an empty dictionary returns an empty string.
            /// </summary>
            public string InfoSmall
            {
                get
                {
                    foreach (KeyValuePair<string, CToll> pair1 in this)
                    {
                        // Returning inside the loop keeps only the first enumerated pair.
                        return string.Format("{0:0} {1}{2}", pair1.Value.Price2, pair1.Value.Currency.ToString(), Count > 1 ? " + ..." : string.Empty);
                    }
                    return string.Empty;
                }
            }

            /// <summary>
            /// Lists every entry and puts the route's class and axle count before them, e.g.
            /// "EURO5-4 - CZ:15.5 km 12.34 CZK, SK:8.0 km 3.10 EUR".
            /// </summary>
            public string InfoFull
            {
                get
                {
                    string s = string.Empty;

                    foreach (KeyValuePair<string, CToll> a in this)
                    {
                        s += string.Format(", {0}:{1:0.0} km {2:0.00} {3}", a.Value.Country, a.Value.Distancekm, a.Value.Price2, a.Value.Currency.ToString());
                    }


                    // The prefix is added only when entries exist; an empty dictionary returns an
                    // empty string without reading m_Route.
                    return s.Length == 0 ? s : string.Format("EURO{0}-{1} - {2}", m_Route.rs.EmissiveClass, m_Route.rs.AxleCount, s.Substring(2));
                }
            }

            /// <summary>
            /// Finds the i-th entry by walking the dictionary in enumeration order, so each call
            /// costs O(i); it returns null when i is not below Count.
            /// </summary>
            private CToll this[int i]
            {
                get
                {
                    int n = 0;

                    foreach (KeyValuePair<string, CToll> a in this)
                    {
                        if (i == n)
                            return a.Value;
                        n++;
                    }
                    return null;
                }
            }

            //
            // ITOLLS
            //

            public string Country(int i)
            {
                // The ITolls accessors use the position indexer, so a loop over 0..Count-1 sees
                // the same order InfoFull uses.
                return this[i].Country;
            }

            public MelnoVo.XRoute.Currency Currency(int i)
            {
                return this[i].Currency;
            }

            public int Price(int i)
            {
                return this[i].Price;
            }

            public int Distance(int i)
            {
                return this[i].Distance;
            }
        }



        /// <summary>
        /// One point of the calculated route with its display state (selection, colors, pixel
        /// position) and its route data.
        /// </summary>
        public class CRoutePoint : IId
        {
            public bool Selected;
            public Color FC;
            public Color BC;
            public Point Pixels;
            public int Id;
            /// <summary>
            /// Index of the waypoint this point belongs to, passed in by the caller.
            /// </summary>
            public int iWP;


            public TRASY_POINT_TYPE PointType;
            public string Name;
            public double Distance;
            public double DistanceEnd;
            public double Radius;
            public TimeSpan Time;
            public TimeSpan TimeEnd;
            public TimeSpan TimeStand;
            public WGS Wgs;
            public bool Recalculated;
            /// <summary>
            /// Projected coordinates derived from Wgs in the constructor.
            /// </summary>
            public PointF Meters;

            /// <summary>
            /// Exposes Id for the IId interface.
            /// </summary>
            public int GetId
            {
                get { return Id; }
            }
            public bool Visible = true;

            public CRoutePoint(int id, TRASY_POINT_TYPE pointtype, string name, double distance, double distanceend, double radius, TimeSpan time, TimeSpan timeend, TimeSpan timestand, WGS wgs, int iwp)
            {
                Id = id;
                PointType = pointtype;
                Name = name;
                Distance = distance;
                DistanceEnd = distanceend;
                Radius = radius;
                Time = time;
                TimeEnd = timeend;
                TimeStand = timestand;
                Wgs = wgs;
                // Meters is computed once here; assigning Wgs later does not update it.
                Meters = Souradnice.Wgs2Vsk(Wgs.ToPointF());
                Recalculated = false;
                Selected = false;
                FC = Color.White;
                BC = Color.Black;
                Pixels = Point.Empty;
                iWP = iwp;
            }

            public override string ToString()
            {
                return Name;
            }

            /// <summary>
            /// Sets colors by point type: SIMPLE gives white on gray, MAP_POINT white on brown;
            /// every other type keeps its current colors, which start as white on black.
            /// </summary>
            public void SetColor()
            {
                switch (PointType)
                {
                    case TRASY_POINT_TYPE.SIMPLE: FC = Color.White; BC = Color.Gray; break;
                    case TRASY_POINT_TYPE.MAP_POINT: FC = Color.White; BC = Color.Brown; break;

                    default: break;
                }
            }
        }

        /// <summary>
        /// Route point list exposed by index through IRoutePoints, with values converted to the
        /// scaled integer forms that interface returns.
        /// </summary>
        public class CRoutePoints : List<CRoutePoint>, IRoutePoints
        {
            //
            // IRoutePoints
            //

            public TRASY_POINT_TYPE pType(int i)
            {
                return this[i].PointType;
            }

            public int IdMP(int i)
            {
                return this[i].Id;
            }

            public MG_lPoint Coordinates(int i)
            {
                return new MG_lPoint((long)(this[i].Wgs.x * 100000), (long)(this[i].Wgs.y * 100000));
            }

            public long dist(int i)
            {
                // Distance is multiplied by 1000 and truncated, so 12.3456 becomes 12345.
                return (long)(this[i].Distance * 1000);
            }

            public long radius(int i)
            {
                // Radius uses the same x1000 truncation as dist.
                return (long)(this[i].Radius * 1000);
            }

            public TimeSpan ts(int i)
            {
                return this[i].Time;
            }

            public TimeSpan tsStand(int i)
            {
                return this[i].TimeStand;
            }

            public string Name(int i)
            {
                return this[i].Name;
            }

            public int iWP(int i)
            {
                return this[i].iWP;
            }
        }


        /// <summary>
        /// Point list that is already in MG_lPoint form, so Coordinates returns items unchanged.
        /// </summary>
        public class CAllPoints : List<MG_lPoint>, IAllPoints
        {
            //
            // IAllPoints
            //
            public MG_lPoint Coordinates(int i)
            {
                return this[i];
            }
        }

        public partial class CRoute
        {
            /// <summary>
            /// -1 marks a route that is not stored yet; Save replaces it with the id the procedure
            /// returns, and Load and LoadBigInfo do nothing while it is -1.
            /// </summary>
            public int IdRoute;
            public int IdRouteResult;
            public int IdCountryBegin;
            public int IdCountryEnd;
            public int Flag;
            public int Flag2;
            public int IdUserCreate;
            public int IdUserUpdate;

            /// <summary>
            /// Stored as a single byte by Save and read back with GetByte, so values must stay
            /// within 0..255.
            /// </summary>
            public enum MODES { None = 0, Directly = 10, Deviations = 20 }
            public MODES Mode;

            public string Name;
            public string Type;
            public string Note;
            public string TerrainFactor;
            public string CountryCodeBegin;
            public string CountryCodeEnd;
            public string LocationBegin;
            public string LocationEnd;
            public string PostCodeBegin;
            public string PostCodeEnd;
            /// <summary>
            /// The third character is used by Save as the export version byte; a null value makes
            /// Save pass 0, which ExportSmallInfo turns into its current version.
            /// </summary>
            public string SmallInfoVersion;
            public string BigInfoVersion;

            public double Distance;
            public double LoadDistance;
            public TimeSpan Time;
            public TimeSpan TimeFull;
            public DateTime CreationTime;
            public DateTime UpdateTime;
            public string UserCreate;
            public string UserUpdate;
            public DateTime DatePlan;

            public CRouteSettings rs;

            private CRoutePoints m_Points;
            /// <summary>
            /// Points, Waypoints and Invpoints load the route's big info on first access when the
            /// field is null; with IdRoute -1 LoadBigInfo returns at once and the getter still
            /// returns null.
            /// </summary>
            public CRoutePoints Points { get { if (m_Points == null) LoadBigInfo(); return m_Points; } set { m_Points = value; } }
            public CAllPoints AllPoints;

            private CRouteWaypoints m_Waypoints;
            /// <summary>
            /// The cached summaries are built on first read and kept; later changes to Waypoints do
            /// not refresh them.
            /// </summary>
            private string m_WaypointsInfoSmall;
            private string m_WaypointsInfoFull;

            public CRouteWaypoints Waypoints
            {
                get { if (m_Waypoints == null) LoadBigInfo(); return m_Waypoints; }
                set { m_Waypoints = value; }
            }

            public string WaypointsInfoSmall
            {
                get
                {
                    if (m_WaypointsInfoSmall == null)
                        m_WaypointsInfoSmall = WaypointsInfoSmallS(Waypoints);
                    return m_WaypointsInfoSmall;
                }
            }
            /// <summary>
            /// Short summary: with fewer than 3 waypoints it shows the first as "CZ - Praha ...";
            /// with 3 or more it shows the second as "... DE - Berlin ...". A null or empty list
            /// gives an empty string.
            /// </summary>
            public static string WaypointsInfoSmallS(IWayPoints Waypoints)
            {
                if (Waypoints == null || Waypoints.Count == 0)
                    return string.Empty;
                if (Waypoints.Count < 3)
                    return string.Format("{0} - {1} ...", Waypoints.CountryCode(0), Waypoints.Description(0).Length == 0 ? Waypoints.Wgs(0).ToString() : Waypoints.Description(0));
                return string.Format("... {0} - {1} ...", Waypoints.CountryCode(1), Waypoints.Description(1).Length == 0 ? Waypoints.Wgs(1).ToString() : Waypoints.Description(1));
            }

            public string WaypointsInfoFull
            {
                get
                {
                    if (m_WaypointsInfoFull == null)
                        m_WaypointsInfoFull = WaypointsInfoFullS(Waypoints);
                    return m_WaypointsInfoFull;
                }
            }
            /// <summary>
            /// Longer summary in "description(code)" form: under 3 waypoints it joins indexes 0 and
            /// 1; with more it adds "..." and the last one, e.g. four stops give "Praha(CZ) -
            /// Brno(CZ) - ... - Wien(AT)".
            /// </summary>
            public static string WaypointsInfoFullS(IWayPoints Waypoints)
            {
                if (Waypoints == null || Waypoints.Count == 0)
                    return string.Empty;
                if (Waypoints.Count < 3)
                    return string.Format("{1}({0}) - {3}({2})", Waypoints.CountryCode(0), Waypoints.Description(0).Length == 0 ? Waypoints.Wgs(0).ToString() : Waypoints.Description(0), Waypoints.CountryCode(1), Waypoints.Description(1).Length == 0 ? Waypoints.Wgs(1).ToString() : Waypoints.Description(1));

                // n is the last index, so the middle waypoints between 1 and n are left out of the
                // text.
                int n = Waypoints.Count - 1;
                return string.Format("{1}({0}) - {3}({2}) - ... - {5}({4})",
                    Waypoints.CountryCode(0), Waypoints.Description(0).Length == 0 ? Waypoints.Wgs(0).ToString() : Waypoints.Description(0),
                    Waypoints.CountryCode(1), Waypoints.Description(1).Length == 0 ? Waypoints.Wgs(1).ToString() : Waypoints.Description(1),
                    Waypoints.CountryCode(n), Waypoints.Description(n).Length == 0 ? Waypoints.Wgs(n).ToString() : Waypoints.Description(n));
            }

            private CRouteInvpoints m_Invpoints;
            public CRouteInvpoints Invpoints
            {
                get { if (m_Invpoints == null) LoadBigInfo(); return m_Invpoints; }
                set { m_Invpoints = value; }
            }

            public CTolls Tolls;

            public WGS WgsBegin;
            public WGS WgsEnd;

            /// <summary>
            /// Flag bit 0x1 of Flag2; the setter sets or clears only that bit and leaves the others
            /// as they are.
            /// </summary>
            public bool IsPattern
            {
                get { return (Flag2 & 0x1) != 0; }
                set { if (value) Flag2 |= 0x1; else Flag2 &= ~0x1; }
            }

            protected DB_CP m_DBCP;

            public bool Visible = true;

            /// <summary>
            /// CreationTime left at MinValue marks the route as never saved, so Save sets the
            /// creation time and creator on the first save.
            /// </summary>
            public CRoute()
            {
                CreationTime = DateTime.MinValue;
                IdUserCreate = -1;
                UserCreate = UserUpdate = string.Empty;
            }

            /// <summary>
            /// A new route that is not in the database yet; the empty Points list keeps the Points
            /// getter from querying the database.
            /// </summary>
            public CRoute(DB_CP DBCP)
                : this()
            {
                IdRoute = -1;
                Type = "PATH";
                Mode = MODES.None;
                Name = Note = TerrainFactor = string.Empty;
                m_DBCP = DBCP;
                m_Points = new CRoutePoints();
            }

            /// <summary>
            /// Clears the point and waypoint lists so Load can fill them from big_info or leave
            /// them for lazy loading.
            /// </summary>
            public CRoute(DB_CP DBCP, ETDataReader rd, CUsersId Users)
                : this(DBCP)
            {
                m_Points = null;
                m_Waypoints = null;
                Load(rd, Users);
            }

            public CRoute(DB_CP DBCP, int IdRoute)
                : this(DBCP)
            {
                Load(IdRoute);
            }

            /// <summary>
            /// Reads one route with its full data; a missing row throws, while -1 leaves the object
            /// untouched.
            /// </summary>
            public void Load(int IdRoute)
            {
                if (IdRoute == -1)
                    return;

                ETSQLClass SQL = new ETSQLClass();
                ETDataReader rd;
                string command = string.Format("execute ETUser.Route_Get @id = {0}, @full = 1", IdRoute);

                rd = SQL.GetDr(m_DBCP, command, ProcType.OutputTable);

                if (rd.Read())
                {
                    Load(rd, null);
                }
                else
                {
                    throw new Exception("Record not found");
                }
                rd.Close();
            }

            /// <summary>
            /// Reads only big_info, and only into the parts still unset, so the other fields and
            /// what the user has already set stay.
            /// </summary>
            private void LoadBigInfo()
            {
                if (IdRoute == -1)
                    return;

                CRoutePoints points = m_Points;
                CRouteInvpoints invpoints = m_Invpoints;
                CRouteWaypoints waypoints = m_Waypoints;
                CAllPoints allPoints = AllPoints;
                DateTime datePlan = DatePlan;
                ETSQLClass SQL = new ETSQLClass();
                ETDataReader rd = SQL.GetDr(m_DBCP, string.Format("execute ETUser.Route_Get @id = {0}, @full = 1", IdRoute), ProcType.OutputTable);
                // When no row comes back or big_info is null, nothing is imported and still-null
                // parts stay null, so the next getter call runs this query again.
                if (rd.Read() && !rd.IsDBNull("big_info"))
                    ImportBigInfo(rd.GetByteArray("big_info"));
                rd.Close();
                // Restores every part that was already set before the import, so only the parts
                // that were null take the imported data.
                m_Points = points ?? m_Points;
                m_Invpoints = invpoints ?? m_Invpoints;
                m_Waypoints = waypoints ?? m_Waypoints;
                AllPoints = allPoints ?? AllPoints;
                if (datePlan != DateTime.MinValue)
                    DatePlan = datePlan;
            }

            /// <summary>
            /// Fills the route from the current reader row; small_info is always imported, big_info
            /// only when it is not null.
            /// </summary>
            public void Load(ETDataReader rd, CUsersId Users)
            {
                IdRoute = rd.GetInt32("id");
                Flag = rd.GetByte("flag");
                Flag2 = rd.GetInt32("flag2");
                Mode = (MODES)rd.GetByte("mode");
                IdRouteResult = rd.GetInt32("id_route_result");
                Name = rd.GetString("name");
                Note = rd.GetString("note");
                Distance = rd.GetDouble("distance");
                // Times are stored as fractions of a day, so 0.5 becomes 12 hours; Save writes
                // TotalDays back.
                Time = TimeSpan.FromDays(rd.GetDouble("time"));
                TimeFull = TimeSpan.FromDays(rd.GetDouble("time_full"));
                TerrainFactor = rd.GetString("terrain_factor");
                ImportSmallInfo(rd.GetByteArray("small_info"));
                if (!rd.IsDBNull("big_info"))
                    ImportBigInfo(rd.GetByteArray("big_info"));
                // User names are looked up by the current IdUserCreate and IdUserUpdate; without a
                // Users map the names keep their previous values.
                if (Users != null)
                {
                    if (Users.ContainsKey(IdUserCreate))
                        UserCreate = Users[IdUserCreate].Name;
                    if (Users.ContainsKey(IdUserUpdate))
                        UserUpdate = Users[IdUserUpdate].Name;
                }
            }

            /// <summary>
            /// Builds both byte vectors, then calls ETUser.Route_Save and takes the returned scalar
            /// as IdRoute, so a new route gets its id here.
            /// </summary>
            public void Save(DB_CP DBCP, ETSQLClass SQL)
            {
                // Begin and end coordinates come from the first and last route points, or (0, 0)
                // for an empty list; reading Points and Waypoints here may first trigger
                // LoadBigInfo.
                byte[] SmallInfoVector = ExportSmallInfo(SmallInfoVersion == null ? (byte)0 : ASCIIEncoding.ASCII.GetBytes(SmallInfoVersion)[2],
                           IdCountryBegin, CountryCodeBegin, LocationBegin, PostCodeBegin, Points.Count > 0 ? Points[0].Wgs : new WGS(0, 0),
                           IdCountryEnd, CountryCodeEnd, LocationEnd, PostCodeEnd, Points.Count > 0 ? Points[Points.Count - 1].Wgs : new WGS(0, 0),
                           CreationTime == DateTime.MinValue ? DateTime.Now : CreationTime,
                           Waypoints, Tolls, rs,
                           CreationTime == DateTime.MinValue ? DBCP.UserID : IdUserCreate, DBCP.UserID, DateTime.Now, LoadDistance);

                // BigInfoVersion's third character is used as the version byte the same way as for
                // small_info.
                byte[] BigInfoVector = ExportBigInfo(BigInfoVersion == null ? (byte)0 : ASCIIEncoding.ASCII.GetBytes(BigInfoVersion)[2],
                            DatePlan, Points, Invpoints, AllPoints, Waypoints);

                ETDbCommand cmd = SQL.Open(DBCP);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandText = "ETUser.Route_Save";

                SQL.AddParameter(DBCP, cmd, "@id", System.Data.SqlDbType.Int, IdRoute);
                SQL.AddParameter(DBCP, cmd, "@id_user", System.Data.SqlDbType.Int, DBCP.UserID);
                SQL.AddParameter(DBCP, cmd, "@flag", System.Data.SqlDbType.TinyInt, Flag);
                SQL.AddParameter(DBCP, cmd, "@flag2", System.Data.SqlDbType.Int, Flag2);
                SQL.AddParameter(DBCP, cmd, "@mode", System.Data.SqlDbType.TinyInt, (byte)Mode);
                SQL.AddParameter(DBCP, cmd, "@name", System.Data.SqlDbType.NVarChar, Name);
                SQL.AddParameter(DBCP, cmd, "@note", System.Data.SqlDbType.NVarChar, Note);
                SQL.AddParameter(DBCP, cmd, "@distance", System.Data.SqlDbType.Float, Distance);
                SQL.AddParameter(DBCP, cmd, "@time", System.Data.SqlDbType.Float, Time.TotalDays);
                SQL.AddParameter(DBCP, cmd, "@time_full", System.Data.SqlDbType.Float, TimeFull.TotalDays);
                SQL.AddParameter(DBCP, cmd, "@terrain_factor", System.Data.SqlDbType.VarChar, TerrainFactor);
                SQL.AddParameter(DBCP, cmd, "@small_info", System.Data.SqlDbType.VarBinary, SmallInfoVector);
                SQL.AddParameter(DBCP, cmd, "@big_info", System.Data.SqlDbType.Image, BigInfoVector);

                // The scalar the procedure returns becomes the route id, so an insert (IdRoute -1)
                // and an update both leave IdRoute set to the stored row.
                IdRoute = SQL.GetScalar(DBCP, cmd, ProcType.OutputTable).ToInt32();
                cmd.Close();
            }

            public override string ToString()
            {
                return Name;
            }

            /// <summary>
            /// One-line status, e.g. "Name - 123.4 km - time | waypoints | tolls", built from the
            /// cached waypoint summary and the tolls' InfoFull.
            /// </summary>
            public string StatusInfo
            {
                get
                {
                    return string.Format("{0} - {1:0.0} km - {2} | {3} | {4}",
                    Name, Distance, CommonMethods.TimeSpanToString2(TimeFull), WaypointsInfoFull, Tolls.InfoFull);
                }
            }

            /// <summary>
            /// Maps each waypoint to a route point: the first to point 0, the last to the last
            /// point, and each inner one to the nearest point found after the previous match.
            /// </summary>
            public void FillIPointToWP()
            {
                if (Waypoints.Count < 2)
                    return;


                Waypoints[0].iPoint = 0;
                Waypoints[Waypoints.Count - 1].iPoint = Points.Count - 1;

                // min_dist starts at 1, so only points whose summed x and y difference in degrees
                // is below 1 can match.
                int i1 = 1, i = 1, min_i = 1; double min_dist = 1;

                for (i = 1; i < Waypoints.Count - 1; i++)
                {
                    // i1 is not reset per waypoint, so each search starts after the last match and
                    // waypoint indexes keep increasing along Points.
                    for (; i1 < Points.Count - 1; i1++)
                    {
                        // Manhattan distance in degrees; e.g. waypoint (14.0, 50.0) against point
                        // (14.01, 50.02) gives 0.03, which beats an earlier point at distance 0.7.
                        double dist = Math.Abs(Waypoints[i].Wgs.x - Points[i1].Wgs.x) + Math.Abs(Waypoints[i].Wgs.y - Points[i1].Wgs.y);
                        if (dist < min_dist)
                        {
                            min_i = i1;
                            min_dist = dist;
                        }
                    }

                    // With no point below the threshold, the waypoint keeps its iPoint and i1
                    // stays at the end of the scan, so later waypoints find no points.
                    if (min_dist < 1)
                    {
                        min_dist = 1;
                        // Nalezeni bod nastavim a pokracuju od dalsiho
                        Waypoints[i].iPoint = min_i;
                        // The next waypoint's search starts right after the point just matched.
                        i1 = min_i + 1;
                    }
                }
            }

            /// <summary>
            /// Writes the small_info vector field by field in a fixed order, adding sections by
            /// version, and checks the result by importing it back before returning it.
            /// </summary>
            public static byte[] ExportSmallInfo(byte Version,
                                                     int IdCountry1, string CountryCode1, string Location1, string PostCode1, WGS Wgs1,
                                                     int IdCountry2, string CountryCode2, string Location2, string PostCode2, WGS Wgs2,
                                                     DateTime CreationTime, IWayPoints wps, ITolls tolls, CRouteSettings rs,
                                                     int IdUserCreate, int IdUserUpdate, DateTime UpdateTime, double LoadDistance)
            {
                int i;
                string s;
                List<byte> l = new List<byte>();
                // Version 0 means the current format, 6.
                if (Version == 0)
                    Version = 6;

                // Header is "SI" plus the version as one character; Save later takes this third
                // character from SmallInfoVersion as the version byte.
                s = "SI" + ASCIIEncoding.ASCII.GetString(new byte[] { Version });
                l.AddRange(ASCIIEncoding.ASCII.GetBytes(s));
                l.AddRange(BitConverter.GetBytes(IdCountry1));
                // Country codes are padded or cut to exactly two characters: "CZ" stays "CZ", "D"
                // becomes "D0" and "" becomes "00".
                s = (CountryCode1 + "00").Substring(0, 2);
                l.AddRange(Encoding.ASCII.GetBytes(s));
                // The length prefix is the character count; code page 1250 is single-byte, so it
                // also equals the byte count that follows.
                l.AddRange(BitConverter.GetBytes(Location1.Length));
                l.AddRange(Encoding.GetEncoding(1250).GetBytes(Location1));
                l.AddRange(BitConverter.GetBytes(Wgs1.x));
                l.AddRange(BitConverter.GetBytes(Wgs1.y));
                l.AddRange(BitConverter.GetBytes(IdCountry2));
                s = (CountryCode2 + "00").Substring(0, 2);
                l.AddRange(Encoding.ASCII.GetBytes(s));
                l.AddRange(BitConverter.GetBytes(Location2.Length));
                l.AddRange(Encoding.GetEncoding(1250).GetBytes(Location2));
                l.AddRange(BitConverter.GetBytes(Wgs2.x));
                l.AddRange(BitConverter.GetBytes(Wgs2.y));
                // Times are written as UTC ticks in 8 bytes; BitConverter uses the machine's byte
                // order.
                l.AddRange(BitConverter.GetBytes(CreationTime.ToUniversalTime().Ticks));
                // The ten settings are written in the same order as the CRouteSettings
                // constructor's parameters.
                l.AddRange(BitConverter.GetBytes(rs.EmissiveClass));
                l.AddRange(BitConverter.GetBytes(rs.AxleCount));
                l.AddRange(BitConverter.GetBytes(rs.RouteEfficiency));
                l.AddRange(BitConverter.GetBytes(rs.Toll));
                l.AddRange(BitConverter.GetBytes(rs.Highway));
                l.AddRange(BitConverter.GetBytes(rs.Ferry));
                l.AddRange(BitConverter.GetBytes(rs.Urban));
                l.AddRange(BitConverter.GetBytes(rs.TotalWeight));
                l.AddRange(BitConverter.GetBytes(rs.Height));
                l.AddRange(BitConverter.GetBytes(rs.Length));
                // From version 5 only the two waypoint summary strings are stored; older versions
                // store the full waypoint list.
                if (Version >= 5)
                {
                    s = WaypointsInfoSmallS(wps);
                    l.AddRange(BitConverter.GetBytes(s.Length));
                    l.AddRange(Encoding.GetEncoding(1250).GetBytes(s));
                    s = WaypointsInfoFullS(wps);
                    l.AddRange(BitConverter.GetBytes(s.Length));
                    l.AddRange(Encoding.GetEncoding(1250).GetBytes(s));
                }
                else
                {
                    // A null waypoint list is written as a count of 0 so the reader still finds
                    // the count field.
                    if (wps == null)
                        l.AddRange(BitConverter.GetBytes(0));
                    else
                    {
                        l.AddRange(BitConverter.GetBytes(wps.Count));
                        // Waypoints
                        for (i = 0; i < wps.Count; i++)
                        {
                            s = (wps.CountryCode(i) + "00").Substring(0, 2);
                            l.AddRange(Encoding.ASCII.GetBytes(s));
                            l.AddRange(BitConverter.GetBytes(wps.Description(i).Length));
                            l.AddRange(Encoding.GetEncoding(1250).GetBytes(wps.Description(i)));

                            l.AddRange(BitConverter.GetBytes(wps.Wgs(i).x));
                            l.AddRange(BitConverter.GetBytes(wps.Wgs(i).y));
                            // The single link-type byte exists only in version 4.
                            if (Version >= 4)
                                l.Add(wps.LinkType(i));
                        }
                    }
                }

                // Tolls are written as a count followed by code, currency as int, price in
                // hundredths and distance for each entry; null is written as count 0.
                if (tolls == null)
                    l.AddRange(BitConverter.GetBytes(0));
                else
                {
                    l.AddRange(BitConverter.GetBytes(tolls.Count));
                    // Tolls
                    for (i = 0; i < tolls.Count; i++)
                    {
                        s = (tolls.Country(i) + "00").Substring(0, 2);
                        l.AddRange(Encoding.ASCII.GetBytes(s));
                        l.AddRange(BitConverter.GetBytes((int)tolls.Currency(i)));
                        l.AddRange(BitConverter.GetBytes(tolls.Price(i)));
                        l.AddRange(BitConverter.GetBytes(tolls.Distance(i)));
                    }
                }
                // Post codes exist from version 2, user ids and update time from version 3, and
                // LoadDistance from version 6.
                if (Version >= 2)
                {
                    // Post Code
                    l.AddRange(BitConverter.GetBytes(PostCode1.Length));
                    l.AddRange(Encoding.GetEncoding(1250).GetBytes(PostCode1));
                    l.AddRange(BitConverter.GetBytes(PostCode2.Length));
                    l.AddRange(Encoding.GetEncoding(1250).GetBytes(PostCode2));
                }
                if (Version >= 3)
                {
                    l.AddRange(BitConverter.GetBytes(IdUserCreate));
                    l.AddRange(BitConverter.GetBytes(IdUserUpdate));
                    l.AddRange(BitConverter.GetBytes(UpdateTime.ToUniversalTime().Ticks));
                }

                if (Version >= 6)
                {
                    l.AddRange(BitConverter.GetBytes(LoadDistance));
                }

                // The vector may hold at most 2000 bytes; longer output throws before it is
                // checked.
                if (l.Count > 2000)
                    throw new Exception("Error creating SmallInfo 1");


                byte[] v = l.ToArray();
                // A throwaway route reads the vector back, so a layout mismatch between export and
                // import fails here.
                CRoute r = new CRoute();

                try
                {
                    r.ImportSmallInfo(v);
                }
                catch (Exception)
                {
                    // Any import failure is replaced by this message, so the inner exception's
                    // details are not kept.
                    throw new Exception("Error creating SmallInfo 2");
                }

                return v;
            }
        }

    }
}
