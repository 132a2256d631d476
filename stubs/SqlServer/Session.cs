// Stand-in for Microsoft SQL Server: one client connection. Logs the client in to PostgreSQL with the client's
// user, password and database, runs its SQL batches, RPC requests and transaction requests there, answers in TDS.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Npgsql;
using NpgsqlTypes;

namespace SqlServer
{
    /// <summary>
    /// Handles one client's requests strictly in turn on a single thread, building each whole reply
    /// in memory and writing it only after the request has run, whereas SQL Server streams rows as
    /// they come.
    /// </summary>
    class Session
    {
        // The names of the result columns that a function declares with a domain named tinyint.
        private const string TinySql = @"
WITH p AS (SELECT p.* FROM pg_proc p JOIN pg_namespace s ON s.oid = p.pronamespace
    WHERE p.proname = lower(@f) AND (s.nspname = lower(@s) OR @s = '' AND pg_function_is_visible(p.oid))),
  ti AS (SELECT oid FROM pg_type WHERE typname = 'tinyint' AND typtype = 'd')
SELECT a.n FROM p, unnest(p.proallargtypes, p.proargmodes, p.proargnames) a(t, m, n)
  WHERE a.m IN ('o', 'b', 't') AND a.t IN (SELECT oid FROM ti)
UNION SELECT p.proname FROM p WHERE p.proallargtypes IS NULL AND p.prorettype IN (SELECT oid FROM ti)
UNION SELECT c.attname FROM p JOIN pg_type r ON r.oid = p.prorettype JOIN pg_attribute c ON c.attrelid = r.typrelid
  WHERE p.proallargtypes IS NULL AND c.attnum > 0 AND c.atttypid IN (SELECT oid FROM ti)";

        private readonly TcpClient m_Client;
        private readonly string m_PgBase;
        private readonly Dictionary<string, HashSet<string>> m_Tiny = new();
        private TdsStream m_Tds;
        private NpgsqlConnection m_Pg;
        private bool m_InTxn;
        private long m_TxnId;

        public Session(TcpClient client, string pgBase)
        {
            m_Client = client;
            m_PgBase = pgBase;
        }

        public void Run()
        {
            try
            {
                m_Tds = new TdsStream(m_Client.GetStream());
                while (true)
                {
                    var msg = m_Tds.Read(out byte type, out byte status);
                    if (msg == null)
                        break;
                    var r = new BinaryReader(new MemoryStream(msg), Encoding.Unicode);
                    // sp_reset_connection (a pooled connection used anew) ends a transaction left open
                    if ((status & 0x18) == 0x08 && m_InTxn)
                    {
                        Exec("ROLLBACK");
                        m_InTxn = false;
                    }
                    if (type == 1 || type == 3 || type == 14)
                        r.BaseStream.Position = r.ReadInt32();   // ALL_HEADERS
                    switch (type)
                    {
                        case 0x12: PreLogin(); break;
                        case 0x10: if (!Login(msg)) return; break;
                        case 1: Batch(Encoding.Unicode.GetString(msg, (int)r.BaseStream.Position, msg.Length - (int)r.BaseStream.Position)); break;
                        case 3: Rpc(r); break;
                        case 14: Transaction(r); break;
                        // An attention (cancel) is read only after the previous request has
                        // finished, so nothing is cancelled here; it just gets the acknowledging
                        // DONE.
                        case 6: Reply(t => t.Done(0xFD, 0x20, 0)); break;
                    }
                    // PostgreSQL went away: so does the client's connection
                    if (m_Pg != null && m_Pg.State != ConnectionState.Open)
                        break;
                }
            }
            catch (IOException) { }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            finally
            {
                m_Pg?.Dispose();
                m_Client.Dispose();
            }
        }

        private void Reply(Action<Tokens> body)
        {
            var t = new Tokens();
            body(t);
            m_Tds.Write(4, t.ToArray());
        }

        private void PreLogin()
        {
            // VERSION 11.0.2100, ENCRYPTION not supported (so no TLS), INSTOPT ok, MARS off
            var options = new (byte Token, byte[] Data)[]
            {
                (0, new byte[] { 11, 0, 0x08, 0x34, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }), (4, new byte[] { 0 })
            };
            Reply(t =>
            {
                int offset = options.Length * 5 + 1;
                foreach (var o in options)
                {
                    t.Write(o.Token); t.Write((byte)(offset >> 8)); t.Write((byte)offset); t.Write((byte)0); t.Write((byte)o.Data.Length);
                    offset += o.Data.Length;
                }
                t.Write((byte)0xFF);
                foreach (var o in options)
                    t.Write(o.Data);
            });
        }

        private bool Login(byte[] m)
        {
            string Field(int at) => Encoding.Unicode.GetString(m, BitConverter.ToUInt16(m, at), BitConverter.ToUInt16(m, at + 2) * 2);
            int packetSize = BitConverter.ToInt32(m, 8);
            string user = Field(40), database = Field(68);
            var pw = new byte[BitConverter.ToUInt16(m, 46) * 2];
            for (int i = 0; i < pw.Length; i++)
            {
                int b = m[BitConverter.ToUInt16(m, 44) + i] ^ 0xA5;
                pw[i] = (byte)(b << 4 | b >> 4);
            }
            var csb = new NpgsqlConnectionStringBuilder(m_PgBase) { Username = user, Password = Encoding.Unicode.GetString(pw), Pooling = false };
            if (database != "")
                csb.Database = database;
            try
            {
                m_Pg = new NpgsqlConnection(csb.ConnectionString);
                m_Pg.Open();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"Login of {user} to {csb.Database}: {e.Message}");
                Reply(t => { t.Error(18456, 14, $"Login failed for user '{user}'."); t.Done(0xFD, 2, 0); });
                return false;
            }
            Reply(t =>
            {
                t.EnvChange(1, m_Pg.Database, "master");
                t.EnvChange(7, Tokens.Collation, new byte[0]);
                t.Token(0xAD, a =>
                {
                    a.Write((byte)1);
                    a.Write(new[] { m[7], m[6], m[5], m[4] });   // the TDS version the client asked for
                    a.BVarChar("Microsoft SQL Server");
                    a.Write(new byte[] { 11, 0, 0x08, 0x34 });
                });
                t.EnvChange(4, packetSize.ToString(), "4096");
                t.Done(0xFD, 0, 0);
            });
            m_Tds.PacketSize = packetSize;
            return true;
        }

        // Runs statements and replies; a failure ends the run with an ERROR token, the connection goes on.
        private void Respond(bool rpc, Action<Tokens, byte> run)
        {
            var t = new Tokens();
            int status = 0;
            try
            {
                run(t, rpc ? (byte)0xFF : (byte)0xFD);
            }
            catch (Exception e)
            {
                string text = e is PostgresException pe ? pe.MessageText : e.Message;
                Console.Error.WriteLine("Error: " + text);
                t.Error(50000, 16, text);
                status = 2;
            }
            if (rpc)
            {
                t.Write((byte)0x79);   // RETURNSTATUS
                t.Write(status == 0 ? 0 : -6);
            }
            t.Done(rpc ? (byte)0xFE : (byte)0xFD, status, 0);
            m_Tds.Write(4, t.ToArray());
        }

        private void Batch(string text) => Respond(false, (t, done) =>
        {
            foreach (var st in TSql.Split(text))
                Run(st, null, t, done);
        });

        private void Rpc(BinaryReader r) => Respond(true, (t, done) =>
        {
            int n = r.ReadUInt16();
            string proc = n == 0xFFFF ? (r.ReadUInt16() == 10 ? "sp_executesql" : "") : new string(r.ReadChars(n));
            r.ReadUInt16();   // option flags
            var args = new List<(string Name, object Value)>();
            while (r.BaseStream.Position < r.BaseStream.Length)
            {
                string name = new string(r.ReadChars(r.ReadByte()));
                // Output parameters are not recognised, so no RETURNVALUE tokens come back, unlike
                // SQL Server, which returns their values after the call.
                r.ReadByte();   // status flags
                args.Add((name, TdsValue.Read(r)));
            }
            if (proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                var ps = args.Skip(2).Select(a => Param(a.Name, a.Value)).ToList();
                foreach (var st in TSql.Split((string)args[0].Value))
                    Run(st, ps, t, done);
            }
            else if (proc == "")
                throw new NotSupportedException("The SQL Server stand-in runs no system procedure but sp_executesql");
            else
                Run(TSql.Call(proc, args.Select((a, i) => (a.Name, "@p" + i))), args.Select((a, i) => Param("p" + i, a.Value)).ToList(), t, done);
        });

        // Binary values go typed; all others as text of unknown type, which PostgreSQL reads as what the
        // function's parameter (or the statement) needs.
        private static NpgsqlParameter Param(string name, object v) => v is byte[] b
            ? new NpgsqlParameter(name.TrimStart('@'), NpgsqlDbType.Bytea) { Value = b }
            : new NpgsqlParameter(name.TrimStart('@'), NpgsqlDbType.Unknown) { Value = (object)TSql.PgText(v) ?? DBNull.Value };

        private void Transaction(BinaryReader r) => Respond(false, (t, done) =>
        {
            var none = new byte[0];
            // Only begin, commit and rollback have an effect; the isolation level and name that
            // follow are ignored, and any other request, such as a save point, gets a DONE and
            // does nothing.
            switch (r.ReadUInt16())
            {
                case 5:
                    Exec("BEGIN");
                    m_InTxn = true;
                    t.EnvChange(8, BitConverter.GetBytes(++m_TxnId), none);
                    break;
                case 7:
                    Exec("COMMIT");
                    m_InTxn = false;
                    t.EnvChange(9, none, BitConverter.GetBytes(m_TxnId));
                    break;
                case 8:
                    Exec("ROLLBACK");
                    m_InTxn = false;
                    t.EnvChange(10, none, BitConverter.GetBytes(m_TxnId));
                    break;
            }
        });

        private void Exec(string sql)
        {
            using var cmd = new NpgsqlCommand(sql, m_Pg);
            cmd.ExecuteNonQuery();
        }

        private HashSet<string> TinyColumns(List<(string Schema, string Name)> functions)
        {
            var cols = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var (schema, name) in functions)
            {
                string key = (schema + "." + name).ToLowerInvariant();
                if (!m_Tiny.TryGetValue(key, out var set))
                {
                    set = new HashSet<string>();
                    using var cmd = new NpgsqlCommand(TinySql, m_Pg);
                    cmd.Parameters.AddWithValue("s", schema);
                    cmd.Parameters.AddWithValue("f", name);
                    using (var rd = cmd.ExecuteReader())
                        while (rd.Read())
                            set.Add(rd.GetString(0));
                    m_Tiny[key] = set;
                }
                cols.UnionWith(set);
            }
            return cols;
        }

        // One statement: each result set goes as COLMETADATA, ROWs and a DONE (IN PROC) with the row count.
        private void Run(Statement st, List<NpgsqlParameter> ps, Tokens t, byte done)
        {
            var tiny = TinyColumns(st.Functions);
            using var cmd = new NpgsqlCommand(st.Sql, m_Pg) { CommandTimeout = 0 };
            foreach (var p in ps ?? new List<NpgsqlParameter>())
                cmd.Parameters.Add(p.Clone());
            using var rd = cmd.ExecuteReader();
            bool any = false;
            do
            {
                if (rd.FieldCount == 0)
                    continue;
                any = true;
                long rows = 0;
                if (rd.FieldCount == 1 && rd.GetDataTypeName(0) == "void")
                {
                    while (rd.Read()) rows++;
                    t.Done(done, 0x11, rows);
                    continue;
                }
                var kinds = Enumerable.Range(0, rd.FieldCount).Select(i => KindOf(rd.GetFieldType(i), tiny.Contains(rd.GetName(i)))).ToArray();
                t.Write((byte)0x81);
                t.Write((ushort)kinds.Length);
                for (int i = 0; i < kinds.Length; i++)
                {
                    // Every column is declared nullable, whatever its PostgreSQL definition.
                    t.Write(0); t.Write((ushort)0x09);   // user type; flags: nullable, updatable unknown
                    t.TypeInfo(kinds[i]);
                    t.BVarChar(rd.GetName(i));
                }
                while (rd.Read())
                {
                    rows++;
                    t.Write((byte)0xD1);
                    for (int i = 0; i < kinds.Length; i++)
                        t.Value(kinds[i], rd.IsDBNull(i) ? null : rd.GetValue(i));
                }
                t.Done(done, 0x11, rows, 0xC1);
            } while (rd.NextResult());
            if (!any)
                t.Done(done, rd.RecordsAffected >= 0 ? 0x11 : 0x01, Math.Max(0, rd.RecordsAffected));
        }

        private static Kind KindOf(Type type, bool tiny)
        {
            if (type == typeof(short)) return tiny ? Kind.Int1 : Kind.Int2;
            if (type == typeof(int)) return Kind.Int4;
            if (type == typeof(long)) return Kind.Int8;
            if (type == typeof(bool)) return Kind.Bit;
            if (type == typeof(float)) return Kind.Flt4;
            // PostgreSQL numeric goes out as an 8-byte float rather than a decimal type, so digits
            // past a double's precision are lost; types not listed here go out as text.
            if (type == typeof(double) || type == typeof(decimal)) return Kind.Flt8;
            if (type == typeof(DateTime) || type == typeof(DateOnly)) return Kind.DateTime;
            if (type == typeof(byte[])) return Kind.Binary;
            return Kind.Text;
        }
    }
}
