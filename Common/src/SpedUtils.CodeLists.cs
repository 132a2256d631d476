/*
 * Loads code lists from the database and adapts them for grids. Each item class fills its public
 * fields from one ETDataReader row. That row is either handed over by its collection or fetched by
 * id in a constructor that throws when nothing comes back. Each collection derives from List<T>
 * and refills itself from a stored procedure in Load. Those implementing IColumnDefinition also
 * expose column keys, cell values, visibility and a selected row index that Load resets to -1 and
 * RemoveById keeps on the same item. CCarGroups, CActions and CADRs also keep an id-to-position
 * dictionary that must change in step with the list, and CLockouts holds one car's lock-out
 * periods and can filter them in memory.
 */
using System;
using System.Collections.Generic;
using System.Text;
using static Common.Forms.GridFilter;
using Common.Forms;
using static Common.CommonObjects;

namespace Common
{
    public partial class SpedUtils
    {
        public partial class CHaulierCarWraps : List<CHaulierCarWrap>, IColumnDefinition
        {
            /// <summary>
            /// Reloads the whole list: the selection is dropped, the list is emptied, and every row
            /// the procedure returns becomes one item in the order received, so list positions
            /// follow the database order.
            /// </summary>
            public void Load(DB_CP DBCP, Localizer L)
            {
                // -1 means no selected row; it is reset before Clear so the index never points
                // into the emptied list.
                m_iSelected = -1;
                Clear();
                ETDataReader rd;
                ETSQLClass sql = new Common.ETSQLClass();
                // The procedure is called with no id here, so it returns every record, unlike the
                // single-record lookups that pass @id.
                String str_sql = String.Format("execute ETUser.Sped_HaulierCarWrap_Get");
                rd = sql.GetDr(DBCP, str_sql, ProcType.OutputReturnTable);
                while (rd.Read())
                {
                    // Each item is built from the reader's current row, which Read has just
                    // advanced.
                    Add(new CHaulierCarWrap(rd, L));
                }
                // The reader is closed only after the loop has consumed every row.
                rd.Close();
            }

            /// <summary>
            /// Removes the first item with the given id by a linear scan and keeps SelectedRow on
            /// the same item. With selection 3, removing index 1 makes it 2, removing index 5
            /// leaves it 3, and removing index 3 clears it to -1. An unknown id changes nothing.
            /// </summary>
            public void RemoveById(int id)
            {
                for (int i = 0; i < Count; i++)
                {
                    if ((this[i] as CHaulierCarWrap).Id == id)
                    {
                        if (i == m_iSelected)
                        {
                            m_iSelected = -1;
                        }
                        else if (i < m_iSelected)
                        {
                            m_iSelected--;
                        }
                        RemoveAt(i);
                        // Stops at the first match, so any later item with the same id stays in
                        // the list.
                        return;
                    }
                }
            }

            /// <summary>
            /// Linear search for the first item with the id; returns its position, or -1 when none
            /// matches, including on an empty list.
            /// </summary>
            public int GetIndexById(int id)
            {
                for (int i = 0; i < Count; i++)
                {
                    if ((this[i] as CHaulierCarWrap).Id == id)
                    {
                        return i;
                    }
                }
                return -1;
            }

            /// <summary>
            /// Returns the first match or, when there is none, a new default item rather than null,
            /// so callers can read fields without a null check; that fallback item is not added to
            /// the list.
            /// </summary>
            public CHaulierCarWrap Find(int Id)
            {
                foreach (CHaulierCarWrap x in this)
                    if (x.Id == Id)
                        return x;

                return new CHaulierCarWrap();
            }

            /// <summary>
            /// A new list is built on every read. The key given first in each entry must equal a
            /// case label in Rows, or that column's cells come back null.
            /// </summary>
            public List<CColumnDefinition> Columns
            {
                get
                {
                    return new List<CColumnDefinition>()
                    {
                        new CColumnDefinition("order", null, (int)Texts.Idx.number_order, 40, typeof(int)),
                        new CColumnDefinition("name", null, (int)Texts.Idx.name, 75, typeof(string)),
                        new CColumnDefinition("desc", null, -1, 100, typeof(string)),
                        new CColumnDefinition("idhauliercar", null, -1, 100, typeof(string)),
                        new CColumnDefinition("idexternal", null, (int)Texts.Idx.id_external, 100, typeof(string)),
                    };
                }
            }

            /// <summary>
            /// Returns the value for row i under the column key. "order" is the 1-based position,
            /// not a stored field, so row 0 shows 1. A key with no matching case yields null.
            /// </summary>
            public object Rows(int i, string name)
            {
                // A null string in a C# switch matches no case label, so a null key also reaches
                // the final return null here.
                switch (name)
                {
                    case "order":
                        return i + 1;
                    case "name":
                        return (this[i] as CHaulierCarWrap).Name;
                    case "desc":
                        return (this[i] as CHaulierCarWrap).Desc;
                    case "idhauliercar":
                        return (this[i] as CHaulierCarWrap).IdHaulierCar;
                    case "idexternal":
                        return (this[i] as CHaulierCarWrap).IdExternal;
                }
                return null;
            }

            /// <summary>
            /// Counts every item, hidden ones included, since Visible does not change the list
            /// size.
            /// </summary>
            public int RowCountAll
            {
                get { return Count; }
            }

            public int SelectedRow
            {
                get { return m_iSelected; }
                set { m_iSelected = value; }
            }

            /// <summary>
            /// With b null this only reads the row's Visible flag. Otherwise b must box a bool,
            /// which is stored first and then returned; unboxing any other type throws
            /// InvalidCastException.
            /// </summary>
            public bool RowVisible(int i, object b)
            {
                if (b != null)
                    (this[i] as CHaulierCarWrap).Visible = (bool)b;
                return (this[i] as CHaulierCarWrap).Visible;
            }

            /// <summary>
            /// Returns the Id at position i; List indexing throws ArgumentOutOfRangeException
            /// outside 0..Count-1.
            /// </summary>
            public int Id(int i)
            {
                return this[i].Id;
            }
        }

        /// <summary>
        /// One unit record. Unlike the other items here, it also carries Flag and Stamp, and its
        /// Load puts no placeholder text in for any id.
        /// </summary>
        public class CCommodityUnit
        {
            public int Id;
            public int Flag;
            public DateTime Stamp;
            public string Name;
            public string Desc;
            public string IdExternal;
            /// <summary>
            /// Starts true so a freshly loaded item shows until RowVisible sets it false.
            /// </summary>
            public bool Visible = true;

            /// <summary>
            /// Leaves every field at its default: Id 0, null strings and Visible true. Find hands
            /// out such an object when no id matches.
            /// </summary>
            public CCommodityUnit()
            {
            }

            /// <summary>
            /// Fetches one record by formatting the id into the procedure call. Only the first
            /// returned row is read. When the reader yields no row, an Exception with "Record not
            /// found" is thrown instead of returning a half-filled object.
            /// </summary>
            public CCommodityUnit(DB_CP DBCP, Localizer L, int IdCommodityUnit)
            {
                ETSQLClass sql = new ETSQLClass();
                ETDataReader rd;
                string sql_str = string.Format("execute ETUser.Sped_WrapUnit_Get @id = {0}", IdCommodityUnit);
                rd = sql.GetDr(DBCP, sql_str, ProcType.OutputReturnTable);

                if (rd.Read())
                {
                    Load(rd, L);
                }
                else
                {
                    throw new Exception("Record not found");
                }
                rd.Close();
            }

            /// <summary>
            /// Builds from the reader's current row, so the caller must already have advanced it
            /// with Read.
            /// </summary>
            public CCommodityUnit(ETDataReader rd, Localizer L)
            {
                Load(rd, L);
            }

            /// <summary>
            /// Copies the columns id, name, desc, id_external, flag and stamp. The Localizer
            /// parameter is not used in this Load.
            /// </summary>
            public void Load(ETDataReader rd, Localizer L)
            {
                Id = rd.GetInt32("id");
                Name = rd.GetString("name");
                Desc = rd.GetString("desc");
                IdExternal = rd.GetString("id_external");
                Flag = rd.GetInt32("flag");
                // ToLocalTime returns a value of Kind Local unchanged and otherwise treats it as
                // UTC and converts it to the machine's local time.
                Stamp = rd.GetDateTime("stamp").ToLocalTime();
            }
            /// <summary>
            /// Produces "Name - Desc", so a unit named "kg" with description "kilogram" shows as
            /// "kg - kilogram".
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0} - {1}", Name, Desc);
            }
        }

        public class CCommodityUnits : List<CCommodityUnit>, IColumnDefinition
        {
            /// <summary>
            /// Position of the selected item in this list; -1 after Load means none.
            /// </summary>
            private int m_iSelected;

            /// <summary>
            /// Loads at once, so a newly constructed collection already holds the current rows.
            /// </summary>
            public CCommodityUnits(DB_CP DBCP, Localizer L)
            {
                Load(DBCP, L);
            }

            /// <summary>
            /// Same refill sequence as the other collections: clear the selection, empty the list,
            /// then add one CCommodityUnit per returned row.
            /// </summary>
            public void Load(DB_CP DBCP, Localizer L)
            {
                m_iSelected = -1;
                Clear();
                ETDataReader rd;
                ETSQLClass sql = new Common.ETSQLClass();
                String str_sql = String.Format("execute ETUser.Sped_WrapUnit_Get");
                rd = sql.GetDr(DBCP, str_sql, ProcType.OutputReturnTable);
                while (rd.Read())
                {
                    Add(new CCommodityUnit(rd, L));
                }
                rd.Close();
            }

            /// <summary>
            /// Same selection bookkeeping as in CHaulierCarWraps: the selection is cleared, shifted
            /// down by one, or left unchanged, depending on whether the removed index equals,
            /// precedes or follows it.
            /// </summary>
            public void RemoveById(int id)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].Id == id)
                    {
                        if (i == m_iSelected)
                        {
                            m_iSelected = -1;
                        }
                        else if (i < m_iSelected)
                        {
                            m_iSelected--;
                        }
                        RemoveAt(i);
                        return;
                    }
                }
            }

            /// <summary>
            /// Linear scan; -1 when no item has the id.
            /// </summary>
            public int GetIndexById(int id)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].Id == id)
                    {
                        return i;
                    }
                }
                return -1;
            }

            /// <summary>
            /// Returns the first matching unit, or a fresh default CCommodityUnit with Id 0 when
            /// none matches.
            /// </summary>
            public CCommodityUnit Find(int Id)
            {
                foreach (CCommodityUnit x in this)
                    if (x.Id == Id)
                        return x;

                return new CCommodityUnit();
            }

            public List<CColumnDefinition> Columns
            {
                get
                {
                    return new List<CColumnDefinition>()
                    {
                        new CColumnDefinition("order", null, (int)Texts.Idx.number_order, 40, typeof(int)),
                        new CColumnDefinition("name", null, (int)Texts.Idx.name, 50, typeof(string)),
                        new CColumnDefinition("desc", null, -1, 250, typeof(string)),
                        new CColumnDefinition("idexternal", null, (int)Texts.Idx.id_external, 100, typeof(string)),
                    };
                }
            }

            /// <summary>
            /// A null key returns the whole CCommodityUnit at row i, so a caller can get the object
            /// behind a grid row; other unknown keys return null.
            /// </summary>
            public object Rows(int i, string name)
            {
                if (name == null)
                    return this[i];
                switch (name)
                {
                    case "order":
                        return i + 1;
                    case "name":
                        return this[i].Name;
                    case "desc":
                        return this[i].Desc;
                    case "idexternal":
                        return this[i].IdExternal;
                }
                return null;
            }

            public int RowCountAll
            {
                get { return Count; }
            }

            public int SelectedRow
            {
                get { return m_iSelected; }
                set { m_iSelected = value; }
            }

            /// <summary>
            /// Reads or sets the row's Visible flag; a non-null b must be a boxed bool.
            /// </summary>
            public bool RowVisible(int i, object b)
            {
                if (b != null)
                    this[i].Visible = (bool)b;
                return this[i].Visible;
            }

            public int Id(int i)
            {
                return this[i].Id;
            }
        }

        /// <summary>
        /// Car group record. Its Load swaps in localized placeholder text for both Name and Desc on
        /// the row whose id is -1.
        /// </summary>
        public class CCarGroup
        {
            public int Id;
            public string Name;
            public string Desc;
            public string IdExternal;
            public bool Visible = true;

            public CCarGroup()
            {
            }

            /// <summary>
            /// Single-record lookup: throws "Record not found" when the procedure returns no row,
            /// and otherwise loads the first row.
            /// </summary>
            public CCarGroup(DB_CP DBCP, Localizer L, int IdCarGroup)
            {
                ETSQLClass sql = new ETSQLClass();
                ETDataReader rd;
                string sql_str = string.Format("execute ETUser.Sped_OrderCarGroup_Get @id = {0}", IdCarGroup);
                rd = sql.GetDr(DBCP, sql_str, ProcType.OutputReturnTable);

                if (rd.Read())
                {
                    Load(rd, L);
                }
                else
                {
                    throw new Exception("Record not found");
                }
                rd.Close();
            }

            public CCarGroup(ETDataReader rd, Localizer L)
            {
                Load(rd, L);
            }

            public void Load(ETDataReader rd, Localizer L)
            {
                Id = rd.GetInt32("id");
                // For Id -1 the name column is not read. Instead the Localizer is asked for
                // Texts.Idx.nezadano, with the literal as the second argument.
                if (Id == -1)
                    Name = L.GetString((int)Texts.Idx.nezadano, "nezadano");
                else
                    Name = rd.GetString("name");
                // The same Id -1 rule applies to Desc, so that row shows the same placeholder text
                // in both fields.
                if (Id == -1)
                    Desc = L.GetString((int)Texts.Idx.nezadano, "nezadano");
                else
                    Desc = rd.GetString("desc");
                // id_external is read for every row, including the Id -1 one.
                IdExternal = rd.GetString("id_external");

            }
            /// <summary>
            /// Shows "Name - Desc"; for the Id -1 row both parts are the placeholder text.
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0} - {1}", Name, Desc);
            }
        }

        public class CCarGroups : List<CCarGroup>, IColumnDefinition
        {
            private int m_iSelected;
            /// <summary>
            /// Maps each item's Id to its current list position, so GetIndexById, Find and
            /// RemoveById need no scan. The private Add and RemoveAt below update it on every
            /// change.
            /// </summary>
            Dictionary<int, int> m_datah;

            public CCarGroups(DB_CP DBCP, Localizer L)
            {
                // The dictionary must exist before Load, which clears and fills it.
                m_datah = new Dictionary<int, int>();
                Load(DBCP, L);
            }


            public void Load(DB_CP DBCP, Localizer L)
            {
                m_iSelected = -1;
                Clear();
                // List and dictionary are cleared together, so no stale id survives a reload.
                m_datah.Clear();
                ETDataReader rd;
                ETSQLClass sql = new Common.ETSQLClass();
                String str_sql = String.Format("execute ETUser.Sped_OrderCarGroup_Get");
                rd = sql.GetDr(DBCP, str_sql, ProcType.OutputReturnTable);
                while (rd.Read())
                {
                    Add(new CCarGroup(rd, L));
                }
                rd.Close();
            }

            /// <summary>
            /// Stores the position before base.Add, while Count still equals the index the new item
            /// will get; adding to a list of 2 maps the id to 2. A duplicate id makes
            /// Dictionary.Add throw ArgumentException, which propagates out of Load. Being private,
            /// this hides List&lt;T&gt;.Add only for calls inside this class.
            /// </summary>
            private new void Add(CCarGroup cg)
            {
                m_datah.Add(cg.Id, Count);
                base.Add(cg);
            }

            /// <summary>
            /// Removes item i and renumbers every later id, since each moves up one place. With ids
            /// [7, 9, 4], removing index 0 leaves 9→0 and 4→1. An index at or past Count does
            /// nothing, and the cost grows with the number of later items.
            /// </summary>
            private new void RemoveAt(int i)
            {
                if (i < Count)
                {
                    m_datah.Remove(this[i].Id);
                    base.RemoveAt(i);
                    for (int j = i; j < Count; j++)
                        m_datah[this[j].Id] = j;
                }
            }
            /// <summary>
            /// Unknown ids are ignored. The selection is cleared only when the removed row is the
            /// selected one; a selected row after it moves up one number with its row.
            /// </summary>
            public void RemoveById(int id)
            {
                // The position comes from m_datah in one lookup rather than the scan the other
                // lists use. The selection is adjusted before RemoveAt, while i still refers to
                // the old positions.
                if (m_datah.ContainsKey(id))
                {
                    int i = m_datah[id];
                    if (i == m_iSelected)
                    {
                        m_iSelected = -1;
                    }
                    else if (i < m_iSelected)
                    {
                        m_iSelected--;
                    }
                    RemoveAt(i);
                }
            }


            /// <summary>
            /// Constant-time lookup that gives -1 for unknown ids, the same result as the scanning
            /// versions.
            /// </summary>
            public int GetIndexById(int id)
            {
                if (m_datah.ContainsKey(id))
                {
                    return m_datah[id];
                }
                return -1;
            }

            /// <summary>
            /// Returns the mapped item, or a new default CCarGroup with Id 0 when the id is
            /// unknown.
            /// </summary>
            public CCarGroup Find(int id)
            {
                if (m_datah.ContainsKey(id))
                {
                    return this[m_datah[id]];
                }
                return new CCarGroup();
            }

            /// <summary>
            /// These lists use the key "id_external" with an underscore where CCommodityUnits uses
            /// "idexternal"; Rows below must use the same spelling.
            /// </summary>
            public List<CColumnDefinition> Columns
            {
                get
                {
                    return new List<CColumnDefinition>()
                    {
                        new CColumnDefinition("order", null, (int)Texts.Idx.number_order, 40, typeof(int)),
                        new CColumnDefinition("name", null, (int)Texts.Idx.name, 50, typeof(string)),
                        new CColumnDefinition("desc", null, (int)Texts.Idx.description, 400, typeof(string)),
                        new CColumnDefinition("id_external", null, (int)Texts.Idx.id_external, 100, typeof(string)),
                    };
                }
            }

            /// <summary>
            /// A null key returns the CCarGroup itself, and unknown keys return null.
            /// </summary>
            public object Rows(int i, string name)
            {
                if (name == null)
                    return this[i];
                switch (name)
                {
                    case "order":
                        return i + 1;
                    case "name":
                        return this[i].Name;
                    case "desc":
                        return this[i].Desc;
                    case "id_external":
                        return this[i].IdExternal;
                }
                return null;
            }

            public int RowCountAll
            {
                get { return Count; }
            }

            public int SelectedRow
            {
                get { return m_iSelected; }
                set { m_iSelected = value; }
            }

            public bool RowVisible(int i, object b)
            {
                if (b != null)
                    this[i].Visible = (bool)b;
                return this[i].Visible;
            }

            public int Id(int i)
            {
                return this[i].Id;
            }
        }

        /// <summary>
        /// Shipping-type record with the same shape and Id -1 placeholder rule as CCarGroup.
        /// </summary>
        public class CSpeditionType
        {
            public int Id;
            public string Name;
            public string Desc;
            public string IdExternal;
            public bool Visible = true;

            public CSpeditionType()
            {
            }

            /// <summary>
            /// Loads one type by id through Sped_SpeditionType_Get and throws "Record not found"
            /// when no row comes back.
            /// </summary>
            public CSpeditionType(DB_CP DBCP, Localizer L, int IdSpeditionType)
            {
                ETSQLClass sql = new ETSQLClass();
                ETDataReader rd;
                string sql_str = string.Format("execute ETUser.Sped_SpeditionType_Get @id = {0}", IdSpeditionType);
                rd = sql.GetDr(DBCP, sql_str, ProcType.OutputReturnTable);

                if (rd.Read())
                {
                    Load(rd, L);
                }
                else
                {
                    throw new Exception("Record not found");
                }
                rd.Close();
            }

            public CSpeditionType(ETDataReader rd, Localizer L)
            {
                Load(rd, L);
            }

            /// <summary>
            /// As in CCarGroup, the Id -1 row gets placeholder Name and Desc from the Localizer,
            /// while id_external is always read.
            /// </summary>
            public void Load(ETDataReader rd, Localizer L)
            {
                Id = rd.GetInt32("id");
                if (Id == -1)
                    Name = L.GetString((int)Texts.Idx.nezadano, "nezadano");
                else
                    Name = rd.GetString("name");
                if (Id == -1)
                    Desc = L.GetString((int)Texts.Idx.nezadano, "nezadano");
                else
                    Desc = rd.GetString("desc");
                IdExternal = rd.GetString("id_external");

            }
            public override string ToString()
            {
                return string.Format("{0} - {1}", Name, Desc);
            }
        }

        /// <summary>
        /// Keeps no id dictionary, so RemoveById, GetIndexById and Find scan the list linearly.
        /// </summary>
        public class CSpeditionTypes : List<CSpeditionType>, IColumnDefinition
        {
            private int m_iSelected;

            public CSpeditionTypes(DB_CP DBCP, Localizer L)
            {
                Load(DBCP, L);
            }

            /// <summary>
            /// Refills from Sped_SpeditionType_Get without an id, one CSpeditionType per row.
            /// </summary>
            public void Load(DB_CP DBCP, Localizer L)
            {
                m_iSelected = -1;
                Clear();
                ETDataReader rd;
                ETSQLClass sql = new Common.ETSQLClass();
                String str_sql = String.Format("execute ETUser.Sped_SpeditionType_Get");
                rd = sql.GetDr(DBCP, str_sql, ProcType.OutputReturnTable);
                while (rd.Read())
                {
                    Add(new CSpeditionType(rd, L));
                }
                rd.Close();
            }

            /// <summary>
            /// Linear scan with the same selection adjustment as the other lists; only the first
            /// match is removed.
            /// </summary>
            public void RemoveById(int id)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].Id == id)
                    {
                        if (i == m_iSelected)
                        {
                            m_iSelected = -1;
                        }
                        else if (i < m_iSelected)
                        {
                            m_iSelected--;
                        }
                        RemoveAt(i);
                        return;
                    }
                }
            }

            /// <summary>
            /// Returns the first matching position, or -1.
            /// </summary>
            public int GetIndexById(int id)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].Id == id)
                    {
                        return i;
                    }
                }
                return -1;
            }

            /// <summary>
            /// Returns the first match, or a new default CSpeditionType when there is none.
            /// </summary>
            public CSpeditionType Find(int Id)
            {
                foreach (CSpeditionType x in this)
                    if (x.Id == Id)
                        return x;

                return new CSpeditionType();
            }

            public List<CColumnDefinition> Columns
            {
                get
                {
                    return new List<CColumnDefinition>()
                    {
                        new CColumnDefinition("order", null, (int)Texts.Idx.number_order, 40, typeof(int)),
                        new CColumnDefinition("name", null, (int)Texts.Idx.name, 50, typeof(string)),
                        new CColumnDefinition("desc", null, (int)Texts.Idx.description, 400, typeof(string)),
                        new CColumnDefinition("id_external", null, (int)Texts.Idx.id_external, 100, typeof(string)),
                    };
                }
            }

            /// <summary>
            /// A null key returns the item; "order" is the 1-based row number.
            /// </summary>
            public object Rows(int i, string name)
            {
                if (name == null)
                    return this[i];
                switch (name)
                {
                    case "order":
                        return i + 1;
                    case "name":
                        return this[i].Name;
                    case "desc":
                        return this[i].Desc;
                    case "id_external":
                        return this[i].IdExternal;
                }
                return null;
            }

            public int RowCountAll
            {
                get { return Count; }
            }

            public int SelectedRow
            {
                get { return m_iSelected; }
                set { m_iSelected = value; }
            }

            public bool RowVisible(int i, object b)
            {
                if (b != null)
                    this[i].Visible = (bool)b;
                return this[i].Visible;
            }

            public int Id(int i)
            {
                return this[i].Id;
            }
        }

        /// <summary>
        /// Action record with the same Id -1 placeholder rule for Name and Desc.
        /// </summary>
        public class CAction
        {
            public int Id;
            public string Name;
            public string Desc;
            public string IdExternal;
            public bool Visible = true;

            public CAction()
            {
            }

            /// <summary>
            /// Loads one action by id via Sped_OrderAction_Get and throws "Record not found" when
            /// no row comes back.
            /// </summary>
            public CAction(DB_CP DBCP, Localizer L, int IdAction)
            {
                ETSQLClass sql = new ETSQLClass();
                ETDataReader rd;
                string sql_str = string.Format("execute ETUser.Sped_OrderAction_Get @id = {0}", IdAction);
                rd = sql.GetDr(DBCP, sql_str, ProcType.OutputReturnTable);

                if (rd.Read())
                {
                    Load(rd, L);
                }
                else
                {
                    throw new Exception("Record not found");
                }
                rd.Close();
            }

            public CAction(ETDataReader rd, Localizer L)
            {
                Load(rd, L);
            }

            /// <summary>
            /// For the Id -1 row, Name and Desc take the localized placeholder instead of the name
            /// and desc columns.
            /// </summary>
            public void Load(ETDataReader rd, Localizer L)
            {
                Id = rd.GetInt32("id");
                if (Id == -1)
                    Name = L.GetString((int)Texts.Idx.nezadano, "nezadano");
                else
                    Name = rd.GetString("name");
                if (Id == -1)
                    Desc = L.GetString((int)Texts.Idx.nezadano, "nezadano");
                else
                    Desc = rd.GetString("desc");
                IdExternal = rd.GetString("id_external");

            }
            public override string ToString()
            {
                return string.Format("{0} - {1}", Name, Desc);
            }
        }

        /// <summary>
        /// Dictionary-backed like CCarGroups: m_datah maps Id to position and is kept in step by
        /// the private Add and RemoveAt.
        /// </summary>
        public class CActions : List<CAction>, IColumnDefinition
        {
            private int m_iSelected;
            Dictionary<int, int> m_datah;

            public CActions(DB_CP DBCP, Localizer L)
            {
                // The dictionary is created before Load because Load clears it.
                m_datah = new Dictionary<int, int>();
                Load(DBCP, L);
            }


            public void Load(DB_CP DBCP, Localizer L)
            {
                m_iSelected = -1;
                Clear();
                m_datah.Clear();
                ETDataReader rd;
                ETSQLClass sql = new Common.ETSQLClass();
                String str_sql = String.Format("execute ETUser.Sped_OrderAction_Get");
                rd = sql.GetDr(DBCP, str_sql, ProcType.OutputReturnTable);
                while (rd.Read())
                {
                    Add(new CAction(rd, L));
                }
                rd.Close();
            }

            /// <summary>
            /// Maps the id to Count before adding, which is the index the item will occupy. A
            /// repeated id throws ArgumentException out of Load.
            /// </summary>
            private new void Add(CAction action)
            {
                m_datah.Add(action.Id, Count);
                base.Add(action);
            }

            /// <summary>
            /// After removal, each later item moves up one place, so its dictionary entry is
            /// rewritten to its new index. Indexes at or past Count are ignored.
            /// </summary>
            private new void RemoveAt(int i)
            {
                if (i < Count)
                {
                    m_datah.Remove(this[i].Id);
                    base.RemoveAt(i);
                    for (int j = i; j < Count; j++)
                        m_datah[this[j].Id] = j;
                }
            }
            /// <summary>
            /// Unknown ids are ignored. The selection is cleared when it is the removed row, and
            /// decremented when it lay after it.
            /// </summary>
            public void RemoveById(int id)
            {
                if (m_datah.ContainsKey(id))
                {
                    int i = m_datah[id];
                    if (i == m_iSelected)
                    {
                        m_iSelected = -1;
                    }
                    else if (i < m_iSelected)
                    {
                        m_iSelected--;
                    }
                    RemoveAt(i);
                }
            }

            /// <summary>
            /// Dictionary lookup; -1 when the id is not present.
            /// </summary>
            public int GetIndexById(int id)
            {
                if (m_datah.ContainsKey(id))
                {
                    return m_datah[id];
                }
                return -1;
            }

            /// <summary>
            /// Returns the mapped action, or a new default CAction with Id 0 when absent.
            /// </summary>
            public CAction Find(int id)
            {
                if (m_datah.ContainsKey(id))
                {
                    return this[m_datah[id]];
                }
                return new CAction();
            }

            public List<CColumnDefinition> Columns
            {
                get
                {
                    return new List<CColumnDefinition>()
                    {
                        new CColumnDefinition("order", null, (int)Texts.Idx.number_order, 40, typeof(int)),
                        new CColumnDefinition("name", null, (int)Texts.Idx.name, 50, typeof(string)),
                        new CColumnDefinition("desc", null, (int)Texts.Idx.description, 400, typeof(string)),
                        new CColumnDefinition("id_external", null, (int)Texts.Idx.id_external, 100, typeof(string)),
                    };
                }
            }

            /// <summary>
            /// A null key returns the CAction itself; keys without a case return null.
            /// </summary>
            public object Rows(int i, string name)
            {
                if (name == null)
                    return this[i];
                switch (name)
                {
                    case "order":
                        return i + 1;
                    case "name":
                        return this[i].Name;
                    case "desc":
                        return this[i].Desc;
                    case "id_external":
                        return this[i].IdExternal;
                }
                return null;
            }

            public int RowCountAll
            {
                get { return Count; }
            }

            public int SelectedRow
            {
                get { return m_iSelected; }
                set { m_iSelected = value; }
            }

            public bool RowVisible(int i, object b)
            {
                if (b != null)
                    this[i].Visible = (bool)b;
                return this[i].Visible;
            }

            public int Id(int i)
            {
                return this[i].Id;
            }
        }

        /// <summary>
        /// Record of this code list, following the same Id -1 placeholder rule as CCarGroup.
        /// </summary>
        public class CADR
        {
            public int Id;
            public string Name;
            public string Desc;
            public string IdExternal;
            public bool Visible = true;

            public CADR()
            {
            }

            /// <summary>
            /// Loads one record by id via Sped_OrderAdr_Get, and throws "Record not found" if the
            /// procedure returns no row.
            /// </summary>
            public CADR(DB_CP DBCP, Localizer L, int IdAdr)
            {
                ETSQLClass sql = new ETSQLClass();
                ETDataReader rd;
                string sql_str = string.Format("execute ETUser.Sped_OrderAdr_Get @id = {0}", IdAdr);
                rd = sql.GetDr(DBCP, sql_str, ProcType.OutputReturnTable);

                if (rd.Read())
                {
                    Load(rd, L);
                }
                else
                {
                    throw new Exception("Record not found");
                }
                rd.Close();
            }

            public CADR(ETDataReader rd, Localizer L)
            {
                Load(rd, L);
            }

            /// <summary>
            /// Name and Desc get the Localizer placeholder when Id is -1; id_external is read for
            /// every row.
            /// </summary>
            public void Load(ETDataReader rd, Localizer L)
            {
                Id = rd.GetInt32("id");
                if (Id == -1)
                    Name = L.GetString((int)Texts.Idx.nezadano, "nezadano");
                else
                    Name = rd.GetString("name");
                if (Id == -1)
                    Desc = L.GetString((int)Texts.Idx.nezadano, "nezadano");
                else
                    Desc = rd.GetString("desc");
                IdExternal = rd.GetString("id_external");

            }
            public override string ToString()
            {
                return string.Format("{0} - {1}", Name, Desc);
            }
        }

        /// <summary>
        /// Dictionary-backed list like CCarGroups; list positions and m_datah must change together.
        /// </summary>
        public class CADRs : List<CADR>, IColumnDefinition
        {
            private int m_iSelected;
            Dictionary<int, int> m_datah;

            public CADRs(DB_CP DBCP, Localizer L)
            {
                m_datah = new Dictionary<int, int>();
                Load(DBCP, L);
            }


            public void Load(DB_CP DBCP, Localizer L)
            {
                m_iSelected = -1;
                Clear();
                m_datah.Clear();
                ETDataReader rd;
                ETSQLClass sql = new Common.ETSQLClass();
                String str_sql = String.Format("execute ETUser.Sped_OrderAdr_Get");
                rd = sql.GetDr(DBCP, str_sql, ProcType.OutputReturnTable);
                while (rd.Read())
                {
                    Add(new CADR(rd, L));
                }
                rd.Close();
            }

            /// <summary>
            /// Records Id→Count before base.Add, so the stored index matches the new item's
            /// position; a duplicate id throws.
            /// </summary>
            private new void Add(CADR type)
            {
                m_datah.Add(type.Id, Count);
                base.Add(type);
            }

            /// <summary>
            /// Keeps m_datah consistent after a removal by renumbering each item that followed
            /// index i.
            /// </summary>
            private new void RemoveAt(int i)
            {
                if (i < Count)
                {
                    m_datah.Remove(this[i].Id);
                    base.RemoveAt(i);
                    for (int j = i; j < Count; j++)
                        m_datah[this[j].Id] = j;
                }
            }
            /// <summary>
            /// Adjusts the selection against the old positions, then removes the row and renumbers
            /// the dictionary. Unknown ids do nothing.
            /// </summary>
            public void RemoveById(int id)
            {
                if (m_datah.ContainsKey(id))
                {
                    int i = m_datah[id];
                    if (i == m_iSelected)
                    {
                        m_iSelected = -1;
                    }
                    else if (i < m_iSelected)
                    {
                        m_iSelected--;
                    }
                    RemoveAt(i);
                }
            }

            public int GetIndexById(int id)
            {
                if (m_datah.ContainsKey(id))
                {
                    return m_datah[id];
                }
                return -1;
            }

            /// <summary>
            /// Returns the mapped CADR, or a new default one when the id is unknown.
            /// </summary>
            public CADR Find(int id)
            {
                if (m_datah.ContainsKey(id))
                {
                    return this[m_datah[id]];
                }
                return new CADR();
            }

            public List<CColumnDefinition> Columns
            {
                get
                {
                    return new List<CColumnDefinition>()
                    {
                        new CColumnDefinition("order", null, (int)Texts.Idx.number_order, 40, typeof(int)),
                        new CColumnDefinition("name", null, (int)Texts.Idx.name, 50, typeof(string)),
                        new CColumnDefinition("desc", null, (int)Texts.Idx.description, 400, typeof(string)),
                        new CColumnDefinition("id_external", null, (int)Texts.Idx.id_external, 100, typeof(string)),
                    };
                }
            }

            /// <summary>
            /// A null key returns the CADR at row i; "order" shows i + 1.
            /// </summary>
            public object Rows(int i, string name)
            {
                if (name == null)
                    return this[i];
                switch (name)
                {
                    case "order":
                        return i + 1;
                    case "name":
                        return this[i].Name;
                    case "desc":
                        return this[i].Desc;
                    case "id_external":
                        return this[i].IdExternal;
                }
                return null;
            }

            public int RowCountAll
            {
                get { return Count; }
            }

            public int SelectedRow
            {
                get { return m_iSelected; }
                set { m_iSelected = value; }
            }

            public bool RowVisible(int i, object b)
            {
                if (b != null)
                    this[i].Visible = (bool)b;
                return this[i].Visible;
            }

            public int Id(int i)
            {
                return this[i].Id;
            }
        }

        /// <summary>
        /// Client record with Cid, Note and Flag. Only Name gets the placeholder for Id -1, and the
        /// class offers no column interface.
        /// </summary>
        public class Client
        {

            public int Id;
            public string Cid;
            public string Name;
            public string Note;
            public int Flag;
            public bool Visible = true;

            public Client()
            {
            }

            public Client(DB_CP DBCP, Localizer L, int IdClient)
            {
                ETSQLClass sql = new ETSQLClass();
                ETDataReader rd;
                string sql_str = string.Format("exec etuser.Client_Get @id_client = {0}", IdClient);
                rd = sql.GetDr(DBCP, sql_str, ProcType.OutputTable);
                
                if (rd.Read())
                {
                    Load(rd, L);
                }
                else
                {
                    throw new Exception("Record not found");
                }
                rd.Close();

            }

            public Client(ETDataReader rd, Localizer L)
            {
                Load(rd, L);
            }

            public void Load(ETDataReader rd, Localizer L)
            {
                Id = rd.GetInt32("id");
                Cid = rd.GetString("cid");
                // Only Name is replaced for Id -1; cid, note and flag are still read from the row.
                if (Id == -1)
                    Name = L.GetString((int)Texts.Idx.nezadano, "nezadano");
                else
                    Name = rd.GetString("name");
                Note = rd.GetString("note");
                Flag = rd.GetInt32("flag");
            }



            /// <summary>
            /// Shows just the Name, so the Id -1 client displays the placeholder text.
            /// </summary>
            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// Plain list of clients without selection, visibility or column support.
        /// </summary>
        public class Clients : List<Client>
        {

            public Clients(DB_CP DBCP, Localizer L)
            {
                Load(DBCP, L);
            }

            /// <summary>
            /// Refills from Client_Get without an id, adding one Client per returned row.
            /// </summary>
            public void Load(DB_CP DBCP, Localizer L)
            {
                Clear();
                ETDataReader rd;
                ETSQLClass sql = new Common.ETSQLClass();
                String str_sql = String.Format("exec etuser.Client_Get");
                rd = sql.GetDr(DBCP, str_sql, ProcType.OutputTable);
                while (rd.Read())
                {
                    Add(new Client(rd, L));
                }
                rd.Close();
            }

            /// <summary>
            /// Returns the first client with the id, or a new default Client with Id 0.
            /// </summary>
            public Client Find(int Id)
            {
                foreach (Client x in this)
                    if (x.Id == Id)
                        return x;

                return new Client();
            }

            /// <summary>
            /// Linear scan returning the first matching position, or -1.
            /// </summary>
            public int GetIndexById(int id)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].Id == id)
                    {
                        return i;
                    }
                }
                return -1;
            }
        }


        /// <summary>
        /// One lock-out period of a car, with local-time bounds. It exposes its Id through GetId
        /// for the IId interface.
        /// </summary>
        public class CLockout : IId
        {
            public int Id;
            public int IdCar;
            public DateTime DateFrom;
            public DateTime DateTo;
            public string Type;
            public string Note;
            public string IdExternal;
            public bool Valid;
            public bool Visible = true;

            /// <summary>
            /// Only checked in ToString: a null m_L makes ToString return an empty string.
            /// </summary>
            private Localizer m_L;

            /// <summary>
            /// Leaves m_L null, so such an object formats as an empty string.
            /// </summary>
            public CLockout()
            {
                m_L = null;
            }

            public CLockout(ETDataReader rd, Localizer L)
            {
                // m_L is stored only here; Load itself does not set it.
                m_L = L;
                Load(rd, L);
            }

            public void Load(ETDataReader rd, Localizer L)
            {
                // Both dates are converted with ToLocalTime, so later comparisons against
                // DateTime.Now use the same local clock.
                Id = rd.GetInt32("id");
                IdCar = rd.GetInt32("id_car");
                DateFrom = rd.GetDateTime("date_from").ToLocalTime();
                DateTo = rd.GetDateTime("date_to").ToLocalTime();
                Type = rd.GetString("type");
                Note = rd.GetString("note");
                // Valid is true only when the column equals 1; 0, 2 or any other value gives
                // false.
                Valid = (rd.GetInt32("valid") == 1);
                // id_external is read as an integer and stored as its decimal text, whereas the
                // other items read it as a string.
                IdExternal = rd.GetInt32("id_external").ToString();
            }

            /// <summary>
            /// Gives both dates as dd.MM.yy HH:mm, then Type, then Note in parentheses when
            /// non-empty. With an empty Note, the text ends with Type followed by a space, because
            /// the format keeps the blank before {3}.
            /// </summary>
            public override string ToString()
            {
                if (m_L == null)
                    return string.Empty;
                return string.Format("{0:dd.MM.yy HH:mm} - {1:dd.MM.yy HH:mm} - {2} {3}", DateFrom, DateTo, Type, Note.Length > 0 ? string.Format("({0})", Note) : string.Empty);
            }

            /// <summary>
            /// Exposes Id as required by the IId interface.
            /// </summary>
            public int GetId { get { return Id; } }
        }

        public partial class CLockouts : List<CLockout>, IColumnDefinition
        {
            /// <summary>
            /// m_DBCP and m_L are set only by the four-argument constructor, and Load uses both;
            /// the parameterless constructor leaves them null.
            /// </summary>
            private DB_CP m_DBCP;
            private Localizer m_L;
            /// <summary>
            /// Selected position; -1 after Load means none.
            /// </summary>
            private int m_iSelected;

            /// <summary>
            /// Creates an empty collection with no connection; GetActualByIdCar uses it only to
            /// gather results.
            /// </summary>
            public CLockouts()
            {
            }

            /// <summary>
            /// The connection and Localizer must be stored before Load, which reads them from the
            /// fields rather than from parameters.
            /// </summary>
            public CLockouts(DB_CP DBCP, Localizer L, int id_car, bool actual_only)
            {
                m_DBCP = DBCP;
                m_L = L;
                Load(id_car, actual_only);
            }

            public void Load(int id_car, bool actual_only)
            {
                ETDataReader rd;
                string str_sql;
                ETSQLClass sql = new ETSQLClass();
                m_iSelected = -1;
                Clear();

                str_sql = string.Format("exec etuser.CarLockout_Get @id_car = {0}, @actual = {1}", id_car, actual_only ? 1 : 0);
                rd = sql.GetDr(m_DBCP, str_sql, ProcType.OutputTable);
                while (rd.Read())
                {
                    Add(new CLockout(rd, m_L));
                }
                rd.Close();
            }

            /// <summary>
            /// Sets Visible back to true on every item, undoing any hiding done through the Visible
            /// flag.
            /// </summary>
            public void Reset()
            {
                foreach (CLockout x in this)
                    x.Visible = true;
            }

            /// <summary>
            /// Removes the first lock-out with the id by a linear scan, keeping the selection on
            /// the same item or clearing it when that item is removed.
            /// </summary>
            public void RemoveById(int id)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].Id == id)
                    {
                        if (i == m_iSelected)
                        {
                            m_iSelected = -1;
                        }
                        else if (i < m_iSelected)
                        {
                            m_iSelected--;
                        }
                        RemoveAt(i);
                        return;
                    }
                }
            }

            /// <summary>
            /// Filters the loaded items in memory, with no database call: it keeps items for id_car
            /// whose DateTo is strictly later than now. The result holds the same CLockout objects,
            /// so changing Visible on one shows in both lists.
            /// </summary>
            public CLockouts GetActualByIdCar(int id_car)
            {
                DateTime now = DateTime.Now;
                CLockouts ret = new CLockouts();

                for (int i = 0; i < Count; i++)
                {
                    if (this[i].IdCar == id_car)
                    {
                        // Comparing Ticks ignores DateTimeKind. Both values are local here, so an
                        // item ending exactly at now is excluded.
                        if (this[i].DateTo.Ticks > now.Ticks)
                        {
                            ret.Add(this[i]);
                        }
                    }
                }
                return ret;
            }

            /// <summary>
            /// Returns the first position whose Id matches, or -1 when none does.
            /// </summary>
            public int GetIndexById(int id)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].Id == id)
                    {
                        return i;
                    }
                }
                return -1;
            }
        }
    }
}
