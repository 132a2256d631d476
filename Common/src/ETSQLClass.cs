/*
 * Gives one set of calls for SQL Server and Oracle. Open makes a command, and AddParameter binds
 * values the way each provider needs. Exec, GetScalar and GetDr run the command through Run, which
 * records its duration in DBCP.CommandDurations and logs and rethrows any error. The string
 * overloads build the command with Text. Exec and GetScalar close it themselves, while GetDr hands
 * it to the reader. GetDV and CheckLogin build on GetDr and close the reader when they are done.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Oracle.DataAccess.Client;

namespace Common
{
    /// <summary>
    /// Runs SQL text and stored procedures through ETDbCommand for SQL Server and Oracle alike.
    /// Every command is timed into DB_CP.CommandDurations; a failure is logged and rethrown.
    /// </summary>
    public class ETSQLClass
    {
        /// <summary>
        /// Passed into every command that Open creates, so all of them log to the same file.
        /// </summary>
        public VLog Log = new VLog(null, "ETSQL.log");

        /// <summary>
        /// Opens a connection and the using block closes it at once, so the only effect is an
        /// exception when the database cannot be reached. Timeout reaches only SQL Server, through
        /// ConnectTimeout; Oracle uses its connection string unchanged.
        /// </summary>
        public static void QuickOpen(CommonObjects.DB_CP DBCP, int Timeout)
        {
            IDbConnection conn;
            if (DBCP.DB_Type == DatabaseType.Oracle)
                conn = new OracleConnection(DBCP.DB_SQL_Conn);
            else
                conn = new SqlConnection(new SqlConnectionStringBuilder(DBCP.DB_SQL_Conn) { ConnectTimeout = Timeout }.ConnectionString);
            using (conn)
                conn.Open();
        }

        public static string CommandWithParams(CommonObjects.DB_CP DBCP, ETDbCommand cmd, object Extra)
        {
            string s = cmd.CommandText;
            if (DBCP.DB_Type == DatabaseType.Oracle)
                foreach (IDataParameter p in cmd.ocmd.Parameters)
                    s += string.Format(" {0}={1}", p.ParameterName, p.Value);
            else
                foreach (SqlParameter p in cmd.mcmd.Parameters)
                    s += string.Format(" {0}={1}", p.ParameterName, p.Value);
            return s;
        }

        public ETDbCommand Open(CommonObjects.DB_CP DBCP)
        {
            // Each command gets an 8-character hex id.
            return new ETDbCommand(DBCP, Log, CommonMethods.GenerateId());
        }

        public void AddParameter(CommonObjects.DB_CP DBCP, ETDbCommand cmd, string Name, SqlDbType Type, object Value)
        {
            if (DBCP.DB_Type == DatabaseType.Oracle)
            {
                IDbDataParameter p = cmd.ocmd.CreateParameter();
                // Oracle names drop the '@', so "@cid" becomes "cid". Type is not applied on this
                // branch.
                p.ParameterName = Name.TrimStart('@');
                p.Value = Value ?? DBNull.Value;
                cmd.ocmd.Parameters.Add(p);
            }
            else
                cmd.mcmd.Parameters.Add(Name, Type).Value = Value ?? DBNull.Value;
        }

        /// <summary>
        /// The start time is taken before f runs and the end time in finally. Every call, whether
        /// it succeeds or fails, therefore adds one duration record, with ex left null on success.
        /// The bare throw keeps the original stack trace.
        /// </summary>
        private T Run<T>(CommonObjects.DB_CP DBCP, ETDbCommand cmd, Func<T> f)
        {
            DateTime from = DateTime.Now;
            Exception ex = null;
            try
            {
                return f();
            }
            catch (Exception e)
            {
                ex = e;
                Log.TraceTimeLog("Error ({0}): {1}", e.Message, cmd.CommandText);
                throw;
            }
            finally
            {
                DBCP.CommandDurations.Add(new CCommmandDuration(from, DateTime.Now, ex, cmd));
            }
        }

        private ETDbCommand Text(CommonObjects.DB_CP DBCP, string sql)
        {
            ETDbCommand cmd = Open(DBCP);
            cmd.CommandText = sql;
            return cmd;
        }

        public void Exec(CommonObjects.DB_CP DBCP, ETDbCommand cmd, ProcType pt)
        {
            Run(DBCP, cmd, cmd.ExecuteNonQuery);
        }

        public void Exec(CommonObjects.DB_CP DBCP, string sql, ProcType pt = ProcType.None)
        {
            ETDbCommand cmd = Text(DBCP, sql);
            try { Exec(DBCP, cmd, pt); }
            finally { cmd.Close(); }
        }

        public ETScalarObject GetScalar(CommonObjects.DB_CP DBCP, ETDbCommand cmd, ProcType pt)
        {
            return new ETScalarObject(Run(DBCP, cmd, cmd.ExecuteScalar), DBCP);
        }

        public ETScalarObject GetScalar(CommonObjects.DB_CP DBCP, string sql, ProcType pt = ProcType.None)
        {
            ETDbCommand cmd = Text(DBCP, sql);
            try { return GetScalar(DBCP, cmd, pt); }
            finally { cmd.Close(); }
        }

        public ETDataReader GetDr(CommonObjects.DB_CP DBCP, ETDbCommand cmd)
        {
            // When execution or wrapping fails, no reader will own the command, so it is closed
            // here. On success the reader takes the command.
            try { return new ETDataReader(DBCP, Run(DBCP, cmd, cmd.ExecuteReader), cmd, true); }
            catch { cmd.Close(); throw; }
        }

        public ETDataReader GetDr(CommonObjects.DB_CP DBCP, string sql, ProcType pt = ProcType.None)
        {
            return GetDr(DBCP, Text(DBCP, sql));
        }

        /// <summary>
        /// Reads every row into a DataTable and closes the reader in finally. The returned view
        /// stays usable after the database command is gone.
        /// </summary>
        public DataView GetDV(CommonObjects.DB_CP DBCP, string sql, ProcType pt)
        {
            ETDataReader rd = GetDr(DBCP, sql, pt);
            DataTable dt = new DataTable();
            try { dt.Load(rd.RD); }
            finally { rd.Close(); }
            return dt.DefaultView;
        }

        /// <summary>
        /// Logs the application user in: throws when the user is unknown or the password differs,
        /// else fills the user fields of DBCP.
        /// </summary>
        public void CheckLogin(string User, string Password, CommonObjects.DB_CP DBCP)
        {
            ETDbCommand cmd = Open(DBCP);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "ETUser.User_Login";
            AddParameter(DBCP, cmd, "@cid", SqlDbType.NVarChar, User);
            ETDataReader rd = GetDr(DBCP, cmd);
            try
            {
                // Only the first row is read. An unknown user and a wrong password throw the same
                // exception. The stored value goes through unconvert and is then compared to
                // Password with an ordinal, case-sensitive match. The NoTrim read keeps any
                // trailing blanks as part of the compared text.
                if (!rd.Read() || CommonMethods.unconvert(rd.GetStringNoTrim("heslo")) != Password)
                    throw new UnauthorizedAccessException("Bad user name or password");
                // The user fields are written only after the check passes, so a failed login
                // leaves DBCP unchanged.
                DBCP.UserID = rd.GetInt32("id");
                DBCP.UserCID = rd.GetString("cid");
                DBCP.UserName = rd.GetString("nazev");
                DBCP.UserRights = rd.GetInt32("prava");
            }
            finally
            {
                // The reader is closed whether the login passes or throws.
                rd.Close();
            }
        }
    }
}
