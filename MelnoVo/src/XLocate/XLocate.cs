/*
 * SOAP client for the address service. The only call is findLocations, which serializes its
 * arguments through SoapHttpClientProtocol.Invoke. The attributed types fix the XML shape: fields
 * marked XmlAttribute become attributes, and the others become elements in the namespace given on
 * each type.
 */
namespace MelnoVo.XLocate {
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [WebServiceBindingAttribute(Name="XLocateWSBinding", Namespace="http://xlocate.xserver.ptvag.com")]
    public partial class XLocateWSService : SoapHttpClientProtocol {
        
        /// <summary>
        /// Document/literal, wrapped style with an empty SOAPAction. The parameter names become the
        /// element names inside the request wrapper.
        /// </summary>
        [SoapDocumentMethodAttribute("", RequestNamespace="http://xlocate.xserver.ptvag.com", ResponseNamespace="http://xlocate.xserver.ptvag.com", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlArrayAttribute("result", IsNullable=true)]
        public AddressResponse[] findLocations(Location[] locations, CallerContext callerContext) {
            // Invoke serializes the array in parameter order. The deserialized return value is
            // always element 0.
            object[] results = this.Invoke("findLocations", new object[] {locations, callerContext});
            return ((AddressResponse[])(results[0]));
        }
    }
    
    [XmlTypeAttribute(Namespace="http://common.xserver.ptvag.com")]
    public partial class PlainPoint {
        /// <summary>
        /// x and y are written as XML attributes of the point element, not as child elements.
        /// </summary>
        [XmlAttributeAttribute()]
        public double x;
        [XmlAttributeAttribute()]
        public double y;
    }
    
    [XmlTypeAttribute(Namespace="http://common.xserver.ptvag.com")]
    public partial class Point {
        [XmlElementAttribute(IsNullable=true)]
        public PlainPoint point;
    }
    
    [XmlTypeAttribute(Namespace="http://common.xserver.ptvag.com")]
    public partial class CallerContextProperty {
        [XmlAttributeAttribute()]
        public string key;
        [XmlAttributeAttribute()]
        public string value;
    }
    
    [XmlTypeAttribute(Namespace="http://common.xserver.ptvag.com")]
    public partial class CallerContext {
        /// <summary>
        /// XmlArray puts the properties inside one wrapping element. A null array is written as a
        /// nil element.
        /// </summary>
        [XmlArrayAttribute(IsNullable=true)]
        public CallerContextProperty[] wrappedProperties;
    }
    
    [XmlTypeAttribute(Namespace="http://xlocate.xserver.ptvag.com")]
    public partial class Location {
        [XmlElementAttribute(IsNullable=true)]
        public Point coordinate;
    }
    
    [XmlTypeAttribute(Namespace="http://xlocate.xserver.ptvag.com")]
    public partial class ResultAddress {
        [XmlElementAttribute(IsNullable=true)]
        public Point coordinates;
        /// <summary>
        /// All five address parts are optional attributes. A part that is missing from the response
        /// stays null.
        /// </summary>
        [XmlAttributeAttribute()]
        public string country, postCode, city, street, houseNumber;
    }
    
    [XmlTypeAttribute(Namespace="http://xlocate.xserver.ptvag.com")]
    public partial class AddressResponse {
        /// <summary>
        /// Each response holds the addresses found for one requested location.
        /// </summary>
        [XmlArrayAttribute(IsNullable=true)]
        public ResultAddress[] wrappedResultList;
    }
}
