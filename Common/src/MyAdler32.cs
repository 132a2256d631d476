/*
 * Produces a 4-byte big-endian Adler-32 checksum, either through SharpZipLib's Adler32 or by a
 * direct loop; both put the B sum in bytes 0–1 and the A sum in bytes 2–3.
 */
using ICSharpCode.SharpZipLib.Checksum;

namespace Common
{
    public class MyAdler32
    {
        private Adler32 m_Adler32 = null;

        public MyAdler32()
        {
            this.m_Adler32 = new Adler32();
        }

        /// <summary>
        /// 根据51校验方式，计算byte[]校验和
        /// </summary>
        /// <param name="buf">要计算校验和的byte[]</param>
        public byte[] GetBytes51(byte[] buf)
        {
            // Update adds to the instance's running state and nothing here resets it, so each
            // result covers every buffer passed since construction.
            this.m_Adler32.Update(new System.ArraySegment<byte>(buf, 0, buf.Length));

            long ct = this.m_Adler32.Value;
            ulong s1 = (ulong)(ct >> 16);
            // Keeps the low 16 bits (the A sum); for the Adler-32 of "a", 0x00620062, the result
            // is 00 62 00 62.
            ulong s2 = (ulong)ct & ~(s1 << 16);
            byte[] result = new byte[4];
            result[0] = (byte)(s1 / 256);
            result[1] = (byte)(s1 % 256);
            result[2] = (byte)(s2 / 256);
            result[3] = (byte)(s2 % 256);
            return result;
        }

        public byte[] Radim(byte[] bytes)
        {
            return this.Radim(bytes, 0);
        }

        public byte[] Radim(byte[] bytes, int startindex)
        {
            return this.Radim(bytes, startindex, -1);
        }

        public byte[] Radim(byte[] bytes, int startindex, int length)
        {
            const uint adlerbase = 65521;
            ulong s1 = 1;
            ulong s2 = 0;
            int n;
            // A length of -1 means up to the end of the array; an empty range returns 00 00 00 01.
            int len = (length == -1 ? bytes.Length - startindex : length) ;
            int index = startindex;
            while (len > 0)
            {
                // Sums are reduced every 5552 bytes, the usual Adler-32 block size that keeps them
                // within 32 bits.
                n = len < 5552 ? len : 5552;
                len -= n;
                while (n-- > 0)
                {
                    s1 += bytes[index++];
                    s2 += s1;
                }
                s1 %= adlerbase;
                s2 %= adlerbase;
            }

            byte[] result = new byte[4];
            result[0] = (byte)(s2 / 256);
            result[1] = (byte)(s2 % 256);
            result[2] = (byte)(s1 / 256);
            result[3] = (byte)(s1 % 256);

            return result;
        }
    }
}
