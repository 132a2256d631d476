/*
 * Reads and writes the binary records a route is kept in, lists routes loaded from the database
 * for a filterable grid, and holds user rights keyed by their enum value. ImportSmallInfo decodes
 * a summary record, tagged "SI" plus a version byte, into the route's endpoints, settings,
 * waypoints, tolls and audit fields. ExportBigInfo builds a detail record, tagged "BI" plus a
 * version byte, from point-list interfaces. It then parses that record back with ImportBigInfo on
 * a throwaway route before returning it. In both formats the fields sit in a fixed order, and each
 * read moves a running offset. Newer versions append fields, so every reader gates the extra reads
 * on the version tag. CRoutes fills itself from a stored procedure and serves cell values by
 * column key while tracking a selected index.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using static Common.CommonObjects;
using MelnoVo;
using System.ComponentModel;
using System.Data.Common;
using System.Linq;

namespace Common
{
    public partial class SpedUtils
    {
        public partial class CRoute
        {
            /// <summary>
            /// Decodes a summary record into this route's fields. Numbers are read with
            /// BitConverter. Text is either a fixed two-byte ASCII code or an Int32 byte count
            /// followed by that many code page 1250 bytes. Each read moves iPosition forward by
            /// exactly the bytes consumed, so the order of reads must match the writer byte for
            /// byte. A too-short array makes BitConverter or GetString throw an argument exception
            /// partway through, and the fields already read stay assigned.
            /// </summary>
            public void ImportSmallInfo(byte[] ba)
            {
                #region ImportSmallInfo
                Byte bTemp;
                int Length, Toll, Value1, Value2, LengthLoc, iWaypoints;
                double Lat, Lon;
                Int32 iPosition = 0;
                string PointSubType, PointLoc;

                // The first three bytes are the tag: "SI" followed by a version byte. It is stored
                // before the check, so an unrecognised tag still ends up in SmallInfoVersion.
                SmallInfoVersion = Encoding.ASCII.GetString(ba, iPosition, 3);

                switch (SmallInfoVersion)
                {
                    case "SI\u0001":
                    case "SI\u0002":
                    case "SI\u0003":
                    case "SI\u0004":
                    case "SI\u0005":
                    case "SI\u0006":
                        break;

                    // Any other tag returns at once without an exception, and every other field
                    // keeps its previous value.
                    default:
                        return;
                }

                // After the tag comes the begin block: an Int32 country id, a two-char country
                // code, length-prefixed location text, then latitude and longitude as doubles.
                iPosition += 3;
                #region Datove1
                //IdCountryBegin
                IdCountryBegin = BitConverter.ToInt32(ba, iPosition);
                iPosition += 4;
                //PointSubTypeBegin
                CountryCodeBegin = Encoding.ASCII.GetString(ba, iPosition, 2);
                iPosition += 2;
                //Locationbegin
                LengthLoc = BitConverter.ToInt32(ba, iPosition);
                iPosition += 4;
                // Code page 1250 uses one byte per character, so the byte count equals the
                // character count. A LengthLoc of 0 gives an empty string.
                LocationBegin = Encoding.GetEncoding(1250).GetString(ba, iPosition, LengthLoc);
                iPosition += LengthLoc;
                //Geo1
                Lat = BitConverter.ToDouble(ba, iPosition);
                iPosition += 8;
                Lon = BitConverter.ToDouble(ba, iPosition);
                iPosition += 8;
                WgsBegin = new WGS(Lat, Lon);

                //IdCountryEnd
                IdCountryEnd = BitConverter.ToInt32(ba, iPosition);
                iPosition += 4;
                //PointSubTypeEnd
                CountryCodeEnd = Encoding.ASCII.GetString(ba, iPosition, 2);
                iPosition += 2;
                //Locationend
                LengthLoc = BitConverter.ToInt32(ba, iPosition);
                iPosition += 4;
                LocationEnd = Encoding.GetEncoding(1250).GetString(ba, iPosition, LengthLoc);
                iPosition += LengthLoc;
                //Geo2
                Lat = BitConverter.ToDouble(ba, iPosition);
                iPosition += 8;
                Lon = BitConverter.ToDouble(ba, iPosition);
                iPosition += 8;
                WgsEnd = new WGS(Lat, Lon);

                //CreationTime
                CreationTime = new DateTime(BitConverter.ToInt64(ba, iPosition)).ToLocalTime();
                iPosition += 8;

                //spárované s RouteViewerem
                rs = new CRouteSettings();
                //EmissiveClass
                rs.EmissiveClass = BitConverter.ToInt32(ba, iPosition);
                iPosition += 4;
                //AxleCount
                rs.AxleCount = BitConverter.ToInt32(ba, iPosition);
                iPosition += 4;
                //RouteEfficiency
                rs.RouteEfficiency = BitConverter.ToInt32(ba, iPosition);
                iPosition += 4;
                //Toll
                rs.Toll = BitConverter.ToInt32(ba, iPosition);
                iPosition += 4;
                //Highway
                rs.Highway = BitConverter.ToInt32(ba, iPosition);
                iPosition += 4;
                //Ferry
                rs.Ferry = BitConverter.ToInt32(ba, iPosition);
                iPosition += 4;
                //Urban
                rs.Urban = BitConverter.ToInt32(ba, iPosition);
                iPosition += 4;
                //TotalWTon
                rs.TotalWeight = BitConverter.ToInt32(ba, iPosition);
                iPosition += 4;
                //Height
                rs.Height = BitConverter.ToInt32(ba, iPosition);
                iPosition += 4;
                //Length
                rs.Length = BitConverter.ToInt32(ba, iPosition);
                iPosition += 4;
                #endregion

                // From SI5 on, the waypoints arrive only as two prebuilt length-prefixed texts,
                // short and full. m_Waypoints is not touched on this path, so it keeps whatever it
                // held before.
                if (SmallInfoVersion.CompareTo("SI\u0005") >= 0)
                {
                    Length = BitConverter.ToInt32(ba, iPosition);
                    iPosition += 4;
                    m_WaypointsInfoSmall = Encoding.GetEncoding(1250).GetString(ba, iPosition, Length);
                    iPosition += Length;
                    Length = BitConverter.ToInt32(ba, iPosition);
                    iPosition += 4;
                    m_WaypointsInfoFull = Encoding.GetEncoding(1250).GetString(ba, iPosition, Length);
                    iPosition += Length;
                }
                else
                {
                    //Waypoints
                    iWaypoints = BitConverter.ToInt32(ba, iPosition);
                    iPosition += 4;
                    m_Waypoints = new CRouteWaypoints();
                    for (int i = 0; i < iWaypoints; i++)
                    {
                        //PointSubTypeWaypoint
                        PointSubType = Encoding.ASCII.GetString(ba, iPosition, 2);
                        iPosition += 2;
                        //LocationWaypoint
                        LengthLoc = BitConverter.ToInt32(ba, iPosition);
                        iPosition += 4;
                        PointLoc = Encoding.GetEncoding(1250).GetString(ba, iPosition, LengthLoc);
                        iPosition += LengthLoc;
                        //Geo3
                        Lat = BitConverter.ToDouble(ba, iPosition);
                        iPosition += 8;
                        Lon = BitConverter.ToDouble(ba, iPosition);
                        iPosition += 8;
                        //Grafic
                        if (SmallInfoVersion.CompareTo("SI\u0004") >= 0)
                        {
                            bTemp = ba[iPosition];
                            iPosition++;
                        }
                        else
                        {
                            // Before SI4 there is no link-type byte, so HighwayRoad is assumed and
                            // iPosition does not advance.
                            bTemp = (byte)MG_R_LinkType.HighwayRoad;
                        }
                        // This record holds no flags, start time or stay time for a waypoint, so
                        // empty defaults are filled in.
                        m_Waypoints.Add(new CRouteWaypoint(PointSubType, PointLoc, new WGS(Lat, Lon), (MG_R_LinkType)bTemp, FLAGS.Empty, DateTime.MinValue, TimeSpan.Zero));
                    }
                }

                //Tolls
                Length = BitConverter.ToInt32(ba, iPosition);
                iPosition += 4;
                Tolls = new CTolls(this);
                for (int i = 0; i < Length; i++)
                {
                    PointSubType = Encoding.ASCII.GetString(ba, iPosition, 2);
                    iPosition += 2;
                    Toll = BitConverter.ToInt32(ba, iPosition);
                    iPosition += 4;
                    Value1 = BitConverter.ToInt32(ba, iPosition);
                    iPosition += 4;
                    Value2 = BitConverter.ToInt32(ba, iPosition);
                    iPosition += 4;
                    Tolls.Add(new CToll(PointSubType, (MelnoVo.XRoute.Currency)Toll, Value1, Value2));
                }

                // Post codes are cleared first, so an SI1 record, which has none, does not keep
                // values from an earlier import.
                PostCodeBegin = PostCodeEnd = string.Empty;

                if (SmallInfoVersion.CompareTo("SI\u0002") >= 0)
                {
                    //PsčBEgin
                    LengthLoc = BitConverter.ToInt32(ba, iPosition);
                    iPosition += 4;

                    // Spaces are stripped from the stored text, so "110 00" becomes "11000".
                    PostCodeBegin = Encoding.GetEncoding(1250).GetString(ba, iPosition, LengthLoc).Replace(" ", "");
                    iPosition += LengthLoc;
                    //PsčEnd
                    LengthLoc = BitConverter.ToInt32(ba, iPosition);
                    iPosition += 4;
                    PostCodeEnd = Encoding.GetEncoding(1250).GetString(ba, iPosition, LengthLoc).Replace(" ", "");
                    iPosition += LengthLoc;
                }

                // SI3 adds creator and editor ids and an update time in ticks, which is converted
                // to local time like CreationTime.
                if (SmallInfoVersion.CompareTo("SI\u0003") >= 0)
                {
                    //Tvůrce Id
                    IdUserCreate = BitConverter.ToInt32(ba, iPosition);
                    iPosition += 4;
                    //Editor Id
                    IdUserUpdate = BitConverter.ToInt32(ba, iPosition);
                    iPosition += 4;
                    //Update čas
                    UpdateTime = new DateTime(BitConverter.ToInt64(ba, iPosition)).ToLocalTime();
                    iPosition += 8;
                }

                // SI6 appends a load distance as a double. For older tags LoadDistance is not
                // assigned here and keeps its previous value.
                if (SmallInfoVersion.CompareTo("SI\u0006") >= 0)
                {
                    LoadDistance = BitConverter.ToDouble(ba, iPosition);
                    iPosition += 8;
                }
                #endregion
            }

			/// <summary>
			/// Serialises the route points, two further point lists and the waypoints into a detail
			/// record and returns its bytes. The layout mirrors ImportBigInfo: tag, plan date, then
			/// each list as an Int32 count followed by its entries. A null list writes a count of
			/// 0. Version selects which later fields are written, so a lower value produces a
			/// record that older readers can parse.
			/// </summary>
			public static byte[] ExportBigInfo(byte Version, DateTime DatePlan, IRoutePoints rps, IInvPoints ips, IAllPoints aps, IWayPoints wps)
			{
                #region ExportBigInfo
				#region Vars
				int i;
				List<byte> lb = new List<byte>();
				byte[] ret;
				#endregion
				// A Version of 0 selects 5, the newest layout this method writes.
				if (Version == 0)
				{
					Version = 5;
				}
				// The tag is "BI" followed by the raw version byte, so version 5 gives the bytes
				// 'B', 'I', 0x05.
				lb.AddRange(Encoding.ASCII.GetBytes("BI" + Encoding.ASCII.GetString(new byte[] { Version })));
				// The plan date is stored as UTC ticks, and the reader turns it back with
				// ToLocalTime.
				lb.AddRange(BitConverter.GetBytes(DatePlan.ToUniversalTime().Ticks));
                if (rps == null)
                {
                    lb.AddRange(BitConverter.GetBytes(0));
                }
                else
                {
                    lb.AddRange(BitConverter.GetBytes(rps.Count));
                    for (i = 0; i < rps.Count; i++)
                    {
                        // The type byte decides the entry's shape. A SIMPLE point carries its own
                        // coordinates and radius; any other type carries only an id, which the
                        // reader resolves to a position.
                        lb.Add((byte)rps.pType(i));
                        if (rps.pType(i) == EtCommonConstants.TRASY_POINT_TYPE.SIMPLE)
                        {
                            // Coordinates are truncated to Int32, and the reader divides them by
                            // 100000, so x = 1450000 reads back as 14.5.
                            lb.AddRange(BitConverter.GetBytes((Int32)rps.Coordinates(i).x));
                            lb.AddRange(BitConverter.GetBytes((Int32)rps.Coordinates(i).y));
                            // The radius is scaled by 1000 and truncated, so 0.25 becomes 250.
                            // ImportBigInfo skips these four bytes.
                            lb.AddRange(BitConverter.GetBytes((Int32)(rps.radius(i) * 1000)));
                        }
                        else
                        {
                            lb.AddRange(BitConverter.GetBytes(rps.IdMP(i)));
                        }
                        // The reader takes this as an Int64 and divides it by 1000, so it must
                        // occupy eight bytes for the later offsets to line up.
                        lb.AddRange(BitConverter.GetBytes(rps.dist(i)));
                        lb.AddRange(BitConverter.GetBytes(rps.ts(i).Ticks));
                        lb.AddRange(BitConverter.GetBytes(rps.tsStand(i).Ticks));
                        // The prefix is the character count, which equals the number of code page
                        // 1250 bytes written next.
                        lb.AddRange(BitConverter.GetBytes(rps.Name(i).Length));
                        lb.AddRange(Encoding.GetEncoding(1250).GetBytes(rps.Name(i)));
                        if (Version >= 5)
                        {
                            // Version 5 adds an Int32 waypoint index to each route point. The
                            // reader uses -1 when the index is absent.
                            lb.AddRange(BitConverter.GetBytes(rps.iWP(i)));
                        }
                    }
                }
                if (ips == null)
                {
                    lb.AddRange(BitConverter.GetBytes(0));
                }
                else
                {
                    lb.AddRange(BitConverter.GetBytes(ips.Count));
                    for (i = 0; i < ips.Count; i++)
                    {
                        // Each entry is an Int32 id and two Int32 coordinates, 12 bytes, and the
                        // reader scales them like the route points.
                        lb.AddRange(BitConverter.GetBytes(ips.IdWP(i)));
                        lb.AddRange(BitConverter.GetBytes((Int32)ips.Coordinates(i).x));
                        lb.AddRange(BitConverter.GetBytes((Int32)ips.Coordinates(i).y));
                    }
                }
                if (aps == null)
                {
                    lb.AddRange(BitConverter.GetBytes(0));
                }
                else
                {
                    lb.AddRange(BitConverter.GetBytes(aps.Count));
                    for (i = 0; i < aps.Count; i++)
                    {
                        // This list stores only two Int32 coordinates per point, which the reader
                        // keeps unscaled.
                        lb.AddRange(BitConverter.GetBytes((Int32)aps.Coordinates(i).x));
                        lb.AddRange(BitConverter.GetBytes((Int32)aps.Coordinates(i).y));
                    }
                }
                // Waypoints exist from version 2 on, so a version 1 record ends after the third
                // list.
                if (Version >= 2)
                {
                    if (wps == null)
                    {
                        lb.AddRange(BitConverter.GetBytes(0));
                    }
                    else
                    {
                        string CC;
                        lb.AddRange(BitConverter.GetBytes(wps.Count));
                        for (i = 0; i < wps.Count; i++)
                        {
                            // The country code is forced to exactly two ASCII chars: "D" becomes
                            // "D0" and "CZE" becomes "CZ". Null becomes "00", because
                            // concatenating null gives an empty string.
                            CC = (wps.CountryCode(i) + "00").Substring(0, 2);
                            lb.AddRange(Encoding.ASCII.GetBytes(CC));
                            lb.AddRange(BitConverter.GetBytes(wps.Description(i).Length));
                            lb.AddRange(Encoding.GetEncoding(1250).GetBytes(wps.Description(i)));
                            // The reader takes these two values as doubles, with no scaling,
                            // unlike the Int32 coordinates of the earlier lists.
                            lb.AddRange(BitConverter.GetBytes(wps.Wgs(i).x));
                            lb.AddRange(BitConverter.GetBytes(wps.Wgs(i).y));
                            // A single link-type byte is written. Version 3 adds Int32 flags after
                            // it, and version 4 adds the start date and time-from-begin as ticks.
                            lb.Add(wps.LinkType(i));
                            if (Version >= 3)
                            {
                                lb.AddRange(BitConverter.GetBytes((Int32)wps.Flags(i)));
                            }
                            if (Version >= 4)
                            {
                                // The start date ticks are written without UTC conversion, and the
                                // reader likewise skips ToLocalTime for them.
                                lb.AddRange(BitConverter.GetBytes(wps.DateStart(i).Ticks));
                                lb.AddRange(BitConverter.GetBytes(wps.TimeFromBegin(i).Ticks));
                            }
                        }
                    }
                }
				// A new, empty route parses the finished bytes as a self-check. Any exception from
				// that parse is rethrown as a plain Exception with a fixed message and no inner
				// exception. If ImportBigInfo does not list the tag, it returns without reading,
				// and the check passes.
				CRoute r = new CRoute();
				ret = lb.ToArray();
				try
				{
					r.ImportBigInfo(ret);
				}
				catch (Exception)
				{
					throw new Exception("Error creating BigInfo");
				}
				return ret;
				#endregion
			}

            /// <summary>
            /// Decodes a detail record into route points, two further point lists and, from BI2 on,
            /// waypoints. The reads mirror ExportBigInfo field by field and advance Position as
            /// they go, and each list replaces the one this route held. For an unknown tag only
            /// BigInfoVersion changes.
            /// </summary>
            private void ImportBigInfo(byte[] ba)
            {
                #region ImportBigInfo
                EtCommonConstants.TRASY_POINT_TYPE type;
                int Count;
                int Position = 0;
                Int64 iDist;
                int iW;
                int iLength, iPsb, iWLength;
                Int32 iX, iY;
                string sT, sWName;
                TimeSpan start, stay;
                WGS mid;

                // Holds the previous point, so each new point can add its distance and time onto
                // the running totals.
                CRoutePoint lastPoint = null;

                BigInfoVersion = Encoding.ASCII.GetString(ba, Position, 3);

                switch (BigInfoVersion)
                {
                    case "BI\u0001":
                    case "BI\u0002":
                    case "BI\u0003":
                    case "BI\u0004":
                    case "BI\u0005":
                        break;

                    default:
                        return;
                }

                #region CRoutePoints & CRouteObjects
                Position += 3;
                // Ticks are read as Unspecified and converted as if UTC, which matches the UTC
                // ticks the writer stores.
                DatePlan = new DateTime(BitConverter.ToInt64(ba, Position)).ToLocalTime();
                Position += 8;
                Count = BitConverter.ToInt32(ba, Position);
                Position += 4;
                m_Points = new CRoutePoints();
                for (int i = 0; i < Count; i++)
                {
                    type = (EtCommonConstants.TRASY_POINT_TYPE)ba[Position];
                    Position++;
                    if (type == EtCommonConstants.TRASY_POINT_TYPE.SIMPLE)
                    {
                        // -1 marks a point that has no map point id.
                        iPsb = -1;
                        //souradnice
                        iX = BitConverter.ToInt32(ba, Position);
                        Position += 4;
                        iY = BitConverter.ToInt32(ba, Position);
                        Position += 4;

                        // The Int32 coordinates are scaled by 1/100000, so 1450000 becomes 14.5.
                        // The radius that follows is skipped unread.
                        mid = new WGS(iX / 100000.0, iY / 100000.0);

                        //radius
                        Position += 4;
                    }
                    else
                    {
                        iPsb = BitConverter.ToInt32(ba, Position);
                        Position += 4;

                        // Other types store only an id, and the position comes from a CMapPoint
                        // built with this route's m_DBCP.
                        CMapPoint mp = new CMapPoint(m_DBCP, iPsb, null);
                        mid = mp.Wgs;
                    }
                    //vzdálenost
                    iDist = BitConverter.ToInt64(ba, Position);
                    Position += 8;
                    //čas
                    start = new TimeSpan(BitConverter.ToInt64(ba, Position));
                    Position += 8;
                    stay = new TimeSpan(BitConverter.ToInt64(ba, Position));
                    Position += 8;
                    //Subtype a popis
                    iLength = BitConverter.ToInt32(ba, Position);
                    Position += 4;
                    sT = Encoding.GetEncoding(1250).GetString(ba, Position, iLength);
                    Position += iLength;
                    // If the second-to-last character is below 32, the last two characters are
                    // dropped. Position also steps back two bytes, so those bytes are read again
                    // as the start of the next field.
                    if (sT.Length >= 2 && sT[sT.Length - 2] < 32)
                    {
                        sT = sT.Substring(0, sT.Length - 2);
                        Position -= 2;
                    }
                    iW = -1;
                    // The waypoint index exists only from BI5 on, and earlier records leave it at
                    // -1.
                    if (BigInfoVersion.CompareTo("BI\u0005") >= 0)
                    {
                        iW = BitConverter.ToInt32(ba, Position);
                        Position += 4;
                    }
                    //ukládám
                    lastPoint = new CRoutePoint(iPsb, type, sT, iDist / 1000.0, iDist / 1000.0 + (lastPoint == null ? 0.0 : lastPoint.DistanceEnd), 500.0, start, start.Add(lastPoint == null ? TimeSpan.Zero : lastPoint.TimeEnd), stay, mid, iW);
                    // The point just built has its own distance of iDist/1000 and an end distance
                    // that adds the previous point's DistanceEnd. Its end time likewise adds the
                    // previous TimeEnd to start. For example, distances of 12000 and then 8000
                    // give end distances of 12.0 and 20.0. The 500.0 is passed unchanged for every
                    // point.
                    m_Points.Add(lastPoint);
                }
                // Second list: each entry is an Int32 id followed by Int32 coordinates, scaled
                // like the route points.
                Count = BitConverter.ToInt32(ba, Position);
                Position += 4;
                Invpoints = new CRouteInvpoints();
                for (int i = 0; i < Count; i++)
                {
                    //Id
                    iPsb = BitConverter.ToInt32(ba, Position);
                    Position += 4;
                    //souradnice
                    iX = BitConverter.ToInt32(ba, Position);
                    Position += 4;
                    iY = BitConverter.ToInt32(ba, Position);
                    Position += 4;
                    Invpoints.Add(new CRouteInvpoint(iPsb, new WGS(iX / 100000.0, iY / 100000.0)));
                }
                // Third list: the Int32 coordinates are kept raw, without scaling.
                Count = BitConverter.ToInt32(ba, Position);
                Position += 4;
                AllPoints = new CAllPoints();
                for (int i = 0; i < Count; i++)
                {
                    //souradnice
                    iX = BitConverter.ToInt32(ba, Position);
                    Position += 4;
                    iY = BitConverter.ToInt32(ba, Position);
                    Position += 4;
                    AllPoints.Add(new MG_lPoint(iX, iY));
                }
                #endregion

                // Waypoints exist only from BI2 on. For a BI1 record m_Waypoints is not replaced.
                if (BigInfoVersion.CompareTo("BI\u0002") >= 0)
                {
                    string sWCC;
                    double lat, lon;
                    byte bTemp;
                    Int32 iSettings;
                    // These are declared outside the loop, so under BI2 and BI3 every waypoint
                    // gets MinValue and Zero.
                    DateTime startTime = DateTime.MinValue;
                    TimeSpan stayTime = TimeSpan.Zero;

                    #region CRouteWaypoints
                    Count = BitConverter.ToInt32(ba, Position);
                    Position += 4;
                    m_Waypoints = new CRouteWaypoints();
                    for (int i = 0; i < Count; i++)
                    {
                        //CC
                        sWCC = Encoding.ASCII.GetString(ba, Position, 2);
                        Position += 2;

                        //Popis
                        iWLength = BitConverter.ToInt32(ba, Position);
                        Position += 4;
                        sWName = Encoding.GetEncoding(1250).GetString(ba, Position, iWLength);
                        Position += iWLength;

                        //Souradnice
                        lat = BitConverter.ToDouble(ba, Position);
                        Position += 8;
                        lon = BitConverter.ToDouble(ba, Position);
                        Position += 8;

                        //Grafic
                        bTemp = ba[Position];
                        Position++;

                        // Flags are present from BI3 on; before that, FLAGS.Empty is used.
                        if (BigInfoVersion.CompareTo("BI\u0003") >= 0)
                        {
                            //Settings
                            iSettings = BitConverter.ToInt32(ba, Position);
                            Position += 4;
                        }
                        else iSettings = (int)FLAGS.Empty;

                        if (BigInfoVersion.CompareTo("BI\u0004") >= 0)
                        {
                            //Start and stay time
                            startTime = new DateTime(BitConverter.ToInt64(ba, Position));
                            Position += 8;
                            stayTime = new TimeSpan(BitConverter.ToInt64(ba, Position));
                            Position += 8;
                        }

                        m_Waypoints.Add(new CRouteWaypoint(sWCC, sWName, new WGS(lat, lon), (MG_R_LinkType)bTemp, (FLAGS)iSettings, startTime, stayTime));
                    }
                    #endregion
                }
                #endregion
            }
        }

        /// <summary>
        /// A list of routes loaded from the database that also acts as a grid source. It supplies
        /// column definitions, cell values by key, per-row visibility and a selected index that
        /// stays in step with removals.
        /// </summary>
        public class CRoutes : List<CRoute>, Common.Forms.GridFilter.IColumnDefinition
        {
            private int m_iSelected;
            private string m_sPatternLocal;
            public bool ShowDetail;

            /// <summary>
            /// Passes -1 as the route id to the stored procedure call.
            /// </summary>
            public CRoutes(DB_CP DBCP, Localizer L) : this(DBCP, L, -1)
            {
            }

            public CRoutes(DB_CP DBCP, Localizer L, int IdRoute)
            {
                // A localised label that the creator column shows for pattern routes.
                m_sPatternLocal = L.GetString(14109, "vzor");
                ShowDetail = false;
                CUsersId uId = new CUsersId(DBCP);

                m_iSelected = -1;
                ETSQLClass cls = new ETSQLClass();

                // IdRoute goes into the command text as an integer. Each returned row becomes one
                // CRoute, and all of them share the same CUsersId.
                var cmd = string.Format("execute ETUser.Route_Get @id={0}", IdRoute);
                var dr = cls.GetDr(DBCP, cmd, ProcType.OutputTable);

                while (dr.Read())
                {
                    Add(new CRoute(DBCP, dr, uId));
                }

                dr.Close();
            }

            /// <summary>
            /// Only the first route with this id is removed. If it was the selected one, the
            /// selection is cleared. Indexes after it shift down, and the selection with them.
            /// </summary>
            public void RemoveById(int id)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].IdRoute == id)
                    {
                        if (i == m_iSelected)
                        {
                            m_iSelected = -1;
                        }
                        else if (i < m_iSelected)
                        {
                            m_iSelected--;
                        }
                        RemoveAt(i);
                        return;
                    }
                }
            }

            /// <summary>
            /// A linear scan that returns the index of the first route with this id, or -1 when
            /// none matches.
            /// </summary>
            public int GetIndexById(int id)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].IdRoute == id)
                    {
                        return i;
                    }
                }
                return -1;
            }

            #region Common.Forms.GridFilter.IColumnDefinition Members
            /// <summary>
            /// Builds a new list on every read. Each entry gives a column key, an optional format,
            /// a localisation message id, a width and a value type. The keys must match cases in
            /// Rows, or their cells come back null.
            /// </summary>
            public List<Common.Forms.GridFilter.CColumnDefinition> Columns
            {
                get
                {
                    return new List<Common.Forms.GridFilter.CColumnDefinition>() {
                        new Common.Forms.GridFilter.CColumnDefinition("order",null,10301,40,typeof(int)),
                        new Common.Forms.GridFilter.CColumnDefinition("name",null,10304,300,typeof(string)),
                        new Common.Forms.GridFilter.CColumnDefinition("countrypost_begin",null,43613,70,typeof(string)),
                        new Common.Forms.GridFilter.CColumnDefinition("location_begin",null,40504,120,typeof(string)),
                        new Common.Forms.GridFilter.CColumnDefinition("countrypost_end",null,43613,70,typeof(string)),
                        new Common.Forms.GridFilter.CColumnDefinition("location_end",null,40505,120,typeof(string)),
                        new Common.Forms.GridFilter.CColumnDefinition("distance","0",10327,80,typeof(double)),
                        new Common.Forms.GridFilter.CColumnDefinition("creator",null,43632,100,typeof(string)),
                        new Common.Forms.GridFilter.CColumnDefinition("creation_time","dd.MM.yyyy HH:mm",40142,80,typeof(DateTime)),
                        new Common.Forms.GridFilter.CColumnDefinition("toll",null,40593,80,typeof(string)),
                        new Common.Forms.GridFilter.CColumnDefinition("waypoints",null,40069,80,typeof(string))
                    };
                }
            }

            /// <summary>
            /// Returns the cell value for row i by key. It also answers keys that are not in
            /// Columns, such as RowBold and StatusInfo, and returns null for an unknown key. An
            /// out-of-range i throws from the list indexer.
            /// </summary>
            public object Rows(int i, string name)
            {
                switch (name)
                {
                    case "order":
                        // The order is 1-based, so row 0 shows 1.
                        return i + 1;
                    case "RowBold":
                        return this[i].IsPattern;
                    case "name":
                        return string.Format("{0} (Id={1})", this[i].Name, this[i].IdRoute);
                    case "country_begin":
                        return (this[i].CountryCodeBegin);
                    case "country_end":
                        return (this[i].CountryCodeEnd);
                    case "countrypost_begin":
                        // Country and post code are joined with no separator, so "CZ" and "11000"
                        // give "CZ11000".
                        return (this[i].CountryCodeBegin + this[i].PostCodeBegin);
                    case "countrypost_end":
                        return (this[i].CountryCodeEnd + this[i].PostCodeEnd);
                    case "location_begin":
                        return (this[i].LocationBegin);
                    case "location_end":
                        return (this[i].LocationEnd);
                    case "postcode_begin":
                        return (this[i].PostCodeBegin);
                    case "postcode_end":
                        return (this[i].PostCodeEnd);
                    case "distance":
                        return (this[i].Distance);
                    case "creator":
                        // A pattern route shows the localised label instead of its creator's name.
                        if (this[i].IsPattern)
                        {
                            return m_sPatternLocal;
                        }
                        else
                        {
                            return this[i].UserCreate;
                        }
                    case "creation_time":
                        return (this[i].CreationTime);
                    case "toll":
                        return this[i].Tolls.InfoSmall;
                    case "waypoints":
                        return this[i].WaypointsInfoSmall;
                    case "StatusInfo":
                        return this[i].StatusInfo;
                    default:
                        return null;
                }
            }

            public Int32 RowCountAll
            {
                get { return Count; }
            }

            public int SelectedRow
            {
                get { return m_iSelected; }
                set { m_iSelected = value; }
            }

            /// <summary>
            /// Works as both setter and getter. A non-null b must be a bool, and it sets the
            /// route's visibility first; a null b only reads it. A b of any other type throws
            /// InvalidCastException.
            /// </summary>
            public bool RowVisible(int i, object b)
            {
                if (b != null)
                {
                    this[i].Visible = (bool)b;
                }
                return this[i].Visible;
            }

            public Int32 Id(int i)
            {
                return (this[i].IdRoute);
            }

            #endregion
        }
        #region UserRights
        /// <summary>
        /// A single right with its display name. Active starts as false, and this constructor does
        /// not set it.
        /// </summary>
        public class UserRight
        {
            public USER_RIGHT Right;
            public bool Active;
            public string Name;
            public UserRight(USER_RIGHT right, string name)
            {
                this.Right = right;
                this.Name = name;
            }
        }

        public partial class UserRights : Dictionary<Int32, UserRight>
        {
            /// <summary>
            /// The group id and connection are kept for use after construction; m_FullRights is not
            /// assigned in this part of the class.
            /// </summary>
            private int m_GroupID;
            private bool m_FullRights;
            private DB_CP m_DBCP; // Kvuli update Group

            /// <summary>
            /// Adds a right keyed by its integer value. The name is localised, or the enum name is
            /// used when no Localizer is given. Dictionary.Add throws ArgumentException if the same
            /// right is added twice.
            /// </summary>
            private void Add2(USER_RIGHT ur, int msgid, Localizer l)
            {
                this.Add((Int32)ur, new UserRight(ur, l != null ? l.GetString(msgid, ur.ToString()) : ur.ToString()));
            }

            /// <summary>
            /// Stores the group id and connection before calling Load, which receives the same
            /// arguments.
            /// </summary>
            public UserRights(DB_CP DBCP, Localizer L, int iUserID, int iGroupID)
            {
                m_GroupID = iGroupID;
                m_DBCP = DBCP;
                this.Load(DBCP, L, iUserID, iGroupID);
            }
        }
        #endregion
    }
}
