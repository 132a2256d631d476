// Stand-in for Microsoft SQL Server's wire format, TDS 7.4 as System.Data.SqlClient (Mono 6.8) speaks it:
// packets, the tokens of a reply, and the typed values of RPC parameters.
using System;
using System.Globalization;
using System.IO;
using System.Numerics;
using System.Text;

namespace SqlServer
{
    // Messages: a type and the payload of its packets, up to the one marked end-of-message.
    class TdsStream
    {
        private readonly Stream m_s;
        private byte m_PacketId;
        public int PacketSize = 4096;

        public TdsStream(Stream s)
        {
            m_s = s;
        }

        public byte[] Read(out byte type, out byte status)
        {
            var data = new MemoryStream();
            var h = new byte[8];
            type = status = 0;
            for (bool first = true; ; first = false)
            {
                if (m_s.ReadAtLeast(h, 8, false) < 8)
                    return null;
                if (first) { type = h[0]; status = h[1]; }
                var body = new byte[(h[2] << 8 | h[3]) - 8];
                if (m_s.ReadAtLeast(body, body.Length, false) < body.Length)
                    return null;
                data.Write(body);
                if ((h[1] & 1) != 0)
                    return data.ToArray();
            }
        }

        public void Write(byte type, byte[] payload)
        {
            int o = 0;
            do
            {
                int n = Math.Min(PacketSize - 8, payload.Length - o);
                bool last = o + n == payload.Length;
                // The SPID bytes of every packet header are fixed at 0x0033 here, whereas SQL
                // Server puts the session's own process id in them.
                m_s.Write(new byte[] { type, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0x33, m_PacketId++, 0 });
                m_s.Write(payload, o, n);
                o += n;
            } while (o < payload.Length);
            m_s.Flush();
        }
    }

    // The kinds of result column this server sends.
    enum Kind { Int1, Int2, Int4, Int8, Bit, Flt4, Flt8, DateTime, Text, Binary }

    // A reply being built: tokens in a buffer.
    class Tokens : BinaryWriter
    {
        // SQL_Latin1_General_CP1_CI_AS
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        public Tokens() : base(new MemoryStream(), Encoding.Unicode) { }

        public byte[] ToArray() => ((MemoryStream)OutStream).ToArray();

        public void BVarChar(string s) { Write((byte)s.Length); Write(Encoding.Unicode.GetBytes(s)); }

        public void BVarByte(byte[] b) { Write((byte)b.Length); Write(b); }

        // A token whose body starts with its USHORT length.
        public void Token(byte token, Action<Tokens> body)
        {
            var t = new Tokens();
            body(t);
            var b = t.ToArray();
            Write(token);
            Write((ushort)b.Length);
            Write(b);
        }

        public void EnvChange(byte type, string newValue, string oldValue) =>
            Token(0xE3, t => { t.Write(type); t.BVarChar(newValue); t.BVarChar(oldValue); });

        public void EnvChange(byte type, byte[] newValue, byte[] oldValue) =>
            Token(0xE3, t => { t.Write(type); t.BVarByte(newValue); t.BVarByte(oldValue); });

        public void Error(int number, byte cls, string text)
        {
            if (text.Length > 4000)
                text = text.Substring(0, 4000);
            Token(0xAA, t =>
            {
                t.Write(number); t.Write((byte)1); t.Write(cls);
                t.Write((ushort)text.Length); t.Write(Encoding.Unicode.GetBytes(text));
                // The state, server name, procedure name and line number are fixed here, whereas
                // SQL Server fills them in from the statement that failed.
                t.BVarChar("ATR"); t.BVarChar(""); t.Write(1);
            });
        }

        // token: 0xFD DONE, 0xFE DONEPROC, 0xFF DONEINPROC; status: 1 more, 2 error, 0x10 count valid, 0x20 attention;
        // command 0xC1 (SELECT): the client counts no affected rows
        public void Done(byte token, int status, long count, int command = 0)
        {
            Write(token); Write((ushort)status); Write((ushort)command); Write(count);
        }

        public void TypeInfo(Kind k)
        {
            switch (k)
            {
                // Every text column is announced as nvarchar(max) with this one collation, whereas
                // SQL Server sends each column's declared type, length and collation.
                case Kind.Text: Write((byte)0xE7); Write((ushort)0xFFFF); Write(Collation); break;
                case Kind.Binary: Write((byte)0xA5); Write((ushort)0xFFFF); break;
                case Kind.DateTime: Write((byte)0x2A); Write((byte)7); break;
                case Kind.Bit: Write((byte)0x68); Write((byte)1); break;
                case Kind.Flt4: Write((byte)0x6D); Write((byte)4); break;
                case Kind.Flt8: Write((byte)0x6D); Write((byte)8); break;
                default: Write((byte)0x26); Write((byte)(1 << (k - Kind.Int1))); break;
            }
        }

        public void Value(Kind k, object v)
        {
            if (k == Kind.Text || k == Kind.Binary)
            {
                if (v == null) { Write(ulong.MaxValue); return; }
                var b = v as byte[] ?? Encoding.Unicode.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture));
                Write((ulong)b.Length);
                if (b.Length > 0) { Write(b.Length); Write(b); }
                Write(0);
                return;
            }
            if (v == null) { Write((byte)0); return; }
            switch (k)
            {
                case Kind.Int1: Write((byte)1); Write(Convert.ToByte(v)); break;
                case Kind.Int2: Write((byte)2); Write(Convert.ToInt16(v)); break;
                case Kind.Int4: Write((byte)4); Write(Convert.ToInt32(v)); break;
                case Kind.Int8: Write((byte)8); Write(Convert.ToInt64(v)); break;
                case Kind.Bit: Write((byte)1); Write((bool)v); break;
                case Kind.Flt4: Write((byte)4); Write(Convert.ToSingle(v)); break;
                case Kind.Flt8: Write((byte)8); Write(Convert.ToDouble(v)); break;
                case Kind.DateTime:
                    var d = v is DateOnly o ? o.ToDateTime(TimeOnly.MinValue) : (DateTime)v;
                    long t = d.TimeOfDay.Ticks, days = d.Date.Ticks / TimeSpan.TicksPerDay;
                    Write((byte)8); Write((uint)t); Write((byte)(t >> 32)); Write((ushort)days); Write((byte)(days >> 16));
                    break;
            }
        }
    }

    // The TYPE_INFO and value of an RPC parameter, read as a .NET value (null for NULL).
    static class TdsValue
    {
        public static object Read(BinaryReader r)
        {
            byte t = r.ReadByte();
            int max = 0, scale = 0;
            switch (t)
            {
                // fixed length
                case 0x1F: return null;
                case 0x30: return r.ReadByte();
                case 0x32: return r.ReadByte() != 0;
                case 0x34: return r.ReadInt16();
                case 0x38: return r.ReadInt32();
                case 0x7F: return r.ReadInt64();
                case 0x3B: return r.ReadSingle();
                case 0x3E: return r.ReadDouble();
                case 0x3D: return FromBytes(0x6F, r.ReadBytes(8), 0);
                case 0x3A: return FromBytes(0x6F, r.ReadBytes(4), 0);
                // one-byte length
                case 0x24: case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F:
                    r.ReadByte();
                    break;
                case 0x6A: case 0x6C:
                    r.ReadByte(); r.ReadByte(); scale = r.ReadByte();
                    break;
                case 0x28:
                    break;
                case 0x29: case 0x2A: case 0x2B:
                    scale = r.ReadByte();
                    break;
                // strings and binaries
                case 0xA5: case 0xAD: case 0xA7: case 0xAF: case 0xE7: case 0xEF:
                    max = r.ReadUInt16();
                    if (t != 0xA5 && t != 0xAD) r.ReadBytes(5);
                    byte[] b;
                    if (max == 0xFFFF)
                        b = Plp(r);
                    else
                    {
                        int n = r.ReadUInt16();
                        b = n == 0xFFFF ? null : r.ReadBytes(n);
                    }
                    return Bytes(t, b);
                case 0x22: case 0x23: case 0x63:
                    r.ReadInt32();
                    if (t != 0x22) r.ReadBytes(5);
                    int len = r.ReadInt32();
                    return Bytes(t, len == -1 ? null : r.ReadBytes(len));
                default:
                    // Types outside this switch, such as money, smallmoney, xml, sql_variant and
                    // table-valued parameters, throw here, whereas SQL Server accepts them.
                    throw new NotSupportedException($"TDS type 0x{t:X2} is not supported by the SQL Server stand-in");
            }
            int l = r.ReadByte();
            return l == 0 ? null : FromBytes(t, r.ReadBytes(l), scale);
        }

        private static byte[] Plp(BinaryReader r)
        {
            if (r.ReadUInt64() == ulong.MaxValue)
                return null;
            var m = new MemoryStream();
            for (int n; (n = r.ReadInt32()) != 0;)
                m.Write(r.ReadBytes(n));
            return m.ToArray();
        }

        private static object Bytes(byte t, byte[] b)
        {
            if (b == null || t == 0xA5 || t == 0xAD || t == 0x22)
                return b;
            // Non-Unicode strings (char, varchar, text) are decoded as Latin-1 whatever collation
            // came with them, because that collation is skipped when the type is read; SQL Server
            // uses the code page of the parameter's collation.
            return t == 0xE7 || t == 0xEF || t == 0x63 ? Encoding.Unicode.GetString(b) : Encoding.Latin1.GetString(b);
        }

        private static long UInt(byte[] b, int o, int n)
        {
            long v = 0;
            for (int i = n - 1; i >= 0; i--)
                v = v << 8 | b[o + i];
            return v;
        }

        private static object FromBytes(byte t, byte[] b, int scale)
        {
            var day0 = new DateTime(1900, 1, 1);
            int n = b.Length;
            long time = 0;
            if (t >= 0x29 && t <= 0x2B)
                time = UInt(b, 0, t == 0x29 ? n : t == 0x2A ? n - 3 : n - 5) * (long)Math.Pow(10, 7 - scale);
            switch (t)
            {
                case 0x26: return n == 1 ? b[0] : n == 2 ? BitConverter.ToInt16(b) : n == 4 ? BitConverter.ToInt32(b) : BitConverter.ToInt64(b);
                case 0x68: return b[0] != 0;
                case 0x6D: return n == 4 ? BitConverter.ToSingle(b) : BitConverter.ToDouble(b);
                case 0x6E: return (n == 4 ? BitConverter.ToInt32(b) : (long)BitConverter.ToUInt32(b, 4) | (long)BitConverter.ToInt32(b) << 32) / 10000m;
                case 0x24: return new Guid(b);
                case 0x6F:
                    return n == 4 ? day0.AddDays(BitConverter.ToUInt16(b)).AddMinutes(BitConverter.ToUInt16(b, 2))
                        : day0.AddDays(BitConverter.ToInt32(b)).AddTicks((long)Math.Round(BitConverter.ToUInt32(b, 4) * 100000m / 3));
                case 0x6A: case 0x6C:
                    var v = (decimal)new BigInteger(b.AsSpan(1), true) / (decimal)Math.Pow(10, scale);
                    return b[0] == 1 ? v : -v;
                case 0x28: return DateTime.MinValue.AddDays(UInt(b, 0, 3));
                case 0x29: return new TimeSpan(time);
                case 0x2A: return DateTime.MinValue.AddDays(UInt(b, n - 3, 3)).AddTicks(time);
                default:
                    var off = TimeSpan.FromMinutes(BitConverter.ToInt16(b, n - 2));
                    return new DateTimeOffset(DateTime.MinValue.AddDays(UInt(b, n - 5, 3)).AddTicks(time) + off, off);
            }
        }
    }
}
