using System;
using System.Drawing;
using System.Net;
using System.IO;

namespace MelnoVo
{
    /// <summary>
    /// Client library to render PTV MapsAndMore vector maps via PTV Server / Map solutions.
    /// The library focuses on a simple programming model.
    /// Internally all necessary transformations are done (map data, coordinates)
    /// A 2nd layer of callable routines as example versions for a WinForm PicBox operations in a vector map area
    /// (e.g. map displaying, panning, zooming)
    /// </summary>
    public class MG_M_Maps
    {
        /// <summary>
        /// default XMap Server URL if not set externally
        /// </summary>
        private const string DEFAULT_XMAP_URL = "http://127.0.0.1:50010/xmap/ws/XMap";
        /// <summary>
        /// Passed to the server as "quality:70".
        /// </summary>
        private const string DEFAULT_JPGQUAL = "70";
        /// <summary>
        /// current Exception, if any occured
        /// </summary>
        private System.Exception Ex;
        /// <summary>
        /// current handle to the XMap WS web service
        /// </summary>
        private MelnoVo.XMap.XMapWSService ws;
        /// <summary>
        /// current XMap Server URL of given handle to the used web services
        /// </summary>
        private string XmapSrvURL;
        /// <summary>
        /// current JPG quality (0 .. 100)
        /// </summary>
        private string JPGQual;
        /// <summary>
        /// Socket Timeout in ms for one MG_M_Map request call. Will be set to an initial default value.
        /// Tcp / http protocol based request may take a while...
        /// </summary>
        public int M_TIMEOUT = 10000; // ms
        /// <summary>
        /// Taken into the service handle only when OpenNewConnection runs, so replacing this field
        /// afterwards has no effect until a reconnect.
        /// </summary>
        public WebProxy proxy = new WebProxy();


        /// <summary>
        /// provides a library to render via PTV MapsAndMore vector maps, could be used by to put the rendering result on a
        /// WinForm PicBox or for a carto image 
        /// will open a new web service call to the default XMap Server URL
        /// </summary>
        public MG_M_Maps()
        {
            JPGQual = DEFAULT_JPGQUAL;
            OpenNewConnection(DEFAULT_XMAP_URL);
        }
        /// <summary>
        /// provides a library to render via PTV MapsAndMore vector maps, could be used by to put the rendering result on a
        /// WinForm PicBox or for a carto image 
        /// will open a new web service call to the XMapServerURL given by parameter
        /// </summary>
        /// <param name="XMapServerURL">XMap3 Server URL, e.g. http://127.0.0.1:50010/xmap/ws/XMap </param>
        /// <param name="JPGQuality">JPG Quality as % (0 .. 100)</param>
        public MG_M_Maps(string XMapServerURL, string JPGQuality)
        {
            // Sets the quality before the connection opens; the value is not range-checked and
            // goes to the server as it is.
            this.JPGQuality = JPGQuality;
            OpenNewConnection(XMapServerURL);
        }

        /// <summary>
        /// current XMap Server URL of given web service call handle
        /// </summary>
        public string XMapServerURL
        {
            get
            {
                return XmapSrvURL;
            }
            set
            {
                XmapSrvURL = value;
            }
        }
        /// <summary>
        /// JPG quality of currently rendered image (0 .. 100)
        /// </summary>
        public string JPGQuality
        {
            get
            {
                return JPGQual;
            }
            set
            {
                JPGQual = value;
            }
        }

        /// <summary>
        /// Simple Opening of a new web service connection for map requests (XMapService)
        /// </summary>
        public void OpenNewConnection(string XMapServerURL)
        {
            // Every call creates a new service handle, and the old handle is not disposed here.
            this.XMapServerURL = XMapServerURL;
            ws = new MelnoVo.XMap.XMapWSService();
            ws.Url = XMapServerURL;
            ws.Proxy = proxy;
        }

        /// <summary>
        /// Closes connection of current web service connections: XMapServices.
        /// </summary>
        public void CloseConnection()
        {
            try
            {
                // After this call ws is null, and RenderMapBB would throw until OpenNewConnection
                // is called again.
                ws.Dispose();
                ws = null;
            }
            catch
            {
                ws = null;
            }
        }

        /// <summary>
        /// The routine renderMapBB() renders the map data via calls to the XMap server via XMap web service API.
        /// The vector map will be rendered over the XMap 
        /// The coordinate systems are ¨Mercator¨.
        /// The geometry is given to this routine as input parameter MapRequest,
        /// the map rendering result (string %XMapReply%,  a jpg image)  is converted into a .Net image and returned
        /// as output parameter 
        /// </summary>
        /// <param name="MapRequest">input parameters: rectangle of the map, width and height.
        /// result will be placedine MapRequest.VectImage.
        /// </param>
        /// <returns>	0 OK
	    /// 1	PTVServer ist offline/no URI in Client data/Timeout of web service connection
        /// </returns>
        public int RenderMapBB(MG_M_Request MapRequest)
        {
            // The timeout is applied at each call, so changes to M_TIMEOUT take effect on the next
            // render.
            ws.Timeout = M_TIMEOUT;
            Ex = null;
            //-----
            // 1a. Update Caller Context
            //-----
            MelnoVo.XMap.CallerContextProperty CtxtProp = new MelnoVo.XMap.CallerContextProperty();
            CtxtProp.key = "CoordFormat";
            // Tells the server that the coordinates are degrees times 100000, which is the format
            // MapRectWGS holds.
            CtxtProp.value = "PTV_GEODECIMAL";

            MelnoVo.XMap.CallerContextProperty[] Ctp = { CtxtProp };

            MelnoVo.XMap.CallerContext Ctx = new MelnoVo.XMap.CallerContext();
            Ctx.wrappedProperties = Ctp;

            MelnoVo.XMap.BoundingBox BoundB = new MelnoVo.XMap.BoundingBox();
            BoundB.leftTop = new MelnoVo.XMap.Point();
            BoundB.rightBottom = new MelnoVo.XMap.Point();
            BoundB.leftTop.point = new MelnoVo.XMap.PlainPoint();
            BoundB.rightBottom.point = new MelnoVo.XMap.PlainPoint();

            // leftTop takes left and top and rightBottom takes right and bottom, so top must be
            // the northern edge.
            BoundB.leftTop.point.x = MapRequest.MapRectWGS.left;
            BoundB.leftTop.point.y = MapRequest.MapRectWGS.top;
            BoundB.rightBottom.point.x = MapRequest.MapRectWGS.right;
            BoundB.rightBottom.point.y = MapRequest.MapRectWGS.bottom;

            System.Drawing.Size PictBoxSize = new Size();
            PictBoxSize.Height = MapRequest.PictBoxHeigth;
            PictBoxSize.Width = MapRequest.PictBoxWidth;

            //control size
            MelnoVo.XMap.ImageInfo ImgInfo = new MelnoVo.XMap.ImageInfo();
            ImgInfo.height = PictBoxSize.Height;
            ImgInfo.width = PictBoxSize.Width;
            ImgInfo.format = MelnoVo.XMap.ImageFileFormat.JPG;
            ImgInfo.imageParameter = "quality:" + JPGQuality;

            MelnoVo.XMap.MapParams MapPara = new MelnoVo.XMap.MapParams();
            MapPara.showScale = true;
            MapPara.useMiles = false;

            //-----
            // 2. Render the Map: call web service with above parameters and save the returned information
            //-----
            MelnoVo.XMap.Map MyRenderMap;
            try
            {
                // Only exceptions from the service call are caught here; a null field in the reply
                // would throw in the caller.
                MyRenderMap = ws.renderMapBoundingBox(BoundB, MapPara, ImgInfo, null, true, Ctx);
            }
            catch (Exception exp)
            {
                Ex = exp;
                return 1;
            }
            // The request rectangle is overwritten with the section the server actually drew,
            // which can differ from the one asked for; pixel conversions should use this returned
            // rectangle.
            MapRequest.MapRectWGS.left = (long)MyRenderMap.visibleSection.boundingBox.leftTop.point.x;
            MapRequest.MapRectWGS.top = (long)MyRenderMap.visibleSection.boundingBox.leftTop.point.y;
            MapRequest.MapRectWGS.right = (long)MyRenderMap.visibleSection.boundingBox.rightBottom.point.x;
            MapRequest.MapRectWGS.bottom = (long)MyRenderMap.visibleSection.boundingBox.rightBottom.point.y;

            System.IO.MemoryStream MapStream = new System.IO.MemoryStream();
            // The stream is not disposed, because Image.FromStream needs its stream to stay open
            // for the lifetime of the image.
            MapStream.Write(MyRenderMap.image.rawImage, 0, MyRenderMap.image.rawImage.Length);
            MapStream.Seek(0, System.IO.SeekOrigin.Begin);

            try
            {
                //-----
                // 3. transform to Image
                //-----
                MapRequest.VectImage = System.Drawing.Image.FromStream(MapStream);
            }
            catch (System.Exception exp)
            {
                MapRequest.VectImage = null;
                Ex = exp;
                return 1;
            }
            return 0;
        }


        /// <summary>
        /// Maps a geographic point to pixels by linear interpolation in Mercator metres, which
        /// matches the Mercator rendering. Y is flipped: the top edge gives pixel row 0. Returns 1
        /// on any exception, for example a pixel value outside the int range.
        /// </summary>
        public static int WGS_2_PictBoxPoint(ref System.Drawing.Point pictBoxPoint, MG_lPoint WGSPoint, MG_lRect MapRectWGS, int pictBoxWidth, int pictBoxHeigth)
        {
            MG_lRect MapRectMerc = new MG_lRect();
            long MercPointLeft = 0;
            long MercPointTop = 0;
            try
            {
                //transformation von WGS in Mercator
                MG_Transformation.GeoDecimal_2_Mercator(WGSPoint.x, WGSPoint.y, out MercPointLeft, out MercPointTop);
                MG_Transformation.GeoDecimal_2_Mercator(MapRectWGS.left, MapRectWGS.top, out MapRectMerc.left, out MapRectMerc.top);
                MG_Transformation.GeoDecimal_2_Mercator(MapRectWGS.right, MapRectWGS.bottom, out MapRectMerc.right, out MapRectMerc.bottom);

                //interpolation von Mercator nach PictBox
                pictBoxPoint.X = (int)Math.Round((double)pictBoxWidth * ((double)MercPointLeft - (double)MapRectMerc.left) / MapRectMerc.Width);
                pictBoxPoint.Y = (int)Math.Round((double)pictBoxHeigth * ((double)MapRectMerc.top - (double)MercPointTop) / MapRectMerc.Height);
            }
            catch
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Reverse of WGS_2_PictBoxPoint. The result is written into the fields of WGSPoint, so the
        /// caller must pass an existing instance.
        /// </summary>
        public static int PictBoxPoint_2_WGS(System.Drawing.Point pictBoxPoint, MG_lPoint WGSPoint, MG_lRect MapRectWGS, int pictBoxWidth, int pictBoxHeigth)
        {
            MG_lRect MapRectMerc = new MG_lRect();
            long MercPointLeft = 0;
            long MercPointTop = 0;
            try
            {
                //transformation von WGS in Mercator
                MG_Transformation.GeoDecimal_2_Mercator(MapRectWGS.left, MapRectWGS.top, out MapRectMerc.left, out MapRectMerc.top);
                MG_Transformation.GeoDecimal_2_Mercator(MapRectWGS.right, MapRectWGS.bottom, out MapRectMerc.right, out MapRectMerc.bottom);

                //interpolation von PictBox nach Mercator
                MercPointLeft = (long)Math.Round(MapRectMerc.left + (double)MapRectMerc.Width * (double)pictBoxPoint.X / pictBoxWidth);
                MercPointTop = (long)Math.Round(MapRectMerc.top - (double)MapRectMerc.Height * (double)pictBoxPoint.Y / pictBoxHeigth);

                //transformation von Mercator in WGS
                MG_Transformation.Mercator_2_GeoDecimal(MercPointLeft, MercPointTop, out WGSPoint.x, out WGSPoint.y);
            }
            catch
            {
                return 1;
            }
            return 0;
        }
        public override string ToString()
        {
            // Returns details only for the most recent failed call, because each render resets Ex.
            if (Ex != null) return (string.Format("{0} - {1}", Ex.Message, Ex.StackTrace));
            else return base.ToString();

        }
    }
}
