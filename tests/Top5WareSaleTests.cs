/*
 * Checks the top-five ware report: the five wares sold most, with quantities and sums, a chart of
 * their quantities, and a comparative chart. The comparative chart's points follow the current
 * period's five. Each test reseeds invoices through the shared StandIn fixture and compares ids,
 * counts, sums and chart values.
 */
using System;
using System.Linq;
using Xunit;
using Zennenex.Reporting.POS.Top5WareSaleReport.Service;
using static Reporting.Tests.StandIn;

namespace Reporting.Tests
{
    [Collection("database")]
    public class Top5WareSaleTests
    {
        private readonly StandIn _db;
        private readonly Top5WareSaleReport _service = new Top5WareSaleReport();
        private static readonly DateTime Day = new DateTime(2024, 1, 10);

        public Top5WareSaleTests(StandIn db)
        {
            // xUnit builds a new instance for each test, so this reseed runs before every test.
            _db = db;
            // Ware n sells 7 - n, ware 6 only at branch 2, so it falls out of the five.
            _db.Reset(Invoice(1, 1, Day.AddHours(10), 0, 0), Item(1, 1, 10, 6), Item(1, 2, 10, 5), Item(1, 3, 10, 4), Item(1, 4, 10, 3), Item(1, 5, 10, 2),
                      Invoice(2, 2, Day.AddHours(11), 0, 0), Item(2, 6, 10, 1), Item(2, 5, 10, 4),
                      Invoice(3, 1, Day.AddDays(1), 0, 0), Item(3, 6, 10, 50));
        }

        [Fact]
        public void TheFiveBestSellingWares()
        {
            // In range, ware 5 sells 2 at branch 1 and 4 at branch 2, tying ware 1 at 6. Ware 6
            // sold only 1, so it drops to sixth. Its 50 on the next day falls past the exclusive
            // end.
            var wares = _service.GetCompactData("x", "Daily", 0, "2024-01-10", "2024-01-11").Wares;
            Assert.Equal(new[] { "1:6:60", "5:6:60", "2:5:50", "3:4:40", "4:3:30" }, wares.Select(w => w.Id + ":" + w.Count + ":" + w.Price));
            Assert.Equal(new[] { "پیتزا مخصوص", "سالاد فصل" }, wares.Take(2).Select(w => w.Name));
            // Branch 2 has only wares 5 and 6, so the list holds fewer than five: quantity 4
            // before 1.
            Assert.Equal(new int?[] { 5, 6 }, _service.GetCompactData("x", "Daily", 2, "2024-01-10", "2024-01-11").Wares.Select(w => w.Id));
        }

        [Fact]
        public void ChartHasOnePointPerWareOfTheFive()
        {
            var chart = _service.GetChartData("x", "Daily", 0, "2024-01-10", "2024-01-11");
            // Point values are quantities sold, not sums.
            Assert.Equal(new[] { 6.0, 6, 5, 4, 3 }, chart.Series.Single().Points.Select(p => p.Value));
        }

        [Fact]
        public void ComparativeChartWithDatesComparesTheRangeBefore()
        {
            var chart = _service.GetComparativeChartData("x", "CustomDate", 0, "2024-01-11", "2024-01-12");
            // Only ware 6 sold on 2024-01-11, so there is one point. The day before, ware 6 sold
            // 1.
            Assert.Equal(new[] { 1.0 }, chart.Series[0].Points.Select(p => p.Value));
            Assert.Equal(new[] { 50.0 }, chart.Series[1].Points.Select(p => p.Value));
        }

        [Fact]
        public void ComparativeChartFollowsTheCurrentFive()
        {
            var today = DateTime.Today;
            // Yesterday ware 1 is sixth, so its own quantity is asked for; ware 5 did not sell then.
            _db.Reset("INSERT OR REPLACE INTO WARE VALUES (7, 'کیک', 3)",
                      Invoice(1, 1, today.AddMinutes(5), 0, 0), Item(1, 1, 10, 5), Item(1, 2, 10, 4), Item(1, 3, 10, 3), Item(1, 4, 10, 2), Item(1, 5, 10, 1),
                      Invoice(2, 1, today.AddHours(-3), 0, 0), Item(2, 6, 10, 10), Item(2, 2, 10, 9), Item(2, 3, 10, 8), Item(2, 4, 10, 7), Item(2, 7, 10, 6), Item(2, 1, 10, 1));
            // Today's five are wares 1 to 5. Wares 6 and 7 lead yesterday but get no point.
            var chart = _service.GetComparativeChartData("x", "Daily", 0, "", "");

            Assert.Equal(new[] { "دیروز", "امروز" }, chart.Series.Select(s => s.Name));
            // Yesterday's values follow today's order: ware 1 sold 1, wares 2 to 4 sold 9, 8 and
            // 7, and ware 5 sold nothing.
            Assert.Equal(new[] { 1.0, 9, 8, 7, 0 }, chart.Series[0].Points.Select(p => p.Value));
            Assert.Equal(new[] { 5.0, 4, 3, 2, 1 }, chart.Series[1].Points.Select(p => p.Value));
            Assert.Equal(chart.Series[1].Points.Select(p => p.Name), chart.Series[0].Points.Select(p => p.Name));
        }
    }
}
