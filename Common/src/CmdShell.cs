/*
 * Starts the given string as an executable path without going through the shell, blocks until the
 * process exits and returns its exit code. An empty command returns -1, and any failure to start
 * or wait also returns -1.
 */
using System.Diagnostics;

namespace Common
{
    public static class CmdShell
    {
        public static int Exec(string command)
        {
            int iExitCode = -1;
            // Every exception is swallowed, so a missing file or a failed start leaves iExitCode
            // at its initial -1.
            try
            {
                if (command.Length > 0)
                {
                    Process process = new Process();
                    process.StartInfo.FileName = command;
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.RedirectStandardOutput = false;
                    process.Start();
                    process.WaitForExit();

                    iExitCode = process.ExitCode;
                    process.Close();
                }
            }
            catch
            {
            }
            return iExitCode;
        }
    }
}
