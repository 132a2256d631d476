/*
 * Data types for the route service's XML messages, each attached to a namespace by XmlType. Every
 * class derives from the empty TransientVO. Points nest as Point, PlainPoint, then x and y. Enums
 * are written as their member names. Some are also read by number in this program:
 * MG_R_Manoeuvre.TYPE is cast from ManoeuvreType, so the order of members matters there.
 */
namespace MelnoVo.XRoute {
    using System.Xml.Serialization;
    
    
    [XmlTypeAttribute(Namespace="http://common.xserver.ptvag.com")]
    public partial class TransientVO {
    }
    
    [XmlTypeAttribute(Namespace="http://common.xserver.ptvag.com")]
    public partial class PlainPoint : TransientVO {
        /// <summary>
        /// Coordinates are doubles in the XML. MG_R_ResponseWaypoint rounds them to whole numbers
        /// when it copies them.
        /// </summary>
        [XmlAttributeAttribute()]
        public double x;
        [XmlAttributeAttribute()]
        public double y;
    }
    
    [XmlTypeAttribute(Namespace="http://common.xserver.ptvag.com")]
    public partial class Point : TransientVO {
        [XmlElementAttribute(IsNullable=true)]
        public PlainPoint point;
    }
    
    [XmlTypeAttribute(Namespace="http://common.xserver.ptvag.com")]
    public partial class PlainLineString : TransientVO {
        /// <summary>
        /// Holds the points of one polyline in order, inside a single wrapping element.
        /// </summary>
        [XmlArrayAttribute(IsNullable=true)]
        public PlainPoint[] wrappedPoints;
    }
    
    [XmlTypeAttribute(Namespace="http://common.xserver.ptvag.com")]
    public partial class LineString : TransientVO {
        [XmlElementAttribute(IsNullable=true)]
        public PlainLineString lineString;
    }
    
    [XmlTypeAttribute(Namespace="http://common.xserver.ptvag.com")]
    public partial class CallerContextProperty : TransientVO {
        [XmlAttributeAttribute()]
        public string key;
        [XmlAttributeAttribute()]
        public string value;
    }
    
    [XmlTypeAttribute(Namespace="http://common.xserver.ptvag.com")]
    public partial class CallerContext : TransientVO {
        [XmlArrayAttribute(IsNullable=true)]
        public CallerContextProperty[] wrappedProperties;
    }
    
    [XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class RouteInfo : TransientVO {
        /// <summary>
        /// Both values are integer attributes.
        /// </summary>
        [XmlAttributeAttribute()]
        public int distance;
        [XmlAttributeAttribute()]
        public int time;
    }
    
    [XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class UniqueGeoID : TransientVO {
    }
    
    [XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class ExpansionDescription : TransientVO {
    }
    
    [XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class WaypointDesc : TransientVO {
        /// <summary>
        /// The coordinates that fuzzyRadius and linkType apply to.
        /// </summary>
        [XmlArrayAttribute(IsNullable=true)]
        public Point[] wrappedCoords;
        [XmlAttributeAttribute()]
        public int fuzzyRadius;
        [XmlAttributeAttribute()]
        public LinkType linkType;
    }
    
    [XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class RoutingOption : TransientVO {
        /// <summary>
        /// MG_R_RoutingOptions fills these from the vehicle options; parameter is the ToString of
        /// each option's parameter.
        /// </summary>
        [XmlAttributeAttribute()]
        public string parameter;
        [XmlAttributeAttribute()]
        public string value;
    }
    
    /// <summary>
    /// Sent by name, so the member names must stay as they are.
    /// </summary>
    public enum LinkType { NEXT_NODE, AUTO_LINKING, NEXT_MAIN_NODE, NEXT_SEGMENT, FUZZY_LINKING }
    
    /// <summary>
    /// Copied as it is into MG_R_TollCountryInfo.currency.
    /// </summary>
    public enum Currency { EUR, CZK, PLN, HUF, CHF, GBP, SEK, DKK, NOK }
    
    public enum DetailLevel { STANDARD, DETAILED }
    
    public enum InfoNodeType { NONE, STREET, CITY, EXIT, TOLL_STATION }
    
    public enum TurnWeight { SLIGHT, NORMAL, SHARP }
    
    public enum TurnOrient { STRAIGHT, LEFT, RIGHT }
    
    /// <summary>
    /// MG_R_Manoeuvre.TYPE must keep this order: FERRY is 9 in both. Inserting a member here would
    /// shift every value after it.
    /// </summary>
    public enum ManoeuvreType { UNDEFINED, START, DESTINATION, VIA, TURN, U_TURN, ENTER, EXIT, ROUNDABOUT, FERRY }
    
    /// <summary>
    /// Copied into MG_R_ResponseWaypoint.wayPointType.
    /// </summary>
    public enum WayPointType { START, VIA, DEST }
    
    public enum VehicleParameter { NUMBER_OF_AXLES, EMISSION_CLASS }
    
    public enum TollType { DISTANCE, SECTION, VIGNETTE }
    
    /// <summary>
    /// Stored as it is in MG_R_ComputedSegment.networkClass.
    /// </summary>
    public enum NetworkClass { MOTORWAY, HIGHWAY, TRUNK_ROAD, MAIN_ROAD, SECONDARY_ROAD, LOCAL_ROAD, MINOR_ROAD, FERRY }
    
    public enum ManoeuvreGroupType { URBAN, MOTORWAY, OTHER }
    
    public enum BrunnelCode { NONE, BRIDGE, TUNNEL }
    
    public enum IsochroneDetail { POLYGON, SEGMENTS }
}
