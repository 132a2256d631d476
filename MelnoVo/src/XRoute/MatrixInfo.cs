namespace MelnoVo.XRoute {
    using System.Xml.Serialization;
    
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.1433")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class MatrixInfo : TransientVO {
        
        private RouteInfo[] wrappedMatrixInfoField;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public RouteInfo[] wrappedMatrixInfo {
            get {
                return this.wrappedMatrixInfoField;
            }
            set {
                this.wrappedMatrixInfoField = value;
            }
        }
    }
}
