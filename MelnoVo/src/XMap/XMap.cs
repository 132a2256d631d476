/*
 * SOAP client for the map-rendering service. renderMapBoundingBox sends a box, map options, image
 * settings, layers and caller context, and returns the map. These types repeat the shared point
 * and context types in their own namespace. So XMap.Point and XLocate.Point are separate .NET
 * types even though they share one XML namespace, and values cannot be passed between the two
 * clients without copying. Enums are written as their member names.
 */
namespace MelnoVo.XMap {
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [WebServiceBindingAttribute(Name="XMapWSBinding", Namespace="http://xmap.xserver.ptvag.com")]
    public partial class XMapWSService : SoapHttpClientProtocol {
        
        [SoapDocumentMethodAttribute("", RequestNamespace="http://xmap.xserver.ptvag.com", ResponseNamespace="http://xmap.xserver.ptvag.com", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlElementAttribute("result", IsNullable=true)]
        public Map renderMapBoundingBox(BoundingBox boundingBox, MapParams mapParams, ImageInfo imageInfo, Layer[] layers, bool includeImageInResponse, CallerContext callerContext) {
            // The arguments must stay in the declared parameter order, because Invoke matches them
            // to the parts of the wrapped request by position.
            object[] results = this.Invoke("renderMapBoundingBox", new object[] {boundingBox, mapParams, imageInfo, layers, includeImageInResponse, callerContext});
            return ((Map)(results[0]));
        }
    }
    
    [XmlTypeAttribute(Namespace="http://common.xserver.ptvag.com")]
    public partial class PlainPoint {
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
        [XmlArrayAttribute(IsNullable=true)]
        public CallerContextProperty[] wrappedProperties;
    }
    
    [XmlTypeAttribute(Namespace="http://xmap.xserver.ptvag.com")]
    public partial class BoundingBox {
        /// <summary>
        /// The two corners span the area to draw; each corner is a Point holding x and y.
        /// </summary>
        [XmlElementAttribute(IsNullable=true)]
        public Point leftTop;
        [XmlElementAttribute(IsNullable=true)]
        public Point rightBottom;
    }
    
    [XmlTypeAttribute(Namespace="http://xmap.xserver.ptvag.com")]
    public partial class MapParams {
        /// <summary>
        /// Both flags are sent as boolean attributes.
        /// </summary>
        [XmlAttributeAttribute()]
        public bool showScale;
        [XmlAttributeAttribute()]
        public bool useMiles;
    }
    
    [XmlTypeAttribute(Namespace="http://xmap.xserver.ptvag.com")]
    public partial class ImageInfo {
        /// <summary>
        /// width and height are integer attributes. format is sent by name, for example PNG.
        /// </summary>
        [XmlAttributeAttribute()]
        public ImageFileFormat format;
        [XmlAttributeAttribute()]
        public int height;
        [XmlAttributeAttribute()]
        public string imageParameter;
        [XmlAttributeAttribute()]
        public int width;
    }
    
    /// <summary>
    /// The serializer writes the member name, not its number, so renaming a member changes the XML.
    /// </summary>
    public enum ImageFileFormat { GIF, JPG, PNG, BMP }
    
    [XmlTypeAttribute(Namespace="http://xmap.xserver.ptvag.com")]
    public partial class Layer {
        [XmlAttributeAttribute()]
        public string name;
    }
    
    [XmlTypeAttribute(Namespace="http://xmap.xserver.ptvag.com")]
    public partial class MapSection {
        [XmlElementAttribute(IsNullable=true)]
        public BoundingBox boundingBox;
    }
    
    [XmlTypeAttribute(Namespace="http://xmap.xserver.ptvag.com")]
    public partial class Image {
        /// <summary>
        /// The image bytes travel as base64 text in the XML and are decoded into this array.
        /// </summary>
        [XmlElementAttribute(DataType="base64Binary", IsNullable=true)]
        public byte[] rawImage;
    }
    
    [XmlTypeAttribute(Namespace="http://xmap.xserver.ptvag.com")]
    public partial class Map {
        /// <summary>
        /// Both parts are nullable elements, so the response can leave either one out.
        /// </summary>
        [XmlElementAttribute(IsNullable=true)]
        public Image image;
        [XmlElementAttribute(IsNullable=true)]
        public MapSection visibleSection;
    }
}
