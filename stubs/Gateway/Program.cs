// Stand-in for the communication gateway (the server that takes the commands queued in the database, talks to the
// vehicle units and, for a remote tachograph download, relays the tachograph's authentication to the company card in
// ATR's reader over ATR's UDP packet). There is no vehicle here: it takes a TACHOGRAPH command (CommCommands_Lock),
// gives "127.0.0.1|PORT" as where it listens, asks ATR for the card's ATR and a few APDUs, sends Info 43703, stores
// FOLDER/<car's plate>.ddd as the car's downloaded data (CarDataDdd_Add) and ends with StopOk; StopError without a file.
// Usage: mono Gateway.exe PORT FOLDER
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Common;
using Protocols;

namespace Gateway
{
    static class Program
    {
        static readonly CommonObjects.DB_CP Db = new CommonObjects.DB_CP
        {
            DB_Type = DatabaseType.SQLServer, DB_Host = "127.0.0.1,14330", DB_DBName = "EchoTrack_Full",
            DB_UserName = "ETUser", DB_UserPassword = "atr"
        };
        static readonly ETSQLClass Sql = new ETSQLClass();
        static readonly ConcurrentDictionary<uint, Session> Sessions = new ConcurrentDictionary<uint, Session>();
        static UdpClient Udp;
        static string Folder;

        // Select the tachograph application, get the card's challenge, let it sign the unit's (internal authenticate)
        static readonly byte[][] Apdus =
        {
            new byte[] { 0x00, 0xA4, 0x04, 0x0C, 0x06, 0xFF, 0x54, 0x41, 0x43, 0x48, 0x4F },
            new byte[] { 0x00, 0x84, 0x00, 0x00, 0x08 },
            new byte[] { 0x00, 0x88, 0x00, 0x00, 0x10 }.Concat(Enumerable.Range(1, 16).Select(i => (byte)i)).Concat(new byte[] { 0x80 }).ToArray(),
        };

        static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            Folder = args[1];
            Udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            new Thread(() => Poll(port)) { IsBackground = true }.Start();
            Console.WriteLine("Gateway on 127.0.0.1:" + port + ", files in " + Folder);
            while (true)
            {
                IPEndPoint from = null;
                byte[] b;
                try { b = Udp.Receive(ref from); }
                catch (SocketException) { continue; }
                ATRPacket p = new ATRPacket();
                Session s;
                if (!p.PacketCRCOK(b))
                    continue;
                p.Packet = b;
                if (!Sessions.TryGetValue(p.Id, out s))
                    continue;
                if (p.FlagAck)
                {
                    s.Acked.Set();
                    continue;
                }
                if (p.FlagAckRequest)
                {
                    ATRPacket ack = new ATRPacket();
                    ack.Packet = b;
                    ack.Messages_Byte = new byte[0];
                    ack.Flag = ATRPacket.Flags.Ack;
                    ack.SetType(0);
                    Send(ack, from);
                }
                s.Received(p, from);
            }
        }

        static void Send(ATRPacket p, IPEndPoint to)
        {
            byte[] b = p.Packet;
            lock (Udp)
                Udp.Send(b, b.Length, to);
        }

        static void Poll(int port)
        {
            while (true)
            {
                try
                {
                    ETDbCommand cmd = Sql.Open(Db);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "etuser.CommCommands_Lock";
                    Sql.AddParameter(Db, cmd, "@command_type", SqlDbType.NVarChar, "TACHOGRAPH");
                    Sql.AddParameter(Db, cmd, "@lock_line", SqlDbType.Int, port);
                    Sql.AddParameter(Db, cmd, "@info", SqlDbType.NVarChar, "127.0.0.1|" + port);
                    ETDataReader rd = Sql.GetDr(Db, cmd);
                    while (rd.Read())
                    {
                        Session s = new Session { Id = (uint)rd.GetInt32("id"), IdCar = rd.GetInt32("id_car"), Spz = rd.GetString("spz"), Command = rd.GetByteArray("command_data") };
                        Sessions[s.Id] = s;
                        Console.WriteLine("command {0}: car {1}", s.Id, s.Spz);
                    }
                    rd.Close();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
                Thread.Sleep(1000);
            }
        }

        class Session
        {
            public uint Id;
            public int IdCar;
            public string Spz;
            public byte[] Command;
            public readonly ManualResetEvent Acked = new ManualResetEvent(false);
            readonly BlockingCollection<ATRPacket> m_Answers = new BlockingCollection<ATRPacket>();
            IPEndPoint m_Atr;

            // The first packet (ATR's question) tells where ATR is and starts the session.
            public void Received(ATRPacket p, IPEndPoint from)
            {
                if (m_Atr == null)
                {
                    m_Atr = from;
                    new Thread(Run) { IsBackground = true }.Start();
                }
                if (!p.TypeQuestion)
                    m_Answers.Add(p);
            }

            void Run()
            {
                try
                {
                    Console.WriteLine("command {0}: ATR {1}", Id, BitConverter.ToString(Ask(ATRPacket.Types.ATR, new byte[0])));
                    foreach (byte[] apdu in Apdus)
                    {
                        byte[] r = Ask(ATRPacket.Types.APDU, apdu);
                        if (r.Length < 2 || r[r.Length - 2] != 0x90 || r[r.Length - 1] != 0x00)
                            throw new Exception("card answered " + BitConverter.ToString(r));
                    }
                    Send(ATRPacket.Types.Info, Encoding.ASCII.GetBytes("43703 - stahovani dat z tachografu"));
                    string file = Path.Combine(Folder, Spz + ".ddd");
                    if (!File.Exists(file))
                        throw new Exception("no file " + file);
                    Store(File.ReadAllBytes(file));
                    Send(ATRPacket.Types.StopOk, new byte[0]);
                    Console.WriteLine("command {0}: StopOk", Id);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("command {0}: {1}", Id, ex.Message);
                    try { Send(ATRPacket.Types.StopError, new byte[0]); }
                    catch (Exception) { }
                }
                Session s;
                Sessions.TryRemove(Id, out s);
            }

            // Ack number 0: ATR drops only numbers below its own last one.
            void Send(ATRPacket.Types type, byte[] message)
            {
                ATRPacket p = new ATRPacket(0, Id);
                p.SetType(type);
                p.Messages_Byte = message;
                p.AddFlag(ATRPacket.Flags.AckRequest);
                for (int i = 0; i < 3; i++)
                {
                    Acked.Reset();
                    Program.Send(p, m_Atr);
                    if (Acked.WaitOne(5000))
                        return;
                }
                throw new Exception(type + " not acknowledged");
            }

            byte[] Ask(ATRPacket.Types type, byte[] message)
            {
                Send(type, message);
                ATRPacket answer;
                while (m_Answers.TryTake(out answer, 20000))
                {
                    if (answer.TypeStopError)
                        throw new Exception("stopped by ATR");
                    if (type == ATRPacket.Types.ATR ? answer.TypeATR : answer.TypeAPDU)
                        return answer.Messages_Byte;
                }
                throw new Exception("no answer to " + type);
            }

            // The command (ATRCommon.GetTachoCommand): 5 bytes, then type, length, value. The file's bytes go with the
            // first file stored; type 2 gives a file per day of its period (a day of work), type 6 one per card slot.
            void Store(byte[] data)
            {
                List<byte> slots = new List<byte>();
                List<string> cards = new List<string>();
                for (int i = 5; i + 1 < Command.Length; i += 2 + Command[i + 1])
                {
                    byte[] v = Command.Skip(i + 2).Take(Command[i + 1]).ToArray();
                    switch (Command[i])
                    {
                        case 2:
                            DateTime from = Day(v, 1), to = v.Length > 5 ? Day(v, 6) : from;
                            for (DateTime day = from; day <= to; day = day.AddDays(1))
                                data = Add(2, 0, day, "", data);
                            break;
                        case 6:
                            slots.Add(v[0]);
                            break;
                        case 7:
                            for (int j = 1; j < v.Length; j += 1 + v[j])
                                cards.Add(Encoding.ASCII.GetString(v, j + 1, v[j]));
                            break;
                        default:
                            data = Add(Command[i], 0, null, "", data);
                            break;
                    }
                }
                foreach (byte slot in slots)
                    data = Add(6, slot, null, slot <= cards.Count ? cards[slot - 1] : "", data);
            }

            static DateTime Day(byte[] v, int i)
            {
                return new DateTime(1970, 1, 1).AddSeconds((uint)(v[i] << 24 | v[i + 1] << 16 | v[i + 2] << 8 | v[i + 3])).Date;
            }

            byte[] Add(int type, int subtype, DateTime? day, string card, byte[] data)
            {
                ETDbCommand cmd = Sql.Open(Db);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "etuser.CarDataDdd_Add";
                Sql.AddParameter(Db, cmd, "@id_car", SqlDbType.Int, IdCar);
                Sql.AddParameter(Db, cmd, "@id_comm_commands", SqlDbType.Int, (int)Id);
                Sql.AddParameter(Db, cmd, "@type", SqlDbType.Int, type);
                Sql.AddParameter(Db, cmd, "@subtype", SqlDbType.Int, subtype);
                Sql.AddParameter(Db, cmd, "@day", SqlDbType.DateTime, day);
                Sql.AddParameter(Db, cmd, "@card", SqlDbType.NVarChar, card);
                Sql.AddParameter(Db, cmd, "@data", SqlDbType.VarBinary, data);
                try { Sql.Exec(Db, cmd, ProcType.None); }
                finally { cmd.Close(); }
                return new byte[0];
            }
        }
    }
}
