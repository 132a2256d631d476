namespace Protocols
{
    /// <summary>
    /// CRC-16 of the ChinaLite framing: CCITT polynomial, reflected (0x8408), initial 0xFFFF, no
    /// final XOR. Stored little-endian behind the covered bytes, the whole then checks to 0.
    /// </summary>
    public class Crc16
    {
        public ushort Crc16Make(byte[] data, ushort count)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < count; i++)
            {
                crc ^= data[i];
                for (int b = 0; b < 8; b++)
                    crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0x8408 : crc >> 1);
            }
            return crc;
        }

        /// <summary>0 when the count bytes end with their own valid CRC.</summary>
        public ushort Crc16Check(byte[] data, ushort count)
        {
            return Crc16Make(data, count);
        }
    }
}
