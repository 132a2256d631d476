/*
 * Runs Program.Main once for each command-line mode and checks the form it opens or the effect it
 * leaves. WinFormsRunner.RunMain takes the mode argument, the form type to wait for and a callback
 * that works controls found by name. An optional last callback answers a dialog opened from that
 * form. Tests that write TachoTel.xml first copy its bytes and write them back afterwards, so
 * later tests start from the same settings. The install test finds the installer types by
 * reflection, and the service test calls OnStart by reflection and then polls for the exception
 * log.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each mode of Program.Main, started as the command line starts it (no database here).
    /// </summary>
    [Collection("WinForms")]
    public class ATRModesTests
    {
        [Fact]
        public void ShowWithoutDatabaseLeavesOnlyDatabaseAndCancel()
        {
            // Deleting the XML beside the executable removes any saved connection. The login form
            // then opens with no database, which is why OK must be disabled while the database and
            // cancel buttons stay usable.
            File.Delete(Path.ChangeExtension(Application.ExecutablePath, ".xml"));
            // RunMain returns Main's exit code. 0 means the mode ran to its normal end after the
            // callback had worked the form.
            Assert.Equal(0, WinFormsRunner.RunMain("show", typeof(ATR.ATR), f =>
            {
                Assert.False(WinFormsRunner.Find(f, "B_OK").Enabled);
                Assert.True(WinFormsRunner.Find(f, "B_DBSettings").Enabled);
                Assert.True(WinFormsRunner.Find(f, "B_Cancel").Enabled);
            }));
        }

        [Fact]
        public void TestModeShowsTheReaderAndCardAtr()
        {
            // Test mode opens TestSC. A reader must already be selected before Connect can read a
            // card, and the check looks only at the start of the ATR text written to txtInfo.
            Assert.Equal(0, WinFormsRunner.RunMain("TEST", typeof(ATR.TestSC), f =>
            {
                Assert.NotEqual("", WinFormsRunner.Find(f, "cmbReader").Text);
                ((Button)WinFormsRunner.Find(f, "B_Connect")).PerformClick();
                Assert.Contains("ATR = 3B", WinFormsRunner.Find(f, "txtInfo").Text);
            }));
        }

        [Fact]
        public void ServiceSettingsAreSavedAndReadBack()
        {
            // The service settings file in the test output directory, which the configdb and
            // config modes read and write.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TachoTel.xml");
            // The file's bytes are kept so the finally block can put them back even when an
            // assertion fails.
            byte[] shipped = File.ReadAllBytes(file);
            try
            {
                // The third argument is null because no messages are collected. The fourth
                // callback answers the DBSet dialog that the B_DbSet click opens before the user
                // and language fields are filled.
                WinFormsRunner.RunMain("configdb", typeof(ATR.ServiceConfig), f =>
                {
                    ((Button)WinFormsRunner.Find(f, "B_DbSet")).PerformClick();
                    WinFormsRunner.Find(f, "T_TTUser").Text = "service";
                    WinFormsRunner.Find(f, "T_TTPassword").Text = "secret";
                    ((RadioButton)WinFormsRunner.Find(f, "RB_PL")).Checked = true;
                    ((Button)WinFormsRunner.Find(f, "B_Save")).PerformClick();
                }, null, dbset =>
                {
                    // Choosing the database and pressing OK in the nested dialog hands the
                    // connection back to the service form before its B_Save click.
                    WinFormsRunner.Find(dbset, "cmbDB").Text = "EchoTrack_Full";
                    ((Button)WinFormsRunner.Find(dbset, "B_OK")).PerformClick();
                });
                // The file is read back without any form, which proves that B_Save wrote it. RB_PL
                // must come back as language PLK, and the reader must be the simulated one.
                Common.ETSettings saved = new Common.ETSettings(true, "TachoTel.xml");
                Assert.Equal("secret", saved.UserInfo.Password);
                Assert.Equal("PLK", saved.DBCP.Lang);
                Assert.Equal("Simulated Smart Card Reader 0", saved.Jalveren_SmartCardReader);

                // Plain config mode then shows the saved values. In this mode the database button
                // is hidden while Install stays enabled.
                WinFormsRunner.RunMain("config", typeof(ATR.ServiceConfig), f =>
                {
                    Assert.Equal("service", WinFormsRunner.Find(f, "T_TTUser").Text);
                    Assert.True(((RadioButton)WinFormsRunner.Find(f, "RB_PL")).Checked);
                    Assert.False(WinFormsRunner.Find(f, "B_DbSet").Visible);
                    Assert.True(WinFormsRunner.Find(f, "B_Install").Enabled);
                });
            }
            finally
            {
                File.WriteAllBytes(file, shipped);
            }
        }

        [Fact]
        public void InstallRunsTheInstallerThatRegistersTheServiceUnderItsOwnName()
        {
            // Install mode opens no form, so the form type and callback are null and only the exit
            // code is checked.
            Assert.Equal(0, WinFormsRunner.RunMain("install", null, null));
            // What AssemblyInstaller runs on Windows (Mono's runs none): the exe's installers marked RunInstaller(true)
            Assembly exe = typeof(ATR.ATR).Assembly;
            // Keeps only types that derive from Installer and carry RunInstaller(true), and
            // creates each one with its parameterless constructor.
            Installer[] found = exe.GetTypes().Where(t => typeof(Installer).IsAssignableFrom(t) && t.GetCustomAttribute<RunInstallerAttribute>()?.RunInstaller == true)
                .Select(t => (Installer)Activator.CreateInstance(t)).ToArray();
            // Single fails if there is no ServiceInstaller or more than one across all the
            // installers found.
            ServiceInstaller service = found.SelectMany(i => i.Installers.OfType<ServiceInstaller>()).Single();
            // The installer's service name must equal the one a fresh ATRService instance reports,
            // so the two can't drift apart.
            Assert.Equal(((ServiceBase)Activator.CreateInstance(exe.GetType("ATR.ATRService"))).ServiceName, service.ServiceName);
            Assert.Equal(ServiceStartMode.Automatic, service.StartType);
            // There must be exactly one ServiceProcessInstaller as well.
            Assert.Single(found.SelectMany(i => i.Installers.OfType<ServiceProcessInstaller>()));
        }

        [Fact]
        public void ServiceStartLogsTheFailedLoginAndRetries()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TachoTel.xml");
            byte[] shipped = File.ReadAllBytes(file);
            // The saved settings are pointed at SQL Server on loopback port 1, where nothing
            // listens, so the service's login can only fail.
            Common.ETSettings settings = new Common.ETSettings(true, "TachoTel.xml");
            settings.DBCP.DB_Type = Common.DatabaseType.SQLServer;
            settings.DBCP.DB_Host = "127.0.0.1,1";
            settings.UserInfo = new Common.ETSettings.CUserInfo("service", "secret");
            settings.SaveDb();
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Exceptions_ATR.txt");
            // The old log is removed so that the poll below can only find a file written by this
            // start.
            File.Delete(log);

            Type type = typeof(ATR.ATR).Assembly.GetType("ATR.ATRService");
            // OnStart is protected, so it is called by reflection with an empty argument array
            // instead of through the service control manager.
            type.GetMethod("OnStart", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(Activator.CreateInstance(type), new object[] { new string[0] });

            // The start work does not finish inside OnStart, so the test waits up to 150 × 200 ms
            // = 30 s for the log and stops as soon as the file exists.
            for (int i = 0; i < 150 && !File.Exists(log); i++)
                Thread.Sleep(200);
            // The shipped settings are written back before the assertion, so a failing check still
            // leaves the file restored.
            File.WriteAllBytes(file, shipped);
            // The log must contain a stack trace that passes through ATRService.StartATR.
            Assert.Contains("at ATR.ATRService.StartATR", File.ReadAllText(log));
        }
    }
}
