// Stand-in for the product's update web server (the UpdateInfo.ashx page in the settings' UpdateInfo) that
// the ATR service asks each hour (ATRCommon.CheckUpdate/UpdateFile). It serves the files of one folder:
// id_file=-1 gives the list "v1|id|filename|flag|folder|ticks|length|crcType|crcHex|version" (flag 0,
// folder "." = the service's folder, MD5, version of .exe/.dll files), id_file=<id> gives that file.
// Usage: UpdateServer PORT FOLDER
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace UpdateServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{args[0]}/");
            listener.Start();
            Console.WriteLine($"Update server on 127.0.0.1:{args[0]}, files in {args[1]}");
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                string[] files = Directory.GetFiles(args[1]);
                Array.Sort(files, StringComparer.Ordinal);
                int id = int.Parse(ctx.Request.QueryString["id_file"]);
                byte[] body = new byte[0];
                if (id == -1)
                {
                    var sb = new StringBuilder();
                    for (int i = 0; i < files.Length; i++)
                    {
                        byte[] data = File.ReadAllBytes(files[i]);
                        string ext = Path.GetExtension(files[i]).ToLowerInvariant();
                        string version = ext == ".exe" || ext == ".dll" ? FileVersionInfo.GetVersionInfo(files[i]).FileVersion : "";
                        sb.AppendFormat("v1|{0}|{1}|0|.|{2}|{3}|1|{4}|{5}\r\n", i + 1, Path.GetFileName(files[i]),
                            File.GetLastWriteTime(files[i]).Ticks, data.Length,
                            BitConverter.ToString(MD5.Create().ComputeHash(data)).Replace("-", ""), version);
                    }
                    body = Encoding.UTF8.GetBytes(sb.ToString());
                }
                else if (id >= 1 && id <= files.Length)
                    body = File.ReadAllBytes(files[id - 1]);
                else
                    ctx.Response.StatusCode = 404;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
        }
    }
}
