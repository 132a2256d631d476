/*
 * Loads all parameters of one unit into a list of BBParam objects and looks them up by name, by
 * name and index, or by type, name and index. Name and type lookups ignore case and return the
 * first match. When nothing matches, the lookups return a fresh unloaded BBParam (IsNew true)
 * instead of null.
 */
namespace Protocols
{
    using Common;
    using System;
    using System.Collections.Generic;

    public class BBParams : List<BBParam>
    {
        private Common.CommonObjects.DB_CP m_DBCP;
        /// <summary>
        /// Stays -1 when the list was built without loading a unit.
        /// </summary>
        public int IdMJ = -1;

        public BBParams(Common.CommonObjects.DB_CP DBCP)
        {
            this.m_DBCP = DBCP;
        }

        public BBParams(Common.CommonObjects.DB_CP DBCP, int IdMj) : this(DBCP)
        {
            ETSQLClass sql = new ETSQLClass();

            this.IdMJ = IdMj;
            string SQLTxt = $"execute etuser.BB_GetMJParams @id_mj = {this.IdMJ}";
            ETDataReader dr = sql.GetDr(DBCP, SQLTxt, ProcType.OutputTable);



            while (dr.Read())
            {
                // Each row is read through the reader constructor, which copies the current row's
                // columns.
                base.Add(new BBParam(this.m_DBCP, dr));
            }
            dr.Close();
        }

        public BBParam Find(string Name)
        {
            foreach (BBParam param2 in this)
            {
                if (param2.Name.ToUpper().Equals(Name.ToUpper()))
                {
                    return param2;
                }
            }
            // The fallback object has Id -1 and no name, so it reports IsNew; calling Delete on it
            // does nothing.
            return new BBParam(this.m_DBCP);
        }

        public BBParam Find(string Name, int Index)
        {
            foreach (BBParam param2 in this)
            {
                if (param2.Name.ToUpper().Equals(Name.ToUpper()) && (param2.Index == Index))
                {
                    return param2;
                }
            }
            return new BBParam(this.m_DBCP);
        }

        public BBParam Find(string Type, string Name, int Index)
        {
            foreach (BBParam param2 in this)
            {
                if (param2.Type.ToUpper().Equals(Type.ToUpper()) && (param2.Name.ToUpper().Equals(Name.ToUpper()) && (param2.Index == Index)))
                {
                    return param2;
                }
            }
            return new BBParam(this.m_DBCP);
        }

        public byte AlarmsBinaryActiveCount()
        {
            byte num = 0;
            foreach (BBParam param in this)
            {
                // Unlike Find, type and name must match exactly in case. RealValue goes through
                // Convert.ToByte, so text that is not a number throws instead of being skipped.
                if (((param.Type == "ALARMS_BINARY") && (param.Name == "ACTIVE")) && (Convert.ToByte(param.RealValue) == 1))
                {
                    num = (byte)(num + 1);
                }
            }
            return num;
        }
    }
}
