/*
 * Runs a modal dialog where the user edits database connection settings: server, database, user,
 * password, database type and language. Load fills the controls from the caller's DB_CP and from
 * registry history lists. OK builds a new DB_CP from the controls and test-opens it, saves it to
 * the XML config unless in service mode, and then copies it into the caller's object. The static
 * ReadConfig and SaveConfig work without the form and share one file path and one set of element
 * names, so a saved file reads back the same way. Ctrl+F5 opens a query window with the unsaved
 * values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Common;
using System.Data.SqlClient;
using static Common.CommonObjects;
using System.Xml;
using System.IO;
using Common.Forms;

namespace ATR
{
    /// <summary>
    /// Dialog for connection settings. The caller's DB_CP is changed only after a test connection
    /// with the entered values has opened.
    /// </summary>
    public class DBSetAtr : Form
    {
        /// <summary>
        /// The caller's object, read in Load and written in OK but never replaced. Load
        /// dereferences it without a null check, so the constructor needs a non-null instance.
        /// </summary>
        private Common.CommonObjects.DB_CP m_DBCP = null;
        /// <summary>
        /// May be null. Load and LShowException both check for that before use.
        /// </summary>
        private Common.Localizer m_L = null;
		/// <summary>
		/// When true, OK updates the passed object but never writes the config file.
		/// </summary>
		private bool m_boService = false;

        /// <summary>
        /// Disposed in Dispose only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button B_Cancel;
        private System.Windows.Forms.Button B_OK;
        private System.Windows.Forms.TextBox T_PWD;
        private System.Windows.Forms.Label L_PWD;
        private System.Windows.Forms.TextBox T_UID;
        private System.Windows.Forms.Label L_UID;
        private System.Windows.Forms.Label L_DB;
        private System.Windows.Forms.Label L_DBServer;
        private System.Windows.Forms.ComboBox cmbDBServer;
        private System.Windows.Forms.ComboBox cmbDB;
        private System.Windows.Forms.Label L_DBType;
        private System.Windows.Forms.RadioButton RB_MsSql;
        private System.Windows.Forms.Panel P_DbType;
        private System.Windows.Forms.RadioButton RB_Oracle;
        private System.Windows.Forms.GroupBox G_Db;
        private System.Windows.Forms.Panel P_Language;
        private System.Windows.Forms.RadioButton RB_SK;
        private System.Windows.Forms.RadioButton RB_CZ;
        private System.Windows.Forms.RadioButton RB_EN;
        private System.Windows.Forms.RadioButton RB_PL;
        private System.Windows.Forms.Label L_Language;

        /// <summary>
        /// Every value except Oracle maps to the MS SQL button. Reading gives MsSql unless Oracle
        /// is checked.
        /// </summary>
        private DatabaseType DbType
        {
            get
            {
                if (RB_Oracle.Checked)
                    return DatabaseType.Oracle;
                else
                    return DatabaseType.SQLServer;
            }
            // Checking one radio button in P_DbType unchecks the other, so the two stay mutually
            // exclusive.
            set
            {
                switch (value)
                {
                    case DatabaseType.Oracle:
                        RB_Oracle.Checked = true;
                        break;
                    default:
                        RB_MsSql.Checked = true;
                        break;
                }
            }
        }

        #region Constructor
        /// <summary>
        /// InitializeComponent must run first so the controls exist. The constructor only stores
        /// its arguments, and controls get their values in Load.
        /// </summary>
        public DBSetAtr(Common.CommonObjects.DB_CP DBCP, Common.Localizer L, bool boService)
        {
            InitializeComponent();

            m_DBCP = DBCP;
            m_L = L;
		    m_boService = boService;
        }    
        #endregion

        #region Form events

        private void DBSetAtr_Load(object sender, EventArgs e)
        {
            // Without a localizer the designer captions stay as they are.
            if (m_L != null)
            {
                Text = m_L.GetString(13011, Text);

                L_DBServer.Text = m_L.GetString(13012, L_DBServer.Text);
                L_DB.Text = m_L.GetString(13001, L_DB.Text);
                L_UID.Text = m_L.GetString(11027, L_UID.Text);
                L_PWD.Text = m_L.GetString(11028, L_PWD.Text);
                L_DBType.Text = m_L.GetString(43574, L_DBType.Text);
                L_Language.Text = m_L.GetString(13056, L_Language.Text);
                B_OK.Text = m_L.GetString(10234, B_OK.Text);
                B_Cancel.Text = m_L.GetString(10002, B_Cancel.Text);
            }

            cmbDBServer.Text = m_DBCP.DB_Host;
            cmbDB.Text = m_DBCP.DB_DBName;

            // History entries come from the registry. Only the first empty entry is removed, and
            // duplicates are kept.
            string[] items = EtRegistry.RegGetValuesLM("DBConnection\\ServerHistory");
            // A null or empty history array leaves the list with no items, and the combo then
            // shows only the text set above.
            if(items != null && items.Length > 0)
            {
                cmbDBServer.Items.AddRange(items);
                // For example, the items A, "", B, "" give A, B, "" after this step, because
                // IndexOf finds only the first empty entry.
                if(cmbDBServer.Items.IndexOf(String.Empty)>-1)
                    cmbDBServer.Items.RemoveAt(cmbDBServer.Items.IndexOf(String.Empty));

            }
            items = EtRegistry.RegGetValuesLM("DBConnection\\DatabaseHistory");
            if (items != null && items.Length > 0)
            {
                cmbDB.Items.AddRange(items);
                if (cmbDB.Items.IndexOf(String.Empty) > -1)
                    cmbDB.Items.RemoveAt(cmbDB.Items.IndexOf(String.Empty));
            }            

            // The password appears masked because T_PWD uses the system password char.
            T_UID.Text = m_DBCP.DB_UserName;
            T_PWD.Text = m_DBCP.DB_UserPassword;
            // Goes through the DbType setter, so any value other than Oracle checks MS SQL.
            DbType = m_DBCP.DB_Type;

            // An unknown code leaves no language checked, and OK then falls back to CSY.
            switch (m_DBCP.Lang)
            {
                case "CSY":
                    RB_CZ.Checked = true;
                    break;
                case "ENU":
                    RB_EN.Checked = true;
                    break;
				case "SKY":
                    RB_SK.Checked = true;
                    break;
				case "PLK":
                    RB_PL.Checked = true;
                    break;
            }
        }    
        #endregion

        #region Button events
        
        /// <summary>
        /// B_OK has no DialogResult of its own, so the form closes only when this handler sets one.
        /// The Enter key reaches this handler too, since B_OK is the AcceptButton.
        /// </summary>
        private void B_OK_Click(object sender, EventArgs e)
        {
            try
            {
                string sLang;
                // This mapping is the inverse of the switch in Load, so a code that round-trips
                // keeps its value.
                if (RB_CZ.Checked) sLang = "CSY";
                else if (RB_EN.Checked) sLang = "ENU";
                else if (RB_SK.Checked) sLang = "SKY";
                else if (RB_PL.Checked) sLang = "PLK";
                else sLang = "CSY";

                // A separate object is used so a failed open leaves m_DBCP untouched.
                DB_CP dbcpTest = new DB_CP();
                dbcpTest.Lang = sLang;
                dbcpTest.DB_Host = cmbDBServer.Text;
                dbcpTest.DB_DBName = cmbDB.Text;
                dbcpTest.DB_UserName = T_UID.Text;
                dbcpTest.DB_UserPassword = T_PWD.Text;
                dbcpTest.DB_Type = DbType;

                // If this throws, the catch skips both the save and the copy, and the dialog stays
                // open.
                ETSQLClass.QuickOpen(dbcpTest, 10);
                // In service mode the config file is left as it was, but the caller's object is
                // still updated below.
                if (!m_boService)
                {
                    // The save runs before the copy, so a failed write also goes to the catch and
                    // leaves m_DBCP unchanged.
                    SaveConfig(dbcpTest);
                }
                // Copied field by field into the caller's instance, so the caller sees the new
                // values without reassigning its reference.
                m_DBCP.Lang = dbcpTest.Lang;
                m_DBCP.DB_Host = dbcpTest.DB_Host;
                m_DBCP.DB_DBName = dbcpTest.DB_DBName;
                m_DBCP.DB_UserName = dbcpTest.DB_UserName;
                m_DBCP.DB_UserPassword = dbcpTest.DB_UserPassword;
                m_DBCP.DB_Type = dbcpTest.DB_Type;
                // Setting DialogResult on a modal form closes it, and ShowDialog returns OK.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // DialogResult stays unset, so the dialog remains open for correction.
                LShowException(m_L, ex);
                return;
            }
        }

        #endregion

        #region Show exception

        /// <summary>
        /// Falls back to the static display when the dialog was given no localizer.
        /// </summary>
        private static void LShowException(Localizer L, Exception ex)
        {
            if (L != null)
                L.ShowException(ex);
            else
                Localizer.ShowExceptionS(ex);
        }
        #endregion

        #region Config

        /// <summary>
        /// The config file sits next to the executable with an .xml extension, e.g. ATR.exe gives
        /// ATR.xml. A missing file returns the defaults from DB_CP(true). Only the SQL element and
        /// the Language attribute of Common are read.
        /// </summary>
        public static Common.CommonObjects.DB_CP ReadConfig()
        {
            // Any value that the file does not supply keeps the default from this constructor.
            Common.CommonObjects.DB_CP DBCP = new Common.CommonObjects.DB_CP(true);

            // ChangeExtension replaces only the extension, so the file name follows the
            // executable's name and folder.
            string sFilename = Path.ChangeExtension(Application.ExecutablePath, ".xml");
            if (File.Exists(sFilename))
            {
                XmlTextReader xtr = new XmlTextReader(sFilename);
                // External references in the file are not resolved.
                xtr.XmlResolver = null;
                // Every node in the file is visited, and element names match case-sensitively. SQL
                // and Common are found at any depth, whatever the root element is called.
                while (xtr.Read())
                {
                    if (xtr.NodeType == XmlNodeType.Element)
                    {
                        switch (xtr.Name)
                        {
                            case "SQL":
                                // The reader is handed over while it sits on the SQL element, and
                                // LoadFromXML decides how much of it to consume.
                                DBCP.LoadFromXML(xtr, true);
                                break;
                            case "Common":
                                // Attributes other than Language are skipped. After the last
                                // attribute, the next Read moves on to the following node.
                                while (xtr.MoveToNextAttribute())
                                {
                                    switch (xtr.Name)
                                    {
                                        case "Language":
                                            // The code is stored without validation. Load handles
                                            // unknown codes by leaving every language unchecked.
                                            DBCP.Lang = xtr.Value;
                                            break;
                                    }
                                }
                                break;
                        }
                    }
                }
                // Releases the file handle, so a later SaveConfig to the same path can open it.
                xtr.Close();
            }
            return DBCP;
        }

        /// <summary>
        /// Overwrites the whole file in code page 1250. The element names must match the ones
        /// ReadConfig looks for.
        /// </summary>
        public static void SaveConfig(Common.CommonObjects.DB_CP DBCP)
        {
            // This must stay the same expression as in ReadConfig, or saved settings will not be
            // read back.
            string sFilename = Path.ChangeExtension(Application.ExecutablePath, ".xml");

            // The writer creates the file or truncates an existing one, so earlier content not
            // rewritten below is lost.
            XmlTextWriter xtw = new XmlTextWriter(sFilename, Encoding.GetEncoding(1250));
            xtw.WriteStartDocument();
            // Line breaks and indentation are written by hand to keep the file readable.
            xtw.WriteWhitespace("\r\n");
            // ReadConfig ignores the root name. Settings only keeps the file well-formed around
            // its two child elements.
            xtw.WriteStartElement("Settings");
            xtw.WriteWhitespace("\r\n  ");

            //SQL
            DBCP.SaveToXML(xtw, true);

            xtw.WriteWhitespace("\r\n  ");
            xtw.WriteStartElement("Common");
            // Common with its Language attribute is the pair ReadConfig looks for.
            xtw.WriteAttributeString("Language", DBCP.Lang);
            xtw.WriteEndElement(); 

            xtw.WriteWhitespace("\r\n");
            xtw.WriteEndElement();
            xtw.WriteWhitespace("\r\n");
            xtw.WriteEndDocument();

            // Closing flushes the buffered output. Without it the file may be left incomplete.
            xtw.Close();
        }


        #endregion

        /// <summary>
        /// Ctrl+F5 opens a query window with the values currently entered, saved or not. It fires
        /// from any control because the designer sets KeyPreview.
        /// </summary>
        private void DBSet_KeyDown(object sender, KeyEventArgs e)
        {
            // Modifiers must equal Control exactly, so Ctrl+Shift+F5 or Ctrl+Alt+F5 does nothing.
            if (e.KeyCode == Keys.F5 && e.Modifiers == Keys.Control)
            {
                // Unlike OK, no language is set and no test open happens. The query window gets
                // the raw entered values.
                DB_CP dbcpTest = new DB_CP();
                dbcpTest.DB_Host = cmbDBServer.Text;
                dbcpTest.DB_DBName = cmbDB.Text;
                dbcpTest.DB_UserName = T_UID.Text;
                dbcpTest.DB_UserPassword = T_PWD.Text;
                dbcpTest.DB_Type = DbType;

                // Shown modeless, so it can stay open after this dialog closes.
                SqlQuery f_sqlQuery = new SqlQuery(dbcpTest);
                f_sqlQuery.Show();
            }
        }        

        /// <summary>
        /// Standard dispose pattern: the owned container is released only on explicit disposal,
        /// then the base form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// B_Cancel returns Cancel through its DialogResult and as CancelButton, so Escape closes
        /// the dialog without touching m_DBCP. KeyPreview lets DBSet_KeyDown see keys pressed in
        /// any control. Load, KeyDown and B_OK's Click are the only handlers wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.B_Cancel = new System.Windows.Forms.Button();
            this.B_OK = new System.Windows.Forms.Button();
            this.T_PWD = new System.Windows.Forms.TextBox();
            this.L_PWD = new System.Windows.Forms.Label();
            this.T_UID = new System.Windows.Forms.TextBox();
            this.L_UID = new System.Windows.Forms.Label();
            this.L_DB = new System.Windows.Forms.Label();
            this.L_DBServer = new System.Windows.Forms.Label();
            this.cmbDBServer = new System.Windows.Forms.ComboBox();
            this.cmbDB = new System.Windows.Forms.ComboBox();
            this.L_DBType = new System.Windows.Forms.Label();
            this.RB_MsSql = new System.Windows.Forms.RadioButton();
            this.P_DbType = new System.Windows.Forms.Panel();
            this.RB_Oracle = new System.Windows.Forms.RadioButton();
            this.G_Db = new System.Windows.Forms.GroupBox();
            this.P_Language = new System.Windows.Forms.Panel();
            this.RB_SK = new System.Windows.Forms.RadioButton();
            this.RB_CZ = new System.Windows.Forms.RadioButton();
            this.RB_EN = new System.Windows.Forms.RadioButton();
            this.RB_PL = new System.Windows.Forms.RadioButton();
            this.L_Language = new System.Windows.Forms.Label();
            this.P_DbType.SuspendLayout();
            this.G_Db.SuspendLayout();
            this.P_Language.SuspendLayout();
            this.SuspendLayout();
            // 
            // B_Cancel
            // 
            this.B_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.B_Cancel.Location = new System.Drawing.Point(246, 167);
            this.B_Cancel.Name = "B_Cancel";
            this.B_Cancel.Size = new System.Drawing.Size(75, 23);
            this.B_Cancel.TabIndex = 2;
            this.B_Cancel.Text = "Cancel";
            this.B_Cancel.UseVisualStyleBackColor = true;
            // 
            // B_OK
            // 
            this.B_OK.Location = new System.Drawing.Point(246, 138);
            this.B_OK.Name = "B_OK";
            this.B_OK.Size = new System.Drawing.Size(75, 23);
            this.B_OK.TabIndex = 1;
            this.B_OK.Text = "Set";
            this.B_OK.UseVisualStyleBackColor = true;
            this.B_OK.Click += new System.EventHandler(this.B_OK_Click);
            // 
            // T_PWD
            // 
            this.T_PWD.Location = new System.Drawing.Point(69, 91);
            this.T_PWD.Name = "T_PWD";
            this.T_PWD.Size = new System.Drawing.Size(151, 20);
            this.T_PWD.TabIndex = 7;
            this.T_PWD.UseSystemPasswordChar = true;
            // 
            // L_PWD
            // 
            this.L_PWD.AutoSize = true;
            this.L_PWD.Location = new System.Drawing.Point(6, 94);
            this.L_PWD.Name = "L_PWD";
            this.L_PWD.Size = new System.Drawing.Size(53, 13);
            this.L_PWD.TabIndex = 6;
            this.L_PWD.Text = "Password";
            // 
            // T_UID
            // 
            this.T_UID.Location = new System.Drawing.Point(69, 65);
            this.T_UID.Name = "T_UID";
            this.T_UID.Size = new System.Drawing.Size(151, 20);
            this.T_UID.TabIndex = 5;
            // 
            // L_UID
            // 
            this.L_UID.AutoSize = true;
            this.L_UID.Location = new System.Drawing.Point(6, 68);
            this.L_UID.Name = "L_UID";
            this.L_UID.Size = new System.Drawing.Size(29, 13);
            this.L_UID.TabIndex = 4;
            this.L_UID.Text = "User";
            // 
            // L_DB
            // 
            this.L_DB.AutoSize = true;
            this.L_DB.Location = new System.Drawing.Point(6, 42);
            this.L_DB.Name = "L_DB";
            this.L_DB.Size = new System.Drawing.Size(53, 13);
            this.L_DB.TabIndex = 2;
            this.L_DB.Text = "Database";
            // 
            // L_DBServer
            // 
            this.L_DBServer.AutoSize = true;
            this.L_DBServer.Location = new System.Drawing.Point(6, 16);
            this.L_DBServer.Name = "L_DBServer";
            this.L_DBServer.Size = new System.Drawing.Size(54, 13);
            this.L_DBServer.TabIndex = 0;
            this.L_DBServer.Text = "DB server";
            // 
            // cmbDBServer
            // 
            this.cmbDBServer.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cmbDBServer.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbDBServer.FormattingEnabled = true;
            this.cmbDBServer.Location = new System.Drawing.Point(69, 13);
            this.cmbDBServer.Name = "cmbDBServer";
            this.cmbDBServer.Size = new System.Drawing.Size(151, 21);
            this.cmbDBServer.TabIndex = 1;
            // 
            // cmbDB
            // 
            this.cmbDB.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cmbDB.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbDB.FormattingEnabled = true;
            this.cmbDB.Location = new System.Drawing.Point(69, 40);
            this.cmbDB.Name = "cmbDB";
            this.cmbDB.Size = new System.Drawing.Size(151, 21);
            this.cmbDB.TabIndex = 3;
            // 
            // L_DBType
            // 
            this.L_DBType.AutoSize = true;
            this.L_DBType.Location = new System.Drawing.Point(0, 5);
            this.L_DBType.Name = "L_DBType";
            this.L_DBType.Size = new System.Drawing.Size(45, 13);
            this.L_DBType.TabIndex = 0;
            this.L_DBType.Text = "DB type";
            // 
            // RB_MsSql
            // 
            this.RB_MsSql.AutoSize = true;
            this.RB_MsSql.Location = new System.Drawing.Point(63, 2);
            this.RB_MsSql.Name = "RB_MsSql";
            this.RB_MsSql.Size = new System.Drawing.Size(65, 17);
            this.RB_MsSql.TabIndex = 1;
            this.RB_MsSql.TabStop = true;
            this.RB_MsSql.Text = "MS SQL";
            this.RB_MsSql.UseVisualStyleBackColor = true;
            // 
            // P_DbType
            // 
            this.P_DbType.Controls.Add(this.RB_Oracle);
            this.P_DbType.Controls.Add(this.L_DBType);
            this.P_DbType.Controls.Add(this.RB_MsSql);
            this.P_DbType.Location = new System.Drawing.Point(6, 117);
            this.P_DbType.Name = "P_DbType";
            this.P_DbType.Size = new System.Drawing.Size(214, 22);
            this.P_DbType.TabIndex = 8;
            // 
            // RB_Oracle
            // 
            this.RB_Oracle.AutoSize = true;
            this.RB_Oracle.Location = new System.Drawing.Point(134, 3);
            this.RB_Oracle.Name = "RB_Oracle";
            this.RB_Oracle.Size = new System.Drawing.Size(56, 17);
            this.RB_Oracle.TabIndex = 2;
            this.RB_Oracle.TabStop = true;
            this.RB_Oracle.Text = "Oracle";
            this.RB_Oracle.UseVisualStyleBackColor = true;
            // 
            // G_Db
            // 
            this.G_Db.Controls.Add(this.P_Language);
            this.G_Db.Controls.Add(this.L_DBServer);
            this.G_Db.Controls.Add(this.L_DB);
            this.G_Db.Controls.Add(this.P_DbType);
            this.G_Db.Controls.Add(this.L_UID);
            this.G_Db.Controls.Add(this.cmbDB);
            this.G_Db.Controls.Add(this.T_UID);
            this.G_Db.Controls.Add(this.cmbDBServer);
            this.G_Db.Controls.Add(this.L_PWD);
            this.G_Db.Controls.Add(this.T_PWD);
            this.G_Db.Location = new System.Drawing.Point(12, 12);
            this.G_Db.Name = "G_Db";
            this.G_Db.Size = new System.Drawing.Size(228, 178);
            this.G_Db.TabIndex = 0;
            this.G_Db.TabStop = false;
            // 
            // P_Language
            // 
            this.P_Language.Controls.Add(this.RB_SK);
            this.P_Language.Controls.Add(this.RB_CZ);
            this.P_Language.Controls.Add(this.RB_EN);
            this.P_Language.Controls.Add(this.RB_PL);
            this.P_Language.Controls.Add(this.L_Language);
            this.P_Language.Location = new System.Drawing.Point(6, 145);
            this.P_Language.Name = "P_Language";
            this.P_Language.Size = new System.Drawing.Size(214, 23);
            this.P_Language.TabIndex = 9;
            // 
            // RB_SK
            // 
            this.RB_SK.Appearance = System.Windows.Forms.Appearance.Button;
            this.RB_SK.AutoSize = true;
            this.RB_SK.Location = new System.Drawing.Point(147, 0);
            this.RB_SK.Name = "RB_SK";
            this.RB_SK.Size = new System.Drawing.Size(31, 23);
            this.RB_SK.TabIndex = 3;
            this.RB_SK.TabStop = true;
            this.RB_SK.Text = "SK";
            this.RB_SK.UseVisualStyleBackColor = true;
            // 
            // RB_CZ
            // 
            this.RB_CZ.Appearance = System.Windows.Forms.Appearance.Button;
            this.RB_CZ.AutoSize = true;
            this.RB_CZ.Location = new System.Drawing.Point(72, 0);
            this.RB_CZ.Name = "RB_CZ";
            this.RB_CZ.Size = new System.Drawing.Size(31, 23);
            this.RB_CZ.TabIndex = 1;
            this.RB_CZ.TabStop = true;
            this.RB_CZ.Text = "CZ";
            this.RB_CZ.UseVisualStyleBackColor = true;
            // 
            // RB_EN
            // 
            this.RB_EN.Appearance = System.Windows.Forms.Appearance.Button;
            this.RB_EN.AutoSize = true;
            this.RB_EN.Location = new System.Drawing.Point(109, 0);
            this.RB_EN.Name = "RB_EN";
            this.RB_EN.Size = new System.Drawing.Size(32, 23);
            this.RB_EN.TabIndex = 2;
            this.RB_EN.TabStop = true;
            this.RB_EN.Text = "EN";
            this.RB_EN.UseVisualStyleBackColor = true;
            // 
            // RB_PL
            // 
            this.RB_PL.Appearance = System.Windows.Forms.Appearance.Button;
            this.RB_PL.AutoSize = true;
            this.RB_PL.Location = new System.Drawing.Point(184, 0);
            this.RB_PL.Name = "RB_PL";
            this.RB_PL.Size = new System.Drawing.Size(30, 23);
            this.RB_PL.TabIndex = 4;
            this.RB_PL.TabStop = true;
            this.RB_PL.Text = "PL";
            this.RB_PL.UseVisualStyleBackColor = true;
            // 
            // L_Language
            // 
            this.L_Language.AutoSize = true;
            this.L_Language.Location = new System.Drawing.Point(3, 5);
            this.L_Language.Name = "L_Language";
            this.L_Language.Size = new System.Drawing.Size(55, 13);
            this.L_Language.TabIndex = 0;
            this.L_Language.Text = "Language";
            // 
            // DBSetAtr
            // 
            this.AcceptButton = this.B_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.B_Cancel;
            this.ClientSize = new System.Drawing.Size(325, 195);
            this.Controls.Add(this.G_Db);
            this.Controls.Add(this.B_Cancel);
            this.Controls.Add(this.B_OK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DBSetAtr";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "DBSettings";
            this.Load += new System.EventHandler(this.DBSetAtr_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DBSet_KeyDown);
            this.P_DbType.ResumeLayout(false);
            this.P_DbType.PerformLayout();
            this.G_Db.ResumeLayout(false);
            this.G_Db.PerformLayout();
            this.P_Language.ResumeLayout(false);
            this.P_Language.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
