/*
 * Loads reference data (work types, transport systems, price types, currencies, price categories,
 * toll types, centres, order types, restrictions, car types, groups, filter items and change
 * records) from stored procedures into typed row objects and list or dictionary collections. Each
 * collection builds an ETSQLClass, runs one query through GetDr, turns every row into an item, and
 * closes the reader. The centre, transport-system and car-type lists also keep an id-to-index map
 * that must be updated on every add or remove. Three lists implement the grid-filter column
 * interface, so a grid reads them through Columns, Rows, RowVisible and SelectedRow. Changes keeps
 * a last-read id between calls, so each Load asks only for newer change records.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Common
{
    /// <summary>
    /// Summary description for SpedUtils.
    /// </summary>
    public partial class SpedUtils
    {
        /// <summary>
        /// Seven message ids in a public static field that is not readonly, so any caller can
        /// change an entry for every user of the array.
        /// </summary>
        public static int[] DriverJobTypeMsg = new int[] { 0, 40323, 40324, 40325, 40371, 40385, 40387 };

        #region [ Terminal_Types ] class CWorkType
        /// <summary>
        /// Poskytuje informace o jednotlivých pracovních typech
        /// </summary>
        public class CWorkType
		{
            public Byte Flag;
            public int IdMsg;
            public string WorkCode;
            public string Name;

            /// <summary>
            /// Konstruktor
            /// </summary>
            /// <param name="rd"></param>
            /// <param name="L"></param>
            public CWorkType(ETDataReader rd, Localizer L)
            {
                // Reads the three raw columns first, because Name below is built from IdMsg and
                // WorkCode.
                this.Flag = rd.GetByte("flag");
                this.IdMsg = rd.GetInt32("id_msg");
                this.WorkCode = rd.GetString("work_code");
                // The display name comes from the localizer, keyed by the row's message id, with
                // the row's work code as the second argument.
                this.Name = L.GetString(this.IdMsg, this.WorkCode);
            }

            /// <summary>
            /// Override
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // List controls show a work type by its localized name.
                return Name;
            }
		}
        #endregion [ Terminal_Types ] class

        #region [ Terminal_Types ] class CWorkTypes
        /// <summary>
        /// Kolekce informací o pracovních typech
        /// </summary>
        public class CWorkTypes : List<CWorkType>
		{
            /// <summary>
            /// Chains to the three-argument constructor with Flag 2, so both constructors run the
            /// same query.
            /// </summary>
            public CWorkTypes(CommonObjects.DB_CP DBCP, Localizer L)
                : this(DBCP, L, 2)
            {
            }

            public CWorkTypes(CommonObjects.DB_CP DBCP, Localizer L, int Flag)
            {
                ETSQLClass os = new ETSQLClass();

                // The flag is formatted into the procedure call, e.g. Flag 2 gives "exec
                // ETUser.Terminal_TypesGet @flag = 2".
                string sQuery = String.Format("exec ETUser.Terminal_TypesGet @flag = {0}", Flag);
                ETDataReader rd = os.GetDr(DBCP, sQuery, ProcType.OutputReturnTable);

                // One CWorkType per returned row, in the order the procedure returns them; an
                // empty result leaves the list empty.
                while (rd.Read())
                    Add(new CWorkType(rd, L));
                rd.Close();
            }

            /// <summary>
            /// Vraci nazev pracovniho typu podle WorkCode.
            /// </summary>
            /// <param name="WorkCode"></param>
            /// <returns></returns>
            public string GetName(string WorkCode)
            {
                // Linear search that returns the name of the first item with an equal code. If
                // nothing matches, the code itself comes back, e.g. GetName("XY") returns "XY"
                // when no work type has that code, so callers always get a displayable string.
                foreach (CWorkType PT in this)
                    if (PT.WorkCode == WorkCode)
                        return PT.Name;
                return WorkCode;
            }
		}
        #endregion [ Terminal_Types ] class

        #region [ Transport_System ] class CTransportSystem
        /// <summary>
        /// Informace o jednotlivém dopravním systému.
        /// </summary>
        public class CTransportSystem
        {
            /// <summary>
            /// Key of the id-to-index map in CTransportSystems; it must be unique within one loaded
            /// list.
            /// </summary>
            public int Id;
            public string Name;
            /// <summary>
            /// Set to an empty string by the parameterless constructor, so ToString can test its
            /// Length without a null check on objects made that way.
            /// </summary>
            public string IdExternal;

            /// <summary>
            /// Shown or hidden flag that the grid reads and writes through
            /// CTransportSystems.RowVisible; it starts true.
            /// </summary>
            public bool Visible = true;

            /// <summary>
            /// Used by CTransportSystems.Find for an unknown id: the result has Id 0, an empty
            /// IdExternal and a null Name.
            /// </summary>
            public CTransportSystem()
            {
                IdExternal = string.Empty;
            }

            /// <summary>
            /// Loads one transport system by id; only the first row is used, and an empty result
            /// throws an exception with the text "Record not found".
            /// </summary>
            public CTransportSystem(CommonObjects.DB_CP DBCP, Localizer L, int IdTransportSystem)
            {
                ETSQLClass os = new ETSQLClass();
                ETDataReader rd;

                string sQuery = String.Format("execute ETUser.TransportSystem_Get @id = {0}", IdTransportSystem);
                rd = os.GetDr(DBCP, sQuery, ProcType.OutputReturnTable);

                if (rd.Read())
                    this.Load(rd, L);
                else
                    throw new System.Exception("Record not found");

                rd.Close();
            }

            /// <summary>
            /// Konstruktor
            /// </summary>
            /// <param name="rd"></param>
            /// <param name="L"></param>
            public CTransportSystem(ETDataReader rd, Localizer L)
            {
                // Fills the fields from the reader's current row, so the caller must already have
                // called Read.
                Load(rd, L);
            }

            /// <summary>
            /// Nacte atributy z radky dat
            /// </summary>
            /// <param name="rd"></param>
            /// <param name="L"></param>
            public void Load(ETDataReader rd, Localizer L)
            {
                // Name is localized from id_msg with the row's name as the second argument, the
                // same pattern as CWorkType.
                Id = rd.GetInt32("id");
                IdExternal = rd.GetString("id_external");
                Name = L.GetString(rd.GetInt32("id_msg"), rd.GetString("name"));
            }


            /// <summary>
            /// Override
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // IdExternal is prefixed with " - " only when it is non-empty, e.g. "12 - Rail" or
                // just "Rail".
                return string.Format("{0}{1}", IdExternal.Length > 0 ? IdExternal + " - " : "", Name);
            }
        }
        #endregion [ Transport_System ] class

        #region [ Transport_System ] class CTransportSystems
        /// <summary>
        /// Kolekce informaci o dopravních systémech
        /// </summary>
        public class CTransportSystems : List<CTransportSystem>, Common.Forms.GridFilter.IColumnDefinition
        {
            /// <summary>
            /// Index of the selected row in the grid, or -1 for none; Load resets it, and
            /// RemoveById shifts it when rows before it are removed.
            /// </summary>
            private int m_iSelected = -1;
            /// <summary>
            /// Maps each item's Id to its position in the list. Add, RemoveAt and Load keep it in
            /// step with the list, and GetIndexById and Find read it.
            /// </summary>
            Dictionary<int, int> m_datah;

            /// <summary>
            /// The map must exist before Load runs, because Load clears it and Add writes to it.
            /// </summary>
            public CTransportSystems(CommonObjects.DB_CP DBCP, Localizer L)
            {
                m_datah = new Dictionary<int, int>();
                Load(DBCP, L);
            }

            /// <summary>
            /// Načte seznam dopravních systémů.
            /// </summary>
            /// <param name="DBCP"></param>
            /// <param name="L"></param>
            public void Load(CommonObjects.DB_CP DBCP, Localizer L)
            {
                // Both the list and the id map are emptied, as in CCentres and CCarTypes.
                m_iSelected = -1;
                Clear();
                m_datah.Clear();

                ETSQLClass os = new ETSQLClass();

                string sQuery = String.Format("execute ETUser.TransportSystem_Get");
                ETDataReader rd = os.GetDr(DBCP, sQuery, ProcType.OutputReturnTable);

                // Inside this class Add resolves to the private overload below, so every loaded
                // item is also entered in m_datah.
                while (rd.Read())
                    Add(new CTransportSystem(rd, L));
                rd.Close();
            }

            /// <summary>
            /// Records the index before appending: with 3 items, a new id maps to 3, which is the
            /// slot base.Add fills. If the procedure returns the same id twice, Dictionary.Add
            /// throws ArgumentException and the second item is not appended.
            /// </summary>
            private void Add(CTransportSystem ts)
            {
                m_datah.Add(ts.Id, Count);
                base.Add(ts);
            }

            /// <summary>
            /// Removes the item at i and renumbers every later item, because each one moves down
            /// one slot. E.g. ids [7, 9, 4] at 0, 1, 2: removing index 0 leaves 9 at 0 and 4 at 1.
            /// An index at or past Count does nothing.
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
            /// An unknown id does nothing. The selection is cleared if the removed row was
            /// selected, or moved down one if the row was before it. E.g. selected 3, removing
            /// index 1 gives selected 2 and keeps the same item selected.
            /// </summary>
            public void RemoveById(int id)
            {
                if (m_datah.ContainsKey(id))
                {
                    int i = m_datah[id];
                    if (i == m_iSelected)
                        m_iSelected = -1;
                    else if (i < m_iSelected)
                        m_iSelected--;
                    RemoveAt(i);
                }
            }

            /// <summary>
            /// Vraci index podle id.
            /// </summary>
            /// <param name="id"></param>
            /// <returns></returns>
            public int GetIndexById(int id)
            {
                // A constant-time lookup through the map; -1 means the id is not loaded.
                if (m_datah.ContainsKey(id))
                    return m_datah[id];
                else
                    return -1;
            }

            /// <summary>
            /// Najde dopravni system podle id.
            /// </summary>
            /// <param name="id"></param>
            /// <returns></returns>
            public CTransportSystem Find(int id)
            {
                // Never returns null: a missing id yields a fresh empty CTransportSystem, so
                // callers cannot tell "not found" by a null check and must compare Id or use
                // GetIndexById.
                if (m_datah.ContainsKey(id))
                    return this[m_datah[id]];
                else
                    return new CTransportSystem();
            }

            #region [ IColumnDefinition ]

            /// <summary>
            /// A new list is built on every read. Its keys "order", "id_external" and "name" must
            /// match the cases in Rows, or the grid gets null for that column.
            /// </summary>
            public List<Common.Forms.GridFilter.CColumnDefinition> Columns
            {
                get
                {
                    return new List<Common.Forms.GridFilter.CColumnDefinition>()
                    {
                        new Common.Forms.GridFilter.CColumnDefinition("order", null, 10301, 40, typeof(int)),
                        new Common.Forms.GridFilter.CColumnDefinition("id_external", null, 10238, 100, typeof(string)),
                        new Common.Forms.GridFilter.CColumnDefinition("name", null, 10304, 300, typeof(string))
                    };
                }
            }

            /// <summary>
            /// A null column name returns the item itself. "order" is a 1-based row number (index 0
            /// shows 1), and unknown names return null. An out-of-range i throws from the list
            /// indexer.
            /// </summary>
            public Object Rows(int i, string name)
            {
                switch (name)
                {
                    case null: { return this[i]; }
                    case "order": { return i + 1; }
                    case "id_external": { return this[i].IdExternal; }
                    case "name": { return this[i].Name; }
                    default:
                        return null;
                }
            }

            /// <summary>
            /// Counts every loaded row, whatever each row's Visible flag holds.
            /// </summary>
            public int RowCountAll
            {
                get
                {
                    return Count;
                }
            }

            /// <summary>
            /// Plain storage for the grid; the setter does not check the value against Count.
            /// </summary>
            public int SelectedRow
            {
                get
                {
                    return m_iSelected;
                }
                set { m_iSelected = value; }
            }

            /// <summary>
            /// Acts as getter and setter at once: a non-null b is cast to bool and stored, then the
            /// current flag is returned. A non-bool b throws InvalidCastException.
            /// </summary>
            public bool RowVisible(int i, Object b)
            {
                if (b != null)
                    this[i].Visible = (bool)b;
                return this[i].Visible;
            }

            /// <summary>
            /// Gives the grid the database id for a row position, which is the reverse of
            /// GetIndexById.
            /// </summary>
            public int Id(int i)
            {
                return this[i].Id;
            }

            #endregion [ IColumnDefinition ]
        }
        #endregion [ Transport_System ] class

        #region [ Price_Type ] class CPriceType
        /// <summary>
        /// Informace o hodnotě v cenovém kontraktu.
        /// </summary>
        public class CPriceType
        {
            /// <summary>
            /// NA is -1 and the named members count up from Order = 0 to FlatSum = 7; the database
            /// "id" column is cast straight onto these values.
            /// </summary>
            public enum TYPES
            {
                NA = -1,
                Order,
                Weight,
                Volume,
                Distance,
                Pack,
                Contract,
                Litre,
                FlatSum
            }

            public int IdMsg;
            public string IdExternal;
            public string Description;
            public string Message;
            public TYPES ETType;

            /// <summary>
            /// A null reader builds the placeholder entry that CPriceTypes always adds first;
            /// otherwise the fields come from the current row.
            /// </summary>
            public CPriceType(ETDataReader rd, Localizer L)
            {
                if (rd == null)
                {
                    this.ETType = TYPES.NA;
                    this.IdMsg = 10390; // N/A
                    this.IdExternal = string.Empty;
                    this.Description = string.Empty;
                }
                else
                {
                    try
                    {
                        // Casting an int to an enum never fails in C#, so an id of 12 becomes an
                        // unnamed TYPES value. Only an exception from reading the column itself
                        // falls back to NA.
                        this.ETType = (TYPES)rd.GetInt32("id");
                    }
                    catch (Exception)
                    {
                        this.ETType = TYPES.NA;
                    }

                    // The remaining columns are read outside the try, so a failure there
                    // propagates to the caller.
                    this.IdExternal = rd.GetString("id_external");
                    this.Description = rd.GetString("description");
                    this.IdMsg = rd.GetInt32("id_msg");
                }

                // Computed for both branches; the placeholder passes an empty Description along
                // with its fixed message id.
                Message = L.GetString(this.IdMsg, Description);
            }

            public override string ToString()
            {
                // List controls show the localized message.
                return Message;
            }
        }
        #endregion [ Price_Type ] class

        #region [ Price_Type ] class CPriceTypes
        /// <summary>
        /// Kolekce hodnot pro cenové kontrakty.
        /// </summary>
        public class CPriceTypes : Dictionary<CPriceType.TYPES, CPriceType>
        {
            /// <summary>
            /// Keys each entry by its ETType, so two entries with the same type make Dictionary.Add
            /// throw ArgumentException.
            /// </summary>
            private void Add(CPriceType pt)
            {
                base.Add(pt.ETType, pt);
            }

            public CPriceTypes(CommonObjects.DB_CP DBCP, Localizer L)
            {
                ETDataReader rd;
                ETSQLClass os = new ETSQLClass();
                string sQuery;

                sQuery = "execute ETUser.PriceType_Get";
                rd = os.GetDr(DBCP, sQuery, ProcType.OutputReturnTable);

                // The NA placeholder goes in before any row, so a row whose id is -1, or whose id
                // could not be read, collides with it and throws.
                Add(new CPriceType(null, L));
                // Rows are keyed by type, so lookups go by TYPES value and not by position.
                while (rd.Read())
                    Add(new CPriceType(rd, L));
                rd.Close();
            }
        }
        #endregion [ Price_Type ] class

        #region [ Currency ] class CPriceCurrency
        /// <summary>
        /// Informace o měně v cenovém kontraktu
        /// </summary>
        public class CPriceCurrency
        {
            public int Id;
            public string Code;
            public string Name;
            public string Abbrev;

            /// <summary>
            /// Konstruktor
            /// </summary>
            /// <param name="rd"></param>
            /// <param name="L"></param>
            public CPriceCurrency(ETDataReader rd, Localizer L)
            {
                // Reads all four columns directly; the localizer argument is not consulted for
                // currencies.
                this.Id = rd.GetInt32("id");
                this.Code = rd.GetString("currency_code");
                this.Name = rd.GetString("currency_text");
                this.Abbrev = rd.GetString("abbrev");
            }

            /// <summary>
            /// Override
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // Currencies are displayed by their code.
                return Code;
            }
        }
        #endregion [ Currency ] class

        #region [ Currency ] class CPriceCurrencies
        /// <summary>
        /// Kolekce informací o měnách v cenovém kontraktu
        /// </summary>
        public class CPriceCurrencies : List<CPriceCurrency>
        {
            /// <summary>
            /// Loads every currency row in procedure order into a plain list with no id lookup.
            /// </summary>
            public CPriceCurrencies(CommonObjects.DB_CP DBCP, Localizer L)
            {
                ETSQLClass os = new ETSQLClass();
                ETDataReader rd;

                String squery = String.Format("exec etuser.Currency_Get");
                rd = os.GetDr(DBCP, squery, ProcType.OutputReturnTable);

                while (rd.Read())
                    Add(new CPriceCurrency(rd, L));
                rd.Close();
            }
        }
        #endregion [ Currency ] class

        #region [ KindOf_Contract_Price ] class CPriceCategory
        /// <summary>
        /// Informace o kategorii v cenovém kontraktu
        /// </summary>
        public class CPriceCategory
        {
            public int Id;
            public string IdExternal;
            public int IdMsg;
            public string Message;

            /// <summary>
            /// Konstruktor
            /// </summary>
            /// <param name="rd"></param>
            /// <param name="L"></param>
            public CPriceCategory(ETDataReader rd, Localizer L)
            {
                // Same pattern as CTollType: id, external id and message id, with the description
                // localized through id_msg.
                this.Id = rd.GetInt32("id");
                this.IdExternal = rd.GetString("id_external");
                this.IdMsg = rd.GetInt32("id_msg");
                this.Message = L.GetString(this.IdMsg, rd.GetString("description"));
            }

            /// <summary>
            /// Override
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return Message;
            }
        }
        #endregion [ KindOf_Contract_Price ] class

        #region [ KindOf_Contract_Price ] class CPriceCategories
        /// <summary>
        /// Kolekce informací o kategoriích v cenovém kontraktu
        /// </summary>
        public class CPriceCategories : List<CPriceCategory>
        {
            /// <summary>
            /// Loads every price category row in procedure order; there is no id lookup, so callers
            /// search the list themselves.
            /// </summary>
            public CPriceCategories(CommonObjects.DB_CP DBCP, Localizer L)
            {
                ETSQLClass os = new ETSQLClass();
                ETDataReader rd;

                String squery = String.Format("exec etuser.PriceCategory_Get");
                rd = os.GetDr(DBCP, squery, ProcType.OutputReturnTable);

                while (rd.Read())
                    Add(new CPriceCategory(rd, L));
                rd.Close();
            }
        }
        #endregion [ KindOf_Contract_Price ] class

        #region [ Toll_Type ] class CTollType
        /// <summary>
        /// Informace o typu mýtného.
        /// </summary>
        public class CTollType
        {
            public int Id;
            public string IdExternal;
            public int IdMsg;
            public string Message;

            /// <summary>
            /// Konstruktor
            /// </summary>
            /// <param name="rd"></param>
            /// <param name="L"></param>
            public CTollType(ETDataReader rd, Localizer L)
            {
                // Message is localized from id_msg, with the row's description as the second
                // argument.
                this.Id = rd.GetInt32("id");
                this.IdExternal = rd.GetString("id_external");
                this.IdMsg = rd.GetInt32("id_msg");
                this.Message = L.GetString(this.IdMsg, rd.GetString("description"));
            }

            /// <summary>
            /// Override
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return Message;
            }
        }
        #endregion [ Toll_Type ] class

        #region [ Toll_Type ] class CTollTypes
        /// <summary>
        /// Kolekce informací o typech mýtného
        /// </summary>
        public class CTollTypes : List<CTollType>
        {
            /// <summary>
            /// Loads every toll type row in procedure order into a plain list.
            /// </summary>
            public CTollTypes(CommonObjects.DB_CP DBCP, Localizer L)
            {
                ETSQLClass os = new ETSQLClass();
                ETDataReader rd;

                String squery = String.Format("exec etuser.TollType_Get");
                rd = os.GetDr(DBCP, squery, ProcType.OutputReturnTable);

                while (rd.Read())
                    Add(new CTollType(rd, L));
                rd.Close();
            }
        }
        #endregion [ Toll_Type ] class

        #region [ Centre ] class CCentre
        /// <summary>
        /// Informace o středisku.
        /// </summary>
        public class CCentre
        {
            /// <summary>
            /// Id -1 is the special "not set" centre: the parameterless constructor uses it and
            /// Load picks a localized name for it.
            /// </summary>
            public int Id;
            public string Name;
            public string IdExternal;
            public bool Visible = true;

            /// <summary>
            /// Used by CCentres.Find for an unknown id; ToString on it gives "-" because IdExternal
            /// is empty.
            /// </summary>
            public CCentre()
            {
                Id = -1;
                IdExternal = string.Empty;
                Name = "-";
            }

            /// <summary>
            /// Single-centre load. It passes ProcType.OutputTable where the transport-system
            /// version passes OutputReturnTable, and it throws "Record not found" when no row comes
            /// back.
            /// </summary>
            public CCentre(CommonObjects.DB_CP DBCP, Localizer L, int IdCentre)
            {
                ETSQLClass os = new ETSQLClass();
                ETDataReader rd;

                string sQuery = String.Format("execute ETUser.Centre_Get @id = {0}", IdCentre);
                rd = os.GetDr(DBCP, sQuery, ProcType.OutputTable);

                if (rd.Read())
                    this.Load(rd, L);
                else
                    throw new System.Exception("Record not found");

                rd.Close();
            }

            /// <summary>
            /// Konstruktor
            /// </summary>
            /// <param name="rd"></param>
            /// <param name="L"></param>
            public CCentre(ETDataReader rd, Localizer L)
            {
                Load(rd, L);
            }

            /// <summary>
            /// Nacte atributy z radky dat
            /// </summary>
            /// <param name="rd"></param>
            /// <param name="L"></param>
            public void Load(ETDataReader rd, Localizer L)
            {
                // For id -1 the name column is not read; the localizer is asked for message 10388
                // with "nezadano" as the second argument.
                Id = rd.GetInt32("id");
                IdExternal = rd.GetString("id_external");

                if (Id == -1)
                    Name = L.GetString(10388, "nezadano");
                else
                    Name = rd.GetString("name");
            }

            /// <summary>
            /// Override
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // Same layout as CTransportSystem: "code - name", or only the name when the code
                // is empty.
                return string.Format("{0}{1}", IdExternal.Length > 0 ? IdExternal + " - " : "", Name);
            }
        }
        #endregion [ Centre ] class

        #region [ Centre ] class CCentres
        /// <summary>
        /// Kolekce informací o střediscích
        /// </summary>
        public class CCentres : List<CCentre>, Common.Forms.GridFilter.IColumnDefinition
        {
            /// <summary>
            /// Selected grid row, or -1; kept in step by Load and RemoveById exactly as in
            /// CTransportSystems.
            /// </summary>
            private int m_iSelected = -1;
            /// <summary>
            /// Id-to-index map with the same rules as in CTransportSystems; a duplicate centre id
            /// makes Add throw.
            /// </summary>
            Dictionary<int, int> m_datah;

            public CCentres(CommonObjects.DB_CP DBCP, Localizer L)
            {
                m_datah = new Dictionary<int, int>();
                // The map is created before Load, which clears and refills it.
                Load(DBCP, L);
            }

            /// <summary>
            /// Načte seznam center.
            /// </summary>
            /// <param name="DBCP"></param>
            /// <param name="L"></param>
            public void Load(CommonObjects.DB_CP DBCP, Localizer L)
            {
                // Reload resets the selection and empties both the list and the map before
                // querying, so reloading never keeps stale indexes.
                m_iSelected = -1;
                this.Clear();
                m_datah.Clear();

                ETSQLClass os = new ETSQLClass();
                ETDataReader rd;
                string sQuery = String.Format("execute ETUser.Centre_Get");

                rd = os.GetDr(DBCP, sQuery, ProcType.OutputTable);

                while (rd.Read())
                    this.Add(new CCentre(rd, L));
                rd.Close();
            }

            /// <summary>
            /// Stores Count as the new item's index before base.Add appends it, so map and list
            /// positions match.
            /// </summary>
            private void Add(CCentre centre)
            {
                m_datah.Add(centre.Id, Count);
                base.Add(centre);
            }

            /// <summary>
            /// Renumbers every later entry after removal; e.g. removing index 1 of ids [3, 5, 8]
            /// maps 8 to 1. An index at or past Count is ignored.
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
            /// Adjusts the selection before removing: a selected row is deselected, and a selection
            /// after the removed row moves down by one.
            /// </summary>
            public void RemoveById(int id)
            {
                if (m_datah.ContainsKey(id))
                {
                    int i = m_datah[id];
                    if (i == m_iSelected)
                        m_iSelected = -1;
                    else if (i < m_iSelected)
                        m_iSelected--;
                    RemoveAt(i);
                }
            }

            /// <summary>
            /// Vraci index podle id.
            /// </summary>
            /// <param name="id"></param>
            /// <returns></returns>
            public int GetIndexById(int id)
            {
                if (m_datah.ContainsKey(id))
                    return m_datah[id];
                else
                    return -1;
            }

            /// <summary>
            /// Najde stredisko podle id.
            /// </summary>
            /// <param name="id"></param>
            /// <returns></returns>
            public CCentre Find(int id)
            {
                // A missing id returns a new CCentre with Id -1 and Name "-", never null.
                if (m_datah.ContainsKey(id))
                    return this[m_datah[id]];
                else
                    return new CCentre();
            }

            #region [ IColumnDefinition ]

            /// <summary>
            /// Built fresh on each read; the keys match the cases handled by Rows.
            /// </summary>
            public List<Common.Forms.GridFilter.CColumnDefinition> Columns
            {
                get
                {
                    return new List<Common.Forms.GridFilter.CColumnDefinition>()
                    {
                        new Common.Forms.GridFilter.CColumnDefinition("order", null, 10301, 40, typeof(int)),
                        new Common.Forms.GridFilter.CColumnDefinition("id_external", null, 10238, 100, typeof(string)),
                        new Common.Forms.GridFilter.CColumnDefinition("name", null, 10304, 300, typeof(string))
                    };
                }
            }

            /// <summary>
            /// A null name returns the CCentre itself, and "order" is index + 1 for display.
            /// </summary>
            public Object Rows(int i, string name)
            {
                switch (name)
                {
                    case null: { return this[i]; }
                    case "order": { return i + 1; }
                    case "id_external": { return this[i].IdExternal; }
                    case "name": { return this[i].Name; }
                    default:
                        return null;
                }
            }

            public int RowCountAll
            {
                get
                {
                    return Count;
                }
            }

            public int SelectedRow
            {
                get
                {
                    return m_iSelected;
                }
                set { m_iSelected = value; }
            }

            /// <summary>
            /// Stores b when it is not null (it must be a bool), then returns the row's flag.
            /// </summary>
            public bool RowVisible(int i, Object b)
            {
                if (b != null)
                    this[i].Visible = (bool)b;
                return this[i].Visible;
            }

            public int Id(int i)
            {
                return this[i].Id;
            }

            #endregion [ IColumnDefinition ]
        }


        #endregion [ Centre ] class

        #region [ OrderType ] class COrderType
        /// <summary>
        /// Informace o typu transportní zakázky.
        /// </summary>
        public class COrderType
        {
            /// <summary>
            /// CID holds the "type" column and serves as the short code in ToString and in the
            /// "cid" grid column.
            /// </summary>
            public int Id;
            public string CID;
            public string Name;

            public bool Visible = true;

            public COrderType(CommonObjects.DB_CP DBCP, Localizer L, int IdOrderType)
            {
                ETSQLClass os = new ETSQLClass();
                ETDataReader rd;

                string sQuery = String.Format("execute ETUser.Sped_OrderTypeGet @id = {0}", IdOrderType);
                rd = os.GetDr(DBCP, sQuery, ProcType.OutputReturnTable);

                if (rd.Read())
                    this.Load(rd, L);
                else
                    throw new System.Exception("Record not found");

                rd.Close();
            }

            /// <summary>
            /// Expects the reader to be positioned on a row already.
            /// </summary>
            public COrderType(ETDataReader rd, Localizer L)
            {
                Load(rd, L);
            }

            /// <summary>
            /// Nacte atributy z radky dat
            /// </summary>
            /// <param name="rd"></param>
            /// <param name="L"></param>
            public void Load(ETDataReader rd, Localizer L)
            {
                // CID is read for every row, including the -1 "not set" entry.
                Id = rd.GetInt32("id");
                CID = rd.GetString("type");

                // The -1 entry gets the localized "not set" text instead of the "desc" column.
                if (Id == -1)
                    Name = L.GetString(10388, "nezadano");
                else
                    Name = rd.GetString("desc");
            }

            /// <summary>
            /// Override
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // Example: CID "EXP" and Name "Export" give "EXP - Export"; an empty CID gives
                // just "Export". A null CID would throw here.
                return string.Format("{0}{1}", CID.Length > 0 ? CID + " - " : string.Empty, Name);
            }
        }
        #endregion [ OrderType ] class

        #region [ OrderType ] class COrderTypes
        /// <summary>
        /// Kolekce informací o typech tranzportních zakázek
        /// </summary>
        public class COrderTypes : List<COrderType>, Common.Forms.GridFilter.IColumnDefinition
        {
            /// <summary>
            /// Selected grid row or -1. This list has no id map, so lookups and removals scan the
            /// list.
            /// </summary>
            private int m_iSelected = -1;

            public COrderTypes(CommonObjects.DB_CP DBCP, Localizer L)
            {
                Load(DBCP, L);
            }

            /// <summary>
            /// Načte seznam typů transportních zakázek.
            /// </summary>
            /// <param name="DBCP"></param>
            /// <param name="L"></param>
            public void Load(CommonObjects.DB_CP DBCP, Localizer L)
            {
                m_iSelected = -1;
                // Only the list and the selection are reset; there is no map to clear.
                Clear();

                ETSQLClass os = new ETSQLClass();

                string sQuery = String.Format("execute ETUser.Sped_OrderTypeGet");
                ETDataReader rd = os.GetDr(DBCP, sQuery, ProcType.OutputReturnTable);

                while (rd.Read())
                    Add(new COrderType(rd, L));
                rd.Close();
            }

            /// <summary>
            /// Linear scan that removes only the first item with the id, after adjusting the
            /// selection by the same rule as the mapped lists. An unknown id changes nothing.
            /// </summary>
            public void RemoveById(int id)
            {
                for (int i = 0; i < Count; i++)
                    if (this[i].Id == id)
                    {
                        if (i == m_iSelected)
                            m_iSelected = -1;
                        else if (i < m_iSelected)
                            m_iSelected--;
                        // This is List.RemoveAt, since the class declares no index map to
                        // maintain.
                        RemoveAt(i);
                        break;
                    }
            }

            /// <summary>
            /// Vraci index podle id.
            /// </summary>
            /// <param name="id"></param>
            /// <returns></returns>
            public int GetIndexById(int id)
            {
                // Linear search returning the first matching position, or -1.
                for (int i = 0; i < this.Count; i++)
                    if (this[i].Id == id)
                        return i;
                return -1;
            }

            #region [ IColumnDefinition ]

            /// <summary>
            /// The second column key here is "cid", matching the case in Rows.
            /// </summary>
            public List<Common.Forms.GridFilter.CColumnDefinition> Columns
            {
                get
                {
                    return new List<Common.Forms.GridFilter.CColumnDefinition>()
                    {
                        new Common.Forms.GridFilter.CColumnDefinition("order", null, 10301, 40, typeof(int)),
                        new Common.Forms.GridFilter.CColumnDefinition("cid", null, 10238, 100, typeof(string)),
                        new Common.Forms.GridFilter.CColumnDefinition("name", null, 10304, 300, typeof(string))
                    };
                }
            }

            /// <summary>
            /// A null name returns the COrderType, "order" is 1-based, and "cid" returns the type
            /// code.
            /// </summary>
            public Object Rows(int i, string name)
            {
                switch (name)
                {
                    case null: { return this[i]; }
                    case "order": { return i + 1; }
                    case "cid": { return this[i].CID; }
                    case "name": { return this[i].Name; }
                    default:
                        return null;
                }
            }

            public int RowCountAll
            {
                get
                {
                    return Count;
                }
            }

            public int SelectedRow
            {
                get
                {
                    return m_iSelected;
                }
                set { m_iSelected = value; }
            }

            /// <summary>
            /// Sets the Visible flag when b is non-null (it must be a bool), then returns it.
            /// </summary>
            public bool RowVisible(int i, Object b)
            {
                if (b != null)
                    this[i].Visible = (bool)b;
                return this[i].Visible;
            }

            public int Id(int i)
            {
                return this[i].Id;
            }

            #endregion [ IColumnDefinition ]
        }

        #endregion [ OrderType ] class

        #region [ Restriction ] class CRestriction
        /// <summary>
        /// Informace o omezeních v cenovém kontraktu
        /// </summary>
        public class CRestriction
        {
            public int Id;
            public string Name;
            public string IdExternal;

            /// <summary>
            /// Konstruktor
            /// </summary>
            /// <param name="rd"></param>
            /// <param name="L"></param>
            public CRestriction(ETDataReader rd, Localizer L)
            {
                // Name is localized from id_msg with the row's name as the second argument.
                this.Id = rd.GetInt32("id");
                this.IdExternal = rd.GetString("id_external");
                this.Name = L.GetString(rd.GetInt32("id_msg"), rd.GetString("name"));
            }

            /// <summary>
            /// Override
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return Name;
            }
        }
        #endregion [ Restriction ] class

        #region [ Restriction ] class CRestrictions
        /// <summary>
        /// Kolekce informací o omezeních v cenovém kontraktu
        /// </summary>
        public class CRestrictions : List<CRestriction>
        {
            /// <summary>
            /// Loads every restriction row in procedure order into a plain list.
            /// </summary>
            public CRestrictions(CommonObjects.DB_CP DBCP, Localizer L)
            {
                ETSQLClass os = new ETSQLClass();
                ETDataReader rd;

                String squery = String.Format("execute ETUser.Restriction_Get");
                rd = os.GetDr(DBCP, squery, ProcType.OutputReturnTable);

                while (rd.Read())
                    Add(new CRestriction(rd, L));
                rd.Close();
            }
        }
        #endregion [ Restriction ] class

        #region [ CarType ] class CCarType
        /// <summary>
        /// informace o druhu vozidla
        /// </summary>
        public class CCarType
        {
            public int Id;
            public string Name;
            public string IdExternal;

            public bool Visible = true;

            /// <summary>
            /// Leaves every field at its default: Id 0, and a null Name and IdExternal.
            /// CCarTypes.Find returns such an object for an unknown id.
            /// </summary>
            public CCarType()
            {
            }

            /// <summary>
            /// Loads one car type by id; no row throws "Record not found".
            /// </summary>
            public CCarType(CommonObjects.DB_CP DBCP, Localizer L, int IdCarType)
            {
                ETSQLClass os = new ETSQLClass();
                ETDataReader rd;

                string sQuery = String.Format("execute ETUser.Sped_CarType_Get @id = {0}", IdCarType);
                rd = os.GetDr(DBCP, sQuery, ProcType.OutputReturnTable);

                if (rd.Read())
                    this.Load(rd, L);
                else
                    throw new System.Exception("Record not found");

                rd.Close();
            }

            /// <summary>
            /// Konstruktor
            /// </summary>
            /// <param name="rd"></param>
            /// <param name="L"></param>
            public CCarType(ETDataReader rd, Localizer L)
            {
                Load(rd, L);
            }

            /// <summary>
            /// Nacte atributy z radky dat
            /// </summary>
            /// <param name="rd"></param>
            /// <param name="L"></param>
            public void Load(ETDataReader rd, Localizer L)
            {
                // Id is read first because it decides where Name comes from.
                Id = rd.GetInt32("id");

                // For the -1 entry the name is localized message 10388 with "nezadano" as the
                // second argument, as for centres and order types.
                if (Id == -1)
                    Name = L.GetString(10388, "nezadano");
                else
                    Name = rd.GetString("name");

                // Read for every row, including the -1 entry.
                IdExternal = rd.GetString("id_external");
            }

            /// <summary>
            /// Override
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // Car types display only their name, without the external code.
                return Name;
            }
        }
        #endregion [ CarType ] class

        #region [ CarType ] class CCarTypes
        /// <summary>
        /// Kolekce informací o druzích vozidel
        /// </summary>
        public class CCarTypes : List<CCarType>, Common.Forms.GridFilter.IColumnDefinition
        {
            /// <summary>
            /// Selected grid row or -1, maintained like the other mapped lists.
            /// </summary>
            private int m_iSelected = -1;
            /// <summary>
            /// Id-to-index map; a duplicate car type id from the procedure makes Add throw
            /// ArgumentException.
            /// </summary>
            Dictionary<int, int> m_datah;

            public CCarTypes(CommonObjects.DB_CP DBCP, Localizer L)
            {
                m_datah = new Dictionary<int, int>();
                Load(DBCP, L);
            }

            /// <summary>
            /// Načte seznam druhů vozidel.
            /// </summary>
            /// <param name="DBCP"></param>
            /// <param name="L"></param>
            public void Load(CommonObjects.DB_CP DBCP, Localizer L)
            {
                // A reload clears the selection, the list and the map before the query runs.
                m_iSelected = -1;
                this.Clear();
                m_datah.Clear();

                ETSQLClass os = new ETSQLClass();
                ETDataReader rd;
                string sQuery = String.Format("execute ETUser.Sped_CarType_Get");

                rd = os.GetDr(DBCP, sQuery, ProcType.OutputReturnTable);

                while (rd.Read())
                    this.Add(new CCarType(rd, L));
                rd.Close();
            }

            /// <summary>
            /// Maps the id to the slot that base.Add is about to fill, i.e. the current Count.
            /// </summary>
            private void Add(CCarType ct)
            {
                m_datah.Add(ct.Id, Count);
                base.Add(ct);
            }

            /// <summary>
            /// After removal each later item moves down one slot, so its map entry is rewritten; an
            /// index at or past Count does nothing.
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
            /// Ids that are not loaded are ignored; otherwise the selection is fixed up first, then
            /// the row is removed.
            /// </summary>
            public void RemoveById(int id)
            {
                if (m_datah.ContainsKey(id))
                {
                    int i = m_datah[id];
                    if (i == m_iSelected)
                        m_iSelected = -1;
                    else if (i < m_iSelected)
                        m_iSelected--;
                    RemoveAt(i);
                }
            }

            /// <summary>
            /// Vraci index podle id.
            /// </summary>
            /// <param name="id"></param>
            /// <returns></returns>
            public int GetIndexById(int id)
            {
                if (m_datah.ContainsKey(id))
                    return m_datah[id];
                else
                    return -1;
            }

            /// <summary>
            /// Najde druh vozidla podle id.
            /// </summary>
            /// <param name="id"></param>
            /// <returns></returns>
            public CCarType Find(int id)
            {
                // Unknown ids get a new CCarType with a null Name, not null itself.
                if (m_datah.ContainsKey(id))
                    return this[m_datah[id]];
                else
                    return new CCarType();
            }

            #region [ IColumnDefinition ]

            /// <summary>
            /// Unlike the other grids, "name" comes before "id_external" here, with width 250.
            /// </summary>
            public List<Common.Forms.GridFilter.CColumnDefinition> Columns
            {
                get
                {
                    return new List<Common.Forms.GridFilter.CColumnDefinition>()
                    {
                        new Common.Forms.GridFilter.CColumnDefinition("order", null, 10301, 40, typeof(int)),
                        new Common.Forms.GridFilter.CColumnDefinition("name", null, 10304, 250, typeof(string)),
                        new Common.Forms.GridFilter.CColumnDefinition("id_external", null, 10238, 100, typeof(string))
                    };
                }
            }

            /// <summary>
            /// A null name gives the CCarType, "order" is index + 1, and unknown names give null.
            /// </summary>
            public Object Rows(int i, string name)
            {
                switch (name)
                {
                    case null: { return this[i]; }
                    case "order": { return i + 1; }
                    case "name": { return this[i].Name; }
                    case "id_external": { return this[i].IdExternal; }
                    default:
                        return null;
                }
            }

            public int RowCountAll
            {
                get
                {
                    return Count;
                }
            }

            public int SelectedRow
            {
                get
                {
                    return m_iSelected;
                }
                set { m_iSelected = value; }
            }

            /// <summary>
            /// A non-null b must be a bool; it is stored before the current flag is returned.
            /// </summary>
            public bool RowVisible(int i, Object b)
            {
                if (b != null)
                    this[i].Visible = (bool)b;
                return this[i].Visible;
            }

            public int Id(int i)
            {
                return this[i].Id;
            }

            #endregion [ IColumnDefinition ]
        }
        #endregion [ CarType ] class


        /// <summary>
        /// Informace o sloupci v gridu.
        /// </summary>
        public class Column
        {
            public string Name;
            public string Format;
            public int Width;
            public int MessageId;
            /// <summary>
            /// Position taken from a saved layout, or -1 when none was given.
            /// </summary>
            public int Index;
            /// <summary>
            /// True only when Columns.Add got saved width data for this column.
            /// </summary>
            public bool Visible;

            public Column()
            {
            }

            /// <summary>
            /// Copies the arguments as given; no value is checked.
            /// </summary>
            public Column(string name, int width, int messageid, bool visible, int index, string format)
            {
                Name = name;
                Width = width;
                MessageId = messageid;
                Visible = visible;
                Index = index;
                Format = format;
            }
        }

        public class Columns : List<Column>
        {
            /// <summary>
            /// Name lookup that returns the first column with an equal name, or null when none
            /// matches.
            /// </summary>
            public Column this[string name]
            {
                get
                {
                    for (int i = 0; i < Count; i++)
                        if (this[i].Name == name)
                            return this[i];
                    return null;
                }
            }

            /// <summary>
            /// Prida informaci o sloupci.
            /// </summary>
            /// <param name="sName"></param>
            /// <param name="iWidth"></param>
            /// <param name="iMessageID"></param>
            /// <param name="oWidth"></param>
            public void Add(string sName, int iWidth, int iMessageID, object oWidth, string sFormat)
            {
                // Without saved data the column stays hidden, keeps the passed width and gets
                // index -1.
                bool bVisible = false;

                int index = -1;
                // oWidth must be an int array of at least two entries, width then index; e.g.
                // {120, 3} makes a visible column 120 wide at index 3. Any other type throws
                // InvalidCastException.
                if (oWidth != null)
                {
                    iWidth = ((int[]) oWidth)[0];
                    bVisible = true;
                    index = ((int[]) oWidth)[1];
                }

                // Appends even when a column with this name already exists, so the name indexer
                // then finds only the first one.
                Add(new Column(sName, iWidth, iMessageID, bVisible, index, sFormat));
            }

            /// <summary>
            /// Odebere sloupec podle jmena.
            /// </summary>
            /// <param name="name"></param>
            public void Remove(string name)
            {
                // Removes only the first column with that name and stops.
                for (int i = 0; i < Count; i++)
                    if (this[i].Name == name)
                    {
                        RemoveAt(i);
                        return;
                    }
            }

            /// <summary>
            /// Default description of one known column: name, width, message id and format.
            /// </summary>
            protected class SNames
            {
                public string Name;
                public int MessageId;
                public int Width;
                public string Format;

                public SNames(string name, int width, int messageid, string format)
                {
                    Name = name;
                    Width = width;
                    MessageId = messageid;
                    Format = format;
                }
            }

            /// <summary>
            /// Import walks this array, so it must be assigned before Import is called or the
            /// foreach throws NullReferenceException.
            /// </summary>
            protected SNames[] Names;

            /// <summary>
            /// Parses a saved layout string and appends one Column per entry in Names. It returns
            /// false, adding nothing, when the version tag is not recognised.
            /// </summary>
            public bool Import(string par)
            {
                // The first field is the version tag; the rest are name/value groups separated by
                // '|'.
                string[] arr = par.Split('|');
                Hashtable names = new Hashtable();
                int start;
                // Example v1.0: "v1.0|date|80|car|60" maps date to {80, -1} and car to {60, -1}.
                // Example v2.0: "v2.0|date|80|2" maps date to {80, 2}.
                switch (arr[0])
                {
                    case "v1.0":
                        {
                            start = 1;
                            while (start < arr.Length)
                            {
                                // Two fields per entry, and the saved index is always -1. A
                                // missing width throws IndexOutOfRangeException, a non-numeric one
                                // FormatException, and a repeated name ArgumentException from
                                // Hashtable.Add.
                                names.Add(arr[start], new int[] { System.Convert.ToInt32(arr[start + 1]), -1 });
                                start = start + 2;
                            }
                        }
                        break;
                    case "v2.0":
                        {
                            start = 1;
                            while (start < arr.Length)
                            {
                                // Three fields per entry: name, width and index; a truncated last
                                // group throws IndexOutOfRangeException.
                                names.Add(arr[start], new int[] { System.Convert.ToInt32(arr[start + 1]), System.Convert.ToInt32(arr[start + 2]) });
                                start = start + 3;
                            }
                        }
                        break;
                    default:
                        return false;
                }
                // Columns are appended in Names order, not by the saved index. A name missing from
                // the string yields null saved data, which makes it hidden with its default width,
                // and saved names not in Names are ignored.
                foreach (SNames name in Names)
                    Add(name.Name, name.Width, name.MessageId, names[name.Name], name.Format);
                // The table is local, so this has no effect outside the method; any columns
                // already in the list are not removed by Import.
                names.Clear();
                return true;
            }
        }

        /// <summary>
        /// Informace o barvě v záhlaví a pozadí v gridu.
        /// </summary>
        public class ColorInfo
        {
            /// <summary>
            /// BC is the background colour and FC the foreground colour.
            /// </summary>
            public Color BC;
            public Color FC;



            /// <summary>
            /// The foreground comes first in the argument list, the reverse of the field order.
            /// </summary>
            public ColorInfo(Color cFC, Color cBC)
            {
                BC = cBC;
                FC = cFC;
            }

            /// <summary>
            /// Each int is a packed 32-bit ARGB value passed to Color.FromArgb.
            /// </summary>
            public ColorInfo(int iFC, int iBC)
            {
                BC = Color.FromArgb(iBC);
                FC = Color.FromArgb(iFC);
            }
            
        }

        /// <summary>
        /// Kolekce barev
        /// </summary>
        public class Colors : List<ColorInfo>
        {
            /// <summary>
            /// Reads the array in pairs, foreground then background: four colours give two entries.
            /// An odd length throws IndexOutOfRangeException on the last pair.
            /// </summary>
            public Colors(Color[] aColors)
            {
                for (int i = 0; i < aColors.Length; i += 2)
                    Add(new ColorInfo(aColors[i], aColors[i + 1]));
            }
        }

        /// <summary>
        /// Jednoduchý slovník ID položek filtru.
        /// Načte položky filtru podle ID skupiny
        /// </summary>
        public class FilterItems : Dictionary<int, int>
        {
            /// <summary>
            /// Nacte polozky filtru podle ID skupiny
            /// </summary>
            /// <param name="DBCP"></param>
            /// <param name="iFilter"></param>
            public FilterItems(CommonObjects.DB_CP DBCP, int iFilter)
            {
                // Builds a map from id_item to id for every item of one filter group.
                ETSQLClass os = new ETSQLClass();

                string sQuery = String.Format("execute Sped_GetFilterItems @id_group = {0}", iFilter);
                ETDataReader rd = os.GetDr(DBCP, sQuery,  ProcType.OutputTable);

                // A repeated id_item in the result makes Dictionary.Add throw ArgumentException.
                while (rd.Read())
                    Add(rd.GetInt32("id_item"), rd.GetInt32("id"));

                rd.Close();
            }
            
            /// <summary>
            /// Vraci ids of items in group with value
            /// </summary>
            public Dictionary<int, object> Items
            {
                // Returns a new dictionary with the same item ids as keys and every value null;
                // changes to it do not affect this object.
                get
                {
                    Dictionary<int, object> dObjs = new Dictionary<int, object>();

                    foreach (KeyValuePair<int, int> kvp in this)
                        dObjs.Add(kvp.Key, null);

                    return dObjs;
                }
            }
        }

        /// <summary>
        /// One change record read from the database, or a locally built marker of type None or
        /// Clear.
        /// </summary>
        public class Change
        {
            public CHANGE_TYPE Type;
            public int Id;
            public int IdItem;
            public int IdCar;
            public DateTime Date;

            /// <summary>
            /// Every id field becomes -1 and Date becomes DateTime.MinValue; true gives a Clear
            /// marker, false gives None.
            /// </summary>
            public Change(bool boClear)
            {
                Type = CHANGE_TYPE.None;
                Id = IdItem = IdCar = -1;
                Date = DateTime.MinValue;
                if (boClear)
                    Type = CHANGE_TYPE.Clear;
            }

            /// <summary>
            /// Reads id, item, type, date and car from the current row; the type int is cast onto
            /// CHANGE_TYPE without checking.
            /// </summary>
            public Change(ETDataReader rd)
            {
                Id = rd.GetInt32("id");
                IdItem = rd.GetInt32("id_item");
                Type = (CHANGE_TYPE)rd.GetInt32("type");
                // GetCmd stores the time in UTC, so the value is converted to local time for
                // display.
                Date = rd.GetDateTime("date").ToLocalTime();
                IdCar = rd.GetInt32("id_car");
            }
        }

        /// <summary>
        /// Seznam změn
        /// </summary>
        public class Changes : List<Change>
        {
            /// <summary>
            /// Id of the newest change already read; the next Load asks for changes after it.
            /// </summary>
            int m_LastId;
            /// <summary>
            /// The value m_LastId held before the last Load that returned rows; Renew restores it.
            /// </summary>
            int m_OldLastId;
            /// <summary>
            /// Connection used by Load. The parameterless constructor leaves it null and m_LastId
            /// at 0.
            /// </summary>
            CommonObjects.DB_CP m_DBCP;

            public Changes()
            {
            }

            /// <summary>
            /// Vytvori tridu zmen
            /// </summary>
            /// <param name="DBCP"></param>
            public Changes(CommonObjects.DB_CP DBCP)
            {
                // m_LastId ends as 0, so the first Load sends @last_id = 0.
                m_LastId = -1;
                m_DBCP = DBCP;
                m_LastId = 0;
            }

            /// <summary>
            /// Zrusi posledni nacteni, pro pouziti pri chybe v LoadData.
            /// </summary>
            public void Renew()
            {
                // Rewinds one step so the same changes are fetched again. E.g. after a Load moved
                // the mark from 0 to 9, Renew sets 0, and the next Load returns the same rows
                // again.
                m_LastId = m_OldLastId;
            }

            /// <summary>
            /// Nacte informace o zmenach od posledniho nacteni.
            /// </summary>
            public void Load()
            {
                ETSQLClass os = new ETSQLClass();

                // The list holds only the batch from this call; earlier batches are dropped.
                this.Clear();

                string sQuery = String.Format("execute ETUser.Sped_ChangesGet @last_id = {0}", m_LastId);
                ETDataReader rd = os.GetDr(m_DBCP, sQuery, ProcType.OutputTable);

                while (rd.Read())
                    this.Add(new Change(rd));
                rd.Close();

                // An empty result leaves both ids unchanged, so a Renew after it rewinds to the
                // mark from before the previous non-empty Load.
                if (Count > 0)
                {
                    // The new mark is the Id of the last row, so the procedure's rows must come in
                    // ascending id order for the next Load to skip exactly what was read.
                    m_OldLastId = m_LastId;
                    m_LastId = this[Count - 1].Id;
                }
            }

            /// <summary>
            /// Prida informaci o zmene, volana jen na strane spedice.
            /// </summary>
            public static void Insert(CommonObjects.DB_CP DBCP, CHANGE_TYPE Type, int ID)
            {
                // Runs the command from GetCmd; the reader is not used, so nothing is returned.
                ETSQLClass os = new ETSQLClass();
                string sQuery = GetCmd(Type, ID);
                os.Exec(DBCP, sQuery, ProcType.None);
            }

            public static string GetCmd(CHANGE_TYPE Type, int ID)
            {
                // Uses the current UTC time, e.g. type 3 and ID 42 give "... @type = 3, @id_item =
                // 42". Change(ETDataReader) converts it back to local time.
                return string.Format("execute ETUser.Sped_ChangesInsert @date = '{0:yyyyMMdd HH:mm:ss}', @type = {1}, @id_item = {2}",
                    DateTime.Now.ToUniversalTime(), (int)Type, ID);
            }
        }

        #region [ Group_Item ]
        public class CGroupItem
        {
            public int IdItem;

            /// <summary>
            /// Only the id_item column is kept.
            /// </summary>
            public CGroupItem(ETDataReader rd)
            {
                this.IdItem = rd.GetInt32("id_item");
            }
        }
        #endregion [ Group_Item ]

        #region [ Group_Items ]
        public class CGroupItems : List<CGroupItem>
        {
            /// <summary>
            /// Loads every item id of one group, in procedure order.
            /// </summary>
            public CGroupItems(CommonObjects.DB_CP DBCP, int IdGroup)
            {
                ETSQLClass os = new ETSQLClass();
                ETDataReader rd;

                string sQuery = string.Format("execute ETUser.Group_ItemGet @id_group = {0}", IdGroup);
                rd = os.GetDr(DBCP, sQuery, ProcType.OutputReturnTable);

                while (rd.Read())
                    Add(new CGroupItem(rd));
                rd.Close();
            }
        }
        #endregion [ Group_Items ]

        #region [ Group ]
        public class CGroup
        {
            public int Id;
            public int Type;
            public string Name;
            /// <summary>
            /// Left null by both constructors; nothing here fills it.
            /// </summary>
            public CGroupItems Items;

            public CGroup(ETDataReader rd)
            {
                this.Id = rd.GetInt32("id");
                this.Type = rd.GetInt32("type");
                this.Name = rd.GetString("name");

                this.Items = null;
            }

            /// <summary>
            /// A placeholder group with Id -1 and a localized name; Type stays 0 and Items stays
            /// null.
            /// </summary>
            public CGroup(Localizer L)
            {
                this.Id = -1;
                this.Name = L.GetString(32089, "N/A");
            }

            public override string ToString()
            {
                return this.Name;
            }
        }
        #endregion [ Group ]

        #region [ Groups ]
        public class CGroups : List<CGroup>
        {
            public CGroups(CommonObjects.DB_CP DBCP, EtCommonConstants.GROUP_TYPE GroupType)
            {
                ETSQLClass os = new ETSQLClass();
                ETDataReader rd;

                // The group type enum is passed as its int value.
                string sQuery = string.Format("execute ETUser.Group_Get @group_type = {0}", (int)GroupType);
                rd = os.GetDr(DBCP, sQuery, ProcType.OutputReturnTable);

                while (rd.Read())
                    Add(new CGroup(rd));
                rd.Close();
            }
        }
        #endregion [ Groups ]

    }
}
