// Stand-in for Microsoft SQL Server, the product's database server: takes System.Data.SqlClient's connections
// on a loopback port and runs what they send on PostgreSQL, through Npgsql.
// Usage: SqlServer PORT "Host=127.0.0.1;Port=55432" (user, password and database come from each client's login)
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine($"SQL Server stand-in on 127.0.0.1:{args[0]}, PostgreSQL at {args[1]}");
            while (true)
            {
                var client = listener.AcceptTcpClient();
                client.NoDelay = true;
                new Thread(new Session(client, args[1]).Run) { IsBackground = true }.Start();
            }
        }
    }
}
