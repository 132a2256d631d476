using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Principal;
using System.Windows.Forms;

namespace Common
{
    public static class CommonMethods
    {
        public static ToolStripMenuItem CreateTSMenuItem(string Text, string Name, EventHandler Click)
        {
            return new ToolStripMenuItem(Text, null, Click) { Name = Name };
        }

        public static ToolStripMenuItem CreateTSMenuItem(string Text, string Name, EventHandler Click, object Tag)
        {
            return new ToolStripMenuItem(Text, null, Click) { Name = Name, Tag = Tag };
        }

        /// <summary>[dd.MM.yyyy HH:mm:ss.fff] of now, as log lines begin.</summary>
        public static string GetTimeStamp()
        {
            return DateTime.Now.ToString("[dd.MM.yyyy HH:mm:ss.fff]", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The first of name_1.ext, name_2.ext ... in the file's folder that does not exist yet.
        /// </summary>
        public static string GetUniqueFileName(FileInfo fi)
        {
            string name = Path.Combine(fi.DirectoryName, Path.GetFileNameWithoutExtension(fi.Name));
            string path;
            for (int i = 1; File.Exists(path = name + "_" + i + fi.Extension); i++) ;
            return path;
        }

        /// <summary>
        /// Keeps a menu of check items open while the user ticks them.
        /// </summary>
        public static void DropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
                e.Cancel = true;
        }

        /// <summary>
        /// Rounds a time read from the database to the nearest whole second.
        /// </summary>
        public static DateTime Round(DateTime dt)
        {
            return new DateTime((dt.Ticks + TimeSpan.TicksPerSecond / 2) / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond, dt.Kind);
        }

        /// <summary>H:MM:SS, hours not limited to a day; negative spans get a leading '-'.</summary>
        public static string TimeSpanToString(TimeSpan ts)
        {
            return string.Format("{0}{1}:{2:00}:{3:00}", ts < TimeSpan.Zero ? "-" : "", (int)Math.Abs(ts.TotalHours), Math.Abs(ts.Minutes), Math.Abs(ts.Seconds));
        }

        /// <summary>H:MM, hours not limited to a day.</summary>
        public static string TimeSpanToString2(TimeSpan ts)
        {
            return string.Format("{0}{1}:{2:00}", ts < TimeSpan.Zero ? "-" : "", (int)Math.Abs(ts.TotalHours), Math.Abs(ts.Minutes));
        }

        /// <summary>
        /// Turns a stored (obfuscated) password into plain text. ROT47 over the printable ASCII
        /// range, so the same call also turns plain text into its stored form.
        /// </summary>
        public static string unconvert(string s)
        {
            char[] a = (s ?? string.Empty).ToCharArray();
            for (int i = 0; i < a.Length; i++)
                if (a[i] >= '!' && a[i] <= '~')
                    a[i] = (char)('!' + (a[i] - '!' + 47) % 94);
            return new string(a);
        }

        /// <summary>
        /// Splits a filter text into words at blanks, commas and semicolons.
        /// </summary>
        public static string[] Split(string s)
        {
            return s.Split(new char[] { ' ', '\t', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public static string GenerateId()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        public static bool CompareByteArray(byte[] a, byte[] b)
        {
            if (a == null || b == null || a.Length != b.Length)
                return a == b;
            for (int i = 0; i < a.Length; i++)
                if (a[i] != b[i])
                    return false;
            return true;
        }

        public static bool IsAdministrator()
        {
            return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>A dotted IPv4 address such as 127.0.0.1.</summary>
        public static bool IsValidIp(string ip)
        {
            IPAddress a;
            return ip != null && ip.Split('.').Length == 4 && IPAddress.TryParse(ip, out a);
        }

        /// <summary>"0A1bFF" gives { 0x0A, 0x1B, 0xFF }.</summary>
        public static byte[] HexStringToBytes(this string s)
        {
            byte[] b = new byte[s.Length / 2];
            for (int i = 0; i < b.Length; i++)
                b[i] = Convert.ToByte(s.Substring(2 * i, 2), 16);
            return b;
        }

        public static double StringToDoubleEx(this string s)
        {
            return ETConvert.StringToDoubleEx(s);
        }

        public static string DoubleToString(this double d)
        {
            return ETConvert.DoubleToString(d);
        }

        public static uint UTCDatetimeToUnixTimeStamp(this DateTime dt)
        {
            return ETConvert.UTCDatetimeToUnixTimeStamp(dt);
        }

        public static class ETConvert
        {
            /// <summary>Reads a number written with either '.' or ',' as the decimal separator.</summary>
            public static double StringToDouble(string s)
            {
                return double.Parse(s.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
            }

            /// <summary>As StringToDouble, but an empty or unreadable text gives 0.</summary>
            public static double StringToDoubleEx(string s)
            {
                double d;
                return double.TryParse((s ?? string.Empty).Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
            }

            public static float StringToFloatEx(string s)
            {
                return (float)StringToDoubleEx(s);
            }

            /// <summary>Writes a number with '.' as the decimal separator, as SQL literals need.</summary>
            public static string DoubleToString(double d)
            {
                return d.ToString("R", CultureInfo.InvariantCulture);
            }

            public static DateTime ToDateTime(string s)
            {
                return DateTime.Parse(s, CultureInfo.InvariantCulture);
            }

            private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            public static DateTime UnixTimeStampToDatetime(double ts)
            {
                return Epoch.AddSeconds(ts);
            }

            /// <summary>Seconds since 1970-01-01 UTC of a time given in UTC.</summary>
            public static uint UTCDatetimeToUnixTimeStamp(DateTime dt)
            {
                return (uint)(dt - Epoch).TotalSeconds;
            }

            /// <summary>A VB colour number is 0x00BBGGRR.</summary>
            public static Color VBintToColor(int i)
            {
                return Color.FromArgb(i & 0xFF, (i >> 8) & 0xFF, (i >> 16) & 0xFF);
            }

            public static int ColorToVBint(Color c)
            {
                return c.R | (c.G << 8) | (c.B << 16);
            }
        }
    }
}
