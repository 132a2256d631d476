/*
 * Reads the connection settings, opens the database with a short check and builds the localizer
 * and settings objects from them, enabling the login inputs only if all of that succeeds. OK
 * checks the credentials and rebuilds those objects from the shared m_DBCP. It then loads the
 * saved layout strings and passes everything to UC_ATR while this form is hidden. The database
 * button edits m_DBCP through a dialog and re-enables login. Close runs after Init returns or
 * after the refusal message, while an exception shows the form again instead.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Security.Principal;
using System.Security.Cryptography;
using Common;
using static Common.CommonObjects;
using Common.Forms;

namespace ATR
{
    /// <summary>
    /// Login window. Reads the connection settings, checks the user against the database and passes
    /// the stored layout to UC_ATR. This form stays hidden while the main view runs and closes
    /// after it.
    /// </summary>
    public class ATR :Form
    {
        #region Variables

        /// <summary>
        /// Connection parameters shared by reference with every object built from them and with the
        /// settings dialog; null until Load reads the config.
        /// </summary>
        private Common.CommonObjects.DB_CP m_DBCP = null;
        private Common.Localizer m_L = null;
        private Common.ETDBSettings m_DBSettings = null;
        private Common.ETSettings m_Settings = null;

        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button B_DBSettings;
        private System.Windows.Forms.Button B_OK;
        private System.Windows.Forms.Button B_Cancel;
        private System.Windows.Forms.TextBox T_PWD;
        private System.Windows.Forms.Label L_PWD;
        private System.Windows.Forms.TextBox T_UID;
        private System.Windows.Forms.Label L_UID;

        public ATR()
        {
            InitializeComponent();
        }

        private void ATR_Load(object sender, EventArgs e)
        {
            try
            {
                // The using block disposes the cursor object when the block ends, including when
                // an exception leaves it.
                using (Common.CommonObjects.WaitCursor w = new Common.CommonObjects.WaitCursor()) 
                {
                    m_DBCP = DBSetAtr.ReadConfig();

                    // If this throws, the inputs stay disabled from the designer. Only the
                    // settings and cancel buttons then remain usable.
                    ETSQLClass.QuickOpen(m_DBCP, 5);
                    m_L = new Localizer(m_DBCP);
                    m_DBSettings = new ETDBSettings(m_DBCP);
                    m_Settings = new ETSettings(false);
                    m_Settings.SettingsStorage = ETSettings.SETTINGS_STORAGE.User;
                    m_Settings.DBCP = m_DBCP;

                    // Enabled only after every object above was built without an exception.
                    T_UID.Enabled = T_PWD.Enabled = B_OK.Enabled = true;
                    // Prefills the last name that logged in successfully.
                    T_UID.Text = EtRegistry.RegGetValueCU(string.Empty, "LoginUserName");
                }
            }
            catch(Exception ex)
            {
                // The static form is used because m_L may still be null if the failure came before
                // it was built.
                Localizer.ShowExceptionS(ex);                
            }
        }

        private void ATR_Shown(object sender, EventArgs e)
        {
            // A prefilled name sends the user straight to the password box.
            if (T_UID.Text.Length > 0)
                T_PWD.Focus();
            else
                T_UID.Focus();
        }

        private void B_OK_Click(object sender, EventArgs e)
        {
            try
            {
                // When this flag is off, login is refused before any credentials are checked.
                if (m_DBSettings.IsVisibleATR)
                {
                    ETSQLClass sc = new ETSQLClass();
                    // The return value is not read; only an exception from CheckLogin stops the
                    // login, through the catch below.
                    sc.CheckLogin(T_UID.Text, T_PWD.Text, m_DBCP);
                    // Stored only after CheckLogin returns, so a failed attempt keeps the previous
                    // name.
                    EtRegistry.RegSetValueCU(string.Empty, "LoginUserName", T_UID.Text);

                    // Rebuilt from m_DBCP as it stands now, which the settings dialog may have
                    // changed in place.
                    m_L = new Localizer(m_DBCP);
                    m_DBSettings = new ETDBSettings(m_DBCP);
                    m_Settings = new ETSettings(false);
                    m_Settings.SettingsStorage = ETSettings.SETTINGS_STORAGE.User;
                    m_Settings.DBCP = m_DBCP;

                    UC_ATR uc = new UC_ATR();
                    List<string> settings = new List<string>();
                    // Load must run before the UCATR_ properties are read into the list.
                    m_Settings.Load();
                    // UC_ATR.CSettings receives these three strings in this order: main, cars
                    // columns, window.
                    settings.Add(m_Settings.UCATR_Main);
                    settings.Add(m_Settings.UCATR_ColumnsCars);
                    settings.Add(m_Settings.UCATR_Window);
                    UC_ATR.CSettings ucSettings = new UC_ATR.CSettings(settings, -1);

                    // Hidden before Init. On an exception the catch shows it again and returns
                    // without Close.
                    this.Hide();
                    uc.Init(this, null, ucSettings, m_DBCP, m_L, m_DBSettings, m_Settings, true);
                }
                else
                {
                    // The number is looked up through m_L, with the given text passed as the
                    // second argument.
                    MessageBox.Show(m_L.GetString(10389, "nepovolena operace"));
                }
            }            
            catch (Exception ex)
            {
                // B_OK is enabled only on paths that have built m_L first, so the instance method
                // is used here.
                m_L.ShowException(ex);
                Show();
                // Skipping Close leaves the login form open, so the user can correct the input and
                // try again.
                return;
            }            
            Close();
        }

        private void B_DBSettings_Click(object sender, EventArgs e)
        {
            DBSetAtr f_dBSettings = new DBSetAtr(m_DBCP, m_L, false);            
            if (f_dBSettings.ShowDialog() == DialogResult.OK)
            {
                // DBSetAtr copies the new values into m_DBCP itself, so only the objects built
                // from it are recreated. Enabling the inputs allows login after a failed start.
                m_L = new Localizer(m_DBCP);
                m_DBSettings = new ETDBSettings(m_DBCP);
                T_UID.Enabled = T_PWD.Enabled = B_OK.Enabled = true;
            }
            // Uses the same focus rule as the Shown handler, and it also applies when the dialog
            // was cancelled.
            if (T_UID.Text.Length > 0) T_PWD.Focus();
            else T_UID.Focus();
        }

        private void B_Cancel_Click(object sender, EventArgs e)
        {
            // The form runs through Application.Run, not ShowDialog, so the button's DialogResult
            // alone would not close it.
            Close();
        }

        /// <summary>
        /// Clean up any resources being used.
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
        /// The user box, password box and OK button start disabled and are enabled only by Load or
        /// by the settings dialog; Enter maps to OK and Esc to Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ATR));
            this.B_DBSettings = new System.Windows.Forms.Button();
            this.B_OK = new System.Windows.Forms.Button();
            this.B_Cancel = new System.Windows.Forms.Button();
            this.T_PWD = new System.Windows.Forms.TextBox();
            this.L_PWD = new System.Windows.Forms.Label();
            this.T_UID = new System.Windows.Forms.TextBox();
            this.L_UID = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // B_DBSettings
            // 
            this.B_DBSettings.Location = new System.Drawing.Point(12, 76);
            this.B_DBSettings.Name = "B_DBSettings";
            this.B_DBSettings.Size = new System.Drawing.Size(64, 23);
            this.B_DBSettings.TabIndex = 11;
            this.B_DBSettings.Text = "Database";
            this.B_DBSettings.UseVisualStyleBackColor = true;
            this.B_DBSettings.Click += new System.EventHandler(this.B_DBSettings_Click);
            // 
            // B_OK
            // 
            this.B_OK.Enabled = false;
            this.B_OK.Location = new System.Drawing.Point(134, 76);
            this.B_OK.Name = "B_OK";
            this.B_OK.Size = new System.Drawing.Size(75, 23);
            this.B_OK.TabIndex = 12;
            this.B_OK.Text = "OK";
            this.B_OK.UseVisualStyleBackColor = true;
            this.B_OK.Click += new System.EventHandler(this.B_OK_Click);
            // 
            // B_Cancel
            // 
            this.B_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.B_Cancel.Location = new System.Drawing.Point(215, 76);
            this.B_Cancel.Name = "B_Cancel";
            this.B_Cancel.Size = new System.Drawing.Size(75, 23);
            this.B_Cancel.TabIndex = 13;
            this.B_Cancel.Text = "Cancel";
            this.B_Cancel.UseVisualStyleBackColor = true;
            this.B_Cancel.Click += new System.EventHandler(this.B_Cancel_Click);
            // 
            // T_PWD
            // 
            this.T_PWD.Enabled = false;
            this.T_PWD.Location = new System.Drawing.Point(99, 47);
            this.T_PWD.Name = "T_PWD";
            this.T_PWD.PasswordChar = '*';
            this.T_PWD.Size = new System.Drawing.Size(129, 20);
            this.T_PWD.TabIndex = 10;
            // 
            // L_PWD
            // 
            this.L_PWD.AutoSize = true;
            this.L_PWD.Location = new System.Drawing.Point(12, 50);
            this.L_PWD.Name = "L_PWD";
            this.L_PWD.Size = new System.Drawing.Size(53, 13);
            this.L_PWD.TabIndex = 9;
            this.L_PWD.Text = "Password";
            // 
            // T_UID
            // 
            this.T_UID.Enabled = false;
            this.T_UID.Location = new System.Drawing.Point(99, 21);
            this.T_UID.Name = "T_UID";
            this.T_UID.Size = new System.Drawing.Size(129, 20);
            this.T_UID.TabIndex = 8;
            // 
            // L_UID
            // 
            this.L_UID.AutoSize = true;
            this.L_UID.Location = new System.Drawing.Point(12, 24);
            this.L_UID.Name = "L_UID";
            this.L_UID.Size = new System.Drawing.Size(29, 13);
            this.L_UID.TabIndex = 7;
            this.L_UID.Text = "User";
            // 
            // ATR
            // 
            this.AcceptButton = this.B_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.B_Cancel;
            this.ClientSize = new System.Drawing.Size(302, 107);
            this.Controls.Add(this.B_DBSettings);
            this.Controls.Add(this.B_OK);
            this.Controls.Add(this.B_Cancel);
            this.Controls.Add(this.T_PWD);
            this.Controls.Add(this.L_PWD);
            this.Controls.Add(this.T_UID);
            this.Controls.Add(this.L_UID);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ATR";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Login";
            this.Load += new System.EventHandler(this.ATR_Load);
            this.Shown += new System.EventHandler(this.ATR_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
