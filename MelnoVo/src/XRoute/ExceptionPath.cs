namespace MelnoVo.XRoute {
    using System.Xml.Serialization;
    
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ExceptionPath : TransientVO {
        
        private UniqueGeoID[] wrappedNodesField;
        
        private int absTimeMalusField;
        
        private bool absTimeMalusFieldSpecified;
        
        private string binaryPathDescField;
        
        private string extSegmentsField;
        
        private int relMalusField;
        
        private string streetField;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public UniqueGeoID[] wrappedNodes {
            get {
                return this.wrappedNodesField;
            }
            set {
                this.wrappedNodesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int absTimeMalus {
            get {
                return this.absTimeMalusField;
            }
            set {
                this.absTimeMalusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool absTimeMalusSpecified {
            get {
                return this.absTimeMalusFieldSpecified;
            }
            set {
                this.absTimeMalusFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string binaryPathDesc {
            get {
                return this.binaryPathDescField;
            }
            set {
                this.binaryPathDescField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string extSegments {
            get {
                return this.extSegmentsField;
            }
            set {
                this.extSegmentsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int relMalus {
            get {
                return this.relMalusField;
            }
            set {
                this.relMalusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string street {
            get {
                return this.streetField;
            }
            set {
                this.streetField = value;
            }
        }
    }
}
