/*
 * Tests login, connection saving and the texts and settings that Common's ETSQLClass, ETSettings,
 * ETDBSettings and Localizer read from the database. They also drive ATR's DBSetAtr dialog and the
 * SqlQuery window. Each test works on a deep copy of WinFormsRunner.Db, because login and the
 * settings classes write into the DB_CP they are given. Tests that go through forms use RunMain or
 * RunForm and collect the message box texts in a list, so they can check exactly what the user was
 * told.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Common;
using Xunit;
using static Tests.WinFormsRunner;

namespace Tests
{
    /// <summary>
    /// The login jobs and the settings and texts read from the database, through the SQL Server
    /// stand-in (scripts/db.sh starts it).
    /// </summary>
    [Collection("WinForms")]
    public class DatabaseTests
    {
        /// <summary>
        /// A copy per test keeps UserID, UserCID and other fields set by one test out of the shared
        /// connection.
        /// </summary>
        private static CommonObjects.DB_CP NewDb()
        {
            return Db.DeepCopy();
        }

        [Fact]
        public void CheckLoginFillsTheUserAndRefusesAWrongPassword()
        {
            CommonObjects.DB_CP db = NewDb();
            ETSQLClass sql = new ETSQLClass();
            // Both a wrong password and an unknown user end in UnauthorizedAccessException.
            Assert.Throws<UnauthorizedAccessException>(() => sql.CheckLogin("admin", "wrong", db));
            Assert.Throws<UnauthorizedAccessException>(() => sql.CheckLogin("nobody", "admin", db));
            // After both refusals the copy still has UserID -1, so a failed check leaves no user
            // behind.
            Assert.Equal(-1, db.UserID);

            // A good login fills in the user's code and a positive database id.
            sql.CheckLogin("admin", "admin", db);
            Assert.Equal("admin", db.UserCID);
            Assert.True(db.UserID > 0);
        }

        [Fact]
        public void LoginWindowRefusesWhileTheAtrModuleIsOff()
        {
            // Saving a reachable connection first lets the login form enable OK, unlike the
            // no-database case in ATRModesTests.
            ATR.DBSetAtr.SaveConfig(NewDb());
            List<string> messages = new List<string>();
            RunMain("show", typeof(ATR.ATR), f =>
            {
                Assert.True(Find(f, "B_OK").Enabled);
                Find(f, "T_UID").Text = "admin";
                Find(f, "T_PWD").Text = "admin";
                ((Button)Find(f, "B_OK")).PerformClick();
            }, messages);
            // Only the refusal was shown, no main view.
            Assert.Equal(new[] { "nepovolena operace" }, messages);
        }

        [Fact]
        public void DatabaseButtonSavesAReachableConnectionOnly()
        {
            // The same XML that DBSetAtr writes. It is deleted so that its existence afterwards
            // shows whether anything was saved.
            string file = Path.ChangeExtension(Application.ExecutablePath, ".xml");
            File.Delete(file);
            List<string> messages = new List<string>();
            CommonObjects.DB_CP target = new CommonObjects.DB_CP();
            // Fills in the same database and credentials each time, so only the server differs
            // between the two runs.
            Action<Form, string> enter = (f, server) =>
            {
                Find(f, "cmbDBServer").Text = server;
                Find(f, "cmbDB").Text = "EchoTrack_Full";
                Find(f, "T_UID").Text = "ETUser";
                Find(f, "T_PWD").Text = "atr";
                ((Button)Find(f, "B_OK")).PerformClick();
            };
            // Port 1 is unreachable: exactly one message is shown and no file is written.
            RunForm(() => new ATR.DBSetAtr(target, null, false), f => enter(f, "127.0.0.1,1"), messages);
            Assert.Single(messages);
            Assert.False(File.Exists(file));

            // With the reachable server OK saves without any message.
            RunForm(() => new ATR.DBSetAtr(target, null, false), f => enter(f, "127.0.0.1,14330"));
            // The Replace turns a quoted attribute value into element form, so this one check
            // covers both ways the password could sit in the XML in plain text.
            Assert.DoesNotContain(">atr<", File.ReadAllText(file).Replace("\"atr\"", ">atr<"));
            // ReadConfig still gives back the plain password. The DB_CP passed to the constructor
            // also receives the new host.
            CommonObjects.DB_CP read = ATR.DBSetAtr.ReadConfig();
            Assert.Equal("127.0.0.1,14330", read.DB_Host);
            Assert.Equal("atr", read.DB_UserPassword);
            Assert.Equal("127.0.0.1,14330", target.DB_Host);
        }

        [Fact]
        public void SqlQueryWindowShowsTheRows()
        {
            // Rows come back ordered by name, so APPFLAG must sort first among the system names.
            RunForm(() => new Common.Forms.SqlQuery(NewDb()), f =>
            {
                Find(f, "T_Sql").Text = "select name, value_text from etuser.system order by name";
                ((Button)Find(f, "B_Run")).PerformClick();
                Assert.Equal("APPFLAG", ((DataGridView)Find(f, "DGV_Result")).Rows[0].Cells[0].Value);
            });
        }

        [Fact]
        public void TextsAndCompanySettingsComeFromTheDatabase()
        {
            CommonObjects.DB_CP db = NewDb();
            // Any rows left by an earlier run are removed first, so the inserts can't hit existing
            // keys.
            new ETSQLClass().Exec(db, "delete from etuser.message where id = 43661; delete from etuser.system where name = 'DB_VERSION'");
            // The text is stored under this connection's LangID, which is the language the
            // Localizer looks up.
            new ETSQLClass().Exec(db, "insert into etuser.message values (43661, " + db.LangID + ", N'Sprava dat')");
            // Version 4.25 is stored as a number. ETDBSettings reports it as 425, the value × 100.
            new ETSQLClass().Exec(db, "insert into etuser.system values ('DB_VERSION', '', 4.25)");
            // The stored text wins over the default passed to GetString.
            Assert.Equal("Sprava dat", new Localizer(db).GetString(43661, "default"));

            ETDBSettings settings = new ETDBSettings(db);
            Assert.Equal(425, settings.DBVersion);
            // This database has the ATR module turned off, which matches the refusal in the login
            // window test.
            Assert.False(settings.IsVisibleATR);
        }

        [Fact]
        public void UserSettingsRoundTripThroughTheDatabase()
        {
            CommonObjects.DB_CP db = NewDb();
            // The login fills in UserID, which user-level storage keys its rows by.
            new ETSQLClass().CheckLogin("admin", "admin", db);
            ETSettings saved = new ETSettings(false) { DBCP = db, SettingsStorage = ETSettings.SETTINGS_STORAGE.User };
            saved.UCATR_Window = "v1#Maximized";
            saved.Save();

            // A fresh object loads the values, so the window string must have made the trip
            // through the database.
            ETSettings loaded = new ETSettings(false) { DBCP = db, SettingsStorage = ETSettings.SETTINGS_STORAGE.User };
            loaded.Load();
            Assert.Equal("v1#Maximized", loaded.UCATR_Window);
        }
    }
}
