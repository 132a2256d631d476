using System;
using System.IO;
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
            File.Delete(Path.ChangeExtension(Application.ExecutablePath, ".xml"));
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
            Assert.Equal(0, WinFormsRunner.RunMain("TEST", typeof(ATR.TestSC), f =>
            {
                Assert.NotEqual("", WinFormsRunner.Find(f, "cmbReader").Text);
                ((Button)WinFormsRunner.Find(f, "B_Connect")).PerformClick();
                Assert.Contains("ATR = 3B", WinFormsRunner.Find(f, "txtInfo").Text);
            }));
        }

        [Fact]
        public void ConfigListsTheReaders()
        {
            Assert.Equal(0, WinFormsRunner.RunMain("config", typeof(ATR.ServiceConfig), f =>
                Assert.NotEmpty(((ComboBox)WinFormsRunner.Find(f, "LB_Reader")).Items)));
        }

        [Fact]
        public void InstallRunsTheAssemblyInstaller()
        {
            Assert.Equal(0, WinFormsRunner.RunMain("install", null, null));
        }

        [Fact]
        public void ServiceStartLogsTheFailedLoginAndRetries()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TachoTel.xml");
            byte[] shipped = File.ReadAllBytes(file);
            Common.ETSettings settings = new Common.ETSettings(true, "TachoTel.xml");
            settings.DBCP.DB_Type = Common.DatabaseType.SQLServer;
            settings.DBCP.DB_Host = "127.0.0.1,1";
            settings.UserInfo = new Common.ETSettings.CUserInfo("service", "secret");
            settings.SaveDb();
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Exceptions_ATR.txt");
            File.Delete(log);

            Type type = typeof(ATR.ATR).Assembly.GetType("ATR.ATRService");
            type.GetMethod("OnStart", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(Activator.CreateInstance(type), new object[] { new string[0] });

            for (int i = 0; i < 150 && !File.Exists(log); i++)
                Thread.Sleep(200);
            File.WriteAllBytes(file, shipped);
            Assert.Contains("at ATR.ATRService.StartATR", File.ReadAllText(log));
        }
    }
}
