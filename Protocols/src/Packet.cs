/*
 * Frames and checks raw packets: one method appends a four-byte checksum from
 * MyAdler32.GetBytes51, and another checks that checksum on the last four bytes. GetPacketType
 * identifies only the ChinaLite format and reports everything else as Unknown. PacketChina
 * recognises a packet that starts with 0x2b followed by one of three fixed byte sequences.
 */
namespace Protocols
{
    using Common;
    using System;

    public class Packet
    {
        public ByteArr AddCrcToPacketEnd(ByteArr bytes)
        {
            // The result is four bytes longer than the input, and the checksum bytes fill that
            // tail.
            ByteArr arr = new ByteArr(bytes.Length + 4);
            MyAdler32 adler = new MyAdler32();
            byte[] array = adler.GetBytes51(bytes.Bytes);
            System.Array.Copy(bytes.Bytes, 0, arr.Bytes, 0, bytes.Length);
            System.Array.Copy(array, 0, arr.Bytes, bytes.Length, array.Length);
            return arr;
        }

        public static PacketTypeEnum GetPacketType(byte[] bytes)
        {
            PacketTypeEnum unknown = PacketTypeEnum.Unknown;
            if (ChinaLitePacket.IsIt(bytes))
            {
                unknown = PacketTypeEnum.ChinaLite;
            }
            return unknown;
        }

        public bool PacketCRCOK(byte[] bytes)
        {
            // At least one payload byte plus the four trailer bytes is required; anything shorter
            // fails.
            if ((bytes == null) || (bytes.Length < 5))
            {
                return false;
            }
            // The packet is split into everything except the last four bytes, which is
            // checksummed, and the last four bytes, which hold the expected value.
            byte[] payload = new byte[bytes.Length - 4];
            byte[] trailer = new byte[4];
            System.Array.Copy(bytes, 0, payload, 0, bytes.Length - 4);
            System.Array.Copy(bytes, bytes.Length - 4, trailer, 0, 4);
            MyAdler32 adler = new MyAdler32();
            byte[] checksum = adler.GetBytes51(payload);
            // The first differing byte fails the check; the values must be equal byte for byte, in
            // order.
            for (int i = 0; i < checksum.Length; i++)
            {
                if (checksum[i] != trailer[i])
                {
                    return false;
                }
            }
            return true;
        }

        public bool PacketChina(byte[] bytes)
        {
            // Packets shorter than seven bytes are rejected before any index is read, which keeps
            // bytes[4] below in range.
            if ((bytes != null) && (bytes.Length >= 7))
            {
                if (bytes[0] != 0x2b)
                {
                    return false;
                }
                // The three accepted sequences are three or four bytes long and follow the 0x2b
                // first byte.
                if (((bytes[1] == 0x41) && (bytes[2] == 0x43)) && (bytes[3] == 0x4b))
                {
                    return true;
                }
                if (((bytes[1] == 0x52) && (bytes[2] == 0x45)) && ((bytes[3] == 0x53) && (bytes[4] == 0x50)))
                {
                    return true;
                }
                if ((bytes[1] == 0x42) && ((bytes[2] == 0x55) && (bytes[3] == 70)) && (bytes[4] == 70))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
