/*
 * Holds an ordered list of foreground and background color pairs for one color set, named by CID,
 * and stores them per user through stored procedures. Subclasses add default entries in their
 * constructor and then call Load, which overwrites the colors of existing entries by position.
 * Save writes every entry back with its list position as id_order, so the order of the Add calls
 * is what ties saved rows to entries. MsgID is set only by the constructor and is never read from
 * or written to the database.
 */
using System;
using System.Collections;
using System.Drawing;

using static Common.CommonObjects;

namespace Common
{
    public abstract class ETColors
    {
        ArrayList data;
        public class ETColor
        {
            public Color FC;
            public Color BC;
            public int MsgID;

            public ETColor(Color fc, Color bc, int msgid)
            {
                FC = fc;
                BC = bc;
                MsgID = msgid;
            }

            public void Load(ETDataReader rd)
            {
                FC = Color.FromArgb(rd.GetInt32("FC"));
                BC = Color.FromArgb(rd.GetInt32("BC"));
            }
        }

        static string[] CIDS = new string[] { "Sped_CarStatus",
                "Sped_CarInfo", "Sped_CarPossibleRun", "Sped_CarJobType", "Sped_CarJobStatus",
                "Sped_DriverStatus", "Sped_DriverInfo", "Sped_DriverPossibleRun", "Sped_OrderStatus" };

        static int[] MSGIDS = new int[] { 40233, 40234, 40235, 40236, 40237,
                40238, 40239, 40240, 40241 };

        /// <summary>
        /// Finds sCid in CIDS and uses the MSGIDS value at the same index, so the two arrays must
        /// keep the same length and order; a CID not in the list comes back unchanged.
        /// </summary>
        static string Name(string sCid, Localizer L)
        {
            for (int i = 0; i < CIDS.Length; i++)
                if (CIDS[i] == sCid)
                    return L.GetString(MSGIDS[i], sCid);
            return sCid;
        }

        static string SqlText(string s)
        {
            return s == null ? null : s.Replace("'", "''");
        }

        
        public string CID;
        DB_CP m_DBCP;
        ETSQLClass m_SQL;
        public ETColors(DB_CP DBCP, string sCID)
        {
            data = new ArrayList();
            m_DBCP = DBCP;
            CID = sCID;
        }

        public IEnumerator GetEnumerator()
        {
            return data.GetEnumerator();
        }

        public int Add(ETColor col)
        {
            return data.Add(col);
        }

        public ETColor this[int i]
        {
            get { return (ETColor)data[i]; }
            set { data[i] = value; }
        }

        public int Count { get { return data.Count; } }

        public void Clear()
        {
            data.Clear();
        }

        public void Load()
        {
            m_SQL = new ETSQLClass();
            ETDataReader rd;
            String sSQL;

            sSQL = String.Format(
                "execute etuser.Colors_GetItems @cid = '{0}', @id_user = {1}", SqlText(CID),
                m_DBCP.UserID);
            rd = m_SQL.GetDr(m_DBCP, sSQL, ProcType.OutputTable);
            while (rd.Read())
            {
                int i = rd.GetInt32("id_order");
                // Rows whose id_order is at or beyond the number of entries added so far are
                // skipped, so only entries defined in code receive stored colors.
                if (i < data.Count)
                    this[i].Load(rd);
            }
            rd.Close();
        }

        public void Save()
        {
            int i = 0;
            CSqlCmdQueue q = new CSqlCmdQueue(m_DBCP);
            q.Add(Common.ProcType.None,
                  "execute etuser.Colors_Save @cid = '{0}', @id_user = {1}\r\n", new object[] { SqlText(CID), m_DBCP.UserID });
            foreach (ETColor col in data) {
                q.Add(Common.ProcType.None,
                      "execute etuser.Colors_SaveItem @cid = '{0}', @id_order = {1}, @fc = {2}, @bc = {3}, @id_user = {4}\r\n", new object[] {SqlText(CID), i, col.FC.ToArgb(), col.BC.ToArgb(), m_DBCP.UserID});
                i++;
            }
            q.Flush();
        }
    }
}
