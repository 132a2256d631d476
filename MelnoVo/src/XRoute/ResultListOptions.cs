namespace MelnoVo.XRoute {
    using System.Xml.Serialization;
    
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class DetailDescriptionOption : TransientVO {
        
        private DetailLevel minLevelField;
        
        private int radiusField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public DetailLevel minLevel {
            get {
                return this.minLevelField;
            }
            set {
                this.minLevelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int radius {
            get {
                return this.radiusField;
            }
            set {
                this.radiusField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ResultListOptions : TransientVO {
        
        private DetailDescriptionOption destDetailField;
        
        private DetailDescriptionOption startDetailField;
        
        private bool binaryPathDescField;
        
        private int boundingRectanglesCField;
        
        private int boundingRectanglesOffsetField;
        
        private bool brunnelManoeuvresField;
        
        private DetailLevel detailLevelField;
        
        private bool dynamicInfoField;
        
        private bool extSegmentsField;
        
        private bool extSegmentsFieldSpecified;
        
        private bool manoeuvreAttributesField;
        
        private double manoeuvreGroupRatioField;
        
        private bool manoeuvreGroupRatioFieldSpecified;
        
        private bool manoeuvreGroupsField;
        
        private bool manoeuvresField;
        
        private bool nodesField;
        
        private bool polygonField;
        
        private bool segmentAttributesField;
        
        private bool segmentsField;
        
        private bool textsField;
        
        private bool totalRectangleField;
        
        private bool urbanManoeuvresField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public DetailDescriptionOption destDetail {
            get {
                return this.destDetailField;
            }
            set {
                this.destDetailField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public DetailDescriptionOption startDetail {
            get {
                return this.startDetailField;
            }
            set {
                this.startDetailField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool binaryPathDesc {
            get {
                return this.binaryPathDescField;
            }
            set {
                this.binaryPathDescField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int boundingRectanglesC {
            get {
                return this.boundingRectanglesCField;
            }
            set {
                this.boundingRectanglesCField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int boundingRectanglesOffset {
            get {
                return this.boundingRectanglesOffsetField;
            }
            set {
                this.boundingRectanglesOffsetField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool brunnelManoeuvres {
            get {
                return this.brunnelManoeuvresField;
            }
            set {
                this.brunnelManoeuvresField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public DetailLevel detailLevel {
            get {
                return this.detailLevelField;
            }
            set {
                this.detailLevelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool dynamicInfo {
            get {
                return this.dynamicInfoField;
            }
            set {
                this.dynamicInfoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool extSegments {
            get {
                return this.extSegmentsField;
            }
            set {
                this.extSegmentsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool extSegmentsSpecified {
            get {
                return this.extSegmentsFieldSpecified;
            }
            set {
                this.extSegmentsFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool manoeuvreAttributes {
            get {
                return this.manoeuvreAttributesField;
            }
            set {
                this.manoeuvreAttributesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double manoeuvreGroupRatio {
            get {
                return this.manoeuvreGroupRatioField;
            }
            set {
                this.manoeuvreGroupRatioField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool manoeuvreGroupRatioSpecified {
            get {
                return this.manoeuvreGroupRatioFieldSpecified;
            }
            set {
                this.manoeuvreGroupRatioFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool manoeuvreGroups {
            get {
                return this.manoeuvreGroupsField;
            }
            set {
                this.manoeuvreGroupsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool manoeuvres {
            get {
                return this.manoeuvresField;
            }
            set {
                this.manoeuvresField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool nodes {
            get {
                return this.nodesField;
            }
            set {
                this.nodesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool polygon {
            get {
                return this.polygonField;
            }
            set {
                this.polygonField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool segmentAttributes {
            get {
                return this.segmentAttributesField;
            }
            set {
                this.segmentAttributesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool segments {
            get {
                return this.segmentsField;
            }
            set {
                this.segmentsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool texts {
            get {
                return this.textsField;
            }
            set {
                this.textsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool totalRectangle {
            get {
                return this.totalRectangleField;
            }
            set {
                this.totalRectangleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool urbanManoeuvres {
            get {
                return this.urbanManoeuvresField;
            }
            set {
                this.urbanManoeuvresField = value;
            }
        }
    }
}
