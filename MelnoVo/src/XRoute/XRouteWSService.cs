namespace MelnoVo.XRoute {
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    
    
    [WebServiceBindingAttribute(Name="XRouteWSBinding", Namespace="http://xroute.xserver.ptvag.com")]
    public partial class XRouteWSService : SoapHttpClientProtocol {
        
        /// <summary>
        /// calculateExtendedRoute differs from calculateRoute only by countryInfoOptions, placed
        /// before callerContext.
        /// </summary>
        [SoapDocumentMethodAttribute("", RequestNamespace="http://xroute.xserver.ptvag.com", ResponseNamespace="http://xroute.xserver.ptvag.com", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("result", IsNullable=true)]
        public Route calculateRoute(WaypointDesc[] waypoints, RoutingOption[] options, ExceptionPath[] exceptionPaths, ResultListOptions details, CallerContext callerContext) {
            // Invoke maps the array to message parts by position, so it must mirror the parameter
            // order exactly.
            object[] results = this.Invoke("calculateRoute", new object[] {waypoints, options, exceptionPaths, details, callerContext});
            return ((Route)(results[0]));
        }
        
        [SoapDocumentMethodAttribute("", RequestNamespace="http://xroute.xserver.ptvag.com", ResponseNamespace="http://xroute.xserver.ptvag.com", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("result", IsNullable=true)]
        public ExtendedRoute calculateExtendedRoute(WaypointDesc[] waypoints, RoutingOption[] options, ExceptionPath[] exceptionPaths, ResultListOptions details, CountryInfoOptions countryInfoOptions, CallerContext callerContext) {
            object[] results = this.Invoke("calculateExtendedRoute", new object[] {waypoints, options, exceptionPaths, details, countryInfoOptions, callerContext});
            return ((ExtendedRoute)(results[0]));
        }
    }
}
