using System.Data;
using Common;
using Protocols;
using static Common.CommonObjects;

namespace ProtocolsExample
{
    /// <summary>
    /// A car with a mobile unit of one protocol, as the dispatcher's administration would have set it up: the car,
    /// the unit with its SIM number, and the unit's COMM_PROTOCOL parameter.
    /// </summary>
    public class DemoUnit
    {
        public int IdCar, IdMj, Protocol;
        public string Phone, SerialNumber;

        /// <summary>Creates a new car and unit; name is the car's name and plate.</summary>
        public static DemoUnit Create(DB_CP db, int protocol, string name)
        {
            DemoUnit u = new DemoUnit { Protocol = protocol, SerialNumber = "SN" + name };
            u.IdMj = Scalar(db, "insert into etuser.mj (nazev, serial_number) values (@name, @sn) returning id", "@name", name, "@sn", u.SerialNumber);
            u.Phone = "+420" + (600000000 + u.IdMj);
            Scalar(db, "update etuser.mj set phone_number = @phone where id = @mj::int returning id", "@phone", u.Phone, "@mj", u.IdMj);
            u.IdCar = Scalar(db, "insert into etuser.car (spz, nazev, id_mj, id_protocol) values (@name, @name, @mj::int, @protocol::int) returning id",
                "@name", name, "@mj", u.IdMj, "@protocol", protocol);
            new BBParam(db, u.IdMj, "COMM_PROTOCOL", "MJ", 0, "ALTALIA_" + protocol, "ALTALIA_" + protocol).Save();
            return u;
        }

        /// <summary>The demo car of a protocol ("DEMO 29"), created the first time.</summary>
        public static DemoUnit Get(DB_CP db, int protocol)
        {
            string name = "DEMO " + protocol;
            ETDataReader rd = Reader(db, "select c.id, c.id_mj, m.phone_number, m.serial_number from etuser.car c join etuser.mj m on m.id = c.id_mj where c.spz = @name",
                "@name", name);
            try
            {
                if (rd.Read())
                    return new DemoUnit { IdCar = rd.GetInt32("id"), IdMj = rd.GetInt32("id_mj"), Phone = rd.GetString("phone_number"), SerialNumber = rd.GetString("serial_number"), Protocol = protocol };
            }
            finally { rd.Close(); }
            return Create(db, protocol, name);
        }

        public static ETDataReader Reader(DB_CP db, string sql, params object[] args)
        {
            ETSQLClass s = new ETSQLClass();
            ETDbCommand cmd = s.Open(db);
            cmd.CommandText = sql;
            for (int i = 0; i < args.Length; i += 2)
                s.AddParameter(db, cmd, (string)args[i], args[i + 1] is int ? SqlDbType.Int : SqlDbType.NVarChar, args[i + 1]);
            return s.GetDr(db, cmd);
        }

        private static int Scalar(DB_CP db, string sql, params object[] args)
        {
            ETDataReader rd = Reader(db, sql, args);
            try
            {
                rd.Read();
                return rd.GetInt32(0);
            }
            finally { rd.Close(); }
        }
    }
}
