/*
 * Formats a message and passes it with a type to a database log procedure. The text is cut to 300
 * characters before apostrophes are doubled, so the escaped literal can be longer than 300. A null
 * type becomes an empty literal.
 */
using System;
using static Common.CommonObjects;

namespace Common
{
    public static class VTraceSql
    {
        public static void TraceSpedLog(DB_CP DBCP, string type, string Format, params object[] Params)
		{ 
			ETSQLClass sql = new  ETSQLClass();

			string sText = string.Format(Format, Params);
			if (sText.Length > 300)
				sText = sText.Substring(0, 300);
			// Osetreni apostrofu
			sText = sText.Replace("'", "''");
			string sType = type == null ? null : type.Replace("'", "''");
			string s = string.Format("execute etuser.SpedLog_Add @type = '{0}', @text = N'{1}'",
				sType, sText);

			sql.Exec(DBCP, s, ProcType.None);


		}
    }
}
