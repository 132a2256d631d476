namespace MelnoVo.XRoute {
    using System.Xml.Serialization;
    
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ExtWayPoint))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class WayPoint : TransientVO {
        
        private Point locationCoordField;
        
        private Point matchCoordField;
        
        private int accDistField;
        
        private int accTimeField;
        
        private string countryCodeField;
        
        private int iuCodeField;
        
        private int manoeuvreIdxField;
        
        private int nodeIdxField;
        
        private int polyIdxField;
        
        private int segmentIdxField;
        
        private WayPointType wayPointTypeField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Point locationCoord {
            get {
                return this.locationCoordField;
            }
            set {
                this.locationCoordField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Point matchCoord {
            get {
                return this.matchCoordField;
            }
            set {
                this.matchCoordField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int accDist {
            get {
                return this.accDistField;
            }
            set {
                this.accDistField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int accTime {
            get {
                return this.accTimeField;
            }
            set {
                this.accTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string countryCode {
            get {
                return this.countryCodeField;
            }
            set {
                this.countryCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int iuCode {
            get {
                return this.iuCodeField;
            }
            set {
                this.iuCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int manoeuvreIdx {
            get {
                return this.manoeuvreIdxField;
            }
            set {
                this.manoeuvreIdxField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int nodeIdx {
            get {
                return this.nodeIdxField;
            }
            set {
                this.nodeIdxField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int polyIdx {
            get {
                return this.polyIdxField;
            }
            set {
                this.polyIdxField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int segmentIdx {
            get {
                return this.segmentIdxField;
            }
            set {
                this.segmentIdxField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public WayPointType wayPointType {
            get {
                return this.wayPointTypeField;
            }
            set {
                this.wayPointTypeField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ExtWayPoint : WayPoint {
        
        private int exitAngleField;
        
        private int exitAngleNorthField;
        
        private int linkingDistanceField;
        
        private int linkingRouteListSegmentIdxField;
        
        private int linkingTimeField;
        
        private string manoeuvreDescField;
        
        private ManoeuvreType manoeuvreTypeField;
        
        private TurnOrient turnOrientField;
        
        private TurnWeight turnWeightField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int exitAngle {
            get {
                return this.exitAngleField;
            }
            set {
                this.exitAngleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int exitAngleNorth {
            get {
                return this.exitAngleNorthField;
            }
            set {
                this.exitAngleNorthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int linkingDistance {
            get {
                return this.linkingDistanceField;
            }
            set {
                this.linkingDistanceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int linkingRouteListSegmentIdx {
            get {
                return this.linkingRouteListSegmentIdxField;
            }
            set {
                this.linkingRouteListSegmentIdxField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int linkingTime {
            get {
                return this.linkingTimeField;
            }
            set {
                this.linkingTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string manoeuvreDesc {
            get {
                return this.manoeuvreDescField;
            }
            set {
                this.manoeuvreDescField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ManoeuvreType manoeuvreType {
            get {
                return this.manoeuvreTypeField;
            }
            set {
                this.manoeuvreTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public TurnOrient turnOrient {
            get {
                return this.turnOrientField;
            }
            set {
                this.turnOrientField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public TurnWeight turnWeight {
            get {
                return this.turnWeightField;
            }
            set {
                this.turnWeightField = value;
            }
        }
    }
}
