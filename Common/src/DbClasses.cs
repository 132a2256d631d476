/*
 * Lets the same calling code work against Oracle, through Oracle.DataAccess, or against SQL
 * Server, choosing the provider from the DB_Type of a DB_CP connection description. ETDbCommand
 * opens its connection as soon as it is built and holds one command and its transaction.
 * CSqlCmdQueue builds one of these commands and feeds it batches of formatted statements.
 * ETDataReader and ETScalarObject turn results into .NET types, converting the decimal numbers
 * that Oracle delivers. CCommmandDurations records slow commands for statistics, rendering each
 * one to text through ETSQLClass.CommandWithParams. An ETDbCommand keeps its connection open until
 * Close, CommitTransaction or RollbackTransaction is called.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;
using System.Threading;

namespace Common
{
    #region class CCommmandDuration
    /// <summary>
    /// One timing record holding the start and end times, any exception and the command that ran.
    /// Duration and Command are filled in only by CCommmandDurations.Add.
    /// </summary>
    public class CCommmandDuration
    {
        /// <summary>
        /// Set in Add as DateTo minus Date. For example, a start of 10:00:00 and an end of 10:00:12
        /// give 12 s.
        /// </summary>
        public TimeSpan Duration;
        public DateTime Date;
        public DateTime DateTo;
        public Exception ex;
        public string Command;
        /// <summary>
        /// Holds the live command until Add renders it into Command and then sets this field to
        /// null.
        /// </summary>
        public ETDbCommand cmd;
        /// <summary>
        /// Duration and Command keep their default values here, so a record that never goes through
        /// Add reports a zero Duration.
        /// </summary>
        public CCommmandDuration(DateTime from, DateTime to, Exception ex, ETDbCommand cmd)
        {
            this.DateTo = to;
            this.Date = from;
            this.ex = ex;
            this.cmd = cmd;
        }
    }
    #endregion class CCommmandDuration
    #region class CCommmandDurations
    /// <summary>
    /// Keeps at most about 101 entries, and only commands that took 10 s or longer.
    /// </summary>
    public class CCommmandDurations : List<CCommmandDuration>
    {
        /// <summary>
        /// Passed to ETSQLClass.CommandWithParams for every item that is kept.
        /// </summary>
        private CommonObjects.DB_CP m_DBCP;
        public CCommmandDurations(CommonObjects.DB_CP DBCP)
        {
            this.m_DBCP = DBCP;
        }

        /// <summary>
        /// Because this uses new rather than override, the limits apply only when it is called
        /// through a CCommmandDurations reference. A call made through
        /// List&lt;CCommmandDuration&gt; reaches the base Add with no filtering.
        /// </summary>
        public new void Add(CCommmandDuration item)
        {
            // A Count of 100 still passes, so the 101st entry is stored and every later call
            // returns here. Once the list is full, Duration is not even computed.
            if (this.Count > 100)
                return;
            else
            {
                item.Duration = item.DateTo - item.Date;
                // For example, a command that took 9.9 s is dropped, while one that took exactly
                // 10 s is kept.
                if (item.Duration.TotalSeconds < 10)
                    return;
                else
                {
                    // Renders the command text now, because cmd is dropped straight after to free
                    // its data.
                    item.Command = ETSQLClass.CommandWithParams(m_DBCP, item.cmd, null);
                    item.cmd = null;// no need to carry all data in memory - its for statistic only
                    base.Add(item);
                }
            }
        }
    }

    #endregion class CCommmandDurations


    #region class CSqlCmdQueue
    /// <summary>
    /// Collects SQL statements and runs them in batches of NUM_COMMANDS. The caller must call Flush
    /// at the end, or whatever is still queued is never run.
    /// </summary>
    public class CSqlCmdQueue
    {
        #region class CItem
        /// <summary>
        /// One queued statement and the ProcType that goes with it. The ProcType reaches
        /// ETSQLClass.Exec only on Oracle, because SQL Server runs the whole batch with
        /// ProcType.None.
        /// </summary>
        private class CItem
        {
            public string sQ;
            public ProcType pt;
            public CItem(string sQ, ProcType pt)
            {
                this.sQ = sQ;
                this.pt = pt;
            }
        }
        #endregion class CItem


        /// <summary>
        /// Both the automatic flush in Add and the batch size depend on this value.
        /// </summary>
        private const int NUM_COMMANDS = 20;

        /// <summary>
        /// Generated once for each queue and handed to the command, so every flush runs under the
        /// same id.
        /// </summary>
        private string m_IdCmd;

        private CommonObjects.DB_CP m_DBCP;
        
        /// <summary>
        /// When false, each Oracle flush begins and commits its own transaction. When true, the
        /// transaction begun in the constructor is used instead.
        /// </summary>
        private bool m_boTrans;

        /// <summary>
        /// Supplies the log given to the command and runs every Exec.
        /// </summary>
        private ETSQLClass m_SQL;
        
        /// <summary>
        /// One command and connection, reused by every flush. It cannot be used again once it has
        /// been closed.
        /// </summary>
        private ETDbCommand m_cmd;
        /// <summary>
        /// Statements run in the order they were added.
        /// </summary>
        private List<CItem> m_Queue;

        


        public CommonObjects.DB_CP DBCP
        {
            get { return m_DBCP; }
        }

        /// <summary>
        /// Exposes the underlying command so callers can reach its connection or transaction
        /// directly.
        /// </summary>
        public ETDbCommand cmd
        {
            get { return m_cmd; }
        }

        #region constructors
        /// <summary>
        /// Creates a queue with no transaction.
        /// </summary>
        public CSqlCmdQueue(CommonObjects.DB_CP DBCP)
            : this(DBCP, false)
        { }
        /// <summary>
        /// With boTransaction, one transaction covers every flush until CommitTransaction or
        /// RollbackTransaction is called. Both of those also close the command, so the queue cannot
        /// be used afterwards.
        /// </summary>
        public CSqlCmdQueue(CommonObjects.DB_CP DBCP, bool boTransaction)
        {
            m_DBCP = DBCP;
            m_boTrans = boTransaction;
            m_Queue = new List<CItem>();

            
            m_IdCmd = CommonMethods.GenerateId();
            m_SQL = new ETSQLClass();
            // Building the command opens the connection, so connection failures, including
            // exhausted ORA-12516 retries, are thrown from this constructor.
            m_cmd = new ETDbCommand(m_DBCP, m_SQL.Log, m_IdCmd);
            if (m_boTrans)
                m_cmd.BeginTransaction();
        }
        #endregion constructors

        #region destructor
        /// <summary>
        /// Finalizer fallback that closes the connection if nobody else did.
        /// </summary>
        ~CSqlCmdQueue()
        {
            // After CommitTransaction or RollbackTransaction this field is still set. That is
            // harmless here, because ETDbCommand.Close does nothing once its command is gone.
            if (m_cmd != null)
                m_cmd.Close();
        }
        #endregion destructor

        /// <summary>
        /// Values are placed into the text by string.Format when Add is called, not when the queue
        /// is flushed. Literal braces in Format must therefore be written as {{ and }}.
        /// </summary>
        public void Add(ProcType pt, String Format, params object[] Params)
        {
            // A malformed format string throws here, before anything is queued.
            m_Queue.Add(new CItem(string.Format(Format, Params), pt));
            
            // Adding the 20th item triggers a flush automatically.
            if (m_Queue.Count >= NUM_COMMANDS)
                this.Flush();
        }

        public void Flush()
        {
            Flush(-1);
        }
        /// <summary>
        /// A timeout of -1 means the 300 s default. An empty queue does nothing.
        /// </summary>
        public void Flush(int Timeout)
        {
            // Returning early also avoids beginning an empty Oracle transaction.
            if (m_Queue.Count == 0)
                return;

            string sExec = string.Empty;


            DatabaseType dbt = this.m_DBCP.DB_Type;
            // On Oracle each statement runs on its own inside a transaction. A local transaction
            // is used per flush unless the queue already owns one. Any failure rolls back,
            // including an outer transaction, and the exception is rethrown.
            if (dbt == DatabaseType.Oracle)
            {
                try
                {
                    // Accessing ocmd casts to OracleCommand, which is valid only because this
                    // branch runs for Oracle.
                    if (!m_boTrans)
                        m_cmd.ocmd.Transaction = m_cmd.ocmd.Connection.BeginTransaction();

                    foreach (CItem item in m_Queue)
                    {
                        sExec += item.sQ + Environment.NewLine;

                        // The same command object is reused, and only its text is replaced for
                        // each statement.
                        m_cmd.CommandText = item.sQ;
                        // On Oracle the timeout applies to each statement separately. On SQL
                        // Server it covers the whole batch.
                        if (Timeout != -1)
                            m_cmd.CommandTimeout = Timeout;
                        else
                            m_cmd.CommandTimeout = 300;

                        m_SQL.Exec(m_DBCP, m_cmd, item.pt);
                    }

                    // When the queue owns the transaction, the work stays uncommitted here until
                    // CommitTransaction is called.
                    if (!m_boTrans)
                        m_cmd.ocmd.Transaction.Commit();
                }
                catch (Exception e)
                {
                    // Because the items stay queued, calling Flush again replays the whole batch.
                    // That includes statements that succeeded before the failure and were rolled
                    // back with it.
                    m_cmd.ocmd.Transaction.Rollback();
                    throw e;
                }
            }
            else
            {
                // SQL Server receives the whole queue as one batch, with statements separated by
                // newlines and no explicit transaction.
                foreach (CItem item in m_Queue)
                {
                    // For example, items A, B and C become a single text of A, B and C, each
                    // followed by a newline.
                    sExec += item.sQ + Environment.NewLine;
                }

                m_cmd.CommandText = sExec;
                if (Timeout != -1)
                    m_cmd.CommandTimeout = Timeout;
                else
                    m_cmd.CommandTimeout = 300;

                // The ProcType of each queued item is ignored on this path.
                m_SQL.Exec(m_DBCP, m_cmd, ProcType.None);
            }

                
            // The queue is cleared only after success. On failure the items stay queued.
            m_Queue.Clear();
        }

        /// <summary>
        /// Does not flush first, and it closes the command. Any statements still queued are
        /// therefore never run, so Flush must be called before committing. Without a transaction
        /// this call does nothing.
        /// </summary>
        public void CommitTransaction()
        {
            if (m_boTrans)
                m_cmd.CommitTransaction();
        }
        /// <summary>
        /// Discards the statements that were flushed. Unflushed items stay in m_Queue, but the
        /// closed command can no longer run them.
        /// </summary>
        public void RollbackTransaction()
        {
            if (m_boTrans)
                m_cmd.RollbackTransaction();
        }

        /// <summary>
        /// Lists only the statements not yet flushed, each followed by CRLF. It returns an empty
        /// string when the queue is empty.
        /// </summary>
        public override string ToString()
        {
            string sReval = string.Empty;
            foreach (CItem item in this.m_Queue)
                sReval += item.sQ + "\r\n";
            return sReval;
        }
    }
    #endregion class CSqlCmdQueue

    #region ETDbCommand
    /// <summary>
    /// Wraps one IDbCommand on its own connection. Oracle gets OracleCommand and every other
    /// DB_Type gets SqlCommand.
    /// </summary>
    public class ETDbCommand
    {
        private const int TRYCOUNT = 20;

        private VLog m_log;

        private CommonObjects.DB_CP m_DBCP;
        private IDbCommand m_cmd;
        private string m_IdCmd;
        private DateTime m_dt;

        #region constructor
        /// <summary>
        /// Opens the connection straight away. Oracle error ORA-12516 is retried up to TRYCOUNT
        /// times, 300 ms apart, which is about 6 s at most. Any other error, or running out of
        /// tries, is rethrown. Retries are logged either way.
        /// </summary>
        public ETDbCommand(CommonObjects.DB_CP DBCP, VLog log, string IdCmd)
        {
            
            Exception ex = null;
            this.m_DBCP = DBCP;
            this.m_log = log;
            this.m_IdCmd = IdCmd;
            this.m_dt = DateTime.Now;

            switch (m_DBCP.DB_Type)
            {
                // Any DB_Type other than Oracle falls to default and gets SQL Server objects.
                case DatabaseType.Oracle:
                    m_cmd = new OracleCommand();
                    m_cmd.Connection = new OracleConnection(m_DBCP.DB_SQL_Conn);
                    break;
                default:
                    m_cmd = new SqlCommand();
                    m_cmd.Connection = new SqlConnection(m_DBCP.DB_SQL_Conn);
                    break;
            }
            // Counts retries, not attempts. The first open plus up to 20 retries makes at most 21
            // attempts.
            int iTry = 0;

            while (true)
            {
                try
                {
                    m_cmd.Connection.Open();
                }
                catch (Exception e)
                {
                    // The check is made on the message prefix. Once iTry reaches 20, the next
                    // ORA-12516 is kept in ex and rethrown like any other error.
                    if (e.Message.StartsWith("ORA-12516") && iTry < TRYCOUNT)
                    {
                        Thread.Sleep(300);
                        iTry++;
                        continue;
                    }
                    ex = e;
                }
                // Reached both after a successful open and after a failure that will not be
                // retried. In the second case the error is held in ex.
                break;
            }
            // Writes a log entry only when at least one retry happened. For example, success after
            // three retries gives "OK    (999.999|3): Open", and a failure adds the message in
            // parentheses.
            if (iTry > 0)
            {
                log.TraceTimeLog("{0} ({1}|{4}): {2}{3}",
                    ex == null ? "OK   " : "Error",
                    "999.999", "Open", ex == null ? "" : "(" + ex.Message + ")", iTry);
            }
            if (ex != null)
                throw ex;
        }
        #endregion constructor

        #region public bool Connected
        /// <summary>
        /// Returns false after Close, because m_cmd is then null.
        /// </summary>
        public bool Connected
        {
            get { return m_cmd != null && m_cmd.Connection != null && m_cmd.Connection.State == ConnectionState.Open; }
        }
        #endregion public bool Connected
        #region public string CommandText{get; set;}
        /// <summary>
        /// After Close, m_cmd is null, so these accessors throw NullReferenceException.
        /// </summary>
        public string CommandText
        {
            get { return m_cmd.CommandText; }
            set{m_cmd.CommandText = value;}
        }

        public CommandType CommandType
        {
            get { return m_cmd.CommandType; }
            set { m_cmd.CommandType = value; }
        }

        /// <summary>
        /// This property can only be set, because the wrapper defines no getter.
        /// </summary>
        public int CommandTimeout
        {
            set { m_cmd.CommandTimeout = value; }
        }
        #endregion

        #region public OracleCommand ocmd
        /// <summary>
        /// Valid only on an Oracle connection, and mcmd only on SQL Server. Using the wrong one
        /// throws InvalidCastException.
        /// </summary>
        public OracleCommand ocmd
        {
            get { return (OracleCommand)m_cmd; }
        }
        #endregion OracleCommand ocmd

        #region public SqlCommand mcmd
        public SqlCommand mcmd
        {
            get { return (SqlCommand)m_cmd; }
        }
        #endregion SqlCommand mcmd

        #region public void ClearParameters()
        /// <summary>
        /// The branch always matches the concrete command type, because the constructor chose that
        /// type from the same DB_Type.
        /// </summary>
        public void ClearParameters()
        {
            switch (this.m_DBCP.DB_Type)
            {
                case DatabaseType.Oracle: 
                    ocmd.Parameters.Clear();
                    break;
                default: 
                    mcmd.Parameters.Clear();
                    break;
            }
        }
        #endregion  public void ClearParameters()

        #region public void BeginTransaction()
        /// <summary>
        /// Storing the transaction on the command makes every later Execute run inside it. The
        /// Oracle path of CSqlCmdQueue.Flush sets this same property directly.
        /// </summary>
        public void BeginTransaction()
        {
            m_cmd.Transaction = m_cmd.Connection.BeginTransaction();
        }
        #endregion public void BeginTransaction()
        
        #region public void CommitTransaction()
        /// <summary>
        /// Commit and rollback both close and dispose the command as well.
        /// </summary>
        public void CommitTransaction()
        {
            // Once committed, the object cannot run further commands.
            m_cmd.Transaction.Commit();
            this.Close();
        }
        #endregion public void CommitTransaction()

        #region public void RollbackTransaction()
        public void RollbackTransaction()
        {
            m_cmd.Transaction.Rollback();
            this.Close();
        }
        #endregion public void RollbackTransaction()

        #region public int ExecuteNonQuery()
        public int ExecuteNonQuery()
        {
            return m_cmd.ExecuteNonQuery();
        }
        #endregion public int ExecuteNonQuery()
        #region ExecuteReader()
        /// <summary>
        /// Returns the provider's reader as it is. ETDataReader wraps such a reader to give typed
        /// access for either database.
        /// </summary>
        public IDataReader ExecuteReader()
        {
            return m_cmd.ExecuteReader();
        }
        #endregion ExecuteReader()

        #region public object ExecuteScalar()
        public object ExecuteScalar()
        {
            return m_cmd.ExecuteScalar();
        }
        #endregion public object ExecuteScalar()

        #region void Close()
        /// <summary>
        /// Safe to call more than once. Errors from closing the connection are swallowed so that
        /// disposal still happens.
        /// </summary>
        public void Close()
        {
            if (m_cmd != null)
            {
                if (m_cmd.Connection != null)
                {
                    try { m_cmd.Connection.Close(); }
                    catch (Exception) { }
                    // Dispose and the nulling still run if Close threw, because that exception was
                    // swallowed.
                    m_cmd.Connection.Dispose();
                    m_cmd.Connection = null;
                }

                m_cmd.Dispose();
                // With m_cmd null, a second Close does nothing and Connected reports false.
                m_cmd = null;
            }
        }
        #endregion void Close()

    }
    #endregion ETDbCommand

    #region ETDataReader
    /// <summary>
    /// Reads typed values in the same way for Oracle and SQL Server. Oracle numbers are read
    /// through OracleDecimal and converted, and booleans count as true when the number is non-zero.
    /// Close or Dispose must be called to release the reader.
    /// </summary>
    public class ETDataReader 
        : IDisposable
    {
        /// <summary>
        /// Kept only so that Close can close it when m_boCloseConnection is true.
        /// </summary>
        private ETDbCommand m_cmd;
        private CommonObjects.DB_CP m_DBCP;
        /// <summary>
        /// When false, the caller keeps ownership of the command and must close it itself.
        /// </summary>
        private bool m_boCloseConnection;
        
        private IDataReader m_rd;
        /// <summary>
        /// Gives access to the raw reader for calls this class does not wrap.
        /// </summary>
        public IDataReader RD
        {
            get { return m_rd; }
        }

        #region constructors
        public ETDataReader(CommonObjects.DB_CP DBCP, IDataReader rd, ETDbCommand cmd, bool boCloseConnection)
        {
            this.m_DBCP = DBCP;
            this.m_rd = rd;
            this.m_cmd = cmd;
            this.m_boCloseConnection = boCloseConnection;
        }
        #endregion constructors

        #region public int RecordsAffected
        public int RecordsAffected
        {
            get { return m_rd.RecordsAffected; }

        }
        #endregion public int RecordsAffected

        #region public bool HasRows
        public bool HasRows
        {
            get 
            {
                switch (m_DBCP.DB_Type)
                {
                    case DatabaseType.Oracle:
                        return ((OracleDataReader)m_rd).HasRows;
                    // SQL Server is named explicitly, so only types other than these two reach the
                    // default case.
                    case DatabaseType.SQLServer:
                        return ((SqlDataReader)m_rd).HasRows;
                    default:
                        // Any other database type reports true.
                        return true;
                }
                
            }

        }
        #endregion public bool HasRows

        #region public string GetName(int i)
        public string GetName(int i)
        {
            return m_rd.GetName(i);
        }
        #endregion public string GetName(int i)

        #region public object GetValue(string s)
        /// <summary>
        /// Every overload that takes a name calls GetOrdinal on each use. In a loop over many rows,
        /// the overload that takes an int avoids repeating that lookup.
        /// </summary>
        public object GetValue(string s)
        {
            return GetValue(m_rd.GetOrdinal(s));
        }
        #endregion public object GetValue(string s)
        #region public object GetValue(int i)
        public object GetValue(int i)
        {
            // No conversion is done for Oracle here, so the type of the returned value depends on
            // the provider.
            return m_rd.GetValue(i);
        }
        #endregion public object GetValue(int i)

        #region public bool GetBoolean(string s)
        public bool GetBoolean(string s)
        {
            return this.GetBoolean(m_rd.GetOrdinal(s));
        }
        #endregion public bool GetBoolean(string s)
        #region public bool GetBoolean(int i)
        public bool GetBoolean(int i)
        {
            DatabaseType dbt = this.m_DBCP.DB_Type;
            switch (dbt)
            {
                case DatabaseType.Oracle:
                    // For example, a NUMBER of 1 or -1 gives true and 0 gives false.
                    return !((OracleDataReader)m_rd).GetOracleDecimal(i).IsZero;
                default:
                    return m_rd.GetBoolean(i);
            }
        }
        #endregion public bool GetBoolean(int i)
        #region public byte GetByte(string s)
        public byte GetByte(string s)
        {
            return this.GetByte(m_rd.GetOrdinal(s));
        }
        #endregion public byte GetByte(string s)
        #region public byte GetByte(int i)
        public byte GetByte(int i)
        {
            DatabaseType dbt = this.m_DBCP.DB_Type;
            switch (dbt)
            {
                case DatabaseType.Oracle:
                    // For example, a NUMBER of 7 gives 7.
                    return ((OracleDataReader)m_rd).GetOracleDecimal(i).ToByte();
                default:
                    return m_rd.GetByte(i);
            }
        }
        #endregion public byte GetByte(int i)
        
        #region public byte[] GetByteArray(string s)
        public byte[] GetByteArray(string s)
        {
            return this.GetByteArray(m_rd.GetOrdinal(s));
        }
        #endregion public byte[] GetByteArray(string s)
        #region public byte[] GetByteArray(int i)
        public byte[] GetByteArray(int i)
        {
            DatabaseType dbt = this.m_DBCP.DB_Type;
            switch (dbt)
            {
                case DatabaseType.Oracle:
                    // On Oracle a NULL gives an empty array, but an empty BLOB gives null.
                    if (m_rd.IsDBNull(i))
                        return new byte[0];
                    else
                    {
                        // When the provider already delivers a byte[], it is returned as it is.
                        // Only other values are read as an OracleBlob.
                        if (m_rd.GetValue(i).GetType() == typeof(byte[]))
                            return (byte[])m_rd.GetValue(i);
                        else
                        {
                            OracleBlob b = ((OracleDataReader)m_rd).GetOracleBlob(i);
                            // A BLOB of length 0 gives null rather than an empty array.
                            if (b.Length != 0)
                                return b.Value;
                            else
                                return null;
                        }
                    }
                default:
                    // On SQL Server a DBNull makes this cast throw InvalidCastException.
                    return (byte[])m_rd.GetValue(i);
            }
        }
        #endregion public byte[] GetByteArray(int i)
        
        #region public long GetBytes(string s, long fieldOffset, byte[] buffer, int bufferoffset, int length)
        public long GetBytes(string s, long fieldOffset, byte[] buffer, int bufferoffset, int length)
        {
            return m_rd.GetBytes(m_rd.GetOrdinal(s), fieldOffset, buffer, bufferoffset, length);
        }
        #endregion public long GetBytes
        #region public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
        /// <summary>
        /// Passed straight through, with no handling specific to either database.
        /// </summary>
        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
        {
            return m_rd.GetBytes(i, fieldOffset, buffer, bufferoffset, length);
        }
        #endregion public long GetBytes
        
        #region public short GetInt16(string s)
        public short GetInt16(string s)
        {
            return GetInt16(m_rd.GetOrdinal(s));
        }
        #endregion public short GetInt16(string s)
        #region public short GetInt16(int i)
        public short GetInt16(int i)
        {
            DatabaseType dbt = this.m_DBCP.DB_Type;
            switch (dbt)
            {
                case DatabaseType.Oracle:
                    // Integer getters read Oracle columns as OracleDecimal, so a NUMBER of any
                    // precision can be read. On SQL Server the column type must match exactly, so
                    // GetInt32 on a bigint column throws.
                    return ((OracleDataReader)m_rd).GetOracleDecimal(i).ToInt16();
                default:
                    return m_rd.GetInt16(i);
            }
        }
        #endregion public short GetInt16(int i)

        #region public int GetInt32(string s)
        public int GetInt32(string s)
        {
            return GetInt32(m_rd.GetOrdinal(s));
        }
        #endregion public int GetInt32(string s)
        #region public int GetInt32(int i)
        public int GetInt32(int i)
        {
            DatabaseType dbt = this.m_DBCP.DB_Type;
            switch (dbt)
            {
                case DatabaseType.Oracle:
                    return ((OracleDataReader)m_rd).GetOracleDecimal(i).ToInt32();
                default:
                    return m_rd.GetInt32(i);
            }
        }
        #endregion public int GetInt32(int i)
                
        #region public long GetInt64(string s)
        public long GetInt64(string s)
        {
            return GetInt64(m_rd.GetOrdinal(s));
        }
        #endregion public long GetInt64(string s)
        #region public long GetInt64(int i)
        public long GetInt64(int i)
        {
            DatabaseType dbt = this.m_DBCP.DB_Type;
            switch (dbt)
            {
                case DatabaseType.Oracle:
                    return ((OracleDataReader)m_rd).GetOracleDecimal(i).ToInt64();
                default:
                    return m_rd.GetInt64(i);
            }
        }
        #endregion public long GetInt64(int i)

        #region public float GetFloat(string s)
        public float GetFloat(string s)
        {
            return GetFloat(m_rd.GetOrdinal(s));
        }
        #endregion public float GetFloat(string s)
        #region public float GetFloat(int i)
        public float GetFloat(int i)
        {
            DatabaseType dbt = this.m_DBCP.DB_Type;
            switch (dbt)
            {
                case DatabaseType.Oracle:
                    // Reading through OracleDecimal lets NUMBER columns be read as float or double
                    // as well.
                    return ((OracleDataReader)m_rd).GetOracleDecimal(i).ToSingle();
                default:
                    return m_rd.GetFloat(i);
            }
        }
        #endregion
        
        #region public double GetDouble(string s)
        public double GetDouble(string s)
        {
            return GetDouble(m_rd.GetOrdinal(s));
        }
        #endregion public double GetDouble(string s)
        #region public double GetDouble(int i)
        public double GetDouble(int i)
        {
            DatabaseType dbt = this.m_DBCP.DB_Type;
            switch (dbt)
            {
                case DatabaseType.Oracle:
                    return ((OracleDataReader)m_rd).GetOracleDecimal(i).ToDouble();
                default:
                    return m_rd.GetDouble(i);
            }
        }
        #endregion 


        #region public string GetString(string s)
        public string GetString(string s)
        {
            return GetString(m_rd.GetOrdinal(s));
        }
        #endregion public string GetString(string s)
        #region public string GetString(int i)
        public string GetString(int i)
        {
            // Trims the value. On SQL Server a DBNull throws; on Oracle it gives an empty string.
            return GetStringNoTrim(i).Trim();
        }
        #endregion public string GetString(int i)

        #region public string GetStringNoTrim(string s)
        public string GetStringNoTrim(string s)
        {
            return GetStringNoTrim(m_rd.GetOrdinal(s));
        }
        #endregion public string GetStringNoTrim(string s)
        #region public string GetStringNoTrim(int i)
        public string GetStringNoTrim(int i)
        {
            DatabaseType dbt = this.m_DBCP.DB_Type;
            switch (dbt)
            {
                case DatabaseType.Oracle:
                    // Checking IsDBNull first means an Oracle NULL becomes an empty string instead
                    // of throwing.
                    if (!m_rd.IsDBNull(i))
                        return m_rd.GetString(i);
                    else
                        return string.Empty;
                default:
                    return m_rd.GetString(i);
            }
        }
        #endregion public string GetStringNoTrim(int i)

        #region public DateTime GetDateTime(string s)
        public DateTime GetDateTime(string s)
        {
            return GetDateTime(m_rd.GetOrdinal(s));
        }
        #endregion public DateTime GetDateTime(string s)
        #region public DateTime GetDateTime(int i)
        public DateTime GetDateTime(int i)
        {
            // Both databases go through the same provider call, with no conversion.
            return m_rd.GetDateTime(i);
        }
        #endregion public DateTime GetDateTime(int i)

        #region public void Close()
        /// <summary>
        /// Also closes the command's connection when the reader was created to own it.
        /// </summary>
        public void Close()
        {
            m_rd.Close();
            m_rd.Dispose();
            // When m_boCloseConnection is false, the connection stays open for the caller to
            // reuse.
            if (m_boCloseConnection)
                m_cmd.Close();
        }
        #endregion public void Close()

        #region public int FieldCount
        public int FieldCount
        {
            get { return m_rd.FieldCount; }
        }
        #endregion public int FieldCount


        #region public bool IsDBNull(string s)
        public bool IsDBNull(string s)
        {
            return IsDBNull(m_rd.GetOrdinal(s));
        }
        #endregion public bool IsDBNull(string s)
        #region public bool IsDBNull(int i)
        public bool IsDBNull(int i)
        {
            return m_rd.IsDBNull(i);
        }
        #endregion public bool IsDBNull(int i)

        #region public bool Read()
        /// <summary>
        /// Must return true before any getter is called for the current row.
        /// </summary>
        public bool Read()
        {
            return m_rd.Read();
        }
        #endregion public bool Read()

        #region IDisposable Members
        /// <summary>
        /// Lets a using block release the reader and, if owned, the connection.
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        #endregion
    }
    #endregion ETDataReader

    #region ETScalarObject
    /// <summary>
    /// Converts a scalar result for either database. On Oracle numbers arrive as decimal and are
    /// converted, not cast. Only a null is reported by IsNull, so a DBNull passes that check and
    /// then fails in the casts.
    /// </summary>
    public class ETScalarObject
    {
        /// <summary>
        /// Holds the raw value as the provider returned it.
        /// </summary>
        private object m_o;
        private CommonObjects.DB_CP m_DBCP;
        public ETScalarObject(object o, CommonObjects.DB_CP DBCP)
        {
            m_o = o;
            m_DBCP = DBCP;
        }
        public override string ToString()
        {
            // The cast means a value that is not a string throws InvalidCastException, and a null
            // throws NullReferenceException at Trim.
            return ((string)m_o).Trim();
        }
        public DateTime ToDateTime()
        {
            return (DateTime)m_o;
        }
        public bool ToBoolean()
        {
            DatabaseType dbt = this.m_DBCP.DB_Type;
            switch (dbt)
            {
                case DatabaseType.Oracle:
                    // Unboxing requires a boxed decimal exactly. For example, 0m gives false and
                    // 2m gives true.
                    return ( (decimal)m_o != 0);
                default:
                    return (bool)m_o;
            }
        }
        public byte ToByte()
        {
            DatabaseType dbt = this.m_DBCP.DB_Type;
            switch (dbt)
            {
                case DatabaseType.Oracle:
                    // Convert.ToByte accepts any numeric type. For example, 12m gives 12, and 300m
                    // throws OverflowException.
                    return Convert.ToByte(m_o);
                default:
                    // Unboxing requires the exact type, so only a boxed byte, such as a tinyint
                    // value, succeeds.
                    return (byte)m_o;
            }
        }
        public byte[] ToByteArray()
        {
            DatabaseType dbt = this.m_DBCP.DB_Type;
            switch (dbt)
            {
                case DatabaseType.Oracle:
                    // On Oracle a null gives an empty array, and any value that is not a byte[]
                    // gives null.
                    if (m_o == null)
                        return new byte[0];
                    else
                    {
                        if (m_o.GetType() == typeof(byte[]))
                            return (byte[])m_o;
                        else
                            return null;
                    }
                default: return (byte[])m_o;
            }
        }
        public Int32 ToInt32()
        {
            DatabaseType dbt = this.m_DBCP.DB_Type;
            switch (dbt)
            {
                case DatabaseType.Oracle:
                    // Convert rounds to even. For example, 2.5m gives 2 and 3.5m gives 4.
                    return Convert.ToInt32(m_o);
                default:
                    // Unboxing requires a boxed int, so a bigint or smallint value throws here.
                    return (int)m_o;
            }
        }
        public Int64 ToInt64()
        {
            DatabaseType dbt = this.m_DBCP.DB_Type;
            switch (dbt)
            {
                case DatabaseType.Oracle:
                    // The explicit conversion truncates toward zero, so 7.9m gives 7. Unlike the
                    // Convert calls in the other methods, it accepts only a boxed decimal.
                    return (Int64)(decimal)m_o;
                default:
                    return (Int64)m_o;
            }
        }
        public double ToDouble()
        {
            DatabaseType dbt = this.m_DBCP.DB_Type;
            switch (dbt)
            {
                case DatabaseType.Oracle:
                    return Convert.ToDouble(m_o);
                default:
                    return (double)m_o;
            }
        }
        /// <summary>
        /// Only a null counts here. A DBNull passes this check.
        /// </summary>
        public bool IsNull
        {
            get { return (m_o == null); }
        }
    }
    #endregion ETScalarObject
}
