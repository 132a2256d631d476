/*
 * Holds one named, indexed parameter of a unit, with an edited value and a real value, each with
 * its own timestamp. It is loaded from and saved to the database through the BB_GetMJParams,
 * BB_SetMJParams and BB_DeleteMJParams procedures. Id stays -1 until a row has been loaded, and
 * IsNew reports that state. The lookup constructors load the first matching row if there is one;
 * otherwise the object stays new so the caller can fill it with SetDefault and then Save it.
 */
namespace Protocols
{
    using Common;
    using System;

    public class BBParam
    {
        private Common.CommonObjects.DB_CP m_DBCP;
        public int Id;
        public int IdCar;
        public int IdMj;
        public string Name;
        public int Index;
        public string Type;
        public DateTime EditTime;
        public string EditValue;
        public DateTime RealTime;
        public string RealValue;

        public BBParam(Common.CommonObjects.DB_CP DBCP)
        {
            // -1 marks an object not yet loaded from the database; IsNew and Delete both test for
            // it.
            this.Id = -1;
            this.IdMj = -1;
            this.m_DBCP = DBCP;
        }

        public BBParam(Common.CommonObjects.DB_CP DBCP, int IdMj, string Name, string Type, int Index, string EditValue, string RealValue) : this(DBCP)
        {
            this.IdMj = IdMj;
            this.Name = Name;
            this.Index = Index;
            this.Type = Type;
            this.EditValue = EditValue;
            this.RealValue = RealValue;
        }

        public BBParam(Common.CommonObjects.DB_CP DBCP, int Id) : this(DBCP)
        {
            ETSQLClass sql = new ETSQLClass();

            string SQLTxt = string.Format("execute etuser.BB_GetMJParams @id = {0}", Id);
            ETDataReader dr = sql.GetDr(DBCP, SQLTxt, ProcType.OutputTable);


            // Only the first row is used. With no row, every field keeps its constructor default
            // and IsNew is true.
            if (dr.Read())
            {
                this.Load(dr);
            }
            dr.Close();
        }

        public BBParam(Common.CommonObjects.DB_CP DBCP, ETDataReader rd) : this(DBCP)
        {
            this.Load(rd);
        }

        public BBParam(Common.CommonObjects.DB_CP DBCP, int IdCar, string Name) : this(DBCP)
        {
            ETSQLClass sql = new ETSQLClass();

            string SQLTxt = $"execute etuser.BB_GetMJParams @id_car = {IdCar}, @name = N'{SqlEscape(Name)}'";
            ETDataReader dr = sql.GetDr(DBCP, SQLTxt, ProcType.OutputTable);



            if (dr.Read())
            {
                this.Load(dr);
            }
            dr.Close();
        }

        /// <summary>
        /// Doubles single quotes so names and values stay inside their N'...' literals.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return (value == null) ? null : value.Replace("'", "''");
        }

        public void Delete()
        {
            ETSQLClass sql = new ETSQLClass();

            // Objects that were never loaded, or that have no name, are silently skipped. The row
            // is found by unit, name and index, not by Id.
            if (!string.IsNullOrEmpty(this.Name) && (this.Id != -1))
            {
                string SQLTxt = $"execute etuser.BB_DeleteMJParams @id_mj = {this.IdMj}, @name = N'{SqlEscape(this.Name)}', @ndx = {this.Index}";
                sql.Exec(this.m_DBCP, SQLTxt, ProcType.None);
            }
        }

        public void Load(ETDataReader rd)
        {
            this.Id = rd.GetInt32("id");
            this.IdMj = rd.GetInt32("id_mj");
            this.IdCar = rd.GetInt32("id_car");
            this.Name = rd.GetString("name").Trim();
            this.EditValue = rd.GetString("edit_value").Trim();
            // The times are stored as OLE Automation day numbers. Any time before the year 2000
            // (0x7d0) becomes DateTime.MinValue, which marks it as unset.
            this.EditTime = DateTime.FromOADate(rd.GetDouble("edit_time"));
            if (this.EditTime.Year < 0x7d0)
            {
                this.EditTime = DateTime.MinValue;
            }
            this.RealValue = rd.GetString("real_value").Trim();
            this.RealTime = DateTime.FromOADate(rd.GetDouble("real_time"));
            if (this.RealTime.Year < 0x7d0)
            {
                this.RealTime = DateTime.MinValue;
            }
            this.Index = rd.GetInt32("ndx");
            this.Type = rd.GetString("type");
        }

        public void Save(string EditValue)
        {
            this.EditValue = EditValue;
            this.Save();
        }

        public void Save()
        {
            ETSQLClass sql = new ETSQLClass();

            // Without a name nothing is written.
            if (!string.IsNullOrEmpty(this.Name))
            {
                // A time is sent only when its year is above 2000. MinValue from Load is therefore
                // left out, and so is a time in the year 2000 itself. The optional parts carry
                // their own commas so the argument list stays valid when either is missing.
                string SQLTxt = string.Format("execute etuser.BB_SetMJParams @id_mj = {0}, @name = N'{1}', @type = '{2}', @ndx = {3}, @edit_value = N'{4}', {5} @real_value = N'{6}' {7}", new object[] { this.IdMj, SqlEscape(this.Name), SqlEscape(this.Type), this.Index, SqlEscape(this.EditValue), (this.EditTime.Year > 0x7d0) ? ("@edit_time = '" + this.EditTime.ToString("yyyyMMdd HH:mm:ss") + "', ") : string.Empty, SqlEscape(this.RealValue), (this.RealTime.Year > 0x7d0) ? (", @real_time = '" + this.RealTime.ToString("yyyyMMdd HH:mm:ss") + "'") : string.Empty });
                sql.Exec(this.m_DBCP, SQLTxt, ProcType.None);
            }
        }

        /// <summary>
        /// Uses index 0.
        /// </summary>
        public void SetDefault(string Name, string EditValue)
        {
            this.SetDefault(Name, 0, EditValue);
        }

        /// <summary>
        /// Sets only name, index and edit value; Type, RealValue and Id keep their current values.
        /// </summary>
        public void SetDefault(string Name, int Index, string EditValue)
        {
            this.Name = Name;
            this.Index = Index;
            this.EditValue = EditValue;
        }

        public void SetDefault(string Name, string Type, int Index, string EditValue, string RealValue)
        {
            this.Name = Name;
            this.Type = Type;
            this.Index = Index;
            this.EditValue = EditValue;
            this.RealValue = RealValue;
        }

        public bool IsNew
        {
            get
            {
                return (this.Id == -1);
            }
        }
    }
}
