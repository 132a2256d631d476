/*
 * Loads customer records and serves them to a grid. CCustomers runs the Sped_CustomerGetData
 * procedure and builds one CCustomer per returned row, and CCustomer.Load copies that row, using
 * defaults when its restriction or location id is -1. The list keeps a selected row index that
 * Load resets and RemoveById shifts, plus a per-customer Visible flag read and written by Reset
 * and RowVisible. GetById queries the database for ids not yet in the list and appends what it
 * finds.
 */
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Common
{
    public partial class SpedUtils
    {
        public partial class CCustomer : CommonObjects.IId
        {
            /// <summary>
            /// Reads the current row of rd, so the caller must already have advanced it with Read.
            /// </summary>
            public void Load(ETDataReader rd, Localizer L)
            {
                Id = rd.GetInt32("id");
                Name = rd.GetString("name");
                Ic = rd.GetString("ic");
                Dic = rd.GetString("dic");
                IdExternal = rd.GetString("id_external");
                Relation = rd.GetString("relation");
                Flag = rd.GetInt32("flag");
                IdRestriction = rd.GetInt32("r_id");
                Debt = rd.GetDouble("debt");
                Credit = rd.GetDouble("credit");
                IdCreditCurrency = rd.GetInt32("id_credit_currency");
                // An r_id of -1 means no restriction: the r_ columns are not read, the texts
                // become empty and, with both colors at -1, RestrictionColor falls back to
                // SystemColors.ControlText on SystemColors.Control.
                if (IdRestriction == -1)
                {
                    Restriction = RestrictionExternal = string.Empty;
                    int bcolor = -1;
                    int fcolor = -1;
                    // Alpha is forced to 255 on the background, so a stored 0x00FF0000 gives
                    // opaque red rather than a fully transparent color.
                    Color cb = (bcolor != -1 ? Color.FromArgb(255, Color.FromArgb(bcolor)) : SystemColors.Control);
                    Color cf = (fcolor != -1 ? Color.FromArgb(fcolor) : SystemColors.ControlText);
                    RestrictionColor = new ColorInfo(cf, cb);
                }
                else
                {
                    // The restriction text comes from the localizer, given the message id r_id_msg
                    // and r_name.
                    Restriction = L.GetString(rd.GetInt32("r_id_msg"), rd.GetString("r_name"));
                    RestrictionExternal = rd.GetString("r_id_external");
                    int bcolor = rd.GetInt32("r_bcolor");
                    int fcolor = rd.GetInt32("r_fcolor");
                    Color cb = (bcolor != -1 ? Color.FromArgb(255, Color.FromArgb(bcolor)) : SystemColors.Control);
                    Color cf = (fcolor != -1 ? Color.FromArgb(fcolor) : SystemColors.ControlText);
                    RestrictionColor = new ColorInfo(cf, cb);
                }
                RestrictionNote = rd.GetString("restriction_note");
                IdLocation = rd.GetInt32("id_location");
                // With no location (-1) the address strings are set to empty and IdCountry to -1
                // instead of being read from the row.
                if (IdLocation == -1)
                {
                    Location = City = Street = PostCode = string.Empty;
                    IdCountry = -1;
                }
                else
                {
                    Location = rd.GetString("location");
                    City = rd.GetString("city");
                    Street = rd.GetString("street");
                    PostCode = rd.GetString("postcode");
                    IdCountry = rd.GetInt32("id_country");
                }
            }

            public override string ToString()
            {
                return Name;
            }

            public int GetId
            {
                get { return Id; }
            }
        }

        public class CCustomers :
            List<CCustomer>,
            Common.Forms.GridFilter.IColumnDefinition
        {
            /// <summary>
            /// Kept for GetById, which queries the database later for customers not yet loaded.
            /// </summary>
            private CommonObjects.DB_CP m_DBCP;
            private Localizer m_L;
            /// <summary>
            /// Index into this list of the grid's selected row, -1 for none.
            /// </summary>
            private int m_iSelected;
            public CCustomers(CommonObjects.DB_CP DBCP, Localizer L, int id)
            {
                // m_L must be assigned before Load runs, since Load passes it to every CCustomer
                // it builds.
                m_DBCP = DBCP;
                m_L = L;
                Load(DBCP, id);
            }

            /// <summary>
            /// Replaces the whole content: the list is cleared and the selection dropped before
            /// reading, so old indices never point into the new rows.
            /// </summary>
            public void Load(CommonObjects.DB_CP DBCP, int id)
            {
                m_iSelected = -1;
                this.Clear();
                ETSQLClass s = new ETSQLClass();
                string sSQL = string.Format("exec etuser.Sped_CustomerGetData @id = {0}", id);
                ETDataReader rd = s.GetDr(DBCP, sSQL, ProcType.OutputTable);
                while (rd.Read())
                    Add(new CCustomer(rd, m_L));
                rd.Close();
            }

            /// <summary>
            /// Makes every customer visible again; rows with bit 0 of Flag set stay hidden because
            /// RowVisible also checks that bit.
            /// </summary>
            public void Reset()
            {
                foreach (CCustomer c in this)
                    c.Visible = true;
            }

            /// <summary>
            /// Removes only the first match. The selection is cleared if it pointed at the removed
            /// row. Indices of the following rows shift down, and a selection after the removed row
            /// shifts with them.
            /// </summary>
            public void RemoveById(int id)
            {
                for (int i = 0; i < this.Count; i++)
                    if (this[i].Id == id)
                    {
                        if (i == m_iSelected)
                            m_iSelected = -1;
                        else if (i < m_iSelected)
                            m_iSelected--;
                        this.RemoveAt(i);
                        return;
                    }
            }

            /// <summary>
            /// Searches the list first and queries the database only on a miss; a row found there
            /// is appended, so the list and RowCountAll grow by one. Id -1, or a query returning no
            /// row, gives null.
            /// </summary>
            public CCustomer GetById(int id)
            {
                if (id == -1)
                    return null;

                for (int i = 0; i < Count; i++)
                    if (this[i].Id == id)
                        return this[i];

                ETSQLClass s = new ETSQLClass();
                string sSQL = string.Format("execute ETUser.Sped_CustomerGetData @id = {0}", id);
                ETDataReader rd = s.GetDr(m_DBCP, sSQL, ProcType.OutputTable);
                if (rd.Read())
                {
                    this.Add(new CCustomer(rd, m_L));
                    rd.Close();
                    return this[Count - 1];
                }
                else
                {
                    rd.Close();
                    return null;
                }
            }

            /// <summary>
            /// Index of the first customer with this id, or -1; unlike GetById there is no database
            /// fallback.
            /// </summary>
            public int GetIndexById(int id)
            {
                for (int i = 0; i < Count; i++)
                    if (this[i].Id == id)
                        return i;
                return -1;
            }

            /// <summary>
            /// On a miss this returns a newly constructed CCustomer rather than null, so callers
            /// must tell it apart from a real customer themselves.
            /// </summary>
            public CCustomer Find(int Id)
            {
                foreach (CCustomer c in this)
                    if (c.Id == Id)
                        return c;
                return new CCustomer();
            }

            //_Interface_Fill
            //IColumnDefinition
            public List<Common.Forms.GridFilter.CColumnDefinition> Columns
            {
                // Builds a new list on each access; each key must match a case in Rows, which the
                // grid calls with these names.
                get
                {
                    List<Common.Forms.GridFilter.CColumnDefinition> cc;
                    cc = new List<Common.Forms.GridFilter.CColumnDefinition>();
                    cc.Add(new Common.Forms.GridFilter.CColumnDefinition("select", null, -1, 0, typeof(CheckBox)));
                    cc.Add(new Common.Forms.GridFilter.CColumnDefinition("order", null, 10301, 40, typeof(int)));
                    cc.Add(new Common.Forms.GridFilter.CColumnDefinition("name", null, 10304, 200, typeof(string)));
                    cc.Add(new Common.Forms.GridFilter.CColumnDefinition("id_external", null, 10238, 80, typeof(string)));
                    cc.Add(new Common.Forms.GridFilter.CColumnDefinition("ic", null, 15027, 80, typeof(string)));
                    cc.Add(new Common.Forms.GridFilter.CColumnDefinition("dic", null, 15028, 80, typeof(string)));
                    cc.Add(new Common.Forms.GridFilter.CColumnDefinition("restriction", null, 40437, 100, typeof(string)));
                    cc.Add(new Common.Forms.GridFilter.CColumnDefinition("restriction_note", null, 34728, 135, typeof(string)));
                    cc.Add(new Common.Forms.GridFilter.CColumnDefinition("T", null, -1, 20, typeof(string)));
                    cc.Add(new Common.Forms.GridFilter.CColumnDefinition("plant", null, 40191, 80, typeof(string)));
                    cc.Add(new Common.Forms.GridFilter.CColumnDefinition("city", null, 10363, 80, typeof(string)));
                    cc.Add(new Common.Forms.GridFilter.CColumnDefinition("street", null, 10362, 80, typeof(string)));
                    return cc;
                }
            }
            //IColumnDefinition
            public object Rows(int i, string name)
            {
                // A null name returns the whole CCustomer, select is always false, and order is
                // the 1-based position, e.g. row 0 shows 1. Unknown names return null.
                switch (name)
                {
                    case null: return this[i];
                    case "select": return false;
                    case "order": return i + 1;
                    case "name": return this[i].Name;
                    case "id_external": return this[i].IdExternal;
                    case "ic": return this[i].Ic;
                    case "dic": return this[i].Dic;
                    case "restriction": return this[i].Restriction;
                    case "restriction_note": return this[i].RestrictionNote;
                    case "T": return this[i].Relation;
                    case "plant": return this[i].Location;
                    case "city": return this[i].City;
                    case "street": return this[i].Street;
                }
                return null;
            }
            public int RowCountAll
            {
                get { return this.Count; }
            }
            //IColumnDefinition
            public int SelectedRow
            {
                get { return m_iSelected; }
                set { m_iSelected = value; }
            }
            //IColumnDefinition
            public bool RowVisible(int i, object b)
            {
                // A non-null b stores a new Visible value; null only reads it.
                if (b != null)
                    this[i].Visible = (bool)b;
                // A row shows only when Visible is true and bit 0 of Flag is clear, e.g. Flag 3 (3
                // & 1 = 1) hides it even when Visible is true.
                return this[i].Visible && ((this[i].Flag & 1) == 0);
            }
            //IColumnDefinition
            public int Id(int i)
            {
                return this[i].Id;
            }
        }
    }
}
