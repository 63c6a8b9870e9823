using System;
using System.Collections.Generic;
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

        /// <summary>
        /// Downloads the reply at url and reads it as JSON into T. WebClient throws on an error
        /// status, which fails the test.
        /// </summary>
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
            // One delivered delivery invoice of today: member 1 of region 1, driver 1, two of ware 1.
            _db.Reset("INSERT INTO MEMBER VALUES (1, 'م1', 1, '2020-01-01 00:00:00')", StandIn.Item(1, 1, 50000, 2),
                      StandIn.Invoice(1, 1, DateTime.Today.AddSeconds(1), 2, 100000, ", FACTURE_WARES_PRICE_IN, MEMBER_ID, DRIVER_ID, FACTURE_DELIVERED_BT", ", 100000, 1, 1, 1"));
            var dir = Path.Combine(Path.GetTempPath(), "host-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (var file in Directory.GetFiles(Path.Combine(StandIn.Root, "Host", "bin", "Debug", "net48")))
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            var exe = Path.Combine(dir, "ReportingHost.exe");
            int port = StandIn.FreePort();
            // The address is moved from port 8733 to the free port, so the test does not depend on
            // 8733 being unused.
            File.WriteAllText(exe + ".config", File.ReadAllText(exe + ".config").Replace("localhost:8733", "localhost:" + port));
            // The assertion expects ConfigFileUtility to report that it wrote the value.
            Assert.True(ConfigFileUtility.SetValue(exe, "ConnectionString", _db.ConnectionString));

            var host = Process.Start(new ProcessStartInfo("mono", exe) { UseShellExecute = false, RedirectStandardOutput = true });
            try
            {
                string line;
                // Reads output until the host reports that it has started. If the host exits
                // first, ReadLine returns null and the loop ends, and the requests below fail
                // instead of waiting forever.
                while ((line = host.StandardOutput.ReadLine()) != null && !line.StartsWith("Reporting services started"))
                {
                }
                var url = "http://localhost:" + port + "/";
                // Daily period, empty dates and branch 0, shared by most of the calls.
                var query = "?uniqueName=x&datePeriodType=Daily&branchId=0&fromDate=&toDate=";

                var chart = Get<Chart>(url + "EditedFacturesReport/GetChartData" + query);
                Assert.Equal("تعداد ویرایشات بر اساس سرویس", chart.Name);
                // The only invoice is kind 2, so ارسال gets 1 and the other two kinds get 0.
                Assert.Equal(new[] { "ارسال:1", "سالن:0", "بسته بندی:0" }, chart.Series.Single().Points.Select(p => p.Name + ":" + p.Value));
                Assert.Equal(100000, Get<Zennenex.Reporting.POS.CashReport.Model.SummaryData>(url + "CashReport/GetSummaryData" + query).TotalWaresPrices);
                // This service takes only uniqueName and branchId, and the invoice is on branch 1.
                Assert.Equal(100000, Get<Zennenex.Reporting.POS.CurrentStatusReport.Model.SummaryData>(url + "CurrentStatusReport/GetSummaryData?uniqueName=x&branchId=1").TodayTotalSale);
                Assert.Equal(1, Get<Zennenex.Reporting.POS.DriverPerformanceReport.Service.DriverPerformanceDataMapper>(url + "DriverPerformanceReport/GetCompactData" + query).Drivers.Single().DeliveredFactureCount);
                Assert.Equal("شمال:1", Get<Chart>(url + "SaleOfRegionReport/GetChartData" + query).Series.Single().Points.Select(p => p.Name + ":" + p.Value).Single());
                Assert.Equal("ارسال:100000", Get<Chart>(url + "SaleOfServiceKindReport/GetChartData" + query).Series.Single().Points.Select(p => p.Name + ":" + p.Value).Single());
                // The Item row's two of ware 1 show up as a count of 2 in both ware reports.
                Assert.Equal(2, Get<List<Zennenex.Reporting.POS.SaleOfWareCategoryReport.Service.SaleOfWareCategoryDataMapper>>(url + "SaleOfWareCategoryReport/GetCompactData" + query).Single().Wares.Single().Count);
                Assert.Equal(2, Get<Zennenex.Reporting.POS.Top5WareSaleReport.Service.Top5WareSaleDataMapper>(url + "Top5WareSaleReport/GetCompactData" + query).Wares.Single().Count);
                // The password goes in the body, not in the address.
                using (var client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    // The user name travels in the query string, and the password is the JSON
                    // string body sent by UploadData's POST.
                    var json = client.UploadData(url + "CurrentStatusReport/Authenticate?userName=admin", Encoding.UTF8.GetBytes("\"admin\""));
                    Assert.True(((AuthenticateResultModel)new DataContractJsonSerializer(typeof(AuthenticateResultModel)).ReadObject(new MemoryStream(json))).IsAuthenticate);
                }
            }
            finally
            {
                // Waiting for the exit ensures the process has released the copied files before
                // the folder is deleted.
                host.Kill();
                host.WaitForExit();
                Directory.Delete(dir, true);
            }
        }
    }
}
