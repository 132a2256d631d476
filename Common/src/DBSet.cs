/*
 * A modal Windows Forms dialog for editing a database connection (server, database, user, password
 * and type), the language code and where settings are stored. It writes accepted values back into
 * the DB_CP it was given. On load it fills the controls from DB_CP and ETSettings and adds server
 * and database history lists read from the registry. On OK it compares the entered values with the
 * current ones. If any differ, it applies them, opens the new connection and, when that database
 * asks for it, logs in again and checks the AllowSetDb right before ETSettings.SaveDb runs. Any
 * exception restores the earlier connection fields and storage, shows the error and leaves the
 * dialog open, while Ctrl+F5 opens a query window on a separate copy of the entered connection.
 */
namespace Common
{
    using static CommonObjects;
    using static SpedUtils;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Edits one DB_CP and its ETSettings. On OK, changes are saved only after an optional right
    /// check.
    /// </summary>
    public class DBSet : Form
    {
        private IContainer components;
        private TextBox T_PWD;
        private Label L_PWD;
        private TextBox T_UID;
        private Label L_UID;
        private Label L_DB;
        private Label L_DBServer;
        private Label L_Language;
        private RadioButton RB_PL;
        private RadioButton RB_SK;
        private RadioButton RB_EN;
        private RadioButton RB_CZ;
        private Panel P_Language;
        private Panel P_2;
        private RadioButton RB_ConfigUser;
        private RadioButton RB_ConfigComputer;
        private Label L_ConfigPath;
        private ComboBox cmbDBServer;
        private ComboBox cmbDB;
        private Button B_OK;
        private Button B_Cancel;
        private Label L_DBType;
        private RadioButton RB_MsSql;
        private Panel P_DbType;
        private RadioButton RB_Oracle;
        private GroupBox G_Db;
        private GroupBox G_Other;
        private RadioButton RB_ConfigGlobal;
        /// <summary>
        /// The connection passed to the constructor. B_OK_Click writes the entered values into this
        /// object and, on failure, resets its public fields from a snapshot.
        /// </summary>
        private DB_CP m_DBCP;
        private Localizer m_L;
        private ETSettings m_Settings;
        private EQSettings m_EQSettings;
        private string m_sUser;
        private string m_sPass;
        /// <summary>
        /// Results for the caller to read after the dialog closes. B_OK_Click adds the language
        /// code under Global_Language on every successful press, even when nothing changed.
        /// </summary>
        public Dictionary<string, object> MainSettings;
        /// <summary>
        /// Messages keyed by language code followed by message id, such as "PLK1".
        /// LoadLocalLocalizer fills it and GetLocalLocalizerString reads it. Only id 1 exists, for
        /// the missing-right error.
        /// </summary>
        private Dictionary<string, string> m_LocalLocalizer;

        /// <summary>
        /// sUser and sPass are used to log in again on a changed connection before checking the
        /// save right. This constructor also builds MainSettings and the local message table.
        /// </summary>
        public DBSet(DB_CP DBCP, Localizer L, ETSettings Settings, string sUser, string sPass)
        {
            this.InitializeComponent();
            this.m_DBCP = DBCP;
            this.m_L = L;
            this.m_Settings = Settings;
            this.m_EQSettings = null;
            this.m_sUser = sUser;
            this.m_sPass = sPass;
            this.MainSettings = new Dictionary<string, object>();
            this.LoadLocalLocalizer();
        }

        /// <summary>
        /// This constructor sets neither MainSettings, the local message table nor ETSettings.
        /// </summary>
        public DBSet(DB_CP DBCP, Localizer L, EQSettings Settings)
        {
            this.InitializeComponent();
            this.m_DBCP = DBCP;
            this.m_L = L;
            this.m_EQSettings = Settings;
            this.m_Settings = null;
        }

        /// <summary>
        /// Runs from a click on B_OK and, because B_OK is the AcceptButton, from Enter. Each press
        /// takes a fresh snapshot, so after an error a second press compares against the restored
        /// values rather than the ones that failed.
        /// </summary>
        private void B_OK_Click(object sender, EventArgs e)
        {
            // The connection and storage before this press, put back when the change is refused.
            DB_CP old = this.m_DBCP.DeepCopy();
            // Without ETSettings, Global is remembered as the storage to restore. The catch writes
            // it back only when m_Settings exists.
            ETSettings.SETTINGS_STORAGE oldStorage = (this.m_Settings != null) ? this.m_Settings.SettingsStorage : ETSettings.SETTINGS_STORAGE.Global;
            try
            {
                // These codes must match the cases in DBSettings_Load. A code written here that
                // the loader does not know would come back with no language button checked.
                string lang;
                if (this.RB_CZ.Checked)
                {
                    lang = "CSY";
                }
                else if (this.RB_EN.Checked)
                {
                    lang = "ENU";
                }
                else if (this.RB_SK.Checked)
                {
                    lang = "SKY";
                }
                else if (this.RB_PL.Checked)
                {
                    lang = "PLK";
                }
                else
                {
                    lang = "CSY";
                }
                // Global is also the result when no storage button is checked.
                ETSettings.SETTINGS_STORAGE settingsStorage;
                if (this.RB_ConfigComputer.Checked)
                {
                    settingsStorage = ETSettings.SETTINGS_STORAGE.Computer;
                }
                else if (this.RB_ConfigUser.Checked)
                {
                    settingsStorage = ETSettings.SETTINGS_STORAGE.User;
                }
                else
                {
                    settingsStorage = ETSettings.SETTINGS_STORAGE.Global;
                }

                bool changed = false;
                // Nothing is applied, rights-checked or saved unless one of these differs from the
                // current connection, storage or language. The comparison reads m_Settings, which
                // only the first constructor sets.
                if (this.m_DBCP.DB_Host != this.cmbDBServer.Text || this.m_DBCP.DB_DBName != this.cmbDB.Text || this.m_DBCP.DB_UserName != this.T_UID.Text || this.m_DBCP.DB_UserPassword != this.T_PWD.Text || this.m_DBCP.DB_Type != this.DbType || settingsStorage != this.m_Settings.SettingsStorage || this.m_DBCP.Lang != lang)
                {
                    changed = true;
                    // The new values go into m_DBCP before the open and the rights check, because
                    // both run on m_DBCP and so test the entered connection. If anything below
                    // throws, the catch puts the earlier values back and the dialog stays open.
                    this.m_DBCP.Lang = lang;
                    this.m_DBCP.DB_Host = this.cmbDBServer.Text;
                    this.m_DBCP.DB_DBName = this.cmbDB.Text;
                    this.m_DBCP.DB_UserName = this.T_UID.Text;
                    this.m_DBCP.DB_UserPassword = this.T_PWD.Text;
                    this.m_DBCP.DB_Type = this.DbType;
                    this.m_Settings.SettingsStorage = settingsStorage;
                    // Opening the entered connection before ETDBSettings and the rights check
                    // means that, if this call throws, control goes straight to the catch and
                    // SaveDb is not reached.
                    ETSQLClass.QuickOpen(m_DBCP, 10);
                    // Built from m_DBCP after the new values were written, so IsSaveDbOnRight is
                    // read from the database being switched to, not from the earlier one.
                    ETDBSettings settings = new ETDBSettings(this.m_DBCP);
                    // Rights are checked only when the database itself requires it. Otherwise any
                    // change is saved.
                    if (settings.IsSaveDbOnRight)
                    {
                        // UserRights reads m_DBCP.UserID, so this login must come before it.
                        new ETSQLClass().CheckLogin(this.m_sUser, this.m_sPass, this.m_DBCP);
                        UserRights rights = new UserRights(this.m_DBCP, this.m_L, this.m_DBCP.UserID, -1);
                        if (!rights.Is(new USER_RIGHT[] { USER_RIGHT.AllowSetDb }))
                        {
                            // The message is in the chosen language, not the one in effect before.
                            throw new Exception(this.GetLocalLocalizerString(lang, 1));
                        }
                    }
                }
                // When nothing differed, no connection is opened and nothing is saved, but the
                // press still adds Global_Language and closes the dialog with OK.
                if (changed)
                {
                    this.m_Settings.SaveDb();
                }
                // Dictionary.Add throws if the key is already present.
                this.MainSettings.Add("Global_Language", this.m_DBCP.Lang);

                // B_OK has DialogResult.None, so the form closes only here, once every step above
                // has succeeded. An exception skips this line and the dialog stays open for
                // another try.
                base.DialogResult = DialogResult.OK;
            }
            catch (Exception exception)
            {
                // GetFields() with no arguments lists only public fields, and each of those is
                // copied from the snapshot back into m_DBCP, undoing the assignments made above.
                foreach (System.Reflection.FieldInfo fi in typeof(DB_CP).GetFields())
                    fi.SetValue(this.m_DBCP, fi.GetValue(old));
                // The storage is put back separately because it lives in ETSettings, not in DB_CP.
                if (this.m_Settings != null) this.m_Settings.SettingsStorage = oldStorage;
                // Both a failed open or login and the missing-right message end here. They are
                // shown through the localizer when there is one, otherwise through the static
                // display.
                LShowException(this.m_L, exception);
            }
        }

        private void DBSet_KeyDown(object sender, KeyEventArgs e)
        {
            // The form gets this from child controls only because KeyPreview is set.
            if ((e.KeyCode == Keys.F5) && (e.Modifiers == Keys.Control))
            {
                // A separate DB_CP keeps the query window from touching m_DBCP before OK. Lang is
                // not copied.
                DB_CP dbcp = new DB_CP();
                dbcp.DB_Host = this.cmbDBServer.Text;
                dbcp.DB_DBName = this.cmbDB.Text;
                dbcp.DB_UserName = this.T_UID.Text;
                dbcp.DB_UserPassword = this.T_PWD.Text;
                dbcp.DB_Type = this.DbType;
                // Show is modeless, so the query window stays open beside this dialog and has no
                // effect on its result.
                Common.Forms.SqlQuery query = new Common.Forms.SqlQuery(dbcp);
                query.Show();
            }
        }

        /// <summary>
        /// Handles the form's Load event, so the controls are filled each time the dialog is about
        /// to appear.
        /// </summary>
        private void DBSettings_Load(object sender, EventArgs e)
        {
            if (this.m_L != null)
            {
                // Each text falls back to the designer text when the id has no string. Without a
                // localizer, the designer texts stay.
                base.Text = this.m_L.GetString(0x32d3, base.Text);
                this.L_DBServer.Text = this.m_L.GetString(0x32d4, this.L_DBServer.Text);
                this.L_DB.Text = this.m_L.GetString(0x32c9, this.L_DB.Text);
                this.L_UID.Text = this.m_L.GetString(0x2b13, this.L_UID.Text);
                this.L_PWD.Text = this.m_L.GetString(0x2b14, this.L_PWD.Text);
                this.L_DBType.Text = this.m_L.GetString(0xaa36, this.L_DBType.Text);
                this.L_Language.Text = this.m_L.GetString(0x3300, this.L_Language.Text);
                this.L_ConfigPath.Text = this.m_L.GetString(0xaa82, this.L_ConfigPath.Text);
                this.RB_ConfigComputer.Text = this.m_L.GetString(0xaa84, this.RB_ConfigComputer.Text);
                this.RB_ConfigUser.Text = this.m_L.GetString(0xaa85, this.RB_ConfigUser.Text);
                this.RB_ConfigGlobal.Text = this.m_L.GetString(0xaa83, this.RB_ConfigGlobal.Text);
                this.B_OK.Text = this.m_L.GetString(0x27fa, this.B_OK.Text);
                this.B_Cancel.Text = this.m_L.GetString(0x2712, this.B_Cancel.Text);
            }
            // The current host and database are set as free text first. They show even when they
            // are not among the history entries added below.
            this.cmbDBServer.Text = this.m_DBCP.DB_Host;
            this.cmbDB.Text = this.m_DBCP.DB_DBName;
            // A null or empty result leaves the list without items. The typed text set above stays
            // unchanged.
            string[] values = EtRegistry.RegGetValuesLM("DBConnection\\ServerHistory");
            if ((values != null) && (values.Length > 0))
            {
                this.cmbDBServer.Items.AddRange(values);
                // Only the first empty entry is removed.
                if (this.cmbDBServer.Items.IndexOf("") > -1)
                {
                    this.cmbDBServer.Items.RemoveAt(this.cmbDBServer.Items.IndexOf(""));
                }
            }
            values = EtRegistry.RegGetValuesLM("DBConnection\\DatabaseHistory");
            if ((values != null) && (values.Length > 0))
            {
                this.cmbDB.Items.AddRange(values);
                if (this.cmbDB.Items.IndexOf("") > -1)
                {
                    this.cmbDB.Items.RemoveAt(this.cmbDB.Items.IndexOf(""));
                }
            }
            this.T_UID.Text = this.m_DBCP.DB_UserName;
            this.T_PWD.Text = this.m_DBCP.DB_UserPassword;
            // Goes through the DbType setter, so a type other than SQLServer or Oracle shows as MS
            // SQL.
            this.DbType = this.m_DBCP.DB_Type;
            string lang = this.m_DBCP.Lang;
            // An unknown code leaves no language button checked. Pressing OK then stores "CSY".
            switch (lang)
            {
                case "CSY":
                    this.RB_CZ.Checked = true;
                    break;

                case "ENU":
                    this.RB_EN.Checked = true;
                    break;

                case "SKY":
                    this.RB_SK.Checked = true;
                    break;

                case "PLK":
                    this.RB_PL.Checked = true;
                    break;
            }
            // Any other storage value shows as Global.
            switch ((this.m_Settings != null) ? this.m_Settings.SettingsStorage : ETSettings.SETTINGS_STORAGE.Global)
            {
                case ETSettings.SETTINGS_STORAGE.Global:
                    this.RB_ConfigGlobal.Checked = true;
                    return;

                case ETSettings.SETTINGS_STORAGE.Computer:
                    this.RB_ConfigComputer.Checked = true;
                    return;

                case ETSettings.SETTINGS_STORAGE.User:
                    this.RB_ConfigUser.Checked = true;
                    return;
            }
            this.RB_ConfigGlobal.Checked = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout, with the connection fields in G_Db and the storage and language
        /// choices in G_Other. KeyPreview is on so that Ctrl+F5 reaches DBSet_KeyDown from any
        /// child control. Enter and Esc are bound to B_OK and B_Cancel. B_Cancel carries
        /// DialogResult.Cancel and closes the form without a handler, while B_OK leaves closing to
        /// B_OK_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.RB_PL = new RadioButton();
            this.RB_SK = new RadioButton();
            this.RB_EN = new RadioButton();
            this.RB_CZ = new RadioButton();
            this.B_Cancel = new Button();
            this.B_OK = new Button();
            this.T_PWD = new TextBox();
            this.L_PWD = new Label();
            this.T_UID = new TextBox();
            this.L_UID = new Label();
            this.L_DB = new Label();
            this.L_DBServer = new Label();
            this.L_Language = new Label();
            this.P_Language = new Panel();
            this.P_2 = new Panel();
            this.RB_ConfigUser = new RadioButton();
            this.RB_ConfigComputer = new RadioButton();
            this.L_ConfigPath = new Label();
            this.cmbDBServer = new ComboBox();
            this.cmbDB = new ComboBox();
            this.L_DBType = new Label();
            this.RB_MsSql = new RadioButton();
            this.P_DbType = new Panel();
            this.RB_Oracle = new RadioButton();
            this.G_Db = new GroupBox();
            this.G_Other = new GroupBox();
            this.RB_ConfigGlobal = new RadioButton();
            this.P_Language.SuspendLayout();
            this.P_2.SuspendLayout();
            this.P_DbType.SuspendLayout();
            this.G_Db.SuspendLayout();
            this.G_Other.SuspendLayout();
            base.SuspendLayout();

            this.RB_PL.Appearance = Appearance.Button;
            this.RB_PL.AutoSize = true;
            this.RB_PL.Location = new Point(184, 0);
            this.RB_PL.Name = "RB_PL";
            this.RB_PL.Size = new Size(30, 23);
            this.RB_PL.TabIndex = 4;
            this.RB_PL.TabStop = true;
            this.RB_PL.Text = "PL";
            this.RB_PL.UseVisualStyleBackColor = true;

            this.RB_SK.Appearance = Appearance.Button;
            this.RB_SK.AutoSize = true;
            this.RB_SK.Location = new Point(147, 0);
            this.RB_SK.Name = "RB_SK";
            this.RB_SK.Size = new Size(31, 23);
            this.RB_SK.TabIndex = 3;
            this.RB_SK.TabStop = true;
            this.RB_SK.Text = "SK";
            this.RB_SK.UseVisualStyleBackColor = true;

            this.RB_EN.Appearance = Appearance.Button;
            this.RB_EN.AutoSize = true;
            this.RB_EN.Location = new Point(109, 0);
            this.RB_EN.Name = "RB_EN";
            this.RB_EN.Size = new Size(32, 23);
            this.RB_EN.TabIndex = 2;
            this.RB_EN.TabStop = true;
            this.RB_EN.Text = "EN";
            this.RB_EN.UseVisualStyleBackColor = true;

            this.RB_CZ.Appearance = Appearance.Button;
            this.RB_CZ.AutoSize = true;
            this.RB_CZ.Location = new Point(72, 0);
            this.RB_CZ.Name = "RB_CZ";
            this.RB_CZ.Size = new Size(31, 23);
            this.RB_CZ.TabIndex = 1;
            this.RB_CZ.TabStop = true;
            this.RB_CZ.Text = "CZ";
            this.RB_CZ.UseVisualStyleBackColor = true;

            this.B_Cancel.DialogResult = DialogResult.Cancel;
            this.B_Cancel.Location = new Point(399, 172);
            this.B_Cancel.Name = "B_Cancel";
            this.B_Cancel.Size = new Size(75, 23);
            this.B_Cancel.TabIndex = 3;
            this.B_Cancel.Text = "Cancel";
            this.B_Cancel.UseVisualStyleBackColor = true;

            this.B_OK.DialogResult = DialogResult.None;
            this.B_OK.Location = new Point(318, 172);
            this.B_OK.Name = "B_OK";
            this.B_OK.Size = new Size(75, 23);
            this.B_OK.TabIndex = 2;
            this.B_OK.Text = "Set";
            this.B_OK.UseVisualStyleBackColor = true;
            this.B_OK.Click += new EventHandler(this.B_OK_Click);

            this.T_PWD.Location = new Point(69, 91);
            this.T_PWD.Name = "T_PWD";
            this.T_PWD.Size = new Size(151, 20);
            this.T_PWD.TabIndex = 7;
            this.T_PWD.UseSystemPasswordChar = true;

            this.L_PWD.AutoSize = true;
            this.L_PWD.Location = new Point(6, 94);
            this.L_PWD.Name = "L_PWD";
            this.L_PWD.Size = new Size(53, 13);
            this.L_PWD.TabIndex = 6;
            this.L_PWD.Text = "Password";

            this.T_UID.Location = new Point(69, 65);
            this.T_UID.Name = "T_UID";
            this.T_UID.Size = new Size(151, 20);
            this.T_UID.TabIndex = 5;

            this.L_UID.AutoSize = true;
            this.L_UID.Location = new Point(6, 68);
            this.L_UID.Name = "L_UID";
            this.L_UID.Size = new Size(29, 13);
            this.L_UID.TabIndex = 4;
            this.L_UID.Text = "User";

            this.L_DB.AutoSize = true;
            this.L_DB.Location = new Point(6, 42);
            this.L_DB.Name = "L_DB";
            this.L_DB.Size = new Size(53, 13);
            this.L_DB.TabIndex = 2;
            this.L_DB.Text = "Database";

            this.L_DBServer.AutoSize = true;
            this.L_DBServer.Location = new Point(6, 16);
            this.L_DBServer.Name = "L_DBServer";
            this.L_DBServer.Size = new Size(54, 13);
            this.L_DBServer.TabIndex = 0;
            this.L_DBServer.Text = "DB server";

            this.L_Language.AutoSize = true;
            this.L_Language.Location = new Point(3, 5);
            this.L_Language.Name = "L_Language";
            this.L_Language.Size = new Size(55, 13);
            this.L_Language.TabIndex = 0;
            this.L_Language.Text = "Language";

            this.P_Language.Controls.Add(this.RB_SK);
            this.P_Language.Controls.Add(this.RB_CZ);
            this.P_Language.Controls.Add(this.RB_EN);
            this.P_Language.Controls.Add(this.RB_PL);
            this.P_Language.Controls.Add(this.L_Language);
            this.P_Language.Location = new Point(6, 118);
            this.P_Language.Name = "P_Language";
            this.P_Language.Size = new Size(214, 23);
            this.P_Language.TabIndex = 1;

            this.P_2.Controls.Add(this.RB_ConfigGlobal);
            this.P_2.Controls.Add(this.RB_ConfigUser);
            this.P_2.Controls.Add(this.RB_ConfigComputer);
            this.P_2.Controls.Add(this.L_ConfigPath);
            this.P_2.Location = new Point(6, 9);
            this.P_2.Name = "P_2";
            this.P_2.Size = new Size(214, 103);
            this.P_2.TabIndex = 0;

            this.RB_ConfigUser.AutoSize = true;
            this.RB_ConfigUser.Location = new Point(20, 78);
            this.RB_ConfigUser.Name = "RB_ConfigUser";
            this.RB_ConfigUser.Size = new Size(47, 17);
            this.RB_ConfigUser.TabIndex = 3;
            this.RB_ConfigUser.TabStop = true;
            this.RB_ConfigUser.Text = "User";
            this.RB_ConfigUser.UseVisualStyleBackColor = true;

            this.RB_ConfigComputer.AutoSize = true;
            this.RB_ConfigComputer.Location = new Point(20, 55);
            this.RB_ConfigComputer.Name = "RB_ConfigComputer";
            this.RB_ConfigComputer.Size = new Size(70, 17);
            this.RB_ConfigComputer.TabIndex = 2;
            this.RB_ConfigComputer.TabStop = true;
            this.RB_ConfigComputer.Text = "Computer";
            this.RB_ConfigComputer.UseVisualStyleBackColor = true;

            this.L_ConfigPath.AutoSize = true;
            this.L_ConfigPath.Location = new Point(3, 13);
            this.L_ConfigPath.Name = "L_ConfigPath";
            this.L_ConfigPath.Size = new Size(83, 13);
            this.L_ConfigPath.TabIndex = 0;
            this.L_ConfigPath.Text = "Settings storage";

            this.cmbDBServer.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.cmbDBServer.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.cmbDBServer.FormattingEnabled = true;
            this.cmbDBServer.Location = new Point(69, 13);
            this.cmbDBServer.Name = "cmbDBServer";
            this.cmbDBServer.Size = new Size(151, 21);
            this.cmbDBServer.TabIndex = 1;

            this.cmbDB.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.cmbDB.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.cmbDB.FormattingEnabled = true;
            this.cmbDB.Location = new Point(69, 40);
            this.cmbDB.Name = "cmbDB";
            this.cmbDB.Size = new Size(151, 21);
            this.cmbDB.TabIndex = 3;

            this.L_DBType.AutoSize = true;
            this.L_DBType.Location = new Point(0, 5);
            this.L_DBType.Name = "L_DBType";
            this.L_DBType.Size = new Size(45, 13);
            this.L_DBType.TabIndex = 0;
            this.L_DBType.Text = "DB type";

            this.RB_MsSql.AutoSize = true;
            this.RB_MsSql.Location = new Point(63, 2);
            this.RB_MsSql.Name = "RB_MsSql";
            this.RB_MsSql.Size = new Size(65, 17);
            this.RB_MsSql.TabIndex = 1;
            this.RB_MsSql.TabStop = true;
            this.RB_MsSql.Text = "MS SQL";
            this.RB_MsSql.UseVisualStyleBackColor = true;

            this.P_DbType.Controls.Add(this.RB_Oracle);
            this.P_DbType.Controls.Add(this.L_DBType);
            this.P_DbType.Controls.Add(this.RB_MsSql);
            this.P_DbType.Location = new Point(6, 117);
            this.P_DbType.Name = "P_DbType";
            this.P_DbType.Size = new Size(214, 22);
            this.P_DbType.TabIndex = 8;

            this.RB_Oracle.AutoSize = true;
            this.RB_Oracle.Location = new Point(134, 3);
            this.RB_Oracle.Name = "RB_Oracle";
            this.RB_Oracle.Size = new Size(56, 17);
            this.RB_Oracle.TabIndex = 2;
            this.RB_Oracle.TabStop = true;
            this.RB_Oracle.Text = "Oracle";
            this.RB_Oracle.UseVisualStyleBackColor = true;

            this.G_Db.Controls.Add(this.L_DBServer);
            this.G_Db.Controls.Add(this.L_DB);
            this.G_Db.Controls.Add(this.P_DbType);
            this.G_Db.Controls.Add(this.L_UID);
            this.G_Db.Controls.Add(this.cmbDB);
            this.G_Db.Controls.Add(this.T_UID);
            this.G_Db.Controls.Add(this.cmbDBServer);
            this.G_Db.Controls.Add(this.L_PWD);
            this.G_Db.Controls.Add(this.T_PWD);
            this.G_Db.Location = new Point(12, 12);
            this.G_Db.Name = "G_Db";
            this.G_Db.Size = new Size(228, 154);
            this.G_Db.TabIndex = 0;
            this.G_Db.TabStop = false;

            this.G_Other.Controls.Add(this.P_2);
            this.G_Other.Controls.Add(this.P_Language);
            this.G_Other.Location = new Point(246, 12);
            this.G_Other.Name = "G_Other";
            this.G_Other.Size = new Size(226, 154);
            this.G_Other.TabIndex = 1;
            this.G_Other.TabStop = false;

            this.RB_ConfigGlobal.AutoSize = true;
            this.RB_ConfigGlobal.Location = new Point(20, 32);
            this.RB_ConfigGlobal.Name = "RB_ConfigGlobal";
            this.RB_ConfigGlobal.Size = new Size(94, 17);
            this.RB_ConfigGlobal.TabIndex = 1;
            this.RB_ConfigGlobal.TabStop = true;
            this.RB_ConfigGlobal.Text = "Global settings";
            this.RB_ConfigGlobal.UseVisualStyleBackColor = true;

            base.AcceptButton = this.B_OK;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.B_Cancel;
            base.ClientSize = new Size(482, 202);
            base.Controls.Add(this.G_Other);
            base.Controls.Add(this.G_Db);
            base.Controls.Add(this.B_Cancel);
            base.Controls.Add(this.B_OK);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.KeyPreview = true;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "DBSet";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            this.Text = "DBSettings";
            base.Load += new EventHandler(this.DBSettings_Load);
            base.KeyDown += new KeyEventHandler(this.DBSet_KeyDown);
            this.P_Language.ResumeLayout(false);
            this.P_Language.PerformLayout();
            this.P_2.ResumeLayout(false);
            this.P_2.PerformLayout();
            this.P_DbType.ResumeLayout(false);
            this.P_DbType.PerformLayout();
            this.G_Db.ResumeLayout(false);
            this.G_Db.PerformLayout();
            this.G_Other.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        private string GetLocalLocalizerString(string Lang, int IdMsg)
        {
            // For example, "SKY" and 1 give "SKY1". An unknown language falls back to "ENU1", so
            // an "ENU" entry must exist for every id.
            string key = Lang + IdMsg.ToString();
            if (!this.m_LocalLocalizer.ContainsKey(key))
            {
                return this.m_LocalLocalizer["ENU" + IdMsg.ToString()];
            }
            return this.m_LocalLocalizer[key];
        }

        /// <summary>
        /// Returns sDefault when there is no localizer.
        /// </summary>
        private static string LGetString(Localizer L, int Id, string sDefault)
        {
            if (L != null)
            {
                return L.GetString(Id, sDefault);
            }
            return sDefault;
        }

        /// <summary>
        /// Called only by the first constructor. With the second one, m_LocalLocalizer stays null
        /// and GetLocalLocalizerString has nothing to read.
        /// </summary>
        private void LoadLocalLocalizer()
        {
            this.m_LocalLocalizer = new Dictionary<string, string>();
            this.m_LocalLocalizer.Add("CSY1", "Uživatel nemá právo ukládat nastavení databáze");
            this.m_LocalLocalizer.Add("ENU1", "User has no right to save database settings");
            this.m_LocalLocalizer.Add("SKY1", "Uživateľ nemá právo ukladať nastavenie databázy");
            this.m_LocalLocalizer.Add("PLK1", "Uźytkownik nie ma oprawnienia do zapisania ustawienia bazy");
        }

        /// <summary>
        /// Uses the static display when there is no localizer.
        /// </summary>
        private static void LShowException(Localizer L, Exception ex)
        {
            if (L != null)
            {
                L.ShowException(ex);
            }
            else
            {
                Localizer.ShowExceptionS(ex);
            }
        }

        /// <summary>
        /// Any state other than Oracle checked reads as SQLServer. The setter shows MS SQL for any
        /// value it does not know.
        /// </summary>
        private DatabaseType DbType
        {
            get
            {
                if (this.RB_Oracle.Checked)
                {
                    return DatabaseType.Oracle;
                }
                return DatabaseType.SQLServer;
            }
            set
            {
                switch (value)
                {
                    case DatabaseType.SQLServer:
                        this.RB_MsSql.Checked = true;
                        return;

                    case DatabaseType.Oracle:
                        this.RB_Oracle.Checked = true;
                        return;
                }
                this.RB_MsSql.Checked = true;
            }
        }
    }
}
