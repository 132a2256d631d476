using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Common;
using Protocols;
using static Protocols.ProtocolAltalia;

namespace ProtocolsExample
{
    /// <summary>
    /// Messages a unit sends, built from the formats the decoders read: the Altalia 2.8 and 2.9 binary SMS (or
    /// GPRS message: a header and records, big-endian), the ChinaLite TCP packets of protocol 50 (little-endian) and
    /// the Queclink text report of protocol 99. Every message puts the car in Prague.
    /// </summary>
    public static class UnitMessages
    {
        public const double Lat = 50.0833, Lon = 14.4167;
        public const string Vin = "TMBJJ7NE5L0123456", Spz = "1AB2345", DriverCard = "1000000012345678";

        private static byte[] BE(long v, int n)
        {
            byte[] b = new byte[n];
            for (int i = n - 1; i >= 0; i--, v >>= 8)
                b[i] = (byte)v;
            return b;
        }

        private static byte[] LE(long v, int n)
        {
            return Enumerable.Reverse(BE(v, n)).ToArray();
        }

        // byte, byte[], IEnumerable<byte[]> and string (code page 1250) parts, one after another
        private static byte[] Cat(params object[] parts)
        {
            List<byte> b = new List<byte>();
            foreach (object p in parts)
                if (p is byte x) b.Add(x);
                else if (p is byte[] a) b.AddRange(a);
                else if (p is IEnumerable<byte[]> l) b.AddRange(l.SelectMany(r => r));
                else b.AddRange(Encoding.GetEncoding(1250).GetBytes((string)p));
            return b.ToArray();
        }

        private static byte[] Field(string s) { return Cat((byte)s.Length, s); }

        private static byte[] Fixed(string s, int n) { return Cat(s, new byte[n - s.Length]); }

        // Time, distance and amount of the first driving mode, the others empty.
        private static byte[] Stat(int modes) { return Cat(BE(3600, 2), BE(50, 2), BE(20, 2), new byte[6 * (modes - 1)]); }

        /// <summary>
        /// The SMS header (version, SMS id, serial number, Kcp: the number of the command SMS answered, Icp: why the
        /// unit sends, memory fill and records, operator, SMS count, record count) and the records.
        /// </summary>
        public static byte[] Sms(int protocol, int kcp, int icp, params byte[][] records)
        {
            return Cat((byte)(protocol / 10), (byte)(protocol % 10), (byte)1, BE(123456, 4), (byte)kcp, (byte)icp, (byte)40,
                BE(250, 2), (byte)1, new byte[] { 2, 3, 0 }, BE(7, 2), (byte)records.Length, records);
        }

        /// <summary>A record: unit time, type and length (with these 7 bytes), then the content.</summary>
        public static byte[] Record(DateTime t, DRType type, params object[] content)
        {
            byte[] c = Cat(content);
            return Cat(BE(GetTimeMJ(t), 4), (byte)type, BE(c.Length + 7, 2), c);
        }

        /// <summary>
        /// A type-28 or type-29 unit's status SMS with a record of each type its decoder handles; the position
        /// record comes last, as the unit's current state.
        /// </summary>
        public static byte[] Altalia(int protocol, DateTime t, int icp)
        {
            bool v29 = protocol == 29;
            List<byte[]> r = new List<byte[]>
            {
                Record(t, DRType.DR_MJ, new byte[] { 1, 2, 3 }),
                Record(t, DRType.DR_TCO, (byte)2, (byte)1, (byte)2, (byte)3, (byte)0, BE(5, 4), Field(DriverCard), Field(""), Field("\0" + Spz)),
                v29 ? Record(t, DRType.DR_STATISTIC29, (byte)2, Stat(15)) : Record(t, DRType.DR_STATISTIC, Stat(12), Fixed(Vin, 19), (byte)2, Fixed(Spz, 10)),
                Record(t, DRType.DR_CARD, BE(1, 2), BE(4, 2), BE(0, 2), new byte[] { 0xCA, 0xFE, 0xBA, 0xBE }),
                Record(t, DRType.DR_DIAG, new byte[] { 0xDE, 0xAD }),
                Record(t, (DRType)0x80, (byte)7, (byte)0, Field("OK")),
            };
            if (v29)
            {
                r.Add(Record(t, DRType.DR_CARINFO, Fixed(Vin, 19), Fixed(Spz, 10)));
                r.Add(Record(t, DRType.DR_TAB1D, (byte)1, (byte)2, (byte)3, new byte[] { 10, 20, 30 }, BE(60, 2)));
                r.Add(Record(t, DRType.DR_TAB2D, (byte)1, (byte)1, (byte)2, (byte)2, new byte[] { 1, 2, 3, 4 }));
            }
            // age, latitude, longitude (1/10000 of an arc minute), speed, inputs, [alarm,] odometer, the items present
            // (revolutions and flow meter; 2.9: revolutions and fuel temperature)
            byte[] position = Cat(BE(10, 2), BE((long)(Lat * 600000), 4), BE((long)(Lon * 600000), 4), (byte)52, (byte)1);
            r.Add(v29
                ? Record(t, DRType.DR_BASE29, position, BE(123456, 4), BE(0x01, 2), BE(0x40, 4), BE(1500, 2), (byte)60)
                : Record(t, DRType.DR_BASE28, position, (byte)0, BE(123456, 4), BE(0xC0, 4), BE(1500, 2), BE(777, 4)));
            return Sms(protocol, 0, icp, r.ToArray());
        }

        /// <summary>A terminal's message relayed by the unit as an SMS of its own (ids 0x60-0x6F): order 7 refused.</summary>
        public static byte[] TerminalSms(int protocol)
        {
            return Cat((byte)(protocol / 10), (byte)(protocol % 10), (byte)0x61, (byte)0, (byte)7, Field("zruseno"));
        }

        /// <summary>Trip statistics that open most protocol-50 packets (34 bytes).</summary>
        private static byte[] ChinaStat(DateTime t)
        {
            return Cat(LE(CommonMethods.ETConvert.UTCDatetimeToUnixTimeStamp(t.AddHours(-1)), 4),
                LE(CommonMethods.ETConvert.UTCDatetimeToUnixTimeStamp(t), 4), LE(120000, 4), LE(35, 4), LE(900, 4), LE(12, 2),
                LE(0x400, 4), new byte[8]);
        }

        /// <summary>One fix: date, time, latitude and longitude in 1/3600000 degree, speed, direction, flags (north, east).</summary>
        private static byte[] ChinaGps(DateTime t)
        {
            return Cat((byte)t.Day, (byte)t.Month, (byte)(t.Year - 2000), (byte)t.Hour, (byte)t.Minute, (byte)t.Second,
                LE((long)(Lat * 3600000), 4), LE((long)(Lon * 3600000), 4), LE(52, 2), LE(90, 2), (byte)3);
        }

        /// <summary>A ChinaLite packet of the given type from the tracker with that serial number.</summary>
        public static byte[] China(string serial, Protocol50Type type, DateTime t)
        {
            byte[] content;
            switch (type)
            {
                case Protocol50Type.Login: content = Cat(ChinaStat(t), (byte)1, ChinaGps(t), "SW1.0\0HW2\0", LE(0, 2)); break;
                case Protocol50Type.Cancellation: content = Cat(ChinaStat(t), (byte)1, ChinaGps(t)); break;
                case Protocol50Type.GpsData: content = Cat((byte)0, ChinaStat(t), (byte)1, ChinaGps(t), (byte)2, LE(1400, 2), LE(1600, 2)); break;
                case Protocol50Type.GpsDataSleep: content = Cat(LE(CommonMethods.ETConvert.UTCDatetimeToUnixTimeStamp(t), 4), ChinaGps(t)); break;
                case Protocol50Type.AlarmChange: content = Cat(LE(77, 4), ChinaStat(t), (byte)1, ChinaGps(t), (byte)1, (byte)1, (byte)2, LE(0, 4)); break;
                default: content = new byte[0]; break;
            }
            ChinaLitePacket p = new ChinaLitePacket { SerialNumber = serial, ProtocolType = (ushort)type, Content_Byte = content };
            p.SetStaticValues();
            return p.Packet;
        }

        /// <summary>The packet types of protocol 50, in the order a tracker sends them.</summary>
        public static readonly Protocol50Type[] ChinaTypes = { Protocol50Type.Login, Protocol50Type.GpsData, Protocol50Type.Heartbeat,
            Protocol50Type.AlarmChange, Protocol50Type.GpsDataSleep, Protocol50Type.Cancellation };

        /// <summary>A Queclink report (protocol 99): ignition, analog inputs, speed, heading, altitude, position, time.</summary>
        public static byte[] Queclink(DateTime t)
        {
            return Encoding.ASCII.GetBytes(string.Format(CultureInfo.InvariantCulture,
                "+RESP:GTCTN,1F0101,860599000000001,GL300,0,0,1,12000,24,0,52.5,180,250.0,{0},{1},{2:yyyyMMddHHmmss},0230,0001,1234,ABCD,00,{2:yyyyMMddHHmmss},0001$",
                Lon, Lat, t));
        }
    }
}
