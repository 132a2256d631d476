namespace MelnoVo
{
    /// <summary>
    /// Output of findLocations: one entry per requested location, in request order.
    /// </summary>
    public class MG_L_Response
    {
        public MelnoVo.XLocate.AddressResponse[] results;
    }
}
