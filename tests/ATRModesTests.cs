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
        // Runs Main(mode) on an STA thread; once the mode's window is idle, check sees it and it
        // is closed. Message boxes on the way are answered with OK.
        private static int RunMode(string mode, Type window, Action<Form> check)
        {
            int rc = -1;
            Exception err = null;
            Thread t = new Thread(() =>
            {
                EventHandler idle = null;
                idle = (s, e) =>
                {
                    Form f = Form.ActiveForm ?? (Application.OpenForms.Count > 0 ? Application.OpenForms[Application.OpenForms.Count - 1] : null);
                    if (f == null)
                        return;
                    if (f.GetType() != window)
                    {
                        f.Close();
                        return;
                    }
                    Application.Idle -= idle;
                    try { check(f); }
                    catch (Exception x) { err = x; }
                    f.Close();
                };
                if (window != null)
                    Application.Idle += idle;
                rc = (int)typeof(ATR.ATR).Assembly.EntryPoint.Invoke(null, new object[] { new[] { mode } });
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            Assert.True(t.Join(60000), mode + " did not end");
            if (err != null)
                throw err;
            return rc;
        }

        private static Control Find(Form f, string name)
        {
            return f.Controls.Find(name, true)[0];
        }

        [Fact]
        public void ShowWithoutDatabaseLeavesOnlyDatabaseAndCancel()
        {
            Assert.Equal(0, RunMode("show", typeof(ATR.ATR), f =>
            {
                Assert.False(Find(f, "B_OK").Enabled);
                Assert.True(Find(f, "B_DBSettings").Enabled);
                Assert.True(Find(f, "B_Cancel").Enabled);
            }));
        }

        [Fact]
        public void TestModeShowsTheReaderAndCardAtr()
        {
            Assert.Equal(0, RunMode("TEST", typeof(ATR.TestSC), f =>
            {
                Assert.NotEqual("", Find(f, "cmbReader").Text);
                ((Button)Find(f, "B_Connect")).PerformClick();
                Assert.Contains("ATR = 3B", Find(f, "txtInfo").Text);
            }));
        }

        [Fact]
        public void ConfigListsTheReaders()
        {
            Assert.Equal(0, RunMode("config", typeof(ATR.ServiceConfig), f =>
                Assert.NotEmpty(((ComboBox)Find(f, "LB_Reader")).Items)));
        }

        [Fact]
        public void InstallRunsTheAssemblyInstaller()
        {
            Assert.Equal(0, RunMode("install", null, null));
        }

        [Fact]
        public void ServiceStartLogsTheFailedLoginAndRetries()
        {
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
            Assert.Contains("at ATR.ATRService.StartATR", File.ReadAllText(log));
        }
    }
}
