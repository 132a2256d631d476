/*
 * Holds user interface settings: default logbook grid columns, per-user settings read from and
 * written to the database through stored procedures, and window, filter and user records stored as
 * pipe-separated text tagged "v1.0". ETUserDBSettings fills its fields and a CLogbookSettings from
 * rows matched by item name in its constructor. Setters raise m_bo flags, and Save writes back
 * only the groups whose flag is set. CSetWindow, CSetFilter and CUserSet parse "tag|v1.0|..."
 * strings and fall back to defaults when the version field does not match; ToString or Export
 * writes the same layout. CUserSets and CPokus split multi-line text into records.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using static Common.CommonObjects;

namespace Common
{
    //Logbook settings
    public class CLogbookSettings
    {
        /// <summary>
        /// Stored in the database as its integer value under the LogbookStyle item, and cast back
        /// from that integer on load.
        /// </summary>
        public enum STYLE { All = 0, Runs = 1 }

        //private members
        private List<CColumnSettings> m_Columns;
        private STYLE m_Style;

        /// <summary>
        /// Change flags read by ETUserDBSettings.Save. Only the property setters raise them.
        /// </summary>
        public bool m_boColumns, m_boStyle;

        //Public properties
        public List<CColumnSettings> Columns
        {
            get { return m_Columns; }
            // Replacing the whole list marks the columns for saving. ColumnsAdd changes items
            // through the indexer instead, so it leaves this flag false.
            set
            {
                m_boColumns = true;
                m_Columns = value;
            }
        }
        public STYLE Style
        {
            get { return m_Style; }
            set
            {
                m_boStyle = true;
                m_Style = value;
            }
        }

        /// <summary>
        /// Builds the 17 default columns in display order, with a Style of All. The numeric third
        /// argument is passed to CColumnSettings unchanged. Stored settings later replace entries
        /// by name, so the names here set which columns can ever be loaded.
        /// </summary>
        public CLogbookSettings()
        {
            //create defaults
            m_Columns = new List<CColumnSettings>();
            m_Columns.Add(new CColumnSettings("order",          40, 10301, null, DataGridViewColumnSortMode.NotSortable,  DataGridViewContentAlignment.MiddleRight, true, typeof(Int32))); //Poradi
            m_Columns.Add(new CColumnSettings("type",           60, 10232, null, DataGridViewColumnSortMode.NotSortable,  DataGridViewContentAlignment.MiddleLeft, true, typeof(string))); //typ
            m_Columns.Add(new CColumnSettings("time_from",      80, 10379, "dd.MM. HH:mm", DataGridViewColumnSortMode.NotSortable,  DataGridViewContentAlignment.MiddleRight, true, typeof(DateTime))); //od
            m_Columns.Add(new CColumnSettings("time_to",        80, 10380, "dd.MM. HH:mm", DataGridViewColumnSortMode.NotSortable,  DataGridViewContentAlignment.MiddleRight, true, typeof(DateTime))); //do
            m_Columns.Add(new CColumnSettings("day_from",       30, 34218, null, DataGridViewColumnSortMode.NotSortable,  DataGridViewContentAlignment.MiddleLeft, true, typeof(string)));
            m_Columns.Add(new CColumnSettings("location_from",  150, 40183, null, DataGridViewColumnSortMode.NotSortable,  DataGridViewContentAlignment.MiddleLeft, true, typeof(string))); //misto odjezdu
            m_Columns.Add(new CColumnSettings("location_to",    150, 40184, null, DataGridViewColumnSortMode.NotSortable,  DataGridViewContentAlignment.MiddleLeft, false, typeof(string))); //misto prijezdu
            m_Columns.Add(new CColumnSettings("distance",       65, 10327, "0.0", DataGridViewColumnSortMode.NotSortable,  DataGridViewContentAlignment.MiddleRight, true, typeof(double))); //vzdalenost
            m_Columns.Add(new CColumnSettings("drivers",        100, 34133, null, DataGridViewColumnSortMode.NotSortable, DataGridViewContentAlignment.MiddleLeft, true, typeof(string))); //ridici
            m_Columns.Add(new CColumnSettings("codrivers",      100, 40187, null, DataGridViewColumnSortMode.NotSortable, DataGridViewContentAlignment.MiddleLeft, true, typeof(string))); //ridici
            m_Columns.Add(new CColumnSettings("trailers",       80, 10377, null, DataGridViewColumnSortMode.NotSortable, DataGridViewContentAlignment.MiddleLeft, true, typeof(string))); //vlecky
            m_Columns.Add(new CColumnSettings("order_number",   50, 40186, null, DataGridViewColumnSortMode.NotSortable, DataGridViewContentAlignment.MiddleLeft, true, typeof(string))); //cislo objednavky
            m_Columns.Add(new CColumnSettings("actions",        80, 40453, null, DataGridViewColumnSortMode.NotSortable, DataGridViewContentAlignment.MiddleLeft, true, typeof(string))); //akce v manipulaci s nakladem a vykladem
            m_Columns.Add(new CColumnSettings("signals",        80, 27, null, DataGridViewColumnSortMode.NotSortable, DataGridViewContentAlignment.MiddleLeft, true, typeof(string))); //signaly
            m_Columns.Add(new CColumnSettings("purpose",        80, 34432, null, DataGridViewColumnSortMode.NotSortable, DataGridViewContentAlignment.MiddleLeft, true, typeof(string))); //ucel jizdy
            m_Columns.Add(new CColumnSettings("note",           100, 10313, null, DataGridViewColumnSortMode.NotSortable, DataGridViewContentAlignment.MiddleLeft, true, typeof(string))); //popis
            m_Columns.Add(new CColumnSettings("fuelling",       100, 34140, null, DataGridViewColumnSortMode.NotSortable, DataGridViewContentAlignment.MiddleLeft, false, typeof(string))); //tankovani
            m_Style = STYLE.All;

            // The fields above were assigned directly rather than through the setters, so a fresh
            // object reports nothing to save.
            m_boColumns = m_boStyle = false;
        }

        /// <summary>
        /// Replaces the first existing column whose Name equals cs.Name, keeping its position. A
        /// name with no default entry is dropped, so the list never grows. For example, a stored
        /// "distance" column overwrites entry 7, while an unknown name changes nothing.
        /// </summary>
        public void ColumnsAdd(CColumnSettings cs)
        {
            for (int i = 0; i < Columns.Count; i++)
            {
                if (Columns[i].Name == cs.Name)
                {
                    Columns[i] = cs;
                    break;
                }
            }
        }

    }

    //settings from database for object USER
    public class ETUserDBSettings
    {
        /// <summary>
        /// Change flags, one per setting, checked by Save. The constructor fills the values
        /// directly, so loading alone raises none of these.
        /// </summary>
        private bool m_boOverViewLabel, m_boOverViewTheme, m_boHistoryLabel, m_boMappointsLabel, m_boRouteLabel, m_boHistoryTheme, m_boSignalDescription;
        private Dictionary<string, string> m_SignalDescription;
        private int m_OverViewLabel, m_HistoryLabel, m_MappointsLabel, m_RouteLabel, m_OverViewTheme, m_HistoryTheme;
        private DB_CP m_DBCP;

        public System.Collections.Generic.Dictionary<string, string> SignalDescription
        {
            get { return m_SignalDescription; }
            set { m_boSignalDescription = true; m_SignalDescription = value; }
        }

        public int OverViewLabel
        {
            get { return m_OverViewLabel; }
            set { m_boOverViewLabel = true; m_OverViewLabel = value; }
        }

        public int HistoryLabel
        {
            get { return m_HistoryLabel; }
            set { m_boHistoryLabel = true; m_HistoryLabel = value; }
        }

        public int MappointsLabel
        {
            get { return m_MappointsLabel; }
            set { m_boMappointsLabel = true; m_MappointsLabel = value; }
        }

        public int RouteLabel
        {
            get { return m_RouteLabel; }
            set { m_boRouteLabel = true; m_RouteLabel = value; }
        }

        public int OverViewTheme
        {
            get { return m_OverViewTheme; }
            set { m_boOverViewTheme = true; m_OverViewTheme = value; }
        }

        public int HistoryTheme
        {
            get { return m_HistoryTheme; }
            set { m_boHistoryTheme = true; m_HistoryTheme = value; }
        }

        public CLogbookSettings Logbook;

        /// <summary>
        /// Starts from zero values and the logbook defaults, then runs ClientSettings_Get for
        /// DBCP.UserID and dispatches each row on item_name. Numeric items go through
        /// Convert.ToInt32, which throws on a value that is not an integer. Names that match no
        /// case and lack the Signal_ prefix are ignored.
        /// </summary>
        public ETUserDBSettings(DB_CP DBCP)
        {
            ETSQLClass etssc = new ETSQLClass();
            string ssql, name;
            ETDataReader di;
            // Set to false at the first LogbookColumns row, so the defaults are hidden exactly
            // once, before any stored column replaces them.
            bool frs = true;

            m_DBCP = DBCP;
            m_boOverViewLabel = m_boOverViewTheme = m_boHistoryLabel = m_boMappointsLabel = m_boRouteLabel = m_boHistoryTheme = m_boSignalDescription = false;
            m_OverViewLabel = m_HistoryLabel = m_MappointsLabel = m_RouteLabel = m_OverViewTheme = m_HistoryTheme = 0;
            m_SignalDescription = new Dictionary<string, string>();
            Logbook = new CLogbookSettings();

            ssql = string.Format("execute etuser.ClientSettings_Get @id_user = {0}", DBCP.UserID);
            di = etssc.GetDr(DBCP, ssql, ProcType.OutputTable);
            while (di.Read())
            {
                name = di.GetString("item_name");
                switch (name)
                {
                    case "OverViewLabel":
                        m_OverViewLabel = Convert.ToInt32(di.GetString("item_value"));
                        break;
                    case "OverViewTheme":
                        m_OverViewTheme = Convert.ToInt32(di.GetString("item_value"));
                        break;
                    case "HistoryLabel":
                        m_HistoryLabel = Convert.ToInt32(di.GetString("item_value"));
                        break;
                    case "HistoryTheme":
                        m_HistoryTheme = Convert.ToInt32(di.GetString("item_value"));
                        break;
                    case "MappointsLabel":
                        m_MappointsLabel = Convert.ToInt32(di.GetString("item_value"));
                        break;
                    case "RouteLabel":
                        m_RouteLabel = Convert.ToInt32(di.GetString("item_value"));
                        break;
                    case "LogbookColumns":
                        if (frs)
                        {
                            // After this, a default column that no stored row replaces stays
                            // hidden. Columns become visible only as the stored rows decide.
                            foreach (CColumnSettings cs in Logbook.Columns) cs.Visible = false;
                            frs = false;
                        }
                        Logbook.ColumnsAdd(new CColumnSettings(di));
                        break;
                    case "LogbookStyle":
                        // This goes through the Style setter, so when a LogbookStyle row exists
                        // Logbook.m_boStyle is already true after construction, and Save writes
                        // the style back.
                        Logbook.Style = (CLogbookSettings.STYLE)Convert.ToInt32(di.GetString("item_value"));
                        break;
                    default:
                        // The length check keeps the key non-empty: "Signal_A" gives key "A". Two
                        // rows with the same suffix make Dictionary.Add throw.
                        if (name.Length > 7 && name.Substring(0, 7) == "Signal_")
                            m_SignalDescription.Add(name.Substring(7), di.GetString("item_value"));
                        break;
                }
            }
            // Closes the reader only after every row has been dispatched. An exception in the loop
            // skips this call.
            di.Close();
        }

        /// <summary>
        /// Doubles single quotes so the text can sit inside an N'...' T-SQL literal: "it's" becomes
        /// "it''s". Null stays null, and string.Format writes it as empty.
        /// </summary>
        private static string SqlText(string s)
        {
            return s == null ? null : s.Replace("'", "''");
        }

        /// <summary>
        /// Writes each group only if its change flag is set. Every item is saved with
        /// ClientSettings_Save. Single-value items use item_index 0 and an empty advanced value.
        /// The flags are not cleared here, so a second call writes the same groups again.
        /// </summary>
        public void Save()
        {
            string ssql;
            int i;
            ETSQLClass etssc = new ETSQLClass();

            // Deletes every Signal_ row first and then saves each dictionary entry. A key removed
            // from the dictionary therefore disappears from the database as well.
            if (m_boSignalDescription)
            {
                ssql = string.Format("execute ETUser.ClientSettings_Delete @id_user = {0}, @name_like = N'{1}'", m_DBCP.UserID, "Signal_%");
                etssc.Exec(m_DBCP, ssql, ProcType.None);

                foreach (KeyValuePair<string, string> d in m_SignalDescription)
                {
                    ssql = string.Format("execute ETUser.ClientSettings_Save @id_user = {0}, @category = 'Tracer', @item_name = N'{1}', @item_index = {2}, @item_value = N'{3}', @advanced = N'{4}'",
                        m_DBCP.UserID, "Signal_" + SqlText(d.Key), 0, SqlText(d.Value), string.Empty);
                    etssc.Exec(m_DBCP, ssql, ProcType.None);
                }
            }

            // Deletes every LogbookColumns row and then saves one row per column, in list order.
            // The row stores cs.Index as item_index, the column name as item_value and
            // ExportAdvanced as advanced, and the loader reads these back through
            // CColumnSettings(di).
            if (Logbook.m_boColumns)
            {
                ssql = string.Format("execute ETUser.ClientSettings_Delete @id_user = {0}, @name_like = N'{1}'", m_DBCP.UserID, "LogbookColumns");
                etssc.Exec(m_DBCP, ssql, ProcType.None);
                i = 0;
                foreach (CColumnSettings cs in Logbook.Columns)
                {
                    ssql = string.Format("execute ETUser.ClientSettings_Save @id_user = {0}, @category = 'Logbook', @item_name = N'{1}', @item_index = {2}, @item_value = N'{3}', @advanced = N'{4}'",
                        m_DBCP.UserID, "LogbookColumns", cs.Index, cs.Name, cs.ExportAdvanced);
                    etssc.Exec(m_DBCP, ssql, ProcType.None);
                    i++;
                }
            }

            if (Logbook.m_boStyle) 
            {
                // Writes the enum as its integer, for example Runs as 1, so the loader's
                // Convert.ToInt32 cast restores it.
                ssql = string.Format("execute ETUser.ClientSettings_Save @id_user = {0}, @category = 'Logbook', @item_name = N'{1}', @item_index = {2}, @item_value = N'{3}', @advanced = N'{4}'",
                    m_DBCP.UserID, "LogbookStyle", 0, (int)Logbook.Style, string.Empty);
                etssc.Exec(m_DBCP, ssql, ProcType.None);
            }            

            if (m_boOverViewLabel)
            {
                // These integer settings are formatted directly into the statement and go to the
                // Tracer category, like the signal descriptions.
                ssql = string.Format("execute ETUser.ClientSettings_Save @id_user = {0}, @category = 'Tracer', @item_name = N'{1}', @item_index = {2}, @item_value = N'{3}', @advanced = N'{4}'",
                        m_DBCP.UserID, "OverViewLabel", 0, OverViewLabel, string.Empty);
                etssc.Exec(m_DBCP, ssql, ProcType.None);
            }

            if (m_boHistoryLabel)
            {
                ssql = string.Format("execute ETUser.ClientSettings_Save @id_user = {0}, @category = 'Tracer', @item_name = N'{1}', @item_index = {2}, @item_value = N'{3}', @advanced = N'{4}'",
                        m_DBCP.UserID, "HistoryLabel", 0, HistoryLabel, string.Empty);
                etssc.Exec(m_DBCP, ssql, ProcType.None);
            }

            if (m_boMappointsLabel)
            {
                ssql = string.Format("execute ETUser.ClientSettings_Save @id_user = {0}, @category = 'Tracer', @item_name = N'{1}', @item_index = {2}, @item_value = N'{3}', @advanced = N'{4}'",
                        m_DBCP.UserID, "MappointsLabel", 0, MappointsLabel, string.Empty);
                etssc.Exec(m_DBCP, ssql, ProcType.None);
            }

            if (m_boRouteLabel)
            {
                ssql = string.Format("execute ETUser.ClientSettings_Save @id_user = {0}, @category = 'Tracer', @item_name = N'{1}', @item_index = {2}, @item_value = N'{3}', @advanced = N'{4}'",
                        m_DBCP.UserID, "RouteLabel", 0, RouteLabel, string.Empty);
                etssc.Exec(m_DBCP, ssql, ProcType.None);
            }

            if (m_boOverViewTheme)
            {
                ssql = string.Format("execute ETUser.ClientSettings_Save @id_user = {0}, @category = 'Tracer', @item_name = N'{1}', @item_index = {2}, @item_value = N'{3}', @advanced = N'{4}'",
                        m_DBCP.UserID, "OverViewTheme", 0, OverViewTheme, string.Empty);
                etssc.Exec(m_DBCP, ssql, ProcType.None);
            }

            if (m_boHistoryTheme)
            {
                ssql = string.Format("execute ETUser.ClientSettings_Save @id_user = {0}, @category = 'Tracer', @item_name = N'{1}', @item_index = {2}, @item_value = N'{3}', @advanced = N'{4}'",
                        m_DBCP.UserID, "HistoryTheme", 0, HistoryTheme, string.Empty);
                etssc.Exec(m_DBCP, ssql, ProcType.None);
            }

        }


    }


    /// <summary>
    /// Window placement that can be built from a form, from explicit values or from a saved string.
    /// First is true when the values are defaults or were supplied explicitly, and false when they
    /// were taken from a form or parsed from text.
    /// </summary>
    public class CSetWindow
    {
        public string Name;
        public Point Position;
        public Size Size;
        public FormWindowState State;
        public bool First;

        /// <summary>
        /// Copies the placement of a live form. Name is not assigned and stays null.
        /// </summary>
        public CSetWindow(Form form)
        {
            First = false;
            Position = form.Location;
            Size = form.Size;
            State = form.WindowState;
        }

        public CSetWindow(string frmName, Point frmPosition, Size frmSize, FormWindowState frmState)
        {
            Name = frmName;
            First = true;
            Position = frmPosition;
            Size = frmSize;
            State = frmState;
        }

        /// <summary>
        /// Parses "Name|v1.0|state|x|y|width|height". For example, "Main|v1.0|0|100|50|800|600"
        /// gives Normal at (100,50) with size 800x600. Too few fields throw
        /// IndexOutOfRangeException, and a non-numeric field throws FormatException.
        /// </summary>
        public CSetWindow(string sInit)
        {
            // Null or empty becomes "|" so that sa[1] exists. It is empty and falls to the defaults.
            if (string.IsNullOrEmpty(sInit)) sInit = "|";
            string[] sa = sInit.Split('|');
            switch (sa[1])
            {
                case "v1.0":
                    Name = sa[0];
                    First = false;
                    State = (FormWindowState)Convert.ToInt32(sa[2]);
                    Position = new Point(Convert.ToInt32(sa[3]), Convert.ToInt32(sa[4]));
                    // A position outside ±10000 on either axis, or a size not above 10 or above
                    // 30000, discards the parsed values. SetDefaults also overwrites the parsed
                    // Name with "Window".
                    if (Position.X >= -10000 && Position.Y >= -10000 && Position.X <= 10000 && Position.Y <= 10000)
                    {
                        Size = new Size(Convert.ToInt32(sa[5]), Convert.ToInt32(sa[6]));
                        // Breaking here is the only path that keeps the parsed values. Every
                        // failed check falls through to SetDefaults.
                        if (Size.Width > 10 && Size.Height > 10 && Size.Width <= 30000 && Size.Height <= 30000) break;
                    }
                    SetDefaults();
                    break;
                default:
                    SetDefaults();
                    break;
            }
        }

        /// <summary>
        /// Fallback placement: a normal window of 1000x700 at (10,10), flagged First.
        /// </summary>
        private void SetDefaults()
        {
            Name = "Window";
            First = true;
            State = FormWindowState.Normal;
            Position = new Point(10, 10);
            Size = new Size(1000, 700);
        }

        /// <summary>
        /// Produces exactly the layout the string constructor accepts, so a window passed through
        /// ToString and back is restored if it is within the range checks.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}|v1.0|{1}|{2}|{3}|{4}|{5}", Name, (int)State, Position.X, Position.Y, Size.Width, Size.Height);
        }
    }

    /// <summary>
    /// Pairs a window placement with an index. The placement starts from the defaults because the
    /// null string takes the default path in CSetWindow, and WinType keeps its default value.
    /// </summary>
    public class CUCSettings
    {
        public WindSetType WinType;
        public CSetWindow Window;
        public int UCIndex;

        public CUCSettings(int ucindex)
        {
            // The cast picks the string constructor rather than the Form overload, which null
            // alone would make ambiguous.
            Window = new CSetWindow((string)null);
            UCIndex = ucindex;
        }
    }

    public class CSetFilter
    {
        public int IdGroup, GroupType;
        public string Name;

        /// <summary>
        /// Parses "Filter|v1.0|id|type|name". For example, "Filter|v1.0|5|21|North" gives IdGroup
        /// 5, GroupType 21 and Name "North". The first field is not checked. Only sa[4] is taken as
        /// the name, so a name containing '|' is cut short on reload.
        /// </summary>
        public CSetFilter(string sInit)
        {
            // Null or empty becomes "|", giving IdGroup = GroupType = -1 and Name = null.
            if (string.IsNullOrEmpty(sInit)) sInit = "|";
            string[] sa = sInit.Split('|');
            switch (sa[1])
            {
                case "v1.0":
                    IdGroup = Convert.ToInt32(sa[2]);
                    GroupType = Convert.ToInt32(sa[3]);
                    Name = sa[4];
                    break;
                default:
                    IdGroup = GroupType = -1;
                    Name = null;
                    break;
            }
        }

        public override string ToString()
        {
            // Writes the layout the constructor reads. Name is written raw, without escaping.
            return string.Format("Filter|v1.0|{0}|{1}|{2}", IdGroup, GroupType, Name);
        }

        /// <summary>
        /// Builds a localized label from GroupType. Codes 11, 12, 21 and 22 map to text pairs from
        /// L, and the second word is lowercased. Any other code, including -1 from an unparsed
        /// filter, leaves the prefix empty, so the result is " - " followed by Name.
        /// </summary>
        public string Text(Localizer L)
        {
            string s;
            switch (GroupType)
            {
                case 11: s = L.GetString(34302, "vozidlo"); break;
                case 12: s = L.GetString(34302, "vozidlo") + " " + L.GetString(40213, "vykladka").ToLower(); break;
                case 21: s = L.GetString(40186, "objednavka") + " " + L.GetString(40212, "nakladka").ToLower(); break;
                case 22: s = L.GetString(40186, "objednavka") + " " + L.GetString(40213, "vykladka").ToLower(); break;
                default: s = string.Empty; break;
            }

            return s + " - " + Name;
        }

    }

    #region Other
    /// <summary>
    /// User name and settings path record. The constructor receives fields already split on '|',
    /// with the tag in sa[0].
    /// </summary>
    public class CUserSet : IWindSet
    {
        public string UserName;
        public string SettingsPath;

        public CUserSet(string username, string settingspath)
        {
            UserName = username;
            SettingsPath = settingspath;
        }

        public CUserSet(string[] sa)
        {
            // Only the v1.0 layout is read. Any other version leaves both fields null, and a v1.0
            // line with fewer than four fields throws.
            switch (sa[1])
            {
                case "v1.0":
                    UserName = sa[2];
                    SettingsPath = sa[3];
                    break;
                default:
                    UserName = SettingsPath = null;
                    break;
            }
        }

        public string Export(string sTag)
        {
            // Prefixes the record with sTag and ends it with CRLF. A non-empty sTag makes the
            // first field sTag + "User".
            return string.Format("{0}User|v1.0|{1}|{2}\r\n", sTag, UserName, SettingsPath);
        }

    }

    public class CUserSets : List<CUserSet>
    {
        /// <summary>
        /// Removes CRs, splits on LF, trims each line and skips blank ones. Only lines whose first
        /// field is exactly "User" become records, so a line exported with a non-empty tag is
        /// skipped.
        /// </summary>
        public CUserSets(string us)
        {
            string[] sa;
            string[] sas = us.Replace("\r", "").Split('\n');
            string s;
            foreach (string ss in sas)
            {
                s = ss.Trim();
                if (s.Length == 0) continue;
                sa = s.Split('|');
                if (sa[0] == "User") Add(new CUserSet(sa));
            }
        }
    }

    /// <summary>
    /// List of the trimmed, non-empty lines of a text block.
    /// </summary>
    public class CPokus : List<string>, IWindSet
    {
        public CPokus() : base() { }

        /// <summary>
        /// Drops CRs before splitting on LF, so CRLF and LF text give the same items.
        /// </summary>
        public CPokus(string s) : this()
        {
            string[] sa = s.Replace("\r", "").Split('\n');
            foreach (string ss in sa)
                if (ss.Trim().Length > 0)
                    Add(ss.Trim());
        }

        /// <summary>
        /// Puts each item on its own line, after a CRLF and prefixed by sTag, then ends with a line
        /// holding sTag minus its first two characters. For example, tag "ab:" with items x and y
        /// gives "\r\nab:x\r\nab:y\r\n:". A tag of two characters or fewer gives an empty closing
        /// line.
        /// </summary>
        public string Export(string sTag)
        {
            string s = string.Empty;
            for (int i = 0; i < Count; i++)
            {
                s += "\r\n" + sTag + this[i];
            }
            return s + "\r\n" + (sTag.Length > 2 ? sTag.Substring(2) : string.Empty);
        }
    }
    #endregion
}
