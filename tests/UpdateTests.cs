/*
 * Runs one self-update pass with ATRCommon.Update against an UpdateServer.exe child process that
 * serves a temporary srv folder, with the current directory set to a temporary svc folder that
 * holds UOR.exe. The test then checks three things: a file whose content differs is replaced, a
 * file with equal content keeps its write time, and no *.ETUpdate files are left behind.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The service's hourly self-update pass against the update server stand-in, with UOR.exe in the service's
    /// folder. The pass works in the current directory, so it shares the collection of the tests that move it.
    /// </summary>
    [Collection("WinForms")]
    public class UpdateTests
    {
        [Fact]
        public void PassPutsChangedFileInPlaceAndSkipsUnchangedOne()
        {
            string root = Path.Combine(Path.GetTempPath(), "upd" + Guid.NewGuid().ToString("N"));
            string srv = Directory.CreateDirectory(Path.Combine(root, "srv")).FullName;
            string svc = Directory.CreateDirectory(Path.Combine(root, "svc")).FullName;
            File.WriteAllText(Path.Combine(srv, "a.txt"), "new");
            File.WriteAllText(Path.Combine(svc, "a.txt"), "old");
            File.WriteAllText(Path.Combine(srv, "b.txt"), "same");
            File.WriteAllText(Path.Combine(svc, "b.txt"), "same");
            DateTime written = new DateTime(2020, 1, 1);
            // The fixed write time shows whether b.txt was rewritten. An unchanged file must still
            // carry it after the pass.
            File.SetLastWriteTime(Path.Combine(svc, "b.txt"), written);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UOR.exe"), Path.Combine(svc, "UOR.exe"));

            // Port 0 lets the system pick a free loopback port. The listener is stopped so that
            // the server can bind that port.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Process server = Process.Start(new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdateServer.exe"),
                $"{port} \"{srv}\"") { UseShellExecute = false, RedirectStandardOutput = true });
            string cwd = Directory.GetCurrentDirectory();
            try
            {
                // This read blocks until the server writes its first line, so the pass does not
                // start before the server is up.
                server.StandardOutput.ReadLine();
                Common.ETSettings settings = new Common.ETSettings(true, "TachoTel.xml");
                // Points the configured update address at the chosen port.
                settings.UpdateInfo.Data = settings.UpdateInfo.Data.Replace(":14380/", $":{port}/");
                // The pass reads and writes files relative to the current directory.
                Directory.SetCurrentDirectory(svc);

                ATR.ATRCommon.Update(settings, 1, "ATR");

                Assert.Equal("new", File.ReadAllText(Path.Combine(svc, "a.txt")));
                Assert.Equal(written, File.GetLastWriteTime(Path.Combine(svc, "b.txt")));
                Assert.Empty(Directory.GetFiles(svc, "*.ETUpdate"));
            }
            finally
            {
                // The directory is restored first because the other tests in the collection depend
                // on it, and because root is deleted afterwards.
                Directory.SetCurrentDirectory(cwd);
                server.Kill();
                Directory.Delete(root, true);
            }
        }
    }
}
