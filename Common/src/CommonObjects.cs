/*
 * Gathers small shared types for a Windows Forms client that reads and writes a database through
 * ETSQLClass and ETDataReader. DB_CP holds the connection settings, builds a provider-specific
 * connection string from them, and loads them from the registry or an XML element. The list types
 * run a stored-procedure query, build one item per row from named columns, and close the reader
 * afterwards. CMjs and CSims feed grids through IColumnDefinition, where each key in Columns must
 * be one that Rows answers to. The request classes load and save settings rows, mapping database
 * nulls to DateTime.MinValue and DateTime.MaxValue. WorksRepair fills gaps in a work timeline and
 * merges neighbouring works.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using static Common.Forms.GridFilter;

namespace Common
{
	public partial class CommonObjects
	{
        /// <summary>
        /// Has the Comparison&lt;Simple&gt; signature, so it can be passed to
        /// List&lt;Simple&gt;.Sort to order by Name with culture-aware string comparison; a's Name
        /// must not be null or CompareTo cannot be called on it.
        /// </summary>
        public static int SimpleCompareName(CommonObjects.Simple a, CommonObjects.Simple b)
        {
            return a.Name.CompareTo(b.Name);
        }

        /// <summary>
        /// Rewrites the sequence in place in two passes: the first inserts a Stand work (Id -1)
        /// wherever a work starts after the previous one ends, and the second collapses runs so
        /// that Go and non-Go works alternate. Example: Go 8-9, Go 10-11 becomes Go 8-9, Stand
        /// 9-10, Go 10-11, while Go 8-9, Go 9-10 becomes a single Go 8-10. Works are assumed to be
        /// in time order, because only neighbours are compared.
        /// </summary>
        public static void WorksRepair(CommonObjects.IWorks works, bool boAetr)
        {
            // Walks backwards so that an Insert at i only shifts items that have already been
            // visited; the loop stops at 1 because each step compares an item with the one before
            // it.
            for (int i = works.Count - 1; i > 0; i--)
            {
                WorkBasic _before = works.Get(i - 1);
                WorkBasic _after = works.Get(i);
                // Only a strict gap gets filled: touching works (From equal to the previous To)
                // and overlapping works are left as they are.
                if (_after.From > _before.To)
                {
                    WorkBasic w = new WorkBasic();
                    w.Id = -1;
                    w.Type = WorkBasic.Types.Stand;
                    w.From = _before.To;
                    w.To = _after.From;
                    works.Insert(i, w);
                }
            }
            // Also walks backwards so that RemoveAt(i) never shifts an item that is still waiting
            // to be checked; after a merge, the widened item at i-1 is compared with its own
            // predecessor on the next step.
            for (int i = works.Count - 1; i > 0; i--)
            {
                // With boAetr set, every non-Go work from index 1 onwards becomes Stand before the
                // comparison; the loop never reaches index 0, so the first work keeps its type.
                if (boAetr && works.Get(i).Type != WorkBasic.Types.Go) works.Get(i).Type = WorkBasic.Types.Stand;
                // Two Go works merge into the earlier one. Two non-Go works also merge, and the
                // survivor takes the later work's type, so Stand 8-9 followed by a non-Go work of
                // another type at 9-10 leaves a single work of that later type from 8 to 10.
                if (works.Get(i).Type == WorkBasic.Types.Go && works.Get(i - 1).Type == WorkBasic.Types.Go)
                {
                    works.Get(i - 1).To = works.Get(i).To;
                    works.RemoveAt(i);
                }
                else if (works.Get(i).Type != WorkBasic.Types.Go && works.Get(i - 1).Type != WorkBasic.Types.Go)
                {
                    works.Get(i - 1).To = works.Get(i).To;
                    works.Get(i - 1).Type = works.Get(i).Type;
                    works.RemoveAt(i);
                }
            }

        }

        /// <summary>
        /// Meant for a using block: construction switches the current cursor to the wait cursor,
        /// and Dispose sets it to the default cursor rather than to whatever cursor was showing
        /// before.
        /// </summary>
        public class WaitCursor : IDisposable
        {
            public WaitCursor()
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            public void Dispose()
            {
                Cursor.Current = Cursors.Default;
            }
        }

        #region DB_CP
        /// <summary>
        /// Holds the database connection settings together with the signed-in user's details, and
        /// is passed into every query in this code. Two instances count as equal when their public
        /// fields match through Equals and operator ==.
        /// </summary>
        public class DB_CP : ICloneable
        {
            public string DB_Host = string.Empty;
            public string DB_UserName = string.Empty;
            public string DB_UserPassword = string.Empty;
            public string DB_DBName = string.Empty;
            public DatabaseType DB_Type;

            public string Description = string.Empty;
            public string Email = string.Empty;

            /// <summary>
            /// Language code kept as text; LangID converts it to and from a number through the two
            /// lookup methods below.
            /// </summary>
            public string Lang = "ENU";
            public int UserID = -1;
            public string UserCID = string.Empty;
            public string UserName = string.Empty;
            public int UserRights = 0;
            /// <summary>
            /// When null, the Oracle connection string gets a built-in set of pool settings;
            /// otherwise this text is appended exactly as written after the password, in place of
            /// those settings.
            /// </summary>
            public string ExtraConnString = null;

            /// <summary>
            /// Builds the string on each read from the current fields, picking the format by
            /// DB_Type. Example for Oracle: host "srv,1521" and database "main" give "Data
            /// Source=//srv:1521/main;User id=...". Windows authentication leaves out the user and
            /// password. Every other type, including SQLServer and SqlServerNoVB, uses the default
            /// user and password form with the machine name as the workstation id.
            /// </summary>
            public string DB_SQL_Conn
            {
                get
                {
                    string sqlcon = string.Empty;
                    switch (this.DB_Type)
                    {
                        case DatabaseType.Oracle:
                            sqlcon = "Data Source=//{0}/{1};User id={2};Password={3}" + (ExtraConnString == null ? ";Min Pool Size=2;Connection Lifetime=20;Incr Pool Size=1;Decr Pool Size=10" : ExtraConnString);
                            // Commas in the host become colons, so a host written as "name,port"
                            // turns into the "//name:port/" form of the Oracle data source.
                            return string.Format(sqlcon, new object[] { this.DB_Host.Replace(",", ":"), this.DB_DBName, this.DB_UserName, this.DB_UserPassword });

                        case DatabaseType.SqlServerWindowsAuthentication:
                            sqlcon = "Data Source={0};integrated Security=SSPI;Initial Catalog={1};workstation id={2};packet size=4096;Connect Timeout=10";
                            return string.Format(sqlcon, new object[] { this.DB_Host, this.DB_DBName, SystemInformation.ComputerName });

                        default:
                            sqlcon = "Data Source={0};User id={1};Password={2};Initial Catalog={3};workstation id={4};packet size=4096;Connect Timeout=10";
                            return string.Format(sqlcon, new object[] { this.DB_Host, this.DB_UserName, this.DB_UserPassword, this.DB_DBName, SystemInformation.ComputerName });
                            
                    }
                }
            }

            public CReportProgress ReportProgress;

            public CCommmandDurations CommandDurations;

            /// <summary>
            /// Every instance gets its own progress reporter and command-duration tracker, and the
            /// tracker is given this instance.
            /// </summary>
            public DB_CP()
            {
                ReportProgress = new CReportProgress();
                CommandDurations = new CCommmandDurations(this);
            }

            /// <summary>
            /// Round-trips through the two lookup methods. Setting 0x415 stores "PLK"; an unknown
            /// code or number falls back to "ENU" or 0x409, so LangID never fails.
            /// </summary>
            public int LangID
            {
                get
                {
                    return GetLanguageNumber(Lang);
                }
                set
                {
                    Lang = GetLanguageCode(value);
                }
            }

            /// <summary>
            /// Runs the default constructor first so that ReportProgress and CommandDurations
            /// exist, then fills the fields from the registry.
            /// </summary>
            public DB_CP(bool Load) : this()
            {
                LoadRegistry();
            }

            /// <summary>
            /// The database type is matched without regard to case after ToLower; a missing value
            /// and any text other than "oracle" or "sqlnovb" both give SQLServer, so this path
            /// never picks Windows authentication.
            /// </summary>
            public void LoadRegistry()
            {
                string str = null;
                str = EtRegistry.Reg_Get_DatabaseType();
                if (str == null)
                {
                    str = "SqlServer";
                }
                else
                {
                    str = str.ToLower();
                }
                if (str == "oracle")
                {
                    this.DB_Type = DatabaseType.Oracle;
                }
                else if (str == "sqlnovb")
                {
                    this.DB_Type = DatabaseType.SqlServerNoVB;
                }
                else
                {
                    this.DB_Type = DatabaseType.SQLServer;
                }
                this.DB_UserName = EtRegistry.Reg_Get_UID();
                this.DB_UserPassword = EtRegistry.Reg_Get_Password();
                this.DB_Host = EtRegistry.Reg_Get_SQLServer();
                this.DB_DBName = EtRegistry.Reg_Get_Database();
                this.Lang = EtRegistry.Reg_Get_Language();
            }

            /// <summary>
            /// Case-sensitive match on six three-letter codes; anything else, including null or
            /// lower-case "enu", returns 0x409.
            /// </summary>
            public static int GetLanguageNumber(string LanguageCode)
            {
                switch (LanguageCode)
                {
                    case "ENU":
                        return 0x409;

                    case "CSY":
                        return 0x405;

                    case "PLK":
                        return 0x415;

                    case "SKY":
                        return 0x41b;

                    case "HUN":
                        return 0x40e;

                    case "DEU":
                        return 0x407;
                }
                return 0x409;
            }

            /// <summary>
            /// Inverse of GetLanguageNumber for the same six pairs; any other number returns "ENU".
            /// </summary>
            public static string GetLanguageCode(int LanguageNumber)
            {
                switch (LanguageNumber)
                {
                    case 0x407:
                        return "DEU";

                    case 0x409:
                        return "ENU";

                    case 0x40e:
                        return "HUN";

                    case 0x415:
                        return "PLK";

                    case 0x41b:
                        return "SKY";

                    case 0x405:
                        return "CSY";
                }
                return "ENU";
            }

            /// <summary>
            /// MemberwiseClone copies each field's value, so the copy shares the same
            /// ReportProgress and CommandDurations objects as the original; the strings are
            /// immutable and need no separate copy.
            /// </summary>
            public DB_CP DeepCopy()
            {
                return (DB_CP)this.MemberwiseClone();
            }

            public Object Clone()
            {
                return DeepCopy();
            }

            /// <summary>
            /// Compares field by field through reflection, so a public field added later takes part
            /// automatically; properties such as DB_SQL_Conn and LangID are not compared.
            /// </summary>
            public override bool Equals(object obj)
            {
                // If parameter is null return false.
                if (obj == null)
                {
                    return false;
                }

                // Exact runtime type match is required, so a subclass instance never equals a
                // plain DB_CP.
                if (this.GetType() != obj.GetType())
                {
                    return false;
                }

                // Return true if the fields match:
                DB_CP compare = (DB_CP)obj;
                // GetFields returns the public fields; because the types already match, the same
                // FieldInfo list reads values from both objects.
                FieldInfo[] fis = compare.GetType().GetFields();
                for (int i = 0; i < fis.Length; i++)
                {
                    object valu = fis[i].GetValue(this);
                    object valc = fis[i].GetValue(obj);
                    // A field that is null on one side only makes the objects unequal; when both
                    // are null the check passes and the next line skips the comparison.
                    if ((valu == null) != (valc == null))
                    {
                        return false;
                    }
                    // Values are compared by their ToString text: DB_Type by its enum name, and
                    // reference fields such as ReportProgress by whatever text their ToString
                    // returns, not by identity.
                    if (valu != null && !valu.ToString().Equals(valc.ToString()))
                    {
                        return false;
                    }
                }
                return true;
            }

            public override int GetHashCode()
            {
                int hash = base.GetHashCode();
                FieldInfo[] fis = this.GetType().GetFields();
                for (int i = 0; i < fis.Length; i++)
                {
                    hash ^= this.GetType().GetField(fis[i].Name).GetHashCode();
                }
                return hash;
            }

            /// <summary>
            /// The null checks cast to object so that they do not call this operator again and
            /// recurse; once both sides are known to be non-null, the decision goes to Equals.
            /// </summary>
            public static bool operator ==(DB_CP CPD1, DB_CP CPD2)
            {
                // If both are null, or both are same instance, return true.
                if (System.Object.ReferenceEquals(CPD1, CPD2))
                {
                    return true;
                }

                // If one is null, but not both, return false.
                if (((object)CPD1 == null) || ((object)CPD2 == null))
                {
                    return false;
                }

                // Return true if the fields match:
                if (!CPD1.Equals(CPD2)) return false;


                return true;
            }

            public static bool operator !=(DB_CP CPD1, DB_CP CPD2)
            {
                return !(CPD1 == CPD2);
            }

            /// <summary>
            /// Returns the connection string, so printing or binding an instance shows its full
            /// connection text.
            /// </summary>
            public override string ToString()
            {
                return DB_SQL_Conn;
            }

            public void LoadFromXML(System.Xml.XmlTextReader rd)
            {
                LoadFromXML(rd, true);
            }

            /// <summary>
            /// Reads every attribute of the element the reader is on and matches names without
            /// regard to case; unknown attributes are ignored, and missing ones leave their fields
            /// unchanged.
            /// </summary>
            public void LoadFromXML(System.Xml.XmlTextReader rd, bool crypt)
            {
                while (rd.MoveToNextAttribute())
                {
                    switch (rd.Name.ToLower())
                    {
                        case "databasetype":
                            // Only "oracle" selects Oracle; any other value becomes SQLServer,
                            // matching the two values SaveToXML writes.
                            this.DB_Type = rd.Value.ToLower() == "oracle" ? DatabaseType.Oracle : DatabaseType.SQLServer;
                            break;
                        case "server":
                            this.DB_Host = rd.Value;
                            break;
                        case "database":
                            this.DB_DBName = rd.Value;
                            break;
                        case "user":
                            this.DB_UserName = rd.Value;
                            break;
                        case "password":
                            // With crypt set, the attribute is expected to hold the text produced
                            // by Crypt.Encrypt in SaveToXML; the one-argument overload always
                            // passes true.
                            this.DB_UserPassword = crypt ? CommonObjects.Crypt.Decrypt(rd.Value) : rd.Value;
                            break;
                        case "language":
                            this.Lang = rd.Value;
                            break;
                    }
                }
            }

            public void SaveToXML(System.Xml.XmlTextWriter wr)
            {
                SaveToXML(wr, true);
            }

            /// <summary>
            /// Writes one SQL element whose attribute names match, ignoring case, the names
            /// LoadFromXML reads. Any DB_Type other than Oracle is written as "SQLServer", so
            /// Windows authentication and NoVB come back as SQLServer after a round trip.
            /// </summary>
            public void SaveToXML(System.Xml.XmlTextWriter wr, bool crypt)
            {
                wr.WriteStartElement("SQL");
                wr.WriteAttributeString("DatabaseType", this.DB_Type == DatabaseType.Oracle ? "Oracle" : "SQLServer");
                wr.WriteAttributeString("Server", this.DB_Host);
                wr.WriteAttributeString("Database", this.DB_DBName);
                wr.WriteAttributeString("User", this.DB_UserName);
                wr.WriteAttributeString("Password", crypt ? CommonObjects.Crypt.Encrypt(this.DB_UserPassword) : this.DB_UserPassword);
                wr.WriteAttributeString("Language", this.Lang);
                wr.WriteEndElement();
            }

        }
        #endregion DB_CP

        #region strings
        /// <summary>
        /// ToString puts ", " before every item, including the first: "a" and "b" give ", a, b",
        /// and an empty list gives an empty string.
        /// </summary>
        public class strings : List<string>
        {
            public override string ToString()
            {
                string str = string.Empty;
                foreach (string item in this)
                {
                    str += ", " + item;
                }
                return str;
            }
        }
        #endregion strings

        #region CNames
        public class CNames : Dictionary<int, string>
        {
            /// <summary>
            /// Hides Dictionary.Add so that a duplicate key is ignored and the first name stays;
            /// calls made through a Dictionary&lt;int, string&gt; reference still reach the base
            /// Add, which throws on duplicates.
            /// </summary>
            public void Add(int i, string s)
            {
                if (!this.ContainsKey(i))
                {
                    base.Add(i, s);
                }
            }
            /// <summary>
            /// Joins the values in enumeration order, skipping key -1, then removes the leading ",
            /// ": {1:"A", -1:"X", 2:"B"} gives "A, B".
            /// </summary>
            public override string ToString()
            {
                string a = string.Empty;
                foreach (KeyValuePair<int, string> item in this)
                {
                    if (item.Key != -1)
                    {
                        a = a + ", " + item.Value;
                    }
                }
                if (a.Length > 0) return a.Substring(2);
                else return a;
            }
        }
        #endregion CNames

        #region IntObject
        public class IntObject
        {
            public object o;
            public int i;
            public IntObject(object o, int i)
            {
                this.o = o;
                this.i = i;
            }
        }
        #endregion IntObject

        #region IntDate
        public class IntDate
        {
            public int I;
            public DateTime Date;
            public IntDate(int i, DateTime date)
            {
                I = i;
                Date = date;
            }
        }
        #endregion IntDate

        #region IntDateString
        public class IntDateString
        {
            public int I;
            public DateTime Date;
            public string Name;
            public IntDateString(int i, DateTime date, string name)
            {
                I = i;
                Date = date;
                Name = name;
            }
            /// <summary>
            /// DateTime is a value type and strings are immutable, so a new instance with the same
            /// three values is fully independent of the original.
            /// </summary>
            public IntDateString Clone()
            {
                return new IntDateString(I, Date, Name);
            }
        }
        #endregion IntDateString

        #region IntDateStringCollection
        public class IntDateStringCollection : List<IntDateString>
        {
            /// <summary>
            /// Clones every element as well, so changing an item in the copy does not affect the
            /// original collection.
            /// </summary>
            public IntDateStringCollection Clone()
            {
                IntDateStringCollection t = new IntDateStringCollection();
                foreach (IntDateString x in this)
                {
                    t.Add(x.Clone());
                }
                return t;
            }
        }
        #endregion IntDateStringCollection

        #region CItem
        public class CItem
        {
            public int Id;
            public string Name;
            /// <summary>
            /// Reads the id and name from the current row using the column names supplied by the
            /// caller, so the same type works for any query.
            /// </summary>
            public CItem(ETDataReader rd, string sId, string sName)
            {
                Id = rd.GetInt32(sId);
                Name = rd.GetString(sName);
            }
            public CItem(int id, string name)
            {
                Id = id;
                Name = name;
            }
            public override string ToString()
            {
                return this.Name;
            }
        }
        #endregion CItem

        #region CItems
        public class CItems : List<CItem>
        {
            /// <summary>
            /// Runs sQ as a table-returning query and adds one CItem per row, using sId and sName
            /// as column names; the reader is closed once all rows are read.
            /// </summary>
            public CItems(CommonObjects.DB_CP DBCP, string sQ, string sId, string sName)
            {
                ETSQLClass sq = new ETSQLClass();
                ETDataReader rd = sq.GetDr(DBCP, sQ, ProcType.OutputTable);
                while (rd.Read())
                {
                    this.Add(new CItem(rd, sId, sName));
                }
                rd.Close();
            }
        }
        #endregion CItems

        #region Simple
        public class Simple
        {
            public string Name;
            public int Id;
            public Simple(int id, string name)
            {
                Id = id;
                Name = name;
            }
            public override string ToString()
            {
                return this.Name;
            }
        }
        #endregion Simple

        #region Simple2xId
        public class Simple2xId : Simple
        {
            public int Id2;
            public Simple2xId(int id, string name, int id2)
                : base(id, name)
            {
                Id2 = id2;
            }
        }
        #endregion Simple2xId

        #region Simples
        public class Simples : List<Simple>
        {
            public Simples()
            {
            }
            /// <summary>
            /// Parses the text form made by Output: "v1.0|3|Alpha|7|Beta" gives (3, Alpha) and (7,
            /// Beta). Only the "v1.0" header is understood; any other header leaves the list empty.
            /// </summary>
            public Simples(string s)
            {
                string[] spl = s.Split('|');
                if (spl.Length == 0) return;

                switch (spl[0])
                {
                    case "v1.0":
                        // Tokens after the header are read in id, name pairs, so a name containing
                        // '|' would break the pairing; Output writes names unescaped.
                        for (int i = 1; i < spl.Length; i += 2)
                        {
                            this.Add(new Simple(Convert.ToInt32(spl[i]), spl[i + 1]));
                        }
                        break;
                }
            }
            /// <summary>
            /// Writes "v1.0" followed by "|id|name" for each item; an empty list gives just "v1.0",
            /// which the string constructor reads back as an empty list.
            /// </summary>
            public string Output
            {
                get
                {
                    string str = "v1.0";
                    foreach (Simple i in this)
                    {
                        str += string.Format("|{0}|{1}", i.Id, i.Name);
                    }
                    return str;
                }
            }
            /// <summary>
            /// Joins names with ", " and strips the leading separator, so the result has no leading
            /// comma, unlike strings.ToString.
            /// </summary>
            public override string ToString()
            {
                string str = string.Empty;
                foreach (Simple s in this)
                {
                    str += ", " + s.Name;
                }
                if (str.Length > 0) return str.Substring(2);
                return string.Empty;
            }
        }
        #endregion Simples

        #region MyStrings
        /// <summary>
        /// Used as a set of strings: the values stay null and only the keys matter.
        /// </summary>
        public class MyStrings : Dictionary<string, object>
        {
            /// <summary>
            /// Ignores a string that is already present instead of throwing as Dictionary.Add
            /// would; calls made through a base-type reference bypass this.
            /// </summary>
            public void Add(string s)
            {
                if (!this.ContainsKey(s))
                {
                    base.Add(s, null);
                }
            }
            public override string ToString()
            {
                string a = string.Empty;
                foreach (KeyValuePair<string, object> item in this)
                {
                    a = a + ", " + item.Key;
                }
                if (a.Length > 0) return a.Substring(2);
                else return a;
            }
        }
        #endregion MyStrings

        #region MjInfo
        public class MjInfo
        {
            public int IdMj;
            public string Name;
            public string SerialNumber;
            public string IP;
            public int Port;
            public string Sim;
            public string CommunicationGroup;
            public string Note;
            public int IdCar;
            public string CarName;
            /// <summary>
            /// Loads one unit by id through BB_GetInfo and fills the fields from the first row; no
            /// row at all raises an exception with "Record not found".
            /// </summary>
            public MjInfo(DB_CP DBCP, Localizer L, int IdMj)
            {
                ETSQLClass sq = new ETSQLClass();
                this.IdMj = IdMj;
                ETDataReader rd = null;
                string q = string.Format("exec etuser.BB_GetInfo @id_mj = {0}", IdMj);
                rd = sq.GetDr(DBCP, q, ProcType.OutputTable);
                if (rd.Read())
                {
                    Load(rd, L);
                }
                else
                {
                    throw (new Exception("Record not found"));
                }
                rd.Close();
            }

            /// <summary>
            /// The column names here must match the result set of BB_GetInfo; GetString and
            /// GetInt32 take column names, not ordinals.
            /// </summary>
            public void Load(ETDataReader rd, Localizer L)
            {
                this.Name = rd.GetString("name");
                this.SerialNumber = rd.GetString("serial_number");
                this.IP = rd.GetString("ip");
                this.Port = rd.GetInt32("port");
                this.Sim = rd.GetString("phone_number");
                this.CommunicationGroup = rd.GetString("commgroup_name");
                this.Note = rd.GetString("note");
                this.IdCar = rd.GetInt32("id_car");
                this.CarName = rd.GetString("car_name");
            }
        }
        #endregion MjInfo

        #region CMj
        public class CMj
        {
            public int Id;
            public int IdNote;
            public int IdSim;
            public int IdCar;

            public string Name;
            public string Ip;
            public string Note;
            public bool Visible = true;

            /// <summary>
            /// Builds one entry from the current MJ_Get row; Visible starts true and is changed
            /// only through RowVisible.
            /// </summary>
            public CMj(ETDataReader rd)
            {
                Id = rd.GetInt32("id");
                IdNote = rd.GetInt32("id_pozn");
                IdSim = rd.GetInt32("id_sim");
                IdCar = rd.GetInt32("id_car");

                Name = rd.GetString("nazev");
                Ip = rd.GetString("ip");
                Note = rd.GetString("note");
            }
        }
        #endregion CMj

        #region CMjs
        public class CMjs : List<CMj>, IColumnDefinition
        {

            /// <summary>
            /// Index of the grid's selected row, -1 when nothing is selected; Load resets it.
            /// </summary>
            private int m_iSelected;

            public CMjs(DB_CP DBCP, int IdMj)
            {
                Load(DBCP, IdMj);
            }

            /// <summary>
            /// Clears the list and the selection before re-querying, so calling it again replaces
            /// the contents rather than appending.
            /// </summary>
            public void Load(DB_CP DBCP, int IdMj)
            {
                this.Clear();
                this.m_iSelected = -1;

                ETSQLClass sq = new ETSQLClass();
                string q = string.Format("execute etuser.MJ_Get @id_mj = {0}", IdMj);
                ETDataReader rd = sq.GetDr(DBCP, q, ProcType.OutputTable);
                while (rd.Read())
                {
                    this.Add(new CMj(rd));
                }
                rd.Close();
            }

            #region Add Remove

            /// <summary>
            /// Linear scan returning the first match, or -1 when no entry has that Id.
            /// </summary>
            public int GetIndexById(int id)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].Id == id) return i;
                }
                return -1;
            }

            public void RemoveById(int id)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].Id == id) this.RemoveAt(i);
                }
            }
            #endregion Add Remove

            #region IColumnDefinition
            /// <summary>
            /// Each call builds a new list. The first argument of each definition is the key passed
            /// back to Rows, so the two must stay in step; the other numbers are passed to
            /// CColumnDefinition as they are.
            /// </summary>
            public List<CColumnDefinition> Columns
            {
                get
                {
                    return new List<CColumnDefinition>(
                        new CColumnDefinition[]{
                            new CColumnDefinition("order", null, 10301, 40, typeof(int)),
                            new CColumnDefinition("name", null, 10304, 300, typeof(string)),
                            new CColumnDefinition("ip", null, 10376, 100, typeof(string)),
                            new CColumnDefinition("note", null, 10313, 300, typeof(string))
                        }
                    );
                }
            }

            /// <summary>
            /// Returns the cell for row i and column key name; "order" is the 1-based position (row
            /// 0 shows 1), and an unknown key returns null.
            /// </summary>
            public object Rows(int i, string name)
            {
                switch (name)
                {
                    case "order": return i + 1;
                    case "name": return this[i].Name;
                    case "ip": return this[i].Ip;
                    case "note": return this[i].Note;
                }
                return null;
            }
            public int RowCountAll
            {
                get
                {
                    return this.Count;
                }
            }
            public int SelectedRow
            {
                get
                {
                    return this.m_iSelected;
                }
                set
                {
                    this.m_iSelected = value;
                }
            }
            /// <summary>
            /// A null b only reads the flag; a non-null b must be a boxed bool, which is stored
            /// before being returned.
            /// </summary>
            public bool RowVisible(int i, object b)
            {
                if (b != null) this[i].Visible = (bool)b;
                return this[i].Visible;
            }
            public int Id(int i)
            {
                return this[i].Id;
            }
            #endregion IColumnDefinition
        }
        #endregion CMjs

        #region CSz
        public class CSim
        {
            public int Id;
            public int IdUser;
            public int IdCommGroup;
            public int IdNote;
            public int IdMj;

            public string Name;
            public string Phone;
            public string Ip;
            public string Note;
            public string MUName;
            public DateTime Stamp;
            public bool Visible = true;

            public CSim(ETDataReader rd)
            {
                Id = rd.GetInt32("id");
                IdUser = rd.GetInt32("id_prac");
                // This column is read as a byte and widened to int.
                IdCommGroup = rd.GetByte("id_comm_group");
                IdNote = rd.GetInt32("id_pozn");
                IdMj = rd.GetInt32("id_mj");

                Name = rd.GetString("nazev");
                MUName = rd.GetString("mj_nazev");
                Phone = rd.GetString("cis_t");
                Ip = rd.GetString("ip");
                // The note column is read only when a note id is present; otherwise Note stays
                // null, and Rows shows an empty string instead.
                if (IdNote != -1)
                {
                    Note = rd.GetString("poznamka");
                }
                // FromOADate gives a DateTime of unspecified kind, which ToLocalTime treats as
                // UTC, so the stored stamp is read as UTC and shown in local time.
                Stamp = DateTime.FromOADate(rd.GetDouble("stamp")).ToLocalTime();
            }
        }
        #endregion CSz

        #region CSzs
        /// <summary>
        /// Same grid pattern as CMjs, with phone and unit-name columns added; Load clears the list
        /// and resets the selection before re-querying SIM_GetInfo.
        /// </summary>
        public class CSims : List<CSim>, IColumnDefinition
        {

            private int m_iSelected;

            public CSims(DB_CP DBCP, int IdSim)
            {
                Load(DBCP, IdSim);
            }

            public void Load(DB_CP DBCP, int IdSim)
            {
                this.Clear();
                this.m_iSelected = -1;

                ETSQLClass sq = new ETSQLClass();
                string q = string.Format("execute etuser.SIM_GetInfo @id_sim = {0}", IdSim);
                ETDataReader rd = sq.GetDr(DBCP, q, ProcType.OutputTable);
                while (rd.Read())
                {
                    this.Add(new CSim(rd));
                }
                rd.Close();
            }

            #region Add Remove
            public int GetIndexById(int id)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].Id == id) return i;
                }
                return -1;
            }

            public void RemoveById(int id)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].Id == id) this.RemoveAt(i);
                }
            }
            #endregion Add Remove

            #region IColumnDefinition
            public List<CColumnDefinition> Columns
            {
                get
                {
                    return new List<CColumnDefinition>(
                        new CColumnDefinition[]{
                            new CColumnDefinition("order", null, 10301, 40, typeof(int)),
                            new CColumnDefinition("name", null, 10304, 150, typeof(string)),
                            new CColumnDefinition("phone", null, 30121, 120, typeof(string)),
                            new CColumnDefinition("ip", null, 10376, 100, typeof(string)),
                            new CColumnDefinition("note", null, 10313, 250, typeof(string)),
                            new CColumnDefinition("muname", null, 43609, 80, typeof(string))
                        }
                    );
                }
            }

            public object Rows(int i, string name)
            {
                switch (name)
                {
                    case "order": return i + 1;
                    case "name": return this[i].Name;
                    case "phone": return this[i].Phone;
                    case "ip": return this[i].Ip;
                    // A row without a note id shows an empty string rather than a null Note.
                    case "note": 
                        if (this[i].IdNote != -1) return this[i].Note;
                        return string.Empty;
                    case "muname": return this[i].MUName;
                }
                return null;
            }
            public int RowCountAll
            {
                get
                {
                    return this.Count;
                }
            }
            public int SelectedRow
            {
                get
                {
                    return this.m_iSelected;
                }
                set
                {
                    this.m_iSelected = value;
                }
            }
            public bool RowVisible(int i, object b)
            {
                if (b != null) this[i].Visible = (bool)b;
                return this[i].Visible;
            }
            public int Id(int i)
            {
                return this[i].Id;
            }
            #endregion IColumnDefinition
        }
        #endregion CSzs

        #region CCars3cRequest
        /// <summary>
        /// One settings row tied to a car. m_id -1 marks a row not yet saved, and the MinValue and
        /// MaxValue dates stand for a missing start and end.
        /// </summary>
        public class CCars3cRequest
        {
            private DB_CP m_DBCP;
            private Localizer m_L;

            public int m_id = -1;
            public int m_id_car = -1;
            public int m_id_mj = -1;

            public string m_car_name = string.Empty;
            public string m_car_spz = string.Empty;
            /// <summary>
            /// MinValue and MaxValue are the open-range markers: Load sets them for database nulls,
            /// and Save writes them back as SQL null.
            /// </summary>
            public DateTime m_date_from = DateTime.MinValue;
            public DateTime m_date_to = DateTime.MaxValue;
            public bool m_active = true;

            public CCars3cRequest(DB_CP DBCP, Localizer L)
            {
                m_DBCP = DBCP;
                m_L = L;
            }

            public CCars3cRequest(DB_CP DBCP, Localizer L, ETDataReader rd)
            {
                m_DBCP = DBCP;
                m_L = L;

                Load(rd);
            }

            public CCars3cRequest(DB_CP DBCP, Localizer L, int id)
            {
                m_DBCP = DBCP;
                m_L = L;

                Load(id);
            }

            /// <summary>
            /// Reads the current row of a reader the caller owns and does not close it, so
            /// CCars3cRequests can read many rows in turn.
            /// </summary>
            private bool Load(ETDataReader rd)
            {
                m_id = rd.GetInt32("id");
                
                m_id_car = rd.GetInt32("id_car");
                m_id_mj = rd.GetInt32("id_mj");

                m_car_name = rd.GetString("car_name");
                m_car_spz = rd.GetString("car_spz");

                // Non-null dates are converted to local time here, and Save converts them back to
                // UTC.
                m_date_from = (rd.IsDBNull("date_from")) ? m_date_from = DateTime.MinValue : rd.GetDateTime("date_from").ToLocalTime();
                m_date_to = (rd.IsDBNull("date_to")) ? m_date_to = DateTime.MaxValue : rd.GetDateTime("date_to").ToLocalTime();

                // Any value other than 1 in the active column gives false.
                m_active = (rd.GetInt32("active") == 1);

                return true;
            }

            /// <summary>
            /// Passes only_active 0 so that inactive rows can also be loaded by id. When no row
            /// comes back, the fields keep their current values and the method still returns true.
            /// </summary>
            public bool Load(int id)
            {
                ETSQLClass sq = new ETSQLClass();
                string q = string.Format("execute ETUser.Bridge_s3cSettings_Get @id = {0}, @only_active = {1}", id, 0);
                ETDataReader rd = sq.GetDr(m_DBCP, q, ProcType.OutputReturnTable);
                if (rd.Read())
                {
                    m_id = rd.GetInt32("id");

                    m_id_car = rd.GetInt32("id_car");
                    m_id_mj = rd.GetInt32("id_mj");

                    m_car_name = rd.GetString("car_name");
                    m_car_spz = rd.GetString("car_spz");

                    m_date_from = (rd.IsDBNull("date_from")) ? m_date_from = DateTime.MinValue : rd.GetDateTime("date_from").ToLocalTime();
                    m_date_to = (rd.IsDBNull("date_to")) ? m_date_to = DateTime.MaxValue : rd.GetDateTime("date_to").ToLocalTime();

                    m_active = (rd.GetInt32("active") == 1);
                }
                rd.Close();

                return true;
            }

            /// <summary>
            /// Dates are converted to UTC and sent as quoted 'yyyyMMdd HH:mm:ss' literals, and the
            /// open-range markers are sent as null. m_id is then replaced by the scalar the
            /// procedure returns, so saving a new row with id -1 leaves the object holding the
            /// returned id.
            /// </summary>
            public bool Save()
            {
                ETSQLClass sq = new ETSQLClass();
                string q = string.Format("execute etuser.Bridge_s3cSettings_Save @id = {0}, @id_car = {1}, @date_from = {2}, @date_to = {3}",
                    m_id,
                    m_id_car,
                    (m_date_from != DateTime.MinValue) ? string.Format("'{0:yyyyMMdd HH:mm:ss}'", m_date_from.ToUniversalTime()) : "null",
                    (m_date_to != DateTime.MaxValue) ? string.Format("'{0:yyyyMMdd HH:mm:ss}'", m_date_to.ToUniversalTime()) : "null"
                );
                m_id = sq.GetScalar(m_DBCP, q, ProcType.OutputReturnTable).ToInt32();
                return true;
            }

        }
        #endregion CCars3cRequest

        #region CCars3cRequests
        /// <summary>
        /// Loads every settings row at construction, or only active ones with ActiveOnly set; each
        /// item shares this list's connection and localizer.
        /// </summary>
        public class CCars3cRequests : List<CCars3cRequest>
        {
            private DB_CP m_DBCP;
            private Localizer m_L;

            public CCars3cRequests(DB_CP DBCP, Localizer L)
            {
                m_DBCP = DBCP;
                m_L = L;

                Load(false);
            }

            public CCars3cRequests(DB_CP DBCP, Localizer L, bool ActiveOnly)
            {
                m_DBCP = DBCP;
                m_L = L;

                Load(ActiveOnly);
            }

            private bool Load(bool ActiveOnly)
            {
                ETSQLClass sq = new ETSQLClass();
                // The flag is sent as the literal 1 or 0, so the procedure decides which rows
                // count as active.
                string q = string.Format("execute ETUser.Bridge_s3cSettings_Get @only_active = {0}", (ActiveOnly ? "1" : "0"));
                ETDataReader rd = sq.GetDr(m_DBCP, q, ProcType.OutputReturnTable);
                while (rd.Read())
                {
                    this.Add(new CCars3cRequest(m_DBCP, m_L, rd));
                }
                rd.Close();
                return true;
            }
        }
        #endregion CCars3cRequests

        #region CCarGHTrackRequest
        /// <summary>
        /// Same shape and null-date rules as CCars3cRequest, but it loads and saves through the
        /// GHTrack settings procedures.
        /// </summary>
        public class CCarGHTrackRequest
        {
            private DB_CP m_DBCP;
            private Localizer m_L;

            public int m_id = -1;
            public int m_id_car = -1;
            public int m_id_mj = -1;

            public string m_car_name = string.Empty;
            public string m_car_spz = string.Empty;
            public DateTime m_date_from = DateTime.MinValue;
            public DateTime m_date_to = DateTime.MaxValue;
            public bool m_active = true;

            public CCarGHTrackRequest(DB_CP DBCP, Localizer L)
            {
                m_DBCP = DBCP;
                m_L = L;
            }

            public CCarGHTrackRequest(DB_CP DBCP, Localizer L, ETDataReader rd)
            {
                m_DBCP = DBCP;
                m_L = L;

                Load(rd);
            }

            public CCarGHTrackRequest(DB_CP DBCP, Localizer L, int id)
            {
                m_DBCP = DBCP;
                m_L = L;

                Load(id);
            }

            private bool Load(ETDataReader rd)
            {
                m_id = rd.GetInt32("id");

                m_id_car = rd.GetInt32("id_car");
                m_id_mj = rd.GetInt32("id_mj");

                m_car_name = rd.GetString("car_name");
                m_car_spz = rd.GetString("car_spz");

                m_date_from = (rd.IsDBNull("date_from")) ? m_date_from = DateTime.MinValue : rd.GetDateTime("date_from").ToLocalTime();
                m_date_to = (rd.IsDBNull("date_to")) ? m_date_to = DateTime.MaxValue : rd.GetDateTime("date_to").ToLocalTime();

                m_active = (rd.GetInt32("active") == 1);

                return true;
            }

            /// <summary>
            /// Requests the row by id with only_active 0; when no row is returned, the fields keep
            /// their values and the method still returns true.
            /// </summary>
            public bool Load(int id)
            {
                ETSQLClass sq = new ETSQLClass();
                string q = string.Format("execute ETUser.Bridge_GHTrackSettings_Get @id = {0}, @only_active = {1}", id, 0);
                ETDataReader rd = sq.GetDr(m_DBCP, q, ProcType.OutputReturnTable);
                if (rd.Read())
                {
                    m_id = rd.GetInt32("id");

                    m_id_car = rd.GetInt32("id_car");
                    m_id_mj = rd.GetInt32("id_mj");

                    m_car_name = rd.GetString("car_name");
                    m_car_spz = rd.GetString("car_spz");

                    m_date_from = (rd.IsDBNull("date_from")) ? m_date_from = DateTime.MinValue : rd.GetDateTime("date_from").ToLocalTime();
                    m_date_to = (rd.IsDBNull("date_to")) ? m_date_to = DateTime.MaxValue : rd.GetDateTime("date_to").ToLocalTime();

                    m_active = (rd.GetInt32("active") == 1);
                }
                rd.Close();

                return true;
            }

            /// <summary>
            /// Follows the same date conversion as CCars3cRequest.Save and takes the returned
            /// scalar as the new m_id.
            /// </summary>
            public bool Save()
            {
                ETSQLClass sq = new ETSQLClass();
                string q = string.Format("execute etuser.Bridge_GHTrackSettings_Save @id = {0}, @id_car = {1}, @date_from = {2}, @date_to = {3}",
                    m_id,
                    m_id_car,
                    (m_date_from != DateTime.MinValue) ? string.Format("'{0:yyyyMMdd HH:mm:ss}'", m_date_from.ToUniversalTime()) : "null",
                    (m_date_to != DateTime.MaxValue) ? string.Format("'{0:yyyyMMdd HH:mm:ss}'", m_date_to.ToUniversalTime()) : "null"
                );
                m_id = sq.GetScalar(m_DBCP, q, ProcType.OutputReturnTable).ToInt32();
                return true;
            }

        }
        #endregion CCarGHTrackRequest

        #region CCarGHTrackRequests
        public partial class CCarGHTrackRequests : List<CCarGHTrackRequest>
        {
            private DB_CP m_DBCP;
            private Localizer m_L;

            /// <summary>
            /// Stores the connection settings and localizer first, then calls Load(false).
            /// </summary>
            public CCarGHTrackRequests(DB_CP DBCP, Localizer L)
            {
                m_DBCP = DBCP;
                m_L = L;

                Load(false);
            }

        }
        #endregion CCarGHTrackRequests
    }
}
