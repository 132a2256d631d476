/*
 * Computes a 16-bit CRC over a byte buffer, feeding each byte's bits into a running shift
 * register.
 */
namespace Common
{
    public class CRC16
    {
        #region 计算CRC校验长度
        /// <summary>
        /// 计算CRC校验长度
        /// </summary>
        public static uint TLBlockCRC(byte[] Data, ushort Count, ushort CRC)
        {
            // The passed CRC is the seed, so a block can continue an earlier result; Count must
            // not exceed Data.Length.
            for (ushort i = 0; i < Count; i++)
            {
                CRC = (ushort)TLCRC(Data[i], CRC);

            }
            return CRC;
        }
        private static ushort TLCRC(byte Value, ushort CRC)
        {
            for (byte i = 0; i < 8; i++)
            {
                // Checks the bit about to be shifted out; data bits enter at bit 0, lowest first.
                if ((CRC & 0x8000) > 0)
                {
                    CRC <<= 1;
                    CRC = (ushort)(CRC | (Value & 1));
                    CRC ^= 0x1083;
                }
                else
                {
                    CRC <<= 1;
                    CRC = (ushort)(CRC | (Value & 1));
                }
                Value >>= 1;
            }
            return CRC;
        }
        #endregion
    }
}
