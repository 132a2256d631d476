/*
 * Loads drivers, users, users' car access periods, driver logons and work entries from stored
 * procedures through ETSQLClass readers, turning each row into an object. Stored UTC times are
 * converted to local time on read, and local times are converted back to UTC in the query text.
 * Drivers and CUsers are lists that also implement IColumnDefinition, so a grid can ask them for
 * column definitions, cell values by column name, row visibility and a selected row; Drivers also
 * keeps ID and CID lookup tables in step with the list. Work entries share WorkBasic's type list,
 * which maps to message ids by position and from terminal types through TermT2WorkT. WorkEntry
 * keeps its per-country tolls both as a parsed dictionary and as a "v1#..." string, and builds
 * each lazily from the other.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using static Common.Forms.GridFilter;

namespace Common
{
    public partial class CommonObjects
    {
        #region Drivers
        public partial class DriverInfo : IId
        {
            /// <summary>
            /// Fills the fields from one reader row by column name. A null card_expiration becomes
            /// DateTime.MinValue. The settings group name column is read only when
            /// id_settings_group2 is not -1, so -1 acts as "no group" and gives an empty name.
            /// </summary>
            public void Load(ETDataReader rd)
            {
                ID = rd.GetInt32("id");
                IdGroup = rd.GetInt32("id_group");
                Firstname = rd.GetString("name");
                Lastname = rd.GetString("surname");
                CID = rd.GetString("cid");
                // dallas is read as a 64-bit value and narrowed; Convert.ToInt32 throws
                // OverflowException for values outside the int range rather than truncating them.
                Dallas = Convert.ToInt32(rd.GetInt64("dallas"));
                Card = rd.GetString("card");
                if (rd.IsDBNull("card_expiration"))
                    CardExpiration = DateTime.MinValue;
                else
                    CardExpiration = rd.GetDateTime("card_expiration").ToLocalTime();
                HomeCountry = rd.GetString("home_country");
                Phone = rd.GetString("phone");
                Group = rd.GetString("group");

                ExpenseCoeff = rd.GetDouble("expense_coeff");

                IdSettingsGroup2 = rd.GetInt32("id_settings_group2");
                if (IdSettingsGroup2 == -1)
                    NameSettingsGroup2 = string.Empty;
                else
                    NameSettingsGroup2 = rd.GetString("settings_group_name2");
            }

            /// <summary>
            /// An ID of -1 gives an empty string. Otherwise the result is "Lastname Firstname",
            /// followed by " (CID)" when CID is not empty; for example CID "042" gives "Lastname
            /// Firstname (042)", and an empty CID gives the name alone.
            /// </summary>
            public override string ToString()
            {
                if (ID == -1)
                    return ("");
                return (string.Format(
                    "{0}{1}",
                    Name.Trim(),
                    CID.Length > 0 ? " (" + CID.Trim() + ")" : string.Empty));
            }

            public string Name
            {
                get
                {
                    // Trimming removes the separating space when one part is empty, so a driver
                    // with only a last name gets no trailing blank.
                    return ((Lastname + " " + Firstname).Trim());
                }
            }

            /// <summary>
            /// Exposes ID through the IId interface.
            /// </summary>
            public int GetId
            {
                get
                {
                    return ID;
                }
            }
        }

        /// <summary>
        /// Driver list that also keeps two lookup tables, from ID and from CID, to the position in
        /// the list; these positions are rebuilt after SortName and after a removal.
        /// </summary>
        public class Drivers : List<DriverInfo>, IColumnDefinition
        {
            /// <summary>
            /// Index of the selected grid row, -1 when none; Load and RemoveById reset it.
            /// </summary>
            int m_iSelected;
            /// <summary>
            /// Bit flags sent to the stored procedure and read by Load and Columns. The 8 bit turns
            /// on duplicate-card filtering and the 2 bit picks the second column layout. In that
            /// second layout, the 1 and 4 bits show the select and settings group columns.
            /// </summary>
            int m_Flag;
            /// <summary>
            /// Maps a driver ID to its index in the list; only Add, Clear, RemoveAt and SortName
            /// keep it in step.
            /// </summary>
            Dictionary<int, int> datah;
            /// <summary>
            /// Maps a driver CID to its index in the list, with the same upkeep as the ID table;
            /// because it is public, writes from outside go around that upkeep.
            /// </summary>
            public Dictionary<string, int> datah2;

            /// <summary>
            /// Compares Name ("Lastname Firstname") with the current culture's string comparison,
            /// so sorting is by last name, then by first name.
            /// </summary>
            static int CompareName(DriverInfo a, DriverInfo b)
            {
                return (a.Name.CompareTo(b.Name));
            }
            
            public void SortName()
            {
                // Sort reorders the list, so the ID and CID lookup tables are rebuilt.
                Sort(CompareName);
                RebuildLookup();
            }

            /// <summary>
            /// Refills both tables from the current order by indexer assignment, so a repeated ID
            /// or CID keeps the last index instead of throwing as Add would.
            /// </summary>
            private void RebuildLookup()
            {
                datah.Clear();
                datah2.Clear();
                for (int i = 0; i < Count; i++)
                {
                    datah[this[i].ID] = i;
                    datah2[this[i].CID] = i;
                }
            }

            /// <summary>
            /// Constant-time lookup through the ID table. It returns null for an unknown ID, unlike
            /// Find(int), which returns a new empty DriverInfo.
            /// </summary>
            public DriverInfo ByID(int ID)
            {
                if (datah.ContainsKey(ID) == true)
                    return this[datah[ID]];
                return null;
            }
            /// <summary>
            /// Matches the CID exactly as stored, without the trimming that Find(string) applies,
            /// and returns null when nothing matches.
            /// </summary>
            public DriverInfo ByCID(string CID)
            {
                if (datah2.ContainsKey(CID) == true)
                    return this[datah2[CID]];
                return null;
            }

            /// <summary>
            /// Hides List.Clear so both lookup tables are emptied together with the list. As with
            /// RemoveAt, a call through a List&lt;DriverInfo&gt; reference reaches the base method
            /// and leaves the tables stale.
            /// </summary>
            public new void Clear()
            {
                base.Clear();
                datah.Clear();
                datah2.Clear();
            }
            /// <summary>
            /// Appends a driver and records its index in both tables. When aCards is given, a
            /// driver whose Card is already a key in it is skipped silently; otherwise its Card is
            /// recorded, so only the first driver per card is kept during one load.
            /// </summary>
            public void Add(DriverInfo di, Dictionary<string, object> aCards)
            {
                try
                {
                    if (aCards != null)
                    {
                        if (aCards.ContainsKey(di.Card) == true)
                            return;
                        aCards.Add(di.Card, null);
                    }

                    // This single-argument call resolves to List.Add, so the new driver sits at
                    // Count - 1, which is the index stored in both tables.
                    this.Add(di);
                    // Dictionary.Add throws ArgumentException on a repeated ID or CID. When that
                    // happens the driver is already in the list, and on a CID clash it is also
                    // already in the ID table.
                    datah.Add(di.ID, this.Count - 1);
                    datah2.Add(di.CID, this.Count - 1);
                }
                catch (Exception exc)
                {
                    throw exc;
                }
            }
            /// <summary>
            /// Hides List.RemoveAt so the lookup entries for the removed driver are dropped. The
            /// stored indices of later drivers are rebuilt.
            /// </summary>
            public new void RemoveAt(int i)
            {
                datah.Remove(this[i].ID);
                datah2.Remove(this[i].CID);
                base.RemoveAt(i);
                // After base.RemoveAt, every later driver moves down one place; for example,
                // removing index 1 of three drivers moves the third from 2 to 1, so both tables
                // are refilled.
                RebuildLookup();
            }

            /// <summary>
            /// Creates the empty lookup tables. The loading constructors chain here first so the
            /// tables exist before Load calls Clear and Add.
            /// </summary>
            public Drivers()
            {
                datah = new Dictionary<int, int>();
                datah2 = new Dictionary<string, int>();
            }
            public Drivers(DB_CP DBCP, int IdUser)
                : this(DBCP, IdUser, 0)
            {
            }
            /// <summary>
            /// m_Flag must be set before Load runs, because Load sends it to the stored procedure
            /// and checks its card bit.
            /// </summary>
            public Drivers(DB_CP DBCP, int IdUser, int Flag)
                : this()
            {
                m_Flag = Flag;
                this.Load(DBCP, IdUser);
            }
            /// <summary>
            /// Replaces the contents with the rows Driver_Get returns for IdUser and m_Flag, after
            /// clearing the selection. The card set is created for this load only and cleared
            /// afterwards, so duplicate cards are never detected across separate loads.
            /// </summary>
            public void Load(DB_CP DBCP, int IdUser)
            {
                ETSQLClass ETSQL;
                ETDataReader rdReader;
                string sSQL;
                Dictionary<string, object> aCards;

                aCards = null;
                m_iSelected = -1;
                Clear();
                if ((m_Flag & 8) != 0)
                    aCards = new Dictionary<string, object>();

                ETSQL = new ETSQLClass();
                sSQL = string.Format(
                    "exec etuser.Driver_Get @id_user = {0}, @flag = {1}",
                    IdUser, m_Flag);

                rdReader = ETSQL.GetDr(DBCP, sSQL, ProcType.OutputReturnTable);

                // Each row becomes a DriverInfo through its reader constructor and goes through
                // the card-aware Add, so the lookup tables fill as the rows arrive.
                while (rdReader.Read())
                    Add(new DriverInfo(rdReader), aCards);
                rdReader.Close();

                if (aCards != null)
                    aCards.Clear();
            }
            /// <summary>
            /// Linear scan by ID. When nothing matches, it returns a newly constructed DriverInfo
            /// instead of null, so callers always get an object.
            /// </summary>
            public DriverInfo Find(int Id)
            {
                foreach (DriverInfo driver in this)
                    if (driver.ID == Id)
                        return driver;
                return new DriverInfo();
            }
            /// <summary>
            /// Trims the argument before comparing it with each stored CID; a null argument throws
            /// NullReferenceException at Trim.
            /// </summary>
            public DriverInfo Find(string Cid)
            {
                Cid = Cid.Trim();
                foreach (DriverInfo driver in this)
                    if (driver.CID == Cid)
                        return driver;
                return new DriverInfo();
            }
            /// <summary>
            /// Linear scan that returns the position of the first driver with the ID, or -1.
            /// </summary>
            public int GetIndexById(int id)
            {
                for (int i = 0; i < Count; i++)
                    if (this[i].ID == id)
                        return i;
                return -1;
            }
            /// <summary>
            /// Removes only the first match, clears the selection, and calls the hiding RemoveAt so
            /// the lookup tables stay in step.
            /// </summary>
            public void RemoveById(int id)
            {
                for (int i = 0; i < Count; i++)
                    if (this[i].ID == id)
                    {
                        m_iSelected = -1;
                        RemoveAt(i);
                        break;
                    }
            }

            /// <summary>
            /// Builds a new column list on every read. When the 2 bit of m_Flag is clear, the
            /// columns are select, order, name, term, card and group. When it is set, they are
            /// select, settingsgroup2, cid, name, group, card and phone. Each column's name is the
            /// key that Rows answers to.
            /// </summary>
            public List<CColumnDefinition> Columns
            {
                get
                {
                    List<CColumnDefinition> columns;

                    columns = new List<CColumnDefinition>();

                    switch (m_Flag & 2)
                    {
                        case 0:
                            columns.Add(new CColumnDefinition("select", null, -1, 0, typeof(CheckBox)));
                            columns.Add(new CColumnDefinition("order", null, 10301, 40, typeof(int)));
                            columns.Add(new CColumnDefinition("name", null, 10304, 200, typeof(string)));
                            columns.Add(new CColumnDefinition("term", null, 43045, 200, typeof(string)));
                            columns.Add(new CColumnDefinition("card", null, 43046, 200, typeof(string)));
                            columns.Add(new CColumnDefinition("group", null, 43047, 220, typeof(string)));
                            return (columns);

                        case 2:
                            columns.Add(new CColumnDefinition("select", null, -1, 0, typeof(CheckBox)));
                            // In the second layout, the select column is shown only when the 1 bit
                            // of m_Flag is set; two lines below, the settings group column is
                            // shown only when the 4 bit is set.
                            columns[columns.Count - 1].Visible = ((m_Flag & 1) != 0) ? true : false;
                            columns.Add(new CColumnDefinition("settingsgroup2", null, 10038, 120, typeof(string)));
                            columns[columns.Count - 1].Visible = ((m_Flag & 4) != 0) ? true : false;
                            columns.Add(new CColumnDefinition("cid", null, 10238, 120, typeof(string)));
                            columns.Add(new CColumnDefinition("name", null, 10361, 200, typeof(string)));
                            columns.Add(new CColumnDefinition("group", null, 10303, 100, typeof(string)));
                            columns.Add(new CColumnDefinition("card", null, 43046, 200, typeof(string)));
                            columns.Add(new CColumnDefinition("phone", null, 43795, 60, typeof(string)));
                            return (columns);
                    }
                    // m_Flag & 2 can only be 0 or 2, and both values return above.
                    return (null);
                }
            }
            /// <summary>
            /// Returns a grid cell by column name. A null name gives the whole DriverInfo, "select"
            /// always starts false, "order" is the 1-based position, and an unknown name gives
            /// null.
            /// </summary>
            public object Rows(int i, string name)
            {
                switch (name)
                {
                    case null:
                        return this[i];
                    case "select":
                        return false;
                    case "settingsgroup2":
                        return this[i].NameSettingsGroup2;
                    case "order":
                        return i + 1;
                    case "name":
                        // Builds the name without Trim: Lastname alone when Firstname is empty,
                        // otherwise Lastname, a space and Firstname. The Name property differs in
                        // that it trims the whole result.
                        return (this[i].Lastname + (this[i].Firstname.Length > 0 ? " " + this[i].Firstname : ""));
                    case "cid":
                        return this[i].CID;
                    case "term":
                        // The "term" column shows the same CID value as "cid".
                        return this[i].CID;
                    case "card":
                        return this[i].Card;
                    case "group":
                        return this[i].Group;
                    case "phone":
                        return this[i].Phone;
                }
                return null;
            }
            public int RowCountAll
            {
                get { return (Count); }
            }
            public int SelectedRow
            {
                get { return m_iSelected; }
                set { m_iSelected = value; }
            }
            /// <summary>
            /// With a non-null b, stores it as the row's visibility; b must be a bool or the cast
            /// throws. In either case it returns the current visibility.
            /// </summary>
            public bool RowVisible(int i, object b)
            {
                if (b != null)
                    this[i].Visible = (bool)b;
                return this[i].Visible;
            }
            /// <summary>
            /// Returns the ID of the driver at position i for the grid.
            /// </summary>
            public int Id(int i)
            {
                return this[i].ID;
            }

        }

        /***************************************************************************************/

        public class DriverLogon
        {
            public int IdCar;
            public int IdDriver;
            public DateTime Date;

            /// <summary>
            /// Reads one logon row and converts its date from UTC to local time.
            /// </summary>
            public DriverLogon(ETDataReader rd)
            {
                IdCar = rd.GetInt32("id_car");
                IdDriver = rd.GetInt32("id_driver");
                Date = rd.GetDateTime("date").ToLocalTime();
            }
        }

        /// <summary>
        /// Logons of one driver within a period, filtered in the constructor after loading.
        /// </summary>
        public class DriverLogons : List<DriverLogon>
        {
            public DriverLogons(DB_CP DBCP, int IdDriver, DateTime From, DateTime To)
            {
                string sSQL;
                ETDataReader rdReader;
                
                ETSQLClass ETSQL = new ETSQLClass();
                // The period bounds are converted to UTC and written into the procedure call as
                // yyyyMMdd HH:mm:ss text.
                sSQL = string.Format("execute ETUser.DriverData_Get @id_driver = {0}, @date_from = '{1:yyyyMMdd HH:mm:ss}', @date_to = '{2:yyyyMMdd HH:mm:ss}'",
                    IdDriver,
                    From.ToUniversalTime(),
                    To.ToUniversalTime());
                rdReader = ETSQL.GetDr(DBCP, sSQL, ProcType.OutputTable);

                while (rdReader.Read())
                    Add(new DriverLogon(rdReader));
                rdReader.Close();

                // Walks backwards from the end; for each record, j is the nearest earlier record
                // of IdDriver. Records of IdDriver are kept. Another driver's record is dropped
                // when no IdDriver record comes before it or when its car differs from that
                // record's car. Among the same-car records of other drivers that follow one
                // IdDriver record, only the earliest survives. LastIdDriver holds the index of the
                // candidate kept so far, and is negative when there is none.
                int LastIdDriver = -1;
                for (int i = Count - 1; i >= 0; i--)
                {
                    int j;

                    for (j = i - 1; j >= 0; j--)
                        if (this[j].IdDriver == IdDriver)
                            break;
                    
                    // Example, with D as IdDriver: [D car1, X car1, Y car1, Z car2]. At i=3, Z's
                    // car differs and Z is removed. At i=2, Y becomes the candidate. At i=1, X
                    // replaces Y and Y is removed. At i=0, D resets the candidate. The result is
                    // [D car1, X car1].
                    if(this[i].IdDriver == IdDriver)
                        LastIdDriver = -1;
                    else if(j < 0 || i == 0 || this[i].IdCar != this[j].IdCar)
                    {
                        RemoveAt(i);
                        // Removing index i shifts a candidate above it down by one, so the stored
                        // index is decremented to keep pointing at it; a negative value stays
                        // negative.
                        LastIdDriver--;
                    }
                    else
                    {
                        // A lower same-car record replaces the candidate found higher up; removing
                        // above i leaves i itself unchanged.
                        if (LastIdDriver >= 0)
                            RemoveAt(LastIdDriver);
                        LastIdDriver = i;
                    }
                }

                // Second pass: among consecutive IdDriver records in the same car, only the
                // earliest is kept, so [D car1, D car1, D car2] becomes [D car1, D car2].
                for (int i = Count - 1; i >= 1; i--)
                    if (this[i].IdDriver == IdDriver && this[i - 1].IdDriver == IdDriver)
                        if (this[i].IdCar == this[i - 1].IdCar)
                            RemoveAt(i);
            }
        }
        #endregion Drivers

        #region Users
        /// <summary>
        /// A user row with rights, flags and contact data; its ToString depends on the UserFormat
        /// given when it is loaded.
        /// </summary>
        public class CUser : IId
        {
            public int Id;
            public int Rights;
            /// <summary>
            /// Grid visibility, read and written through CUsers.RowVisible.
            /// </summary>
            public bool Visible = true;
            /// <summary>
            /// Raw flag value from the row; only bit 0x10000 is interpreted, by IsLimited.
            /// </summary>
            int m_Flag;
            public string CID;
            public string Name;
            public string Phone;
            public string Email;
            public string Firstname;
            public string Lastname;
            public string Shortcut;
            public string Note;
            public string Password;
            UserFormat Format;

            public CUser(ETDataReader rd, UserFormat format)
            {
                Id = rd.GetInt32("id");
                Rights = rd.GetInt32("prava");
                CID = rd.GetString("cid");

                Name = rd.GetString("nazev");
                Firstname = rd.GetString("firstname");
                Lastname = rd.GetString("lastname");
                Shortcut = rd.GetString("abbrev");
                Phone = rd.GetString("phone");
                Email = rd.GetString("email");
                m_Flag = rd.GetInt32("flag");
                Note = rd.GetString("poznamka");
                // The password column is read untrimmed and passed through CommonMethods.unconvert
                // before being kept.
                Password = CommonMethods.unconvert(rd.GetStringNoTrim("heslo"));
                Format = format;
            }

            /// <summary>
            /// True when bit 0x10000 of the flag column is set.
            /// </summary>
            public bool IsLimited
            {
                get
                {
                    return ((m_Flag & 0x10000) != 0);
                }
            }

            /// <summary>
            /// UserFormat.Name gives Name alone; every other format gives "Name (CID)".
            /// </summary>
            public override string ToString()
            {
                switch (Format)
                {
                    case UserFormat.Name:
                        return (Name);
                    default:
                        return (string.Format("{0} ({1})", Name, CID));
                }
            }

            public int GetId
            {
                get
                {
                    return Id;
                }
            }

        }

        /// <summary>
        /// A user list that serves a grid through IColumnDefinition. The UserFormat given at load
        /// decides each user's ToString and whether the select column is visible.
        /// </summary>
        public class CUsers : List<CUser>, IColumnDefinition
        {
            UserFormat m_Format;
            /// <summary>
            /// These overloads default the format to NameCID and IdUser to -1; the -1 is passed to
            /// User_GetData unchanged.
            /// </summary>
            public CUsers(DB_CP DBCP) : this(DBCP, UserFormat.NameCID, -1) { }
            public CUsers(DB_CP DBCP, int IdUser) : this(DBCP, UserFormat.NameCID, IdUser) { }
            public CUsers(DB_CP DBCP, UserFormat format) : this(DBCP, format, -1) { }
            /// <summary>
            /// Selected grid row, -1 when none; unlike in Drivers, Load does not reset it.
            /// </summary>
            int m_iSelected = -1;

            public CUsers(DB_CP DBCP, UserFormat format, int IdUser)
            {
                Load(DBCP, format, IdUser);
            }

            /// <summary>
            /// Clears the list and fills it with one CUser per row of User_GetData for IdUser. The
            /// format is stored for Columns and also given to each user.
            /// </summary>
            public void Load(DB_CP DBCP, UserFormat format, int IdUser)
            {
                Clear();
                m_Format = format;

                ETSQLClass ETSQL = new ETSQLClass();
                string sSQL = string.Format("execute ETUser.User_GetData @id_user = {0}", IdUser);
                ETDataReader rdReader = ETSQL.GetDr(DBCP, sSQL, ProcType.OutputTable);

                while (rdReader.Read())
                    this.Add(new CUser(rdReader, format));
                rdReader.Close();
            }
            
            /// <summary>
            /// Linear scan that returns null when no user has the ID.
            /// </summary>
            public CUser Find(int Id)
            {
                foreach (CUser user in this)
                    if (user.Id == Id)
                        return user;
                return null;
            }
            /// <summary>
            /// Returns the position of the first user with the ID, or -1.
            /// </summary>
            public int GetIndexById(int id)
            {
                for (int i = 0; i < Count; i++)
                    if (this[i].Id == id)
                        return i;
                return -1;
            }
            public void RemoveById(int id)
            {
                for (int i = 0; i < Count; i++)
                    if (this[i].Id == id)
                        RemoveAt(i);
            }

            /// <summary>
            /// Builds a new column list on every read: select, cid, name, phone and email. The
            /// select column is visible only for UserListMultiselect.
            /// </summary>
            public List<CColumnDefinition> Columns
            {
                get
                {
                    List<CColumnDefinition> columns = new List<CColumnDefinition>();

                    columns.Add(new CColumnDefinition("select", null, -1, 0, typeof(CheckBox)));
                    columns[columns.Count - 1].Visible = (m_Format == UserFormat.UserListMultiselect) ? true : false;
                    columns.Add(new CColumnDefinition("cid", null, 11004, 80, typeof(string)));
                    columns.Add(new CColumnDefinition("name", null, 10304, 150, typeof(string)));
                    columns.Add(new CColumnDefinition("phone", null, 10307, 50, typeof(string)));
                    columns.Add(new CColumnDefinition("email", null, 15032, 120, typeof(string)));
                    return (columns);
                }              
            }
            /// <summary>
            /// Returns a cell value by column name. A null name gives the CUser, "select" is always
            /// false, and unknown names give null.
            /// </summary>
            public object Rows(int i, string name)
            {
                switch (name)
                {
                    case null:
                        return this[i];
                    case "select":
                        return false;
                    case "cid": 
                        return this[i].CID;
                    case "name":
                        return this[i].Name;
                    case "phone":
                        return this[i].Phone;
                    case "email":
                        return this[i].Email;
                }
                return null;
            }
            public int RowCountAll
            {
                get { return (Count); }
            }
            public int SelectedRow
            {
                get { return m_iSelected; }
                set { m_iSelected = value; }
            }
            /// <summary>
            /// Same contract as Drivers.RowVisible: a non-null b is stored as a bool, and the
            /// current visibility is returned.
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
        /// A light user record for name lookups. Name is Lastname and Firstname joined by one space
        /// without trimming, so an empty first name leaves a trailing space.
        /// </summary>
        public class CUserId
        {
            public int Id;
            public string Cid;
            public string Firstname;
            public string Lastname;
            public string Name;

            public CUserId(ETDataReader rd)
            {
                Id = rd.GetInt32("id");
                Cid = rd.GetString("cid");
                Firstname = rd.GetString("firstname");
                Lastname = rd.GetString("lastname");
                Name = Lastname + " " + Firstname; 
            }

        }

        /// <summary>
        /// Users returned by User_GetName, keyed by Id.
        /// </summary>
        public class CUsersId : Dictionary<int, CommonObjects.CUserId>
        {
            public CUsersId(DB_CP DBCP)
            {
                ETSQLClass ETSQL = new ETSQLClass();
                string sSQL = string.Format("execute ETUser.User_GetName");
                ETDataReader rdReader = ETSQL.GetDr(DBCP, sSQL, ProcType.OutputTable);

                while (rdReader.Read())
                    Add(new CUserId(rdReader));
                rdReader.Close();
            }
            /// <summary>
            /// The constructor's call picks this private overload because its argument is a
            /// CUserId. Dictionary.Add throws ArgumentException if the procedure returns the same
            /// Id twice.
            /// </summary>
            void Add(CUserId User)
            {
                base.Add(User.Id, User);
            }
        }
        #endregion Users


        #region User access / data

        /// <summary>
        /// One period during which a user may access a car.
        /// </summary>
        public class UserAccess
        {
            public int Id;
            public int IdCar;
            public string CarName; 
            public string CarSpz;
            public DateTime From;
            public DateTime To;

            public UserAccess(ETDataReader rd)
            {
                Id = rd.GetInt32("id");
                IdCar = rd.GetInt32("id_car");
                From = rd.GetDateTime("date_from").ToLocalTime();
                // A null date_to becomes DateTime.MaxValue, meaning the access has no end.
                if (rd.IsDBNull("date_to"))
                    To = DateTime.MaxValue;
                else
                    To = rd.GetDateTime("date_to").ToLocalTime();
                CarName = rd.GetString("nazev");
                CarSpz = rd.GetString("spz");
            }

            /// <summary>
            /// Builds an access that is not yet stored, marked by Id -1.
            /// </summary>
            public UserAccess(int idcar, string carname, string carspz, DateTime from, DateTime to)
            {
                Id = -1;
                IdCar = idcar;
                CarName = carname;
                CarSpz = carspz;
                From = from;
                To = to;
            }
        }

        /// <summary>
        /// Loads a user's car accesses from ClientAccessCars.
        /// </summary>
        public class UserAccesses : List<UserAccess>
        {
            public UserAccesses(int IdUser, DB_CP DBCP)
            {
                ETSQLClass ETSQL = new ETSQLClass();
                string sSQL = string.Format("execute ETUser.ClientAccessCars @id_user={0}", IdUser);
                ETDataReader rdReader = ETSQL.GetDr(DBCP, sSQL, ProcType.OutputReturnTable);

                while (rdReader.Read())
                    Add(new UserAccess(rdReader));
                rdReader.Close();
            }
        }
        #endregion

        #region Work / data

        public class DtWork
        {
            public enum Types { None, Avail, Go, Sabr, Dare, Were, Otac }
            public enum Flags { Driver = 0x01, Codriver = 0x02 }
            public enum Flags2 { Single = 0x01, Crew = 0x02 }
            public Types Type;
            public Flags Flag;
            public Flags2 Flag2;
            public DateTime From;
            public DateTime To;

            /// <summary>
            /// Negative when To is before From.
            /// </summary>
            public TimeSpan Duration
            {
                get { return (To - From); }
            }

            /// <summary>
            /// Prints both ends as dd.MM HH:mm, then the duration through
            /// CommonMethods.TimeSpanToString2, then the type and flag names.
            /// </summary>
            public override string ToString()
            {
                return (string.Format("{0:dd.MM HH:mm}-{1:dd.MM HH:mm}({2}) - {3},{4},{5}", From, To, CommonMethods.TimeSpanToString2(Duration), Type.ToString(), Flag.ToString(), Flag2.ToString()));
            }

        }

        public class DtWorks : List<DtWork>
        {
        }
        /***************************************************************************************/

        public class WorkBasic
        {
            /// <summary>
            /// -1 for entries not read from the database, as WorkEntry sets it.
            /// </summary>
            public int Id;
            public enum Flags
            {
                Driver = 0x1, Codriver = 2
            }
            /// <summary>
            /// The member order matters: MessageIds is indexed by the numeric value, so a new
            /// member must be appended here and its message id appended at the same position.
            /// </summary>
            public enum Types
            {
                None,
                Go,
                Stand,
                Load,
                Unload,
                Sabr,
                Dare,
                Were,
                LongStand,
                LoadBegin,
                UnloadBegin,
                Otac,
                OtacBegin,
                Reset,
                Fuel,
                LoadEnd,
                UnloadEnd,
                OtacEnd,
                Service,
                TrailerFuel,
                TrailerOn,
                TrailerOff,
                LoadArrival,
                UnloadArrival,
                TrailerChange,
                AdBlue,
                Frigo,
                FuelSN,
                FuelB100
            };


            Types m_Type;
            public Flags Flag;

            DateTime m_From;
            DateTime m_To;

            public Types Type
            {
                get { return m_Type; }
                set { m_Type = value; }
            }
            public DateTime From
            {
                get { return m_From; }
                set { m_From = value; }
            }
            public DateTime To
            {
                get { return m_To; }
                set { m_To = value; }
            }
            public TimeSpan Duration
            {
                get { return (To - From); }
            }

            /// <summary>
            /// Looks up MessageIds by the numeric Type. A value outside 0 to 28, such as an
            /// unexpected byte from the type column, throws IndexOutOfRangeException.
            /// </summary>
            public int MessageId
            {
                get { return MessageIds[(int)Type]; }
            }

            /// <summary>
            /// Holds one message id per Types member, in declaration order: 29 entries, from None
            /// through FuelB100.
            /// </summary>
            public static int[] MessageIds = new int[]{
                0,//None,
                40170,//Go,
                40171,//Stand,
                40172,//Load,
                40173,//Unload,
                40174,//Sabr,
                40175,//Dare,
                40176,//Were,
                40606,//LongStand,
                396,//LoadBegin,
                397,//UnloadBegin,
                40981,//Otac,
                40982,//OtacBegin,
                40983,//Reset,
                40984,//Fuel,
                398,//LoadEnd
                399,//UnloadEnd
                40991,//OtacEnd
                43144,//Service
                43145,//TrailerFuel
                43146,//TrailerOn
                43147,//TrailerOff
                413,//LoadArrival
                414,//UnloadArrival
                415,//TrailerChange
                410,//AdBlue
                443,//Frigo
                445,//FuelSN
                446//FuelB100
            };

            /// <summary>
            /// Maps a terminal record type to a work type, and several terminal types share one
            /// result: TaWo gives Load, TaBr gives Sabr, Start and Start2 give Go, and Stop gives
            /// Stand. Any type not listed gives None, and LongStand is never produced.
            /// </summary>
            static public Types TermT2WorkT(TerminalData.Types tt)
            {
                switch (tt)
                {
                    case TerminalData.Types.Dare:
                        return (Types.Dare);
                    case TerminalData.Types.Load:
                    case TerminalData.Types.TaWo:
                        return (Types.Load);
                    case TerminalData.Types.LoadArrival:
                        return (Types.LoadArrival);
                    case TerminalData.Types.LoadBegin:
                        return (Types.LoadBegin);
                    case TerminalData.Types.LoadEnd:
                        return (Types.LoadEnd);
                    case TerminalData.Types.Sabr:
                    case TerminalData.Types.TaBr:
                        return (Types.Sabr);
                    case TerminalData.Types.UnloadArrival:
                        return (Types.UnloadArrival);
                    case TerminalData.Types.Unload:
                        return (Types.Unload);
                    case TerminalData.Types.UnloadBegin:
                        return (Types.UnloadBegin);
                    case TerminalData.Types.UnloadEnd:
                        return (Types.UnloadEnd);
                    case TerminalData.Types.Otac:
                        return (Types.Otac);
                    case TerminalData.Types.OtacBegin:
                        return (Types.OtacBegin);
                    case TerminalData.Types.OtacEnd:
                        return (Types.OtacEnd);
                    case TerminalData.Types.Reset:
                        return (Types.Reset);
                    case TerminalData.Types.Fuel:
                        return (Types.Fuel);
                    case TerminalData.Types.Were:
                        return (Types.Were);
                    case TerminalData.Types.Service:
                        return (Types.Service);
                    case TerminalData.Types.TrailerFuel:
                        return (Types.TrailerFuel);
                    case TerminalData.Types.TrailerOn:
                        return (Types.TrailerOn);
                    case TerminalData.Types.TrailerOff:
                        return (Types.TrailerOff);
                    case TerminalData.Types.TrailerChange:
                        return (Types.TrailerChange);
                    case TerminalData.Types.AdBlue:
                        return (Types.AdBlue);
                    case TerminalData.Types.Frigo:
                        return (Types.Frigo);
                    case TerminalData.Types.FuelB100:
                        return (Types.FuelB100);
                    case TerminalData.Types.FuelSN:
                        return (Types.FuelSN);
                    case TerminalData.Types.Start:
                    case TerminalData.Types.Start2:
                        return (Types.Go);
                    case TerminalData.Types.Stop:
                        return (Types.Stand);
                }
                return (Types.None);
            }

        }

        /***************************************************************************************/

        public class WorkToll
        {
            public int Distance;
            public int Amount;
            public string CountryCode;
            public string CurrencyCode;

            public WorkToll(int distance, string countrycode, int amount, string currencycode)
            {
                Distance = distance;
                CountryCode = countrycode;
                Amount = amount;
                CurrencyCode = currencycode;
            }

            /// <summary>
            /// Parses one '|'-separated toll part. Only "v1" is recognised, with distance, country
            /// code, amount and currency in that order, e.g. "120|AT|350|EUR". Any other version
            /// leaves the fields at their defaults, including a null CountryCode. int.Parse throws
            /// FormatException on non-numeric parts, and a part with fewer fields throws
            /// IndexOutOfRangeException.
            /// </summary>
            public WorkToll(string ver, string s)
            {
                string[] pole = s.Split('|');

                switch (ver)
                {
                    case "v1":
                        Distance = int.Parse(pole[0]);
                        CountryCode = pole[1];
                        Amount = int.Parse(pole[2]);
                        CurrencyCode = pole[3];
                        break;

                }
            }
        }

        /// <summary>
        /// Tolls keyed by country code, with at most one entry per country.
        /// </summary>
        public class WorkTolls : Dictionary<string, WorkToll>
        {
            /// <summary>
            /// A second toll for a country already present is merged into the stored one, adding
            /// its Amount and Distance and keeping the stored CurrencyCode; for example, 100 km/50
            /// followed by 20 km/10 gives 120 km/60. The stored WorkToll object itself is changed.
            /// A null CountryCode makes ContainsKey throw ArgumentNullException.
            /// </summary>
            public void Add(WorkToll wt)
            {
                if (ContainsKey(wt.CountryCode) == true)
                {
                    this[wt.CountryCode].Amount += wt.Amount;
                    this[wt.CountryCode].Distance += wt.Distance;
                    return;
                }

                // This two-argument call goes to Dictionary.Add, not back to this overload.
                this.Add(wt.CountryCode, wt);
            }
        }
        /***************************************************************************************/

        public class WorkEntry : WorkBasic
        {
            public int IdDriver;
            public int IdCodriver;


            /// <summary>
            /// Cached string form of the tolls; null until it is loaded or built.
            /// </summary>
            string m_TollInfo;
            /// <summary>
            /// Parsed tolls, created on the first read of Tolls.
            /// </summary>
            WorkTolls m_Tolls;

            /// <summary>
            /// Returns the cached string, building it from Tolls on the first read while it is
            /// null: "v1" followed by "#distance|country|amount|currency" for each toll, e.g.
            /// "v1#120|AT|350|EUR". Once built, it is not rebuilt when Tolls changes; assigning
            /// null makes the next read rebuild it.
            /// </summary>
            public string TollInfo
            {
                get
                {
                    if (m_TollInfo == null)
                    {
                        m_TollInfo = "v1";
                        foreach(KeyValuePair<string, WorkToll> kvp in Tolls)
                        {
                            m_TollInfo += string.Format(
                                "#{0}|{1}|{2}|{3}",
                                kvp.Value.Distance,
                                kvp.Value.CountryCode,
                                kvp.Value.Amount,
                                kvp.Value.CurrencyCode);   
                        }
                    }

                    return (m_TollInfo);
                }

                // Assigning replaces only the string; a Tolls dictionary that is already parsed is
                // kept and not reparsed.
                set
                {
                    m_TollInfo = value;
                }
            }

            //#DIST|CODE|AMOUNT|CURRENCY
            public WorkTolls Tolls
            {
                // Created on the first read, either empty or parsed from the string. The string is
                // split on '#', the first part is taken as the version and each further part as
                // one toll; tolls for the same country are merged.
                get
                {
                    if (m_Tolls == null)
                    {
                        m_Tolls = new WorkTolls();
  
                        if (m_TollInfo != null)
                        {
                            string[] pole = m_TollInfo.Split('#');
                            string ver = pole[0];

                            for (int i = 1; i < pole.Length; i++)
                            {
                                m_Tolls.Add(new WorkToll(ver, pole[i]));
                            }
                        }
                    }

                    return (m_Tolls);
                }
            }

            /// <summary>
            /// An entry built in code, with Id -1, the Driver flag and no tolls yet. TollInfo is
            /// set to null so the toll string is built from Tolls on its first read.
            /// </summary>
            public WorkEntry(WorkBasic.Types type, DateTime from, DateTime to, int iddriver, int idcodriver)
            {
                Id = -1;
                Flag = Flags.Driver;
                Type = type;
                From = from;
                To = to;
                IdDriver = iddriver;
                IdCodriver = idcodriver;
                TollInfo = null;
            }

            /// <summary>
            /// Reads one work row. The type byte is cast to Types without checking, the times go
            /// from UTC to local, and a null toll_info leaves both toll forms empty until first
            /// read.
            /// </summary>
            public WorkEntry(ETDataReader rd)
            {
                Flag = Flags.Driver;
                Id = rd.GetInt32("id");
                IdDriver = rd.GetInt32("id_driver");
                IdCodriver = rd.GetInt32("id_codriver");
                Type = (WorkBasic.Types)rd.GetByte("type");
                From = rd.GetDateTime("date_from").ToLocalTime();
                To = rd.GetDateTime("date_to").ToLocalTime();
                m_TollInfo = rd.IsDBNull("toll_info") ? null : rd.GetString("toll_info");
                m_Tolls = null;
            }
        }

        /// <summary>
        /// Work entries of one car for a period. WorksDriver and WorksCodriver start null and are
        /// not filled here.
        /// </summary>
        public class Works : List<WorkEntry>, IWorks
        {
            public DriverWorks WorksDriver;
            public DriverWorks WorksCodriver;

            public Works()
            {
                WorksDriver = null;
                WorksCodriver = null;
            }
            /// <summary>
            /// Adds the rows of Car_GetWorks without clearing the list first, then passes the list
            /// and boAetr to CommonObjects.WorksRepair. The upper bound goes into the call only
            /// when dtTo is not DateTime.MaxValue, so MaxValue means no end; boToll is sent as 1 or
            /// 0.
            /// </summary>
            public void Load(DB_CP DBCP, int iCarID, DateTime dtFrom, DateTime dtTo, bool boToll, bool boAetr)
            {
                ETDataReader rdReader;
                string sSQL;

                ETSQLClass ETSQL = new ETSQLClass();
                sSQL = string.Format("execute ETUser.Car_GetWorks @id_car = {0}, @from = '{1:yyyyMMdd HH:mm:ss}'", iCarID, dtFrom.ToUniversalTime());
                if (dtTo != DateTime.MaxValue)
                    sSQL += string.Format(", @to = '{0:yyyyMMdd HH:mm:ss}'", dtTo.ToUniversalTime());
                sSQL += string.Format(", @toll_calculate = {0}", boToll?1:0);
                rdReader = ETSQL.GetDr(DBCP, sSQL, ProcType.OutputTable);

                while (rdReader.Read())
                    Add(new WorkEntry(rdReader));
                rdReader.Close();

                CommonObjects.WorksRepair(this, boAetr);
            }
            
            /// <summary>
            /// Returns the last entry, or null when the list is empty.
            /// </summary>
            public WorkEntry Last
            {
                get
                {
                    if (Count > 0)
                        return (this[Count - 1]);
                    return (null);
                }
            }

            /// <summary>
            /// Returns the entry at i, typed as WorkBasic.
            /// </summary>
            public WorkBasic Get(int i)
            {
                return this[i];
            }

            /// <summary>
            /// Inserts a copy of wb as a new WorkEntry that takes only Type, From and To; Id
            /// becomes -1, Flag becomes Driver, and both driver ids become -1.
            /// </summary>
            public void Insert(int i, WorkBasic wb)
            {
                WorkEntry we = new WorkEntry(wb.Type, wb.From, wb.To, -1, -1);
                base.Insert(i, we);
            }
        }

        public partial class DriverWork : WorkBasic
        {
            /// <summary>
            /// Car fields that DriverWork adds to WorkBasic.
            /// </summary>
            public int IdCar;
            public string CarName;
            public string CarSpz;
        }
        #endregion
    }
}
