using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using Xunit;
using Zennenex.Reporting.Base.Model;
using Zennenex.Utility;

namespace Reporting.Tests
{
    [Collection("database")]
    public class HostTests
    {
        private readonly StandIn _db;

        public HostTests(StandIn db)
        {
            _db = db;
        }

        private static T Get<T>(string url)
        {
            using (var client = new WebClient())
            {
                var json = client.DownloadData(url);
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(new MemoryStream(json));
            }
        }

        /// <summary>Runs a copy of the built host whose config points at the test's stand-in and a free port.</summary>
        [Fact]
        public void HostServesEveryService()
        {
            _db.Reset("INSERT INTO FACTURE_LAST_VERSION (FACTURE_ID, FACTURE_TIMEDATE_DT, FACTURE_SERVICE_KIND_IN) VALUES (1, " + StandIn.D(DateTime.Now.AddMinutes(-1)) + ", 2)");
            var dir = Path.Combine(Path.GetTempPath(), "host-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (var file in Directory.GetFiles(Path.Combine(StandIn.Root, "Host", "bin", "Debug", "net48")))
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            var exe = Path.Combine(dir, "ReportingHost.exe");
            int port = StandIn.FreePort();
            File.WriteAllText(exe + ".config", File.ReadAllText(exe + ".config").Replace("localhost:8733", "localhost:" + port));
            Assert.True(ConfigFileUtility.SetValue(exe, "ConnectionString", _db.ConnectionString));

            var host = Process.Start(new ProcessStartInfo("mono", exe) { UseShellExecute = false, RedirectStandardOutput = true });
            try
            {
                string line;
                while ((line = host.StandardOutput.ReadLine()) != null && !line.StartsWith("Reporting services started"))
                {
                }
                var url = "http://localhost:" + port + "/";
                var query = "?uniqueName=x&datePeriodType=Daily&branchId=0&fromDate=&toDate=";

                var chart = Get<Chart>(url + "EditedFacturesReport/GetChartData" + query);
                Assert.Equal("تعداد ویرایشات بر اساس سرویس", chart.Name);
                Assert.Equal(new[] { "ارسال:1", "سالن:0", "بسته بندی:0" }, chart.Series.Single().Points.Select(p => p.Name + ":" + p.Value));
            }
            finally
            {
                host.Kill();
            }
        }
    }
}
