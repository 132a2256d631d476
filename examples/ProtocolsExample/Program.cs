// The host's part of the Protocols library, as the communication gateway and the dispatcher program do it, on the
// database of db/ (through the SQL Server stand-in on 127.0.0.1,14330):
//   ProtocolsExample                    hands a unit message of each protocol to ProtocolGeneral and shows what was
//                                       written to the database and the reply packet where the protocol makes one
//   ProtocolsExample DIALOG [PROTOCOL]  opens a dialog of the demo unit of PROTOCOL (28 or 29, default 29):
//                                       config (AltaliaMU_28/29), unit (frmMobileUnit), roaming, smartlite
using System;
using System.IO;
using System.Net.Sockets;
using System.Windows.Forms;
using Common;
using Protocols;
using static Common.CommonObjects;

namespace ProtocolsExample
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            DB_CP db = new DB_CP
            {
                DB_Type = DatabaseType.SQLServer, DB_Host = "127.0.0.1,14330", DB_DBName = "EchoTrack_Full",
                DB_UserName = "ETUser", DB_UserPassword = "atr", Lang = "CSY"
            };
            Localizer L = new Localizer(db);
            if (args.Length == 0)
                return Decode(db, L) ? 0 : 1;

            DemoUnit u = DemoUnit.Get(db, args.Length > 1 ? int.Parse(args[1]) : 29);
            // Dialogs are modal, as the dispatcher's unit menu opens them.
            switch (args[0])
            {
                case "config":
                    (u.Protocol == 28 ? (Form)new AltaliaMU_28(db, L, u.IdMj, u.IdCar) : new AltaliaMU_29(db, L, u.IdMj, u.IdCar)).ShowDialog();
                    return 0;
                case "unit":
                    new frmMobileUnit(db, L, u.IdMj, u.IdCar).ShowDialog();
                    return 0;
                case "roaming":
                    return GPRSRoamingSettings.GPRSRoamingSettingsStart(db, u.IdMj) == null ? 0 : 1;
                case "smartlite":
                    new frmSmartLiteActivation(db, L, u.IdCar, true).ShowDialog();
                    return 0;
            }
            Console.Error.WriteLine("usage: ProtocolsExample [config|unit|roaming|smartlite [28|29]]");
            return 2;
        }

        static bool Decode(DB_CP db, Localizer L)
        {
            string dir = Path.Combine(Path.GetTempPath(), "ProtocolsExample");
            EtTraceListener log = new EtTraceListener(EtTraceListener.LogType.ATR, dir, "ProtocolsExample", "", 0);
            ProtocolGeneral pg = new ProtocolGeneral(db, L, log);
            DateTime now = DateTime.UtcNow;
            now = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond));
            bool ok = true;
            foreach (int protocol in new[] { 28, 29, 50, 99 })
            {
                DemoUnit u = DemoUnit.Get(db, protocol);
                Console.WriteLine("== protocol {0}: car {1}, unit {2}, SIM {3}", protocol, u.IdCar, u.IdMj, u.Phone);
                // The gateway finds the unit by the number the message came from.
                ok &= pg.LoadByPhoneOrCar(u.Phone, 0);
                byte[][] messages = protocol == 50 ? Array.ConvertAll(UnitMessages.ChinaTypes, t => UnitMessages.China(u.SerialNumber, t, now))
                    : protocol == 99 ? new[] { UnitMessages.Queclink(now) }
                    : new[] { UnitMessages.Altalia(protocol, now, 0x10), UnitMessages.TerminalSms(protocol) };
                int[] last = Array.ConvertAll(Tables, LastId(db));
                foreach (byte[] m in messages)
                {
                    UDP_OnePacket.Command_Info ci = new UDP_OnePacket.Command_Info
                    {
                        IdCar = u.IdCar, IdMj = u.IdMj, SerNoMj = u.SerialNumber, PhoneNumber = u.Phone, baPacket = new ByteArr(m),
                        TcpClient = protocol == 50 ? new TcpClient() : null
                    };
                    bool handled = pg.HandleIncomingSMSBinary(ci, now, u.Phone, m, m.Length);
                    ok &= handled;
                    Console.WriteLine("<- {0} {1}", handled ? "ok" : "FAILED", ProtocolAltalia.GetHexData(m));
                    if (ci.baResponsePacket != null)
                        Console.WriteLine("-> reply {0}", ProtocolAltalia.GetHexData(ci.baResponsePacket.Bytes));
                    ci.TcpClient?.Close();
                }
                for (int i = 0; i < Tables.Length; i++)
                {
                    ETDataReader rd = DemoUnit.Reader(db, "select (to_jsonb(x) - 'id' - 'id_car')::text from etuser." + Tables[i] + " x where id > @last::int and id_car = @car::int order by id",
                        "@last", last[i], "@car", u.IdCar);
                    while (rd.Read())
                        Console.WriteLine("   {0} {1}", Tables[i], rd.GetString(0));
                    rd.Close();
                }
            }
            log.Close();
            Console.WriteLine("log: {0}", log.FileName);
            return ok;
        }

        // Where the decoders write: the cars' samples (what the status and history windows read) and the other records.
        static readonly string[] Tables = { "car_data", "tacho_data", "car_statistic", "card_data", "car_data_other", "terminal_data", "car_info", "tab1d", "tab2d" };

        static Converter<string, int> LastId(DB_CP db)
        {
            return table =>
            {
                ETDataReader rd = DemoUnit.Reader(db, "select coalesce(max(id), 0) from etuser." + table);
                rd.Read();
                int id = rd.GetInt32(0);
                rd.Close();
                return id;
            };
        }
    }
}
