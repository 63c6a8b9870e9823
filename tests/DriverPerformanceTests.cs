/*
 * Checks the driver-performance service's list, chart and comparative chart. The constructor loads
 * invoices for 2024-01-10 and the day after. xUnit builds a new instance for each test, so every
 * test starts from that data unless it resets again.
 */
using System;
using System.Linq;
using Xunit;
using Zennenex.Reporting.POS.DriverPerformanceReport.Service;
using static Reporting.Tests.StandIn;

namespace Reporting.Tests
{
    [Collection("database")]
    public class DriverPerformanceTests
    {
        private readonly StandIn _db;
        private readonly DriverPerformanceReport _service = new DriverPerformanceReport();
        /// <summary>
        /// Driver id and delivered flag, appended to the invoice columns, with values passed beside
        /// them.
        /// </summary>
        private const string Driver = ", DRIVER_ID, FACTURE_DELIVERED_BT";
        private static readonly DateTime Day = new DateTime(2024, 1, 10);

        public DriverPerformanceTests(StandIn db)
        {
            _db = db;
            // Invoice 4 is not delivered, invoice 5 has no driver, and invoice 6 falls on the next
            // day.
            _db.Reset(Invoice(1, 1, Day.AddHours(10), 2, 100, Driver, ", 1, 1"), Invoice(2, 1, Day.AddHours(11), 2, 200, Driver, ", 1, 1"),
                      Invoice(3, 2, Day.AddHours(12), 2, 300, Driver, ", 2, 1"), Invoice(4, 1, Day.AddHours(13), 2, 400, Driver, ", 2, 0"),
                      Invoice(5, 1, Day.AddHours(14), 0, 500), Invoice(6, 1, Day.AddDays(1), 2, 600, Driver, ", 2, 1"));
        }

        [Fact]
        public void DriversWithTheirDeliveredInvoices()
        {
            var drivers = _service.GetCompactData("x", "Daily", 0, "2024-01-10", "2024-01-11").Drivers;
            // Driver 1 has invoices 1 and 2, worth 100 + 200. Driver 2 has only the delivered
            // invoice 3 of 300, because invoice 4 is undelivered and invoice 6 is outside the
            // dates.
            Assert.Equal(new[] { "1:پیک یک:2:300", "2:پیک دو:1:300" }, drivers.Select(d => d.Id + ":" + d.Name + ":" + d.DeliveredFactureCount + ":" + d.DeliveredFacturePrice));
            // On branch 1, driver 2 has only the undelivered invoice 4, so only driver 1 remains.
            Assert.Equal(new[] { 1 }, _service.GetCompactData("x", "Daily", 1, "2024-01-10", "2024-01-11").Drivers.Select(d => d.Id));
        }

        [Fact]
        public void ChartHasOnePointPerDriver()
        {
            var chart = _service.GetChartData("x", "Daily", 0, "2024-01-10", "2024-01-11");
            Assert.Equal("نمودار کارکرد پیک ها \r\n", chart.Name);
            // Each point's value is the delivered count, not the amount.
            Assert.Equal(new[] { "پیک یک:2", "پیک دو:1" }, chart.Series.Single().Points.Select(p => p.Name + ":" + p.Value));
        }

        [Fact]
        public void ComparativeChartWithDatesComparesTheRangeBefore()
        {
            // The first series covers 2024-01-10, the range just before, and the second covers the
            // requested day, where only driver 2 delivered. Both series list the same drivers in
            // the same order, starting with those of the requested range.
            var chart = _service.GetComparativeChartData("x", "CustomDate", 0, "2024-01-11", "2024-01-12");
            Assert.Equal(new[] { "پیک دو:1", "پیک یک:2" }, chart.Series[0].Points.Select(p => p.Name + ":" + p.Value));
            Assert.Equal(new[] { "پیک دو:1", "پیک یک:0" }, chart.Series[1].Points.Select(p => p.Name + ":" + p.Value));
        }

        [Fact]
        public void ComparativeChartPutsADriverOfOnePeriodInBoth()
        {
            var today = DateTime.Today;
            // Driver 1 has one invoice today and two yesterday; driver 2 has only one yesterday.
            _db.Reset(Invoice(1, 1, today.AddMinutes(5), 2, 100, Driver, ", 1, 1"), Invoice(2, 1, today.AddHours(-3), 2, 100, Driver, ", 1, 1"),
                      Invoice(3, 1, today.AddHours(-4), 2, 100, Driver, ", 1, 1"), Invoice(4, 1, today.AddHours(-5), 2, 100, Driver, ", 2, 1"));
            var chart = _service.GetComparativeChartData("x", "Daily", 0, "", "");

            Assert.Equal(new[] { "دیروز", "امروز" }, chart.Series.Select(s => s.Name));
            Assert.Equal(new[] { "پیک یک:2", "پیک دو:1" }, chart.Series[0].Points.Select(p => p.Name + ":" + p.Value));
            // Driver 2 still gets a zero point today, so both series line up.
            Assert.Equal(new[] { "پیک یک:1", "پیک دو:0" }, chart.Series[1].Points.Select(p => p.Name + ":" + p.Value));
        }
    }
}
