/*
 * Loads one car's identifiers and names from a database row, either by running a stored procedure
 * for a phone number or from a reader the caller has already positioned. Both constructors go
 * through Load, which reads the row by column name and builds a combined full name. The phone
 * constructor closes its reader on both paths and throws when no row comes back.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using Common;
using static Common.CommonObjects;

namespace Protocols
{
    public class KACarInfo
    {
        public int IdCar;
        public int IdMj;
        public int IdProtocol;

        public string CarName;
        public string CarFullName;
        public string CarGroup;
        public string Spz;
        
        public KACarInfo(DB_CP DBCP, Localizer L, string Phone)
        {
            ETSQLClass sql = new ETSQLClass();
            ETDataReader rd;
            // Single quotes in the phone are doubled so the value stays within the quoted literal,
            // and a null phone becomes an empty string.
            string SqlCmd = string.Format("exec etuser.Car_GetInfoByPhone @phone = '{0}'", (Phone ?? string.Empty).Replace("'", "''"));

            rd = sql.GetDr(DBCP, SqlCmd, ProcType.OutputTable);
            if (rd.Read())
            {
                Load(rd, L);
            }
            else
            {
                rd.Close();
                throw new Exception("Record not found");
            }
            rd.Close();
        }

        /// <summary>
        /// The caller owns rd: it must already sit on a row, and it is neither advanced nor closed
        /// here.
        /// </summary>
        public KACarInfo(ETDataReader rd, Localizer L)
        {
            Load(rd, L);
        }    

        public void Load(ETDataReader rd, Localizer L)
        {
            IdCar = rd.GetInt32("id_car");
            IdMj = rd.GetInt32("id_mj");
            IdProtocol = rd.GetInt32("id_protocol");

            CarName = rd.GetString("car_name");
            CarGroup = rd.GetString("sk_nazev");
            Spz = rd.GetString("spz");
            // Group and name are joined with a dot, so group "A" and name "12" give "A.12"; an
            // empty group gives just the name.
            CarFullName = (CarGroup.Length > 0 ? CarGroup + "." : string.Empty) + CarName;
        }
    }

}
