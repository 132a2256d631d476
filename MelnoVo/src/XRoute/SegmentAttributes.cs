namespace MelnoVo.XRoute {
    using System.Xml.Serialization;
    
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SegmentAttributes : TransientVO {
        
        private string additionalInfoField;
        
        private string additionalREField;
        
        private BrunnelCode brunnelCodeField;
        
        private bool hasExtraTollField;
        
        private bool hasSeparatorField;
        
        private bool hasTollCarField;
        
        private bool hasTollTruckField;
        
        private bool hasVignetteCarField;
        
        private bool hasVignetteTruckField;
        
        private bool isBlockedCarField;
        
        private bool isBlockedTruckField;
        
        private bool isFerryField;
        
        private bool isPedestrianZoneField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string additionalInfo {
            get {
                return this.additionalInfoField;
            }
            set {
                this.additionalInfoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string additionalRE {
            get {
                return this.additionalREField;
            }
            set {
                this.additionalREField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public BrunnelCode brunnelCode {
            get {
                return this.brunnelCodeField;
            }
            set {
                this.brunnelCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool hasExtraToll {
            get {
                return this.hasExtraTollField;
            }
            set {
                this.hasExtraTollField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool hasSeparator {
            get {
                return this.hasSeparatorField;
            }
            set {
                this.hasSeparatorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool hasTollCar {
            get {
                return this.hasTollCarField;
            }
            set {
                this.hasTollCarField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool hasTollTruck {
            get {
                return this.hasTollTruckField;
            }
            set {
                this.hasTollTruckField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool hasVignetteCar {
            get {
                return this.hasVignetteCarField;
            }
            set {
                this.hasVignetteCarField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool hasVignetteTruck {
            get {
                return this.hasVignetteTruckField;
            }
            set {
                this.hasVignetteTruckField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isBlockedCar {
            get {
                return this.isBlockedCarField;
            }
            set {
                this.isBlockedCarField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isBlockedTruck {
            get {
                return this.isBlockedTruckField;
            }
            set {
                this.isBlockedTruckField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isFerry {
            get {
                return this.isFerryField;
            }
            set {
                this.isFerryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isPedestrianZone {
            get {
                return this.isPedestrianZoneField;
            }
            set {
                this.isPedestrianZoneField = value;
            }
        }
    }
}
