using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;
using Zennenex.Reporting.Base.Logic;

namespace Reporting.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in on a free port with a fresh database from pos.sql, and points
    /// Settings.ConnectionString at it. Each test empties the invoice tables and adds its own rows.
    /// </summary>
    public class StandIn : IDisposable
    {
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", ".."));
        public readonly string ConnectionString;
        private readonly Process _process;

        public StandIn()
        {
            int port = FreePort();
            var file = Path.Combine(Path.GetTempPath(), "pos-test-" + port + ".db");
            _process = Process.Start(new ProcessStartInfo("mono", Path.Combine(Root, "stubs", "SqlServer", "bin", "Debug", "net48", "SqlServerStandIn.exe") + " " + port + " " + file)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            _process.StandardOutput.ReadLine();
            ConnectionString = "Data Source=127.0.0.1," + port + ";Initial Catalog=Pos;User ID=reporting;Password=reporting;Encrypt=False";
            Settings.ConnectionString = ConnectionString;
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Reset(params string[] statements)
        {
            using (var connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                var sql = "DELETE FROM FACTURE_LAST_VERSION; DELETE FROM FACTURE_VERSION; DELETE FROM FACTURE_CONTAINER; DELETE FROM BILL; DELETE FROM MEMBER;" + string.Join(";", statements);
                new SqlCommand(sql, connection).ExecuteNonQuery();
            }
        }

        /// <summary>A date as the database stores it.</summary>
        public static string D(DateTime date)
        {
            return "'" + date.ToString("yyyy-MM-dd HH:mm:ss") + "'";
        }

        /// <summary>A date as the services take it.</summary>
        public static string S(DateTime date)
        {
            return date.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>One invoice's current state (version 1): id, branch, time, service kind, total, and other columns.</summary>
        public static string Invoice(int id, int branch, DateTime time, int kind, int total, string columns = "", string values = "")
        {
            return "INSERT INTO FACTURE_LAST_VERSION (FACTURE_ID, FACTURE_LAST_VERSION_VERSION_IN, BRANCH_ID, FACTURE_TIMEDATE_DT, FACTURE_SERVICE_KIND_IN, FACTURE_TOTAL_PRICE_IN" + columns +
                   ") VALUES (" + id + ", 1, " + branch + ", " + D(time) + ", " + kind + ", " + total + values + ")";
        }

        /// <summary>An item row of an invoice's version 1.</summary>
        public static string Item(int factureId, int wareId, int price, double quantity)
        {
            return "INSERT INTO FACTURE_CONTAINER VALUES (" + factureId + ", 1, " + wareId + ", " + price + ", " + quantity + ", NULL)";
        }

        public void Dispose()
        {
            _process.Kill();
        }
    }

    [CollectionDefinition("database")]
    public class DatabaseCollection : ICollectionFixture<StandIn>
    {
    }
}
