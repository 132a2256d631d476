using System;

namespace MelnoVo
{
    /// <summary>
    /// Client library to find the addresses at given points via PTV XLocate.
    /// </summary>
    public class MG_L_Locate
    {
        /// <summary>
        /// current Exception, if any occured
        /// </summary>
        private System.Exception Ex;
        private MelnoVo.XLocate.XLocateWSService ws;
        /// <summary>
        /// Socket Timeout in ms for one findLocations request.
        /// </summary>
        public int L_TIMEOUT = 10000; // ms

        public System.Net.WebProxy proxy = new System.Net.WebProxy();

        /// <param name="XLocateServerURL">XLocate Server URL, e.g. http://127.0.0.1:50020/xlocate/ws/XLocate</param>
        public MG_L_Locate(string XLocateServerURL)
        {
            OpenNewConnection(XLocateServerURL);
        }

        public void OpenNewConnection(string XLocateServerURL)
        {
            ws = new MelnoVo.XLocate.XLocateWSService();
            ws.Url = XLocateServerURL;
            ws.Proxy = proxy;
        }

        /// <returns>0 OK, 1 the service call failed</returns>
        public int findLocations(MG_L_LocationRequest LRequest, MG_L_Response LResponse)
        {
            ws.Timeout = L_TIMEOUT;
            Ex = null;
            LResponse.results = null;

            MelnoVo.XLocate.CallerContextProperty CtxtProp = new MelnoVo.XLocate.CallerContextProperty();
            CtxtProp.key = "CoordFormat";
            CtxtProp.value = "PTV_GEODECIMAL";
            MelnoVo.XLocate.CallerContext Ctx = new MelnoVo.XLocate.CallerContext();
            Ctx.wrappedProperties = new MelnoVo.XLocate.CallerContextProperty[] { CtxtProp };

            try
            {
                LResponse.results = ws.findLocations(LRequest.locations.GetLocations(), Ctx);
            }
            catch (Exception exp)
            {
                Ex = exp;
                return 1;
            }
            return 0;
        }

        public override string ToString()
        {
            if (Ex != null) return (string.Format("{0} - {1}", Ex.Message, Ex.StackTrace));
            else return base.ToString();
        }
    }
}
