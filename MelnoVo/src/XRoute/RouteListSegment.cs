namespace MelnoVo.XRoute {
    using System.Xml.Serialization;
    
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RouteListSegment : TransientVO {
        
        private SegmentAttributes segmentAttrField;
        
        private int accDistField;
        
        private int accTimeField;
        
        private string countryCodeField;
        
        private int dirInfoIdxField;
        
        private int firstNodeIdxField;
        
        private int firstPolyIdxField;
        
        private int iuCodeField;
        
        private NetworkClass ncField;
        
        private int nodeCField;
        
        private int polyCField;
        
        private int streetNameIdxField;
        
        private int streetNoIdxField;
        
        private int vNormField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public SegmentAttributes segmentAttr {
            get {
                return this.segmentAttrField;
            }
            set {
                this.segmentAttrField = value;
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
        public int dirInfoIdx {
            get {
                return this.dirInfoIdxField;
            }
            set {
                this.dirInfoIdxField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int firstNodeIdx {
            get {
                return this.firstNodeIdxField;
            }
            set {
                this.firstNodeIdxField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int firstPolyIdx {
            get {
                return this.firstPolyIdxField;
            }
            set {
                this.firstPolyIdxField = value;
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
        public NetworkClass nC {
            get {
                return this.ncField;
            }
            set {
                this.ncField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int nodeC {
            get {
                return this.nodeCField;
            }
            set {
                this.nodeCField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int polyC {
            get {
                return this.polyCField;
            }
            set {
                this.polyCField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int streetNameIdx {
            get {
                return this.streetNameIdxField;
            }
            set {
                this.streetNameIdxField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int streetNoIdx {
            get {
                return this.streetNoIdxField;
            }
            set {
                this.streetNoIdxField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int vNorm {
            get {
                return this.vNormField;
            }
            set {
                this.vNormField = value;
            }
        }
    }
}
