/*
 * Calculates a route over the XRoute web service and converts the reply into an MG_R_Response made
 * of polygon points, segments, stations, toll country infos and manoeuvres. A caller gets a
 * service handle from a constructor or OpenNewConnection and then calls CalcRoute. CalcRoute sends
 * the request pieces produced by the MG_R_Request helpers and switches to a fallback call for a
 * few known server error messages. It then fills the response in several passes, and its int
 * result tells which step failed. The exception behind a failure stays in a private field until
 * ToString reports it, and coordinates are exchanged in PTV_GEODECIMAL.
 */
using System;

namespace MelnoVo
{
    /// <summary>
    /// Client library to get calculate routes via PTV MapsAndMore vector maps for displaying with PTV Server / Map solutions.
    /// The library focuses on a simple programming model.
    /// Internally all necessary transformations are done (map data, coordinates)
    /// 
    /// to get (via PTV XServer) a route with list of points and segments with some informations.
    /// </summary>
    
    public class MG_R_Route
    {
        /// <summary>
        /// provides a library to calculate routes via PTV XRoute,
        /// will open a new web service call to the default XRoute Server URL
        /// </summary>
        public MG_R_Route()
        {
            OpenNewConnection(DEFAULT_XROUTE_URL);
        }

        /// <summary>
        /// provides a library to calculate routes via PTV XRoute,
        /// will open a new web service call to the XRouteServerURL given by parameter
        /// </summary>
        /// <param name="XRouteServerURL">XRoute Server URL, e.g. http://127.0.0.1:50030/xroute/ws/XRoute</param>
        public MG_R_Route(string XRouteServerURL)
        {
            OpenNewConnection(XRouteServerURL);
        }

        /// <summary>
        /// default XRoute Server URL if not set externally
        /// </summary>
        private const string DEFAULT_XROUTE_URL = "http://127.0.0.1:50030/xroute/ws/XRoute";
        /// <summary>
        /// current Exception, if any occured
        /// </summary>
        private System.Exception Ex;
        /// <summary>
        /// current handle to the XRouter XRouteWS web service
        /// </summary>
        private MelnoVo.XRoute.XRouteWSService ws;
        /// <summary>
        /// current XRaute Server URL of given handle to the used web services
        /// </summary>
        private string XRouteSrvURL;
        /// <summary>
        /// Socket Timeout in ms for one MG_R_Route calculateRoute request. Will be set to an initial default value.
        /// Tcp / http protocol based request may take a while...
        /// </summary>
        public int R_TIMEOUT = 120000; // ms

        /// <summary>
        /// Assigned to the service handle in OpenNewConnection, so replacing this field afterwards
        /// does not reach a handle that already exists.
        /// </summary>
        public System.Net.WebProxy proxy = new System.Net.WebProxy();

        /// <summary>
        /// Simple Opening of a new web service connection for route calculation requests (XRouteService).
        /// </summary>
        public void OpenNewConnection(string XRouteServerURL)
        {
            // Replaces any previous handle without disposing it; the timeout is not set here but
            // at the start of each CalcRoute.
            this.XRouteServerURL = XRouteServerURL;
            ws = new MelnoVo.XRoute.XRouteWSService();
            ws.Url = XRouteServerURL;
            ws.Proxy = proxy;
        }


        /// <summary>
        /// current XRoute Server URL of given web service call handle
        /// </summary>
        public string XRouteServerURL
        {
            get
            {
                return XRouteSrvURL;
            }
            set
            {
                XRouteSrvURL = value;
            }
        }


        /// <summary>
        /// Closes connection of current web service connections: XRouteService.
        /// </summary>
        public void CloseConnection()
        {
            try
            {
                // CalcRoute uses the handle without a null check, so OpenNewConnection must be
                // called again after this before the next route request.
                ws.Dispose();
                ws = null;
            }
            catch
            {
                // A failing Dispose still drops the handle.
                ws = null;
            }
        }



        /// <summary>
        /// Straight-line distance between two GEODECIMAL points, measured in Mercator units after
        /// converting both; CalcRoute stores it per polygon point and uses it to spread segment
        /// totals over the points.
        /// </summary>
        internal double DistanceOfPoints(MG_lPoint P_a, MG_lPoint P_b)
        {
            long P_a_x;
            long P_a_y;
            long P_b_x;
            long P_b_y;
            int x1, y1;

            MG_Transformation.GeoDecimal_2_Mercator(P_a.x, P_a.y, out P_a_x, out P_a_y);
            MG_Transformation.GeoDecimal_2_Mercator(P_b.x, P_b.y, out P_b_x, out P_b_y);

            // Both branches yield the absolute difference, truncated to int; squaring in double
            // keeps large differences from overflowing, e.g. 3000 and 4000 give 5000.
            x1 = (int)((P_a_x < P_b_x) ? (System.Math.Abs(P_a_x - P_b_x)) : (System.Math.Abs(P_b_x - P_a_x)));
            y1 = (int)((P_a_y < P_b_y) ? (System.Math.Abs(P_a_y - P_b_y)) : (System.Math.Abs(P_b_y - P_a_y)));

            return System.Math.Sqrt((double)x1 * x1 + (double)y1 * y1);
        }
        /// <summary>
        /// Calculates a route from given waypoints, defines a route
        /// </summary>
        /// <param name="RRequest">Parameter object, definewd by myApp to send route parameters to PTV Server</param>
        /// <param name="RResponse">Parameter object, filled by myApp with result of route calculation.</param>
        /// <returns>error code: 0: OK,  1: Route calculatoin failed, 2: converting stations failed, 3: converting manoeuvres failed, 4: no polygon to build route</returns>
        public int CalcRoute(MG_R_Request RRequest, MG_R_Response RResponse)
        {
            // Applied per call, so a change of R_TIMEOUT takes effect on the next CalcRoute.
            ws.Timeout = R_TIMEOUT;
            MelnoVo.XRoute.Route myroute = null;
            Ex = null;

            MelnoVo.XRoute.ExtendedRoute exr;
            // Cleared after a road editor error so the retry sends routing options built without
            // vehicle options.
            bool calc_Standard_Route = true;

            MelnoVo.XRoute.CallerContextProperty CtxtLati = new MelnoVo.XRoute.CallerContextProperty();
            MelnoVo.XRoute.CallerContextProperty CtxtProfile = new MelnoVo.XRoute.CallerContextProperty();
            MelnoVo.XRoute.CallerContext Ctxt = new MelnoVo.XRoute.CallerContext();

            CtxtLati.key = "CoordFormat";
            CtxtLati.value = "PTV_GEODECIMAL";

            // The profile name must not be null, because its Length is read before any try block;
            // a non-empty name becomes a second caller context property.
            if (RRequest.vehicleProfileOnXSrvr.Length != 0)
            {
                CtxtProfile.key = "Profile";
                CtxtProfile.value = RRequest.vehicleProfileOnXSrvr;

                Ctxt.wrappedProperties = new MelnoVo.XRoute.CallerContextProperty[] { CtxtLati, CtxtProfile };// 2 props
            }
            else
            {
                Ctxt.wrappedProperties = new MelnoVo.XRoute.CallerContextProperty[] { CtxtLati }; // 1 props
            }

            // The response is emptied before any server call, so on every error code it holds only
            // what was filled before the failure.
            RResponse.Clear();

            try
            {

                if (RRequest.calculateToll)
                {
                    // Runs at most twice: continue is reachable only once because
                    // calc_Standard_Route is false afterwards, and every other path breaks or
                    // throws.
                    while (true)
                    {
                        try
                        {
                            exr = ws.calculateExtendedRoute(
                                  RRequest.waypointsDesc.GetWaypointDesc(),
                                  RRequest.routingOptions.GetRoutingOptions(calc_Standard_Route ? RRequest.vehicleOptions : null),
                                  RRequest.ExPaths,
                                  RRequest.resultListOptions.GetResultListOptions(),
                                  RRequest.countryInfoOptions.GetCountryInfoVehicleOptions(RRequest.vehicleOptions),
                                  Ctxt);

                            break;
                        }
                        catch (Exception e)
                        {
                            if (calc_Standard_Route && e.Message.IndexOf("accessing roadeditor layer failed") != -1)
                            {
                                // Retries once without vehicle options in the routing options. A
                                // second road editor error falls through to the checks below.
                                calc_Standard_Route = false;
                                continue;
                            }
                            // Toll errors fall back to a plain route; exr stays null, so no toll
                            // country infos are copied later.
                            if (e.Message.IndexOf("calculating toll information failed") != -1)
                            {
                                exr = null;
                                myroute = ws.calculateRoute(
                                            RRequest.waypointsDesc.GetWaypointDesc(),
                                            RRequest.routingOptions.GetRoutingOptions(RRequest.vehicleOptions),
                                            RRequest.ExPaths,
                                            RRequest.resultListOptions.GetResultListOptions(),
                                            Ctxt);
                            } 
                            else if (e.Message.IndexOf("CountryInfoVehicleOptions") != -1)
                            {
                                // Both start at -1 so the profile is changed only when the vehicle
                                // options hold both an axle count and an emission class.
                                int Anzahl_Achsen = -1;
                                int Euro_Klasse = -1;

                                foreach (MelnoVo.XRoute.VehicleOption ch_vo in RRequest.vehicleOptions.mgCountryInfoVehicleOptions)
                                {
                                    switch (ch_vo.parameter)
                                    {
                                        case MelnoVo.XRoute.VehicleParameter.NUMBER_OF_AXLES:
                                            Anzahl_Achsen = Int32.Parse(ch_vo.value);
                                            break;

                                        case MelnoVo.XRoute.VehicleParameter.EMISSION_CLASS:
                                            // Parses the text after the first five characters of
                                            // the emission class value; a value that does not
                                            // parse throws, and the outer catch turns that into
                                            // code 1.
                                            Euro_Klasse = Int32.Parse(ch_vo.value.Substring(5));
                                            break;

                                        default:
                                            break;
                                    }
                                }
                                if ((Anzahl_Achsen != -1) && (Euro_Klasse != -1))
                                {
                                    CtxtProfile.key = "Profile";
                                    // Example: server profile "P", emission class 5 and 3 axles
                                    // give the profile name "PEuro5Axl3".
                                    CtxtProfile.value = string.Format("{0}Euro{1}Axl{2}", RRequest.vehicleProfileOnXSrvr, Euro_Klasse, Anzahl_Achsen);
                                    Ctxt.wrappedProperties = new MelnoVo.XRoute.CallerContextProperty[] { CtxtLati, CtxtProfile };// 2 props
                                }

                                // Retried with the plain CountryInfoOptions, which carry no
                                // vehicle options; an exception here leaves the inner catch and
                                // ends as code 1.
                                exr = ws.calculateExtendedRoute(
                                       RRequest.waypointsDesc.GetWaypointDesc(),
                                       RRequest.routingOptions.GetRoutingOptions(RRequest.vehicleOptions),
                                       RRequest.ExPaths,
                                       RRequest.resultListOptions.GetResultListOptions(),
                                       RRequest.countryInfoOptions.GetCountryInfoOptions(),
                                       Ctxt);
                            }
                            else // Geht nur wenn 100% sicher die passenden Exceptions abgefangen wurden !!
                            {
                                // Any other message is rethrown and becomes code 1 in the outer
                                // catch.
                                throw e;
                            }
                            
                            break;
                        }
                    }
                    if (exr != null)
                    {
                        myroute = exr.route;
                    }
                } 
                else // no toll calculation
                {
                    exr = null;

                    myroute = ws.calculateRoute(
                                RRequest.waypointsDesc.GetWaypointDesc(),
                                RRequest.routingOptions.GetRoutingOptions(RRequest.vehicleOptions),
                                RRequest.ExPaths,
                                RRequest.resultListOptions.GetResultListOptions(),
                                Ctxt);
                }

            }
            catch (Exception exp)
            {
                // Code 1 covers every service error, including parse failures in the fallback
                // above; Ex keeps the exception for ToString.
                Ex = exp;
                return 1;
            }

            // Code 4 is returned before anything beyond the Clear has been written to RResponse.
            if (myroute.polygon == null)
                return 4;
            
            RResponse.totalTime = myroute.info.time;
            RResponse.totalDistance = myroute.info.distance;

            RResponse.totalRectangleWGS = new MG_lRect();
            // The server's leftBottom and rightTop corners are mapped onto left/bottom and
            // right/top, rounded to whole GEODECIMAL units.
            RResponse.totalRectangleWGS.left = (long)Math.Round(myroute.totalRectangle.leftBottom.point.x);
            RResponse.totalRectangleWGS.right = (long)Math.Round(myroute.totalRectangle.rightTop.point.x);
            RResponse.totalRectangleWGS.top = (long)Math.Round(myroute.totalRectangle.rightTop.point.y);
            RResponse.totalRectangleWGS.bottom = (long)Math.Round(myroute.totalRectangle.leftBottom.point.y);

            RResponse.pathDesc = myroute.binaryPathDesc;

            int numPoints = myroute.polygon.lineString.wrappedPoints.Length;
            RResponse.computedPoints = new MG_R_ComputedPoint[numPoints];

            int numSegments = myroute.wrappedSegments.Length;
            RResponse.computedSegments = new MG_R_ComputedSegment[numSegments];

            // First pass: copies every polygon point with accumulated distance and time zeroed;
            // the segment pass below fills them in.
            for (int z = 0; z < numPoints; z++)
            {
                MG_R_ComputedPoint tmpcp = new MG_R_ComputedPoint();
                tmpcp.accDist = 0;
                tmpcp.accTime = 0;
                tmpcp.coordWGS.x = (long)Math.Round(myroute.polygon.lineString.wrappedPoints[z].x);
                tmpcp.coordWGS.y = (long)Math.Round(myroute.polygon.lineString.wrappedPoints[z].y);
                RResponse.computedPoints[z] = tmpcp;
            }
            // Second pass: each point except the last gets the Mercator distance to its successor;
            // the last keeps its default.
            for (int z = 0; z < numPoints - 1; z++)
            {
                RResponse.computedPoints[z].myDistToNextPoint = DistanceOfPoints(RResponse.computedPoints[z].coordWGS, RResponse.computedPoints[z + 1].coordWGS);
            }

            // Third pass: the server's accumulated distance and time of each segment go onto the
            // segment's last polygon point, and the points in between are interpolated by their
            // share of the segment's summed point distances.
            for (int z = 0; z < numSegments; z++)
            {
                double computedSegmentsDistance = 0;
                double computedSegmentsDiffDistance = 0;
                double computedSegmentsDiffTime = 0;

                MG_R_ComputedSegment tmpcs = new MG_R_ComputedSegment();

                //convert segments
                tmpcs.accDist = myroute.wrappedSegments[z].accDist;
                tmpcs.accTime = myroute.wrappedSegments[z].accTime;
                tmpcs.countryCode = myroute.wrappedSegments[z].countryCode;
                tmpcs.firstComputedPointIdx = myroute.wrappedSegments[z].firstPolyIdx;
                // polyC counts the segment's points, so a segment starting at index 10 with polyC
                // 4 ends at 13.
                tmpcs.lastComputedPointIdx = tmpcs.firstComputedPointIdx + myroute.wrappedSegments[z].polyC - 1;
                tmpcs.networkClass = myroute.wrappedSegments[z].nC;
                tmpcs.segmentAttributes = (uint)myroute.wrappedSegments[z].segmentAttr;

                RResponse.computedPoints[tmpcs.lastComputedPointIdx].accDist = myroute.wrappedSegments[z].accDist;
                RResponse.computedPoints[tmpcs.lastComputedPointIdx].accTime = myroute.wrappedSegments[z].accTime;

                // The start value is whatever the first point already holds: zero from the first
                // pass, or a value an earlier segment wrote there.
                computedSegmentsDiffDistance =
                    RResponse.computedPoints[tmpcs.lastComputedPointIdx].accDist - RResponse.computedPoints[tmpcs.firstComputedPointIdx].accDist;
                computedSegmentsDiffTime =
                    RResponse.computedPoints[tmpcs.lastComputedPointIdx].accTime - RResponse.computedPoints[tmpcs.firstComputedPointIdx].accTime;

                computedSegmentsDistance = 0;
                for (int l = tmpcs.firstComputedPointIdx; l < tmpcs.lastComputedPointIdx; l++)
                {
                    computedSegmentsDistance += RResponse.computedPoints[l].myDistToNextPoint;
                }
                // Example: points 10 to 13, accDist 100 at 10 and 160 at 13, point distances 20,
                // 30 and 50 (sum 100); point 11 gets 100 + 0.2*60 = 112, point 12 gets 112 +
                // 0.3*60 = 130, and point 13 keeps the server value.
                for (int l = tmpcs.firstComputedPointIdx; l < tmpcs.lastComputedPointIdx - 1; l++)
                {
                    double myfactor = (double)RResponse.computedPoints[l].myDistToNextPoint / computedSegmentsDistance;

                    RResponse.computedPoints[l + 1].accDist = RResponse.computedPoints[l].accDist + myfactor * computedSegmentsDiffDistance;
                    RResponse.computedPoints[l + 1].accTime = RResponse.computedPoints[l].accTime + myfactor * computedSegmentsDiffTime;
                }

                RResponse.computedSegments[z] = tmpcs;
            }

            try
            {
                // Each station is copied through cloneFrom; an exception there returns code 2 with
                // points and segments already filled.
                RResponse.waypoints = new MG_R_ResponseWaypoint[myroute.wrappedStations.Length];
                for (int z = 0; z < myroute.wrappedStations.Length; z++)
                {
                    RResponse.waypoints[z] = new MG_R_ResponseWaypoint();
                    RResponse.waypoints[z].cloneFrom(myroute.wrappedStations[z]);
                }
            }
            catch (Exception exp)
            {
                Ex = exp;
                return 2;
            }

            // Toll country infos exist only when an extended route came back, from the first
            // attempt or from the CountryInfoVehicleOptions fallback.
            if (exr != null)
            {
                if (exr.wrappedCountryInfos.Length > 0)
                {
                    MG_R_TollCountryInfo RTollCInfo;
                    foreach (MelnoVo.XRoute.CountryInfo mg_cinfo in exr.wrappedCountryInfos)
                    {
                        RTollCInfo = new MG_R_TollCountryInfo();
                        RTollCInfo.cloneFrom(mg_cinfo);
                        RResponse.tollCountryInfos.Add(RTollCInfo);
                    }
                }
            }

            try
            {
                foreach (MelnoVo.XRoute.RouteManoeuvre mg_man in myroute.wrappedManoeuvres)
                {
                    MG_R_Manoeuvre oneManoeuvre = new MG_R_Manoeuvre();
                    // A manoeuvre is placed on the last polygon point of the segment it refers to,
                    // the same index as lastComputedPointIdx above.
                    oneManoeuvre.coordWGS.x = (long)Math.Round(myroute.polygon.lineString.wrappedPoints[myroute.wrappedSegments[mg_man.routeListSegmentIdx].firstPolyIdx + (myroute.wrappedSegments[mg_man.routeListSegmentIdx].polyC - 1)].x);
                    oneManoeuvre.coordWGS.y = (long)Math.Round(myroute.polygon.lineString.wrappedPoints[myroute.wrappedSegments[mg_man.routeListSegmentIdx].firstPolyIdx + (myroute.wrappedSegments[mg_man.routeListSegmentIdx].polyC - 1)].y);
                    oneManoeuvre.description = mg_man.manoeuvreDesc;
                    oneManoeuvre.type = (MG_R_Manoeuvre.TYPE)mg_man.manoeuvreType;
                    // A negative text index means no text, so the field keeps its default.
                    if (mg_man.dirInfoIdx >= 0)
                    {
                        oneManoeuvre.dirInfoText = myroute.wrappedTexts[mg_man.dirInfoIdx];
                    }

                    if (mg_man.locInfoIdx >= 0)
                    {
                        oneManoeuvre.locInfoText = myroute.wrappedTexts[mg_man.locInfoIdx];
                    }
                    oneManoeuvre.groupIdx = mg_man.manoeuvreGroupIdx;
                    oneManoeuvre.segmentIdx = mg_man.routeListSegmentIdx;
                    RResponse.manoeuvres.Add(oneManoeuvre);
                }
            }
            catch (Exception exp)
            {
                Ex = exp;
                // Code 3 leaves the manoeuvres added so far in the response.
                return 3;
            }

            return 0;
        }

        public override string ToString()
        {
            // Ex is reset at the start of CalcRoute, so after a successful call this falls back to
            // the default type name.
            if (Ex != null) return (string.Format("{0} - {1}", Ex.Message, Ex.StackTrace));
            else return base.ToString();
        }
    }
}
