/*
 * Checks the packet formats and byte helpers the protocols share, working on byte arrays alone.
 * Packets are built, turned into bytes, parsed back and compared, and single bytes are flipped to
 * see the checksum refuse them. The helper tests trace numbers, strings and unit times through
 * their writers and readers, which share a running index passed by ref. Terminal SMS records are
 * built and parsed back, and bad input is checked for refusal.
 */
using System;
using System.Linq;
using System.Text;
using Common;
using Protocols;
using Xunit;
using static Protocols.ProtocolAltalia;

namespace Tests
{
    public class PacketTests
    {
        private static readonly byte[] Message = { 1, 2, 0xFF };

        private static byte[] China()
        {
            ChinaLitePacket p = new ChinaLitePacket { SerialNumber = "SN0001", ProtocolType = 0x1001, Content_Byte = Message };
            p.SetStaticValues();
            return p.Packet;
        }

        [Fact]
        public void AtrPacketRoundTripsThroughItsBytes()
        {
            ATRPacket p = new ATRPacket(0x1234, 0xCAFE0001) { FlagAckRequest = true, Messages_Byte = Message };
            p.SetType(ATRPacket.Types.APDU);
            byte[] bytes = p.Packet;
            // The first two bytes are 1, 2, followed by the ack number 0x1234, big-endian.
            Assert.Equal(new byte[] { 1, 2, 0x12, 0x34 }, bytes.Take(4));
            // Byte 12 holds the message length, 3.
            Assert.Equal(3, bytes[12]);
            // 13 header bytes, the 3-byte message and a 4-byte trailer.
            Assert.Equal(13 + 3 + 4, bytes.Length);
            ATRPacket q = new ATRPacket { Packet = bytes };
            Assert.True(q.TypeAPDU && q.FlagAckRequest && !q.FlagAck);
            Assert.Equal(0x1234, q.Ack);
            Assert.Equal(0xCAFE0001u, q.Id);
            Assert.Equal(Message, q.Messages_Byte);
            Assert.Equal(bytes, q.Packet);
        }

        [Fact]
        public void AtrPacketAdlerTrailerRefusesAChangedByte()
        {
            byte[] bytes = new ATRPacket(1, 2) { Messages_String = "ABC" }.Packet;
            Assert.True(new Packet().PacketCRCOK(bytes));
            // Byte 14 lies in the message (ABC sits at bytes 13 to 15), so flipping one bit there
            // must fail the check.
            bytes[14] ^= 1;
            Assert.False(new Packet().PacketCRCOK(bytes));
            // Four zero bytes are too short to hold a packet.
            Assert.False(new Packet().PacketCRCOK(new byte[4]));
        }

        [Fact]
        public void TruncatedAtrPacketOrLongMessageIsRejected()
        {
            byte[] bytes = new ATRPacket { Messages_Byte = Message }.Packet;
            // 14 bytes are the header plus one byte of the three-byte message.
            Exception e = Assert.Throws<Exception>(() => new ATRPacket { Packet = bytes.Take(14).ToArray() });
            Assert.Equal("Bad packet structure", e.Message);
            // The length is a single byte, so 255 is the longest message and 256 throws.
            Assert.Throws<ArgumentException>(() => new ATRPacket { Messages_Byte = new byte[256] });
            Assert.Equal(13 + 255 + 4, new ATRPacket { Messages_Byte = new byte[255] }.Packet.Length);
        }

        [Fact]
        public void ChinaLitePacketRoundTripsThroughItsBytes()
        {
            byte[] bytes = China();
            // Bytes 2 and 3 hold the length little-endian: 31 framing bytes plus 3 content bytes
            // give 34.
            Assert.Equal(31 + 3, bytes[2] | bytes[3] << 8);
            ChinaLitePacket q = new ChinaLitePacket { Packet = bytes };
            Assert.Equal("SN0001", q.SerialNumber);
            Assert.Equal(0x1001, q.ProtocolType);
            Assert.Equal(Message, q.Content_Byte);
            Assert.Equal(bytes, q.Packet);
        }

        [Fact]
        public void ChinaLiteCrcRefusesAChangedByte()
        {
            byte[] bytes = China();
            Assert.True(ChinaLitePacket.PacketCrcOk(bytes));
            // 123456789 is the usual CRC check input, and its result pins down the CRC variant.
            Assert.Equal(0x6F91, ChinaLitePacket.GetCRC(Encoding.ASCII.GetBytes("123456789")));
            // Byte 10 is inside the packet, so the CRC no longer matches.
            bytes[10] ^= 1;
            Assert.False(ChinaLitePacket.PacketCrcOk(bytes));
            Assert.False(ChinaLitePacket.PacketCrcOk(null));
        }

        [Fact]
        public void ChinaLiteIsKnownByHeadAndTailAlone()
        {
            byte[] bytes = China();
            bytes[10] ^= 1;
            // The type is judged from head and tail alone, so a bad CRC still reads as ChinaLite.
            Assert.Equal(PacketTypeEnum.ChinaLite, Packet.GetPacketType(bytes));
            bytes[bytes.Length - 1] = 0;
            Assert.Equal(PacketTypeEnum.Unknown, Packet.GetPacketType(bytes));
        }

        [Fact]
        public void ShortChinaLiteInputIsRejected()
        {
            // Head 0x40 0x40 and tail 0x0d 0x0a alone are too short to count.
            Assert.False(ChinaLitePacket.IsIt(new byte[] { 0x40, 0x40, 0x0d, 0x0a }));
            // 30 bytes is one under the 31 framing bytes.
            Assert.Throws<ArgumentException>(() => new ChinaLitePacket { Packet = new byte[30] });
        }
    }

    public class AltaliaHelperTests
    {
        [Fact]
        public void PlainNumbersAreBigEndian()
        {
            byte[] d = new byte[6];
            int i = 0;
            SetUShort(d, ref i, 0x1234);
            SetUInt(d, ref i, 0xFEDCBA98);
            // High byte first, and i advances by each field's size: 2 and then 4, ending at 6.
            Assert.Equal(new byte[] { 0x12, 0x34, 0xFE, 0xDC, 0xBA, 0x98 }, d);
            i = 0;
            Assert.Equal(0x1234, GetUShort(d, ref i));
            Assert.Equal(0xFEDCBA98u, GetUInt(d, ref i));
            Assert.Equal(6, i);
        }

        [Fact]
        public void SharpNumbersAreLittleEndian()
        {
            byte[] d = new byte[6];
            int i = 0;
            SetSharpUShort(d, ref i, 0x1234);
            SetSharpUInt(d, ref i, 0xFEDCBA98);
            // The Sharp variants write the low byte first.
            Assert.Equal(new byte[] { 0x34, 0x12, 0x98, 0xBA, 0xDC, 0xFE }, d);
            i = 0;
            Assert.Equal(0x1234, GetSharpUShort(d, ref i));
            Assert.Equal(0xFEDCBA98u, GetSharpUInt(d, ref i));
        }

        [Fact]
        public void SignedAndWideReadersKeepTheTopBit()
        {
            byte[] d = { 0xFF, 0xFE, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
            int i = 0;
            // FF FE reads as 0xFFFE, which is -2.
            Assert.Equal(-2, GetShort(d, ref i));
            i = 1;
            // From index 1, FE FF FF FF read little-endian is 0xFFFFFFFE, which is -2.
            Assert.Equal(-2, GetSharpInt(d, ref i));
            i = 0;
            // All eight bytes are read little-endian, so the FE at index 1 becomes the
            // second-lowest byte.
            Assert.Equal(0xFFFFFFFFFFFFFEFFul, GetSharpULong(d, ref i));
        }

        [Fact]
        public void StringsAreZeroTerminatedCodePage1250()
        {
            byte[] d = new byte[6];
            int i = 0;
            SetString(d, ref i, "Žena");
            // Ž is 0x8E in code page 1250, followed by the terminating zero.
            Assert.Equal(new byte[] { 0x8E, (byte)'e', (byte)'n', (byte)'a', 0 }, d.Take(5));
            i = 0;
            Assert.Equal("Žena", GetString(d, ref i));
            // i ends past the terminator: 4 characters plus 1.
            Assert.Equal(5, i);
        }

        [Fact]
        public void FixedFieldStringStopsAtZeroAndSkipsTheWholeField()
        {
            byte[] d = Encoding.ASCII.GetBytes(" AB \0XY");
            int i = 0;
            // The 7-byte field is cut at the zero and trimmed to AB, while i moves over the whole
            // field.
            Assert.Equal("AB", GetString(d, ref i, 7));
            Assert.Equal(7, i);
            Assert.Equal(string.Empty, GetString(d, ref i, 0));
        }

        [Fact]
        public void UnitTimePacksFieldsAndRoundsHalfSecondUp()
        {
            DateTime t = new DateTime(2021, 3, 15, 10, 30, 45);
            uint mj = GetTimeMJ(t);
            // Years since 2000 from bit 26, then month at bit 22, day at 17, hour at 12, minute at
            // 6 and second at 0: 2021 packs as 21.
            Assert.Equal(21u << 26 | 3u << 22 | 15u << 17 | 10u << 12 | 30u << 6 | 45u, mj);
            Assert.Equal(t, GetTime(mj));
            // Half a second rounds up to the next second; 499 ms does not.
            Assert.Equal(mj + 1, GetTimeMJ(t.AddMilliseconds(500)));
            Assert.Equal(mj, GetTimeMJ(t.AddMilliseconds(499)));
            // At 10:30:59.6 the result stays at second 59 instead of carrying into the minute
            // field.
            Assert.Equal(t.AddSeconds(14), GetTime(GetTimeMJ(t.AddSeconds(14.6))));
            Assert.Equal(DateTime.MinValue, GetTime(0));
        }

        [Fact]
        public void UnixTimeIsBigEndianSeconds()
        {
            int i = 0;
            // 0x604F3755 is 1615804245 seconds after 1970, which is 10:30:45 UTC on that day.
            // DateTime equality ignores Kind.
            Assert.Equal(new DateTime(2021, 3, 15, 10, 30, 45), GetUnixTime(new byte[] { 0x60, 0x4F, 0x37, 0x55 }, ref i));
        }

        [Fact]
        public void HexDataAndIpFormats()
        {
            // Two uppercase hex digits per byte, after 0x.
            Assert.Equal("0x0AFF", GetHexData(new byte[] { 0x0A, 0xFF }));
            Assert.Equal(new byte[] { 192, 168, 1, 10 }, GetIP("192.168.1.10"));
            // Text that isn't an address gives four zero bytes.
            Assert.Equal(new byte[4], GetIP("no address"));
        }

        [Fact]
        public void BinarySmsHeaderIsReadOnlyForProtocols27To29()
        {
            byte[] d = { 2, 8, 0, 1, 2, 3, 4, 0, 7 };
            // 2, 8 reads as protocol 28. The serial comes from bytes 1, 2, 3, 4, and the Icp from
            // the trailing 0, 7.
            Assert.Equal(28, BinarySMS_GetProtocolNumber(d));
            Assert.Equal(0x01020304u, BinarySms_GetSerialNumber(d));
            Assert.Equal(7u, BinarySms_GetIcp(d));
            // With a first byte other than 2 the header isn't read, so serial and Icp are 0.
            d[0] = 5;
            Assert.Equal(0u, BinarySms_GetSerialNumber(d));
            Assert.Equal(0u, BinarySms_GetIcp(d));
            // A single byte is too short and gives protocol 0.
            Assert.Equal(0, BinarySMS_GetProtocolNumber(new byte[] { 2 }));
        }

        [Fact]
        public void BitStatusTestsTheNthBitOfANumber()
        {
            // 5 is binary 101: bit 2 is set and bit 1 is clear. Text that isn't a number gives
            // false.
            Assert.True(GetBitStatus("5", 2));
            Assert.False(GetBitStatus("5", 1));
            Assert.False(GetBitStatus("x", 0));
        }

        [Fact]
        public void SpecialSmsMatchesKeywordsExactlyOrByPrefix()
        {
            // VER matches only exactly and in upper case, while a GPRS APN command matches with
            // text after it.
            Assert.True(IsSpecialSMS("VER"));
            Assert.True(IsSpecialSMS("GPRS APN internet"));
            Assert.False(IsSpecialSMS("VER 2"));
            Assert.False(IsSpecialSMS("ver"));
        }
    }

    public class TermSmsTests
    {
        [Fact]
        public void TextSmsRoundTrips()
        {
            ByteArr rec = new Term_To_MJ_SMS().NewMessage("HELLO", "420123");
            // Every record has the fixed structure length, whatever the text.
            Assert.Equal(Term_To_MJ_SMS.SMS_Structure_Length, rec.Length);
            Term_To_MJ_SMS back = new Term_To_MJ_SMS().TryParseMessage(rec);
            Assert.Equal(0, back.flags[0]);
            Assert.Equal("420123", back.Phone_number.String);
            // The SMS time is the 7 bytes from offset 22 of the record.
            Assert.Equal(rec.Bytes.Skip(22).Take(7), back.SMS_time.OutputBytes.Bytes);
            Assert.Equal("HELLO", back.Message.String);
            Assert.True(back.SmsFinished);
            // A binary message sets byte 1 of the record to 1, where the text message left
            // flags[0] at 0.
            Assert.Equal(1, new Term_To_MJ_SMS().NewMessage(new byte[] { 1 }, "1")[1]);
            // 150 characters fit and come back whole.
            Assert.Equal(new string('A', 150), new Term_To_MJ_SMS().TryParseMessage(new Term_To_MJ_SMS().NewMessage(new string('A', 150), "1")).Message.String);
        }

        [Fact]
        public void BadSmsInputIsRejected()
        {
            Term_To_MJ_SMS sms = new Term_To_MJ_SMS();
            // A phone number with + is refused, and so is a 162-byte message.
            Assert.Throws<ArgumentOutOfRangeException>(() => sms.NewMessage("HI", "+420"));
            Assert.Throws<ArgumentOutOfRangeException>(() => sms.NewMessage(new byte[162], "1"));
            // A 10-byte record is too short for the structure, so parsing returns null.
            Assert.Null(sms.TryParseMessage(new ByteArr(10)));
        }
    }
}
