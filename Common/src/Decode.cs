/*
 * Turns a bit mask into the dash-joined decimal values of its set bits, lowest first; 13 gives
 * "1-4-8", and zero or a negative number gives an empty string.
 */
using System;

namespace Common
{
	public static class Decode
	{
		public static string Status(int Number)
		{
			string sReturn = string.Empty;
            for (int i=0; i<31 && (1 << i) <= Number; i++)
			{
                if ((Number & (int)Math.Pow(2, i)) > 0)
					sReturn = sReturn + (sReturn.Length>0? "-" : "") + ((int)Math.Pow(2,i)).ToString();
			}
			return sReturn;
	}

}
}
