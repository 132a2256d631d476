// Stand-in for UOR.exe, the product's updater that the ATR service starts after an update pass
// (ATRCommon.Update: Process.Start("UOR.exe", "service:<name>") in the service's folder).
// It gets "service:<name>"; it puts each downloaded <name>.ETUpdate in the current folder (the service's,
// which it inherits) in place of <name>.
using System;
using System.IO;

namespace UOR
{
    static class Program
    {
        static void Main(string[] args)
        {
            foreach (string f in Directory.GetFiles(".", "*.ETUpdate"))
            {
                string target = f.Substring(0, f.Length - ".ETUpdate".Length);
                File.Delete(target);
                File.Move(f, target);
            }
        }
    }
}
