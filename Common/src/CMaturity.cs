/*
 * Holds the maturity entries of one customer: CMaturities runs Sped_MaturityGetData for the
 * customer id and turns each returned row into a CMaturity, whose ToString builds a short display
 * text.
 */
using System.Data;
using System.Collections.Generic;

namespace Common
{
    public partial class SpedUtils
    {
        public class CMaturity
        {
            public int customerID = 0;
            public int maturityID = -1;
            public int maturity = -1;
            public string type = string.Empty;
            public string note = string.Empty;

            public override string ToString()
            {
                // Example: maturity 14, type "A" and an empty note give "14   |  A"; the defaults
                // (-1, empty, empty) give " -  -".
                string s = (maturity > -1 ? maturity.ToString() : " -  ") + (type.Length > 0 ? "   |  " + type : "-") + (note.Length> 0 ? " ("+ note + ")" : "");
                return s;
            }
        }

        public class CMaturities : List<CMaturity>
        {
            public CMaturities(CommonObjects.DB_CP DBCP, int CustomerID)
            {
                // plni se radek pro prislusneho spedicniho prikaznika
                ETSQLClass s = new ETSQLClass();
                string sSQL = string.Format("exec etuser.Sped_MaturityGetData @id_customer = {0}", CustomerID);
                ETDataReader rd = s.GetDr(DBCP, sSQL, ProcType.OutputTable);
                while (rd.Read())
                {
                    CMaturity mat = new CMaturity();
                    // customerID comes from the argument, not from the row.
                    mat.customerID = CustomerID;
                    mat.maturityID = rd.GetInt32("id_maturity");
                    mat.maturity = rd.GetInt32("maturity");
                    mat.type = rd.GetString("type");
                    mat.note = rd.GetString("note");

                    Add(mat);
                }
                rd.Close();
            }
        }
    }
}
