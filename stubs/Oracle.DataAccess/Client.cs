// Stand-in for Oracle's unmanaged ODP.NET client (Oracle.DataAccess.Client): there is no Oracle client or server here, so Open always fails.
using System;
using System.Data;
using System.Data.Common;
using Oracle.DataAccess.Types;

namespace Oracle.DataAccess.Client
{
    public sealed class OracleConnection : DbConnection
    {
        public OracleConnection(string connectionString) { ConnectionString = connectionString; }

        public override string ConnectionString { get; set; }
        public override string Database => string.Empty;
        public override string DataSource => string.Empty;
        public override string ServerVersion => throw OracleCommand.NotOpen();
        public override ConnectionState State => ConnectionState.Closed;

        public override void Open()
        {
            throw new NotSupportedException("Oracle client is not available here: no ODP.NET client and no Oracle server are installed; use an SQL Server connection.");
        }

        public override void Close() { }
        public override void ChangeDatabase(string databaseName) => throw OracleCommand.NotOpen();
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => throw OracleCommand.NotOpen();
        protected override DbCommand CreateDbCommand() => new OracleCommand { Connection = this };
    }

    public sealed class OracleCommand : DbCommand
    {
        internal static Exception NotOpen() => new InvalidOperationException("The Oracle connection is not open.");

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbTransaction DbTransaction { get; set; }
        /// <summary>
        /// In ODP.NET a command's Parameters collection exists without any connection; here asking
        /// for it throws, as does CreateParameter.
        /// </summary>
        protected override DbParameterCollection DbParameterCollection => throw NotOpen();

        public override void Cancel() { }
        public override void Prepare() => throw NotOpen();
        public override int ExecuteNonQuery() => throw NotOpen();
        public override object ExecuteScalar() => throw NotOpen();
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => throw NotOpen();
        protected override DbParameter CreateDbParameter() => throw NotOpen();
    }

    // Only an open connection gives a reader, so none is ever made here.
    public abstract class OracleDataReader : DbDataReader
    {
        public abstract OracleDecimal GetOracleDecimal(int i);
        public abstract OracleBlob GetOracleBlob(int i);
    }
}
