/*
 * Queues one mail through the ETUser.Email_Add stored procedure. It opens a command on DBCP, binds
 * the five texts as NVarChar and executes the command. The finally block closes the command even
 * when Exec throws.
 */
using System.Data;

namespace Common
{
    /// <summary>
    /// Queues an e-mail in the database (the fields of CommonObjects.CEmail); the mail server
    /// side sends what is queued.
    /// </summary>
    public static class EMail
    {
        public static void AddMail(CommonObjects.DB_CP DBCP, string From, string To, string Subject, string Body, string Attachment)
        {
            ETSQLClass sql = new ETSQLClass();
            ETDbCommand cmd = sql.Open(DBCP);
            try
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "ETUser.Email_Add";
                // AddParameter sends a null argument as DBNull, and on Oracle it drops the leading
                // '@'.
                sql.AddParameter(DBCP, cmd, "@from", SqlDbType.NVarChar, From);
                sql.AddParameter(DBCP, cmd, "@to", SqlDbType.NVarChar, To);
                sql.AddParameter(DBCP, cmd, "@subject", SqlDbType.NVarChar, Subject);
                sql.AddParameter(DBCP, cmd, "@body", SqlDbType.NVarChar, Body);
                sql.AddParameter(DBCP, cmd, "@attachment", SqlDbType.NVarChar, Attachment);
                sql.Exec(DBCP, cmd, ProcType.None);
            }
            finally
            {
                cmd.Close();
            }
        }
    }
}
